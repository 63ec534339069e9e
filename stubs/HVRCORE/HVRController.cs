// Stands in for the headset's VR SDK (HVRCORE): the component that shows a controller's model, the
// GameObject's children.
using UnityEngine;

namespace HVRCORE
{
    public class HVRController : MonoBehaviour
    {
        /// <summary>Shows (true) or hides (false) the controller's model: the children of this GameObject.</summary>
        public void SetControllerStatus(bool isShow)
        {
            Transform model = transform;
            for (int i = 0; i < model.childCount; i++)
            {
                model.GetChild(i).gameObject.SetActive(isShow);
            }
        }

        /// <summary>
        /// Binds this component to whichever controller is available. The stand-in has one model per component,
        /// so nothing changes; whether it shows is SetControllerStatus's business.
        /// </summary>
        public void ActivateAvailableController()
        {
        }
    }
}
