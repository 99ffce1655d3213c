/// <summary>
/// One row of shop_info.csv: the VALUE of KEY at LEVEL, and the PRICE of reaching it in UNIT (GOLD or LEAF).
/// </summary>
public class Shop_info
{
	public string KEY;
	public int LEVEL;
	public float VALUE;
	public string UNIT;
	public string PRICE;
}
