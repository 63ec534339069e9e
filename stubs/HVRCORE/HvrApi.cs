// Stands in for the headset's VR SDK (HVRCORE): the entry point to the controller and helmet handles.
// Their state is what the start or a test set in StandIn.Headset.
using System.Collections.Generic;
using StandIn;

namespace HVRCORE
{
    public class HvrApi
    {
        private static readonly ControllerHandle sControllerHandle = new ControllerHandle();
        private static readonly HelmetHandle sHelmetHandle = new HelmetHandle();

        /// <summary>The handle of the two controllers, at index 1 and 2. Never null.</summary>
        public static IControllerHandle GetControllerHandle()
        {
            HVRLayoutCore.EnsureCameras();
            return sControllerHandle;
        }

        /// <summary>The helmet's handle. Never null.</summary>
        public static IHelmetHandle GetHelmetHandle()
        {
            HVRLayoutCore.EnsureCameras();
            return sHelmetHandle;
        }

        private sealed class ControllerHandle : IControllerHandle
        {
            public IController GetControllerByIndex(int index)
            {
                return index == 1 || index == 2 ? Headset.Controller(index) : null;
            }

            public int[] GetValidIndices()
            {
                List<int> indices = new List<int>();
                for (int index = 1; index <= 2; index++)
                {
                    if (Headset.Controller(index).Present)
                    {
                        indices.Add(index);
                    }
                }
                return indices.ToArray();
            }

            public int GetValue(string key, ref string value, int size)
            {
                string stored = Headset.GetValue(key);
                if (stored == null)
                {
                    return -1;
                }
                value = size >= 0 && stored.Length > size ? stored.Substring(0, size) : stored;
                return 0;
            }

            public int SetValue(string key, string value)
            {
                if (key == null || value == null)
                {
                    return -1;
                }
                Headset.SetValue(key, value);
                return 0;
            }
        }

        private sealed class HelmetHandle : IHelmetHandle
        {
            public void GetHelmetInfo(ref HelmetModel model)
            {
                model = Headset.HelmetModel;
            }

            public void ResetYaw()
            {
                Headset.ResetHeadYaw();
            }

            public StatusCode GetPosture(ref Posture posture)
            {
                if (posture == null)
                {
                    posture = new Posture();
                }
                posture.rotation = Headset.HeadRotation;
                return StatusCode.SUCCESS;
            }
        }
    }
}
