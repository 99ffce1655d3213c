/// <summary>
/// One row of som_info.csv; NAME and DESC are Localization keys.
/// </summary>
public class Som_info
{
	public int INDEX;
	public string ID;
	public string NAME;
	public string DESC;
	public float IN_TIME;
	public long IN_COIN;
	public float OUT_TIME;
	public long OUT_COIN;
	public int HP;
	public float RECOVER_TIME;

	public void Set(Som_info info)
	{
		INDEX = info.INDEX;
		ID = info.ID;
		NAME = info.NAME;
		DESC = info.DESC;
		IN_TIME = info.IN_TIME;
		IN_COIN = info.IN_COIN;
		OUT_TIME = info.OUT_TIME;
		OUT_COIN = info.OUT_COIN;
		HP = info.HP;
		RECOVER_TIME = info.RECOVER_TIME;
	}
}
