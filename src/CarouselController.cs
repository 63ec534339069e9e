/*
 * Drives a page-flip carousel through an Animator. Start copies the serialized position into the
 * animator's integer parameter, and TriggerCarouselByPageNumber fires the right or left page
 * trigger. On Android, a flip also sends a usage report, but only from the card numbered 1. Swipe
 * handlers subscribed by StartDetector record the swipe direction in two flags. The sibling-slide
 * methods reorder the theme images so that one is drawn over the other.
 */
using HVRCORE;
using UnityEngine;

public class CarouselController : MonoBehaviour{
    
        private const string TAG = "CarouselController";
        /// <summary>
        /// Parameter names are hashed once, so every SetTrigger and SetInteger call passes an int
        /// id instead of a string.
        /// </summary>
        private static readonly int sRightNextPageTrigger = Animator.StringToHash("ClickToNextPageTriggerRight");
        private static readonly int sNextLeftPageTrigger = Animator.StringToHash("ClickToNextPageTriggerLeft");
        private static readonly int sDistinguishPositionFlag = Animator.StringToHash("CarouselPosition");
        [SerializeField]
        private int mCarouselPosition;
        [SerializeField]
        private Animator mAnimator;
        [SerializeField]
        private int mCardNumber;
        /// <summary>
        /// Set to true by PanelSwipedRight or PanelSwipedLeft, and reset to false only by the
        /// matching PanelNotSwiped method.
        /// </summary>
        private bool mIsPanelSwipedRight;
        private bool mIsPanelSwipedLeft;
        private IController mController;
        private float mGetTriggerData;


        private void Start ()
        {
            if(Application.platform == RuntimePlatform.Android)
            {
                mController = HVRControllerWrapper.GetFirstController();
                // Without a controller the carousel still needs its position on the animator below.
                if (mController == null || !mController.IsAvailable())
                {
                    VRLog.w(TAG, "mController is not available");
                }
            }

            
            // With no Animator assigned, this step is skipped and the parameter keeps its animator
            // default.
            if(mAnimator!= null)
            {
                mAnimator.SetInteger(sDistinguishPositionFlag, mCarouselPosition);
            }
            
        }

        public void TriggerCarouselByPageNumber(bool isSwipeRight)
        {
            // Windows and Android fire the same trigger. Any other platform, the Editor included,
            // does nothing.
            switch (Application.platform)
            {
                case RuntimePlatform.WindowsPlayer:
                    WindowsBranch(isSwipeRight);
                    break;
                case RuntimePlatform.Android:
                    AndroidBranch(isSwipeRight);
                    break;
                default:
                    break;
            }
        }

        private void WindowsBranch(bool isSwipeRight)
        {
           mAnimator.SetTrigger(isSwipeRight ? sRightNextPageTrigger : sNextLeftPageTrigger);
        }

        private void AndroidBranch(bool isSwipeRight)
        {
            mAnimator.SetTrigger(isSwipeRight ? sRightNextPageTrigger : sNextLeftPageTrigger);
            VrUserExperienceDataReport();
        }

        private void SiblingRightSlide()
        {
            // Every coroutine running on this component is stopped before the image order changes.
            StopAllCoroutines();
            Transform transformLeft = transform.Find("Theme/ThemeImageLeft");
            if (transformLeft != null)
            {
                // SetAsLastSibling moves the image to the end of its parent's children, and Unity
                // UI draws that child on top.
                transformLeft.SetAsLastSibling();
            }
        }


        private void SiblingLeftSlide()
        {
            StopAllCoroutines();
            Transform transformRight = transform.Find("Theme/ThemeImageRight");
            if (transformRight != null)
            {
                transform.Find("Theme/ThemeImageRight").SetAsLastSibling();
            }
        }

        private void StartDetector()
        {
            // The static events keep a reference to this component, so each StartDetector needs a
            // matching StopDetector. Subscribing twice makes each swipe call the handler twice.
            HVRSwipeDetector.onPanelSwipedRight += PanelSwipedRight;
            HVRSwipeDetector.onPanelSwipedLeft += PanelSwipedLeft;
        }

        private void StopDetector()
        {
            HVRSwipeDetector.onPanelSwipedRight -= PanelSwipedRight;
            HVRSwipeDetector.onPanelSwipedLeft -= PanelSwipedLeft;
        }

        private void PanelSwipedRight()
        {
            VRLog.d(TAG, "PanelSwipedRight", true);
            mIsPanelSwipedRight = true;
        }

        private void PanelNotSwipedRight()
        {
            VRLog.d(TAG, "PanelNotSwipedRight", true);
            mIsPanelSwipedRight = false;
        }

        private void PanelSwipedLeft()
        {
            VRLog.d(TAG, "PanelSwipedLeft", true);
            mIsPanelSwipedLeft = true;
        }

        public void PanelNotSwipedLeft()
        {
            VRLog.d(TAG, "PanelNotSwipedLeft", true);
            mIsPanelSwipedLeft = false;
        }

        private void VrUserExperienceDataReport()
        {
            // With card number 1, each Android flip reports event_home_page_flip with the value 1.
            if (Application.platform == RuntimePlatform.Android 
                && mCardNumber == 1)
            {
                UserExperienceDataBridge.GetInstance().RequestReportData(
                    "event_home_page_flip",
                    1);
            }
        }
    }
