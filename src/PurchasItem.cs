/// <summary>
/// One store product as the platform bridge reports it.
/// </summary>
public class PurchasItem
{
    public string Identifer;
    public string Title;
    public string Description;
    public string Price;
}
