// Stands in for the headset's VR SDK (HVRCORE): the pose a controller or the helmet reports.
using UnityEngine;

namespace HVRCORE
{
    public class Posture
    {
        public Quaternion rotation;
    }
}
