using UnityEngine;

/// <summary>
/// Library constants
/// </summary>
public class LibraryConstants
{
    /// <summary>
    /// Library max cards per row
    /// </summary>
    public const int LIBRARY_CARD_PER_ROW = 4;

    /// <summary>
    /// Library max cards per column
    /// </summary>
    public const int LIBRARY_CARD_PER_COLUMN = 4;

    /// <summary>
    /// Library max cards per page
    /// </summary>
    public const int LIBRARY_CARD_PER_PAGE = LIBRARY_CARD_PER_ROW * LIBRARY_CARD_PER_COLUMN;

    /// <summary>
    /// Library card width,210 pixel
    /// </summary>
    public const int LIBRARY_CARD_WIDTH = 210;

    /// <summary>
    /// Library card height,118 pixel
    /// </summary>
    public const int LIBRARY_CARD_HEIGHT = 118;

    /// <summary>
    /// Identifier for library showing single page
    /// </summary>
    public const int LIBRARY_SINGLE_PAGE = 1;

    /// <summary>
    /// Identifier for library showing two pages
    /// </summary>
    public const int LIBRARY_TWO_PAGES = 2;

    /// <summary>
    /// Time which library move from one page to another page
    /// </summary>
    public const float PAGE_MOVE_TIME = 1.1F;

    /// <summary>
    /// Alpha range used for fades, from fully transparent to fully opaque.
    /// </summary>
    public const float ALPHA_MIN = 0f;
    public const float ALPHA_MAX = 1f;

    /// <summary>
    /// Fully transparent black. Used as a tint it hides an image completely.
    /// </summary>
    public static readonly Color COLOR_CARD_UNABAILABLE = new Color(0f, 0f, 0f, 0f);
    /// <summary>
    /// Separator used when building page text.
    /// </summary>
    public const string PAGE_SEPERATOR = "/";
}
