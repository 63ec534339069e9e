/// <summary>
/// Library page type enum
/// </summary>
public class LibraryPageType
{    
    /// <summary>
    /// Default type
    /// </summary>
    public const int DEFAULT = 0;

    /// <summary>
    /// Left cache type
    /// </summary>
    public const int LEFT_CACHE = 1;

    /// <summary>
    /// Right cache type
    /// </summary>
    public const int RIGHT_CACHE = 2;
}
