/// <summary>
/// Assembly-internal contract for showing a page at a given step.
/// </summary>
internal interface IShowPage
{
    void ShowPage(int page, int step);
}
