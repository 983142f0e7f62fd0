/// <summary>
/// Shop types, with None as 0 and then NoCharge, Charge and Gold.
/// </summary>
public enum ShopKind : int
{
	None                = 0,
	NoCharge			= 1,
	Charge				= 2,
	Gold				= 3,
}
