/*
 * Answers controller input questions for either hand. Each static method fetches the first and
 * second controllers from HVRControllerWrapper on every call. It returns true when at least one of
 * them is non-null, reports IsAvailable and reports the queried button or touchpad event. Nothing
 * is cached between calls, so a controller that connects or drops is seen on the next query.
 * Callers cannot tell which hand produced a true result, and both hands firing at once still gives
 * one true.
 */
using UnityEngine;


public class BothController
{
    /// <summary>
    /// Holds no state and every member is static, so an instance offers nothing that the static
    /// calls do not.
    /// </summary>
    public BothController()
    {
    }

    /// <summary>
    /// BothController is Button-Down
    /// </summary>
    /// <param name="button">ButtonType Eg: ButtonType.Trigger</param>
    /// <returns>true for the Controller</returns>
    public static bool IsButtonDown(HVRCORE.ButtonType button)
    {
        HVRCORE.IController firstHandleController = HVRControllerWrapper.GetFirstController();
        HVRCORE.IController secondHandleController = HVRControllerWrapper.GetSecondController();
        // The && chain short-circuits, so IsButtonDown is never called on a null or unavailable
        // controller. The second controller is not asked when the first already returns true.
        return ((firstHandleController != null && firstHandleController.IsAvailable() && firstHandleController.IsButtonDown(button)) ||
        (secondHandleController != null && secondHandleController.IsAvailable() && secondHandleController.IsButtonDown(button)));
    }

    /// <summary>
    /// BothController is Button-Pressed
    /// </summary>
    /// <param name="button">ButtonType Eg: ButtonType.Trigger</param>
    /// <returns>true for the Controller</returns>
    public static bool IsButtonPressed(HVRCORE.ButtonType button)
    {
        HVRCORE.IController firstHandleController = HVRControllerWrapper.GetFirstController();
        HVRCORE.IController secondHandleController = HVRControllerWrapper.GetSecondController();
        // Same shape as IsButtonDown but asks IsButtonPressed, so while one hand holds the button
        // the result stays true whatever the other hand does.
        return ((firstHandleController != null && firstHandleController.IsAvailable() && firstHandleController.IsButtonPressed(button)) ||
        (secondHandleController != null && secondHandleController.IsAvailable() && secondHandleController.IsButtonPressed(button)));
    }

    /// <summary>
    /// BothController is Button-Up
    /// </summary>
    /// <param name="button">ButtonType Eg: ButtonType.Trigger</param>
    /// <returns>true for the Controller</returns>
    public static bool IsButtonUp(HVRCORE.ButtonType button)
    {
        HVRCORE.IController firstHandleController = HVRControllerWrapper.GetFirstController();
        HVRCORE.IController secondHandleController = HVRControllerWrapper.GetSecondController();
        // True if either available controller reports the button up. ButtonUtils uses this to end
        // a press it is timing.
        return ((firstHandleController != null && firstHandleController.IsAvailable() && firstHandleController.IsButtonUp(button)) ||
        (secondHandleController != null && secondHandleController.IsAvailable() && secondHandleController.IsButtonUp(button)));
    }

    /// <summary>
    /// BothController Touchpad TouchpadSwipeDown
    /// </summary>
    /// <returns>true for the Controller</returns>
    public static bool IsTouchpadSwipeDown()
    {
        HVRCORE.IController firstHandleController = HVRControllerWrapper.GetFirstController();
        HVRCORE.IController secondHandleController = HVRControllerWrapper.GetSecondController();
        // Each swipe direction is asked of each controller separately, and a down swipe on either
        // hand is enough.
        return ((firstHandleController != null && firstHandleController.IsAvailable() && firstHandleController.IsTouchpadSwipeDown()) ||
        (secondHandleController != null && secondHandleController.IsAvailable() && secondHandleController.IsTouchpadSwipeDown()));
    }

    /// <summary>
    /// BothController Touchpad TouchpadSwipeLeft
    /// </summary>
    /// <returns>true for the Controller</returns>
    public static bool IsTouchpadSwipeLeft()
    {
        HVRCORE.IController firstHandleController = HVRControllerWrapper.GetFirstController();
        HVRCORE.IController secondHandleController = HVRControllerWrapper.GetSecondController();
        // Follows the same either-hand rule as the down swipe, with the first controller asked
        // first.
        return ((firstHandleController != null && firstHandleController.IsAvailable() && firstHandleController.IsTouchpadSwipeLeft()) ||
        (secondHandleController != null && secondHandleController.IsAvailable() && secondHandleController.IsTouchpadSwipeLeft()));
    }

    /// <summary>
    /// BothController Touchpad TouchpadSwipeRight
    /// </summary>
    /// <returns>true for the Controller</returns>
    public static bool IsTouchpadSwipeRight()
    {
        HVRCORE.IController firstHandleController = HVRControllerWrapper.GetFirstController();
        HVRCORE.IController secondHandleController = HVRControllerWrapper.GetSecondController();
        return ((firstHandleController != null && firstHandleController.IsAvailable() && firstHandleController.IsTouchpadSwipeRight()) ||
        (secondHandleController != null && secondHandleController.IsAvailable() && secondHandleController.IsTouchpadSwipeRight()));
    }

    /// <summary>
    /// BothController Touchpad TouchpadSwipeUp
    /// </summary>
    /// <returns>true for the Controller</returns>
    public static bool IsTouchpadSwipeUp()
    {
        HVRCORE.IController firstHandleController = HVRControllerWrapper.GetFirstController();
        HVRCORE.IController secondHandleController = HVRControllerWrapper.GetSecondController();
        return ((firstHandleController != null && firstHandleController.IsAvailable() && firstHandleController.IsTouchpadSwipeUp()) ||
        (secondHandleController != null && secondHandleController.IsAvailable() && secondHandleController.IsTouchpadSwipeUp()));
    }

    /// <summary>
    /// BothController Touchpad TouchpadTouchDown
    /// </summary>
    /// <returns>true for the Controller</returns>
    public static bool IsTouchpadTouchDown()
    {
        HVRCORE.IController firstHandleController = HVRControllerWrapper.GetFirstController();
        HVRCORE.IController secondHandleController = HVRControllerWrapper.GetSecondController();
        // Touch-down is checked the same way as the swipes: the first available controller that
        // reports it makes the result true.
        return ((firstHandleController != null && firstHandleController.IsAvailable() && firstHandleController.IsTouchpadTouchDown()) ||
        (secondHandleController != null && secondHandleController.IsAvailable() && secondHandleController.IsTouchpadTouchDown()));
    }

    /// <summary>
    /// Is Controller is Available
    /// </summary>
    /// <returns>true is the Controller</returns>
    public static bool IsAvailable()
    {
        HVRCORE.IController firstHandleController = HVRControllerWrapper.GetFirstController();
        HVRCORE.IController secondHandleController = HVRControllerWrapper.GetSecondController();
        // Only null and availability are checked here. True means at least one controller is
        // present and available, not that any input happened. ButtonUtils tests this before every
        // button query.
        return ((firstHandleController != null && firstHandleController.IsAvailable()) ||
        (secondHandleController != null && secondHandleController.IsAvailable()));
    }
}
