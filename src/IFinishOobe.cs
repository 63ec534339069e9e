/// <summary>
/// Contract for finishing OOBE; isSaved defaults to true when omitted.
/// </summary>
public interface IFinishOobe
{
    void FinishOobe(bool isSaved = true);
}
