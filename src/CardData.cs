/// <summary>
/// Holds one card's data; deleting and clicking are allowed unless set to false.
/// </summary>
public class CardData
{
    public int index;
    public string packageName;
    public string appName;
    public string installedTime;
    public string cardDescription;
    public bool couldDelete = true;
    public bool couldClick = true;
}
