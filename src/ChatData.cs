/// <summary>
/// A chat pack (emoji or messages) sold in the shop.
/// </summary>
public class ChatData : GoodEconomy
{
    public int packageId;
    public ChatTypeEnum type;
}
