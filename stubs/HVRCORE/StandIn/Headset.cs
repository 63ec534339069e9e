// Stands in for the headset's VR SDK: the one stand-in-only class, where the start or a test sets what the
// headset reports (controllers, helmet, phone, head) and reads what the launcher told the SDK. Nothing here
// has a canned value: each starts at its type's default (a rotation at identity) until it is set.
using System;
using System.Collections.Generic;
using HVRCORE;
using UnityEngine;

namespace StandIn
{
    public static class Headset
    {
        private static readonly Dictionary<string, string> sValues = new Dictionary<string, string>();
        private static HandController sFirst = new HandController();
        private static HandController sSecond = new HandController();
        private static Quaternion sHeadRotation = Quaternion.identity;

        public enum SwipeDirection
        {
            Left,
            Right,
            Up,
            Down
        }

        /// <summary>The controller at index 1 or 2 (HvrApi's handle holds those two).</summary>
        public static HandController Controller(int index)
        {
            switch (index)
            {
                case 1:
                    return sFirst;
                case 2:
                    return sSecond;
                default:
                    throw new ArgumentOutOfRangeException(nameof(index), index, "the headset's controllers are at index 1 and 2");
            }
        }

        /// <summary>What IHelmetHandle.GetHelmetInfo answers.</summary>
        public static HelmetModel HelmetModel { get; set; }

        /// <summary>What HVRPluginCore.IsPhoneController answers.</summary>
        public static bool PhoneController { get; set; }

        /// <summary>What HVRPluginCore.IsScreenOn answers.</summary>
        public static bool ScreenOn { get; set; }

        /// <summary>
        /// The head's rotation: what IHelmetHandle.GetPosture answers, and the rotation of the centre camera
        /// (HVRLayoutCore.m_CamCtrObj), which follows it.
        /// </summary>
        public static Quaternion HeadRotation
        {
            get
            {
                return sHeadRotation;
            }
            set
            {
                sHeadRotation = value;
                HVRLayoutCore.ApplyHeadRotation();
            }
        }

        /// <summary>How many times the head's yaw was reset (IHelmetHandle.ResetYaw, HVRPluginCore.HVR_ResetSensorYaw).</summary>
        public static int YawResets { get; private set; }

        /// <summary>The near clip plane last given to HVRPluginCore.HVR_SetClipPlaneParams.</summary>
        public static float ClipNear { get; internal set; }

        /// <summary>The far clip plane last given to HVRPluginCore.HVR_SetClipPlaneParams.</summary>
        public static float ClipFar { get; internal set; }

        /// <summary>The controller offset last given to HVRLayoutCore.SetControllerAndCameraOffset.</summary>
        public static Vector3 ControllerOffset { get; internal set; }

        /// <summary>The camera offset last given to HVRLayoutCore.SetControllerAndCameraOffset.</summary>
        public static Vector3 CameraOffset { get; internal set; }

        /// <summary>The flag last given to HVRLayoutCore.SetControllerAndCameraOffset.</summary>
        public static bool OffsetFlag { get; internal set; }

        /// <summary>
        /// Stores value under key, as IControllerHandle.SetValue does; GetValue answers it. A null value removes
        /// the key, so GetValue fails for it.
        /// </summary>
        public static void SetValue(string key, string value)
        {
            if (value == null)
            {
                sValues.Remove(key);
            }
            else
            {
                sValues[key] = value;
            }
        }

        /// <summary>What is stored under key (by a start, a test or IControllerHandle.SetValue), or null.</summary>
        public static string GetValue(string key)
        {
            string value;
            return key != null && sValues.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>Back to a headset nobody set up: fresh controllers, nothing stored, every value at its default.</summary>
        public static void Reset()
        {
            sValues.Clear();
            sFirst = new HandController();
            sSecond = new HandController();
            HelmetModel = default(HelmetModel);
            PhoneController = false;
            ScreenOn = false;
            HeadRotation = Quaternion.identity;
            YawResets = 0;
            ClipNear = 0f;
            ClipFar = 0f;
            ControllerOffset = Vector3.zero;
            CameraOffset = Vector3.zero;
            OffsetFlag = false;
            HVRControllerManager.m_IsLeftHandMode = false;
        }

        /// <summary>Zeroes the head's yaw, keeping its pitch and roll.</summary>
        internal static void ResetHeadYaw()
        {
            YawResets++;
            HeadRotation = WithoutYaw(sHeadRotation);
        }

        /// <summary>
        /// The rotation with its yaw (the turn about the world's up axis, as Unity's Euler y) taken away: pitch and
        /// roll stay.
        /// </summary>
        internal static Quaternion WithoutYaw(Quaternion q)
        {
            // The forward axis's heading is the yaw; looking straight up or down, the right axis's heading is.
            float forwardX = 2f * (q.x * q.z + q.w * q.y);
            float forwardZ = 1f - 2f * (q.x * q.x + q.y * q.y);
            double yaw;
            if (forwardX * forwardX + forwardZ * forwardZ > 1e-8f)
            {
                yaw = Math.Atan2(forwardX, forwardZ);
            }
            else
            {
                float rightX = 1f - 2f * (q.y * q.y + q.z * q.z);
                float rightZ = 2f * (q.x * q.z - q.w * q.y);
                yaw = Math.Atan2(-rightZ, rightX);
            }
            return Quaternion.AngleAxis((float)(-yaw * 180.0 / Math.PI), new Vector3(0f, 1f, 0f)) * q;
        }

        /// <summary>
        /// A stand-in controller. Buttons, touches and swipes take effect from the next frame (StandIn.EngineHost.FrameCount
        /// + 1), as input is read at a frame's start: Press makes IsButtonDown true in the next frame only and
        /// IsButtonPressed true from then until Release, which makes IsButtonUp true in the frame after it. Changes
        /// made before a frame ran queue one frame apart, so Press then Release gives a down frame, then an up frame.
        /// The other values (trigger, rotation, touch position, status, battery, availability) answer at once.
        /// </summary>
        public sealed class HandController : IController
        {
            private readonly Dictionary<ButtonType, Steps> mButtons = new Dictionary<ButtonType, Steps>();
            private readonly Dictionary<SwipeDirection, Pulses> mSwipes = new Dictionary<SwipeDirection, Pulses>();
            private readonly Steps mTouch = new Steps();

            /// <summary>What IsAvailable answers.</summary>
            public bool Available { get; set; }

            /// <summary>Whether the controller is connected: IControllerHandle.GetValidIndices lists it.</summary>
            public bool Present { get; set; }

            /// <summary>What GetControllerStatus answers.</summary>
            public ControllerStatus Status { get; set; }

            /// <summary>What GetBatteryLevel answers.</summary>
            public int Battery { get; set; }

            /// <summary>What GetTriggerData answers.</summary>
            public float Trigger { get; set; }

            /// <summary>The controller's rotation: what GetPosture answers; ResetCenter takes its yaw away.</summary>
            public Quaternion Rotation { get; set; } = Quaternion.identity;

            /// <summary>The touch position: what GetTouchpadTouchPos answers.</summary>
            public Vector2 TouchPosition { get; set; }

            /// <summary>How many times ResetCenter was called.</summary>
            public int CenterResets { get; private set; }

            /// <summary>Puts the button down (no change while it is already down).</summary>
            public void Press(ButtonType button)
            {
                ButtonSteps(button).Set(true);
            }

            /// <summary>Lets the button go (no change while it is already up).</summary>
            public void Release(ButtonType button)
            {
                ButtonSteps(button).Set(false);
            }

            /// <summary>A touchpad swipe: IsTouchpadSwipe{direction} is true in the next frame only.</summary>
            public void Swipe(SwipeDirection direction)
            {
                Pulses pulses;
                if (!mSwipes.TryGetValue(direction, out pulses))
                {
                    pulses = new Pulses();
                    mSwipes[direction] = pulses;
                }
                pulses.Fire();
            }

            /// <summary>A finger on the touchpad at position: touch down in the next frame, touching while it stays.</summary>
            public void TouchDown(Vector2 position)
            {
                TouchPosition = position;
                mTouch.Set(true);
            }

            /// <summary>The finger moves to position (at once).</summary>
            public void TouchMove(Vector2 position)
            {
                TouchPosition = position;
            }

            /// <summary>The finger leaves the touchpad: touch up in the next frame; the position stays the last one.</summary>
            public void TouchUp()
            {
                mTouch.Set(false);
            }

            public bool IsAvailable()
            {
                return Available;
            }

            public bool IsButtonDown(ButtonType button)
            {
                return ButtonSteps(button).Began();
            }

            public bool IsButtonPressed(ButtonType button)
            {
                return ButtonSteps(button).On();
            }

            public bool IsButtonUp(ButtonType button)
            {
                return ButtonSteps(button).Ended();
            }

            public bool IsTouchpadSwipeLeft()
            {
                return Swiped(SwipeDirection.Left);
            }

            public bool IsTouchpadSwipeRight()
            {
                return Swiped(SwipeDirection.Right);
            }

            public bool IsTouchpadSwipeUp()
            {
                return Swiped(SwipeDirection.Up);
            }

            public bool IsTouchpadSwipeDown()
            {
                return Swiped(SwipeDirection.Down);
            }

            public bool IsTouchpadTouchDown()
            {
                return mTouch.Began();
            }

            public bool IsTouchpadTouching()
            {
                return mTouch.On();
            }

            public bool IsTouchpadTouchUp()
            {
                return mTouch.Ended();
            }

            public void GetTouchpadTouchPos(ref Vector2 position)
            {
                position = TouchPosition;
            }

            public void GetTriggerData(ref float value)
            {
                value = Trigger;
            }

            public StatusCode GetPosture(ref Posture posture)
            {
                if (posture == null)
                {
                    posture = new Posture();
                }
                posture.rotation = Rotation;
                return StatusCode.SUCCESS;
            }

            public ControllerStatus GetControllerStatus()
            {
                return Status;
            }

            public int GetBatteryLevel()
            {
                return Battery;
            }

            public void ResetCenter()
            {
                CenterResets++;
                Rotation = WithoutYaw(Rotation);
            }

            private Steps ButtonSteps(ButtonType button)
            {
                Steps steps;
                if (!mButtons.TryGetValue(button, out steps))
                {
                    steps = new Steps();
                    mButtons[button] = steps;
                }
                return steps;
            }

            private bool Swiped(SwipeDirection direction)
            {
                Pulses pulses;
                return mSwipes.TryGetValue(direction, out pulses) && pulses.Now();
            }
        }

        /// <summary>An on/off input as a list of changes, each in the frame it takes effect.</summary>
        private sealed class Steps
        {
            private readonly List<KeyValuePair<int, bool>> mChanges = new List<KeyValuePair<int, bool>>();

            /// <summary>Queues a change to on for the next frame, or the frame after the last queued change.</summary>
            public void Set(bool on)
            {
                bool last = mChanges.Count > 0 && mChanges[mChanges.Count - 1].Value;
                if (last == on)
                {
                    return;
                }
                int frame = EngineHost.FrameCount + 1;
                if (mChanges.Count > 0 && mChanges[mChanges.Count - 1].Key >= frame)
                {
                    frame = mChanges[mChanges.Count - 1].Key + 1;
                }
                mChanges.Add(new KeyValuePair<int, bool>(frame, on));
            }

            public bool On()
            {
                int current = Current();
                return current >= 0 && mChanges[current].Value;
            }

            public bool Began()
            {
                int current = Current();
                return current >= 0 && mChanges[current].Key == EngineHost.FrameCount && mChanges[current].Value;
            }

            public bool Ended()
            {
                int current = Current();
                return current >= 0 && mChanges[current].Key == EngineHost.FrameCount && !mChanges[current].Value;
            }

            /// <summary>The index of the change in effect this frame (the earlier ones are dropped), or -1.</summary>
            private int Current()
            {
                int frame = EngineHost.FrameCount;
                int current = -1;
                for (int i = 0; i < mChanges.Count && mChanges[i].Key <= frame; i++)
                {
                    current = i;
                }
                if (current > 0)
                {
                    mChanges.RemoveRange(0, current);
                    current = 0;
                }
                return current;
            }
        }

        /// <summary>One-frame events, each in the frame it takes effect.</summary>
        private sealed class Pulses
        {
            private readonly List<int> mFrames = new List<int>();

            /// <summary>Queues an event for the next frame, or the frame after the last queued one.</summary>
            public void Fire()
            {
                int frame = EngineHost.FrameCount + 1;
                if (mFrames.Count > 0 && mFrames[mFrames.Count - 1] >= frame)
                {
                    frame = mFrames[mFrames.Count - 1] + 1;
                }
                mFrames.Add(frame);
            }

            public bool Now()
            {
                int frame = EngineHost.FrameCount;
                mFrames.RemoveAll(f => f < frame);
                return mFrames.Contains(frame);
            }
        }
    }
}
