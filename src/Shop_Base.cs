using UnityEngine;
using DG.Tweening;

public class Shop_Base : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public Shop_info GetShopInfo(string _type, int _level)
	{
		Shop_info retValue = GameManager.Get().shopInfo.Find(
		                                                            obj => obj.KEY == _type  && obj.LEVEL == _level);

		return retValue;
	}
}
