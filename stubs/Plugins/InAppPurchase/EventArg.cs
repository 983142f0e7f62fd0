// Stand-in for the GAE billing plug-in's event argument (global EventArg, as ShopGold.cs and
// ShopGoldBuyConfirm.cs use it): the event's name and its data string.
public class EventArg
{
	public string type;
	public object data;

	public EventArg(string type, object data)
	{
		this.type = type;
		this.data = data;
	}
}
