/*
 * Fills the six leaf product labels once at start with the same localized format. Each label gets
 * its own fixed number: 20, 44, 120, 260, 560 and 1500.
 */
using UnityEngine;
public class Panel_Leaf : MonoBehaviour
{

	public UILabel product1;
	public UILabel product2;
	public UILabel product3;
	public UILabel product4;
	public UILabel product5;
	public UILabel product6;

	void Start()
	{
		product1.text = string.Format(Localization.Get("S00130"), 20);
		product2.text = string.Format(Localization.Get("S00130"), 44);
		product3.text = string.Format(Localization.Get("S00130"), 120);
		product4.text = string.Format(Localization.Get("S00130"), 260);
		product5.text = string.Format(Localization.Get("S00130"), 560);
		product6.text = string.Format(Localization.Get("S00130"), 1500);
	}

	// Update is called once per frame
	void Update()
	{
		
	}
}
