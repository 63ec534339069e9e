/// <summary>
/// Operation state of vr launcher, locate in frontground layer
/// </summary>
public class OperationState
{
    /// <summary>
    /// Card list can switch turn page control, delete, add top operation in idle state
    /// </summary>
    public const int IDLE = 0;

    /// <summary>
    /// Card list can not switch turn page control, delete, add top operation in disable state
    /// </summary>
    public const int DISABLE = 1;

    /// <summary>
    /// Card list is turning page to left
    /// </summary>
    public const int TURNING_PAGE_TO_LEFT = 2;

    /// <summary>
    /// Card list is turning page to right
    /// </summary>
    public const int TURNING_PAGE_TO_RIGHT = 3;

    /// <summary>
    /// Edit mode is clicking
    /// </summary>
    public const int CLICKING_EDIT = 4;

    /// <summary>
    /// Confirming to delete card
    /// </summary>
    public const int DELETING_CARD = 5;

    /// <summary>
    /// Confirming to place card to top of card list
    /// </summary>
    public const int PLACING_CARD_TO_TOP = 6;
}
