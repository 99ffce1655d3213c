using UnityEngine;

public class Cell_Shop_OneItem : MonoBehaviour 
{
	public UILabel label_effect;
	public UILabel label_price;
	public UILabel label_desc;
	public GameObject obj_button;
	public GameObject obj_max;

	/// <summary>
	/// These are hidden in the Inspector, so they are expected to be assigned from script.
	/// </summary>
	[HideInInspector]
	public string shop_key;
	[HideInInspector]
	public int level;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
