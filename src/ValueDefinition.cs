/// <summary>
/// Common integer values
/// </summary>
public class ValueDefinition
{
    /// <summary>
    /// Integer zero
    /// </summary>
    public const int VALUE_ZERO = 0;

    /// <summary>
    /// Integer one
    /// </summary>
    public const int VALUE_ONE = 1;
}
