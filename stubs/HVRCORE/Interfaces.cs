// Stands in for the headset's VR SDK (HVRCORE): the controller and helmet interfaces the launcher
// queries. The stand-in controller is StandIn.Headset.HandController.
using UnityEngine;

namespace HVRCORE
{
    public interface IController
    {
        bool IsAvailable();

        /// <summary>True only in the first frame the button is down.</summary>
        bool IsButtonDown(ButtonType button);

        /// <summary>True in every frame the button is held, its first frame included.</summary>
        bool IsButtonPressed(ButtonType button);

        /// <summary>True only in the frame the button is released.</summary>
        bool IsButtonUp(ButtonType button);

        bool IsTouchpadSwipeLeft();
        bool IsTouchpadSwipeRight();
        bool IsTouchpadSwipeUp();
        bool IsTouchpadSwipeDown();
        bool IsTouchpadTouchDown();
        bool IsTouchpadTouching();
        bool IsTouchpadTouchUp();
        void GetTouchpadTouchPos(ref Vector2 position);
        void GetTriggerData(ref float value);
        StatusCode GetPosture(ref Posture posture);
        ControllerStatus GetControllerStatus();
        int GetBatteryLevel();

        /// <summary>Recentres the controller: its pose keeps pitch and roll and loses its yaw.</summary>
        void ResetCenter();
    }

    public interface IControllerHandle
    {
        /// <summary>The controller at index 1 or 2, whether or not it is present; null for any other index.</summary>
        IController GetControllerByIndex(int index);

        /// <summary>The indices of the controllers present, in order.</summary>
        int[] GetValidIndices();

        /// <summary>
        /// Fills value with what is stored under key, cut to at most size characters, and returns 0; returns -1,
        /// leaving value as it was, when nothing is stored.
        /// </summary>
        int GetValue(string key, ref string value, int size);

        /// <summary>Stores value under key and returns 0; returns -1 for a null key or value.</summary>
        int SetValue(string key, string value);
    }

    public interface IHelmetHandle
    {
        void GetHelmetInfo(ref HelmetModel model);

        /// <summary>Zeroes the head's yaw, keeping its pitch and roll.</summary>
        void ResetYaw();

        StatusCode GetPosture(ref Posture posture);
    }
}
