/*
 * Runs a pre-run item shop for three items bought with gold, priced from the explore scene's
 * character value, with panels that slide in and out. Awake records where each panel rests, moves
 * it off-screen and hides it, and Start fills in the prices. PrePareProduct slides the panels in
 * and allows buying only once the last one arrives. CloseProduct blocks input and slides them out.
 * ClickProduct toggles each item between bought and refunded, using the local y of a content
 * object as the bought state, and passes each choice to a Scene_Explore flag.
 */
using DG.Tweening;
using UnityEngine;

public class Popup_StartItem : MonoBehaviour
{
	public UILabel label_gold;

	public UILabel label_leaf;

	[HideInInspector]
	public ulong price_product1;

	[HideInInspector]
	public ulong price_product2;

	[HideInInspector]
	public ulong price_product3;

	public UILabel label_price1;

	public UILabel label_price2;

	public UILabel label_price3;

	public GameObject obj_asset;

	public GameObject obj_product1;

	public GameObject obj_product2;

	public GameObject obj_product3;

	public GameObject obj_content1;

	public GameObject obj_content2;

	public GameObject obj_content3;

	/// <summary>
	/// Resting x of the asset panel and resting y of each product panel, read in Awake so
	/// PrePareProduct can tween back to them.
	/// </summary>
	private float p_asset;

	private float p_product1;

	private float p_product2;

	private float p_product3;

	public GameObject obj_onclick1;

	public GameObject obj_onclick2;

	public GameObject obj_onclick3;

	public GameObject obj_default1;

	public GameObject obj_default2;

	public GameObject obj_default3;

	/// <summary>
	/// Stays false until the third product's slide-in completes, and is cleared by CloseProduct, so
	/// clicks during either animation do nothing.
	/// </summary>
	private bool canBuy;

	private void Awake()
	{
		// These reads must come before the offsets below, or the stored targets would be the
		// off-screen positions.
		p_asset = obj_asset.transform.localPosition.x;
		p_product1 = obj_product1.transform.localPosition.y;
		p_product2 = obj_product2.transform.localPosition.y;
		p_product3 = obj_product3.transform.localPosition.y;
		obj_asset.transform.localPosition += Vector3.left * 500f;
		obj_product1.transform.localPosition += Vector3.down * 300f;
		obj_product2.transform.localPosition += Vector3.down * 300f;
		obj_product3.transform.localPosition += Vector3.down * 300f;
		obj_onclick1.SetActive(false);
		obj_onclick2.SetActive(false);
		obj_onclick3.SetActive(false);
		obj_asset.SetActive(false);
		obj_product1.SetActive(false);
		obj_product2.SetActive(false);
		obj_product3.SetActive(false);
	}

	private void Start()
	{
		CheckProductPrice();
	}

	private void FixedUpdate()
	{
		// Refreshed every physics step, so gold spent or refunded in ClickProduct appears without
		// an explicit label update.
		label_gold.text = Utility.ShortMoney(GameManager.Get().tplayer.MyGold);
		label_leaf.text = Utility.ShortMoney(GameManager.Get().tplayer.MyLeaf);
	}

	public void CheckProductPrice()
	{
		// Tiers cover three character values each. For example, char_value 7 fails the checks for
		// 3 and 6 but passes the check for 9, which gives prices of 1200/2000/3000. Any value
		// above 27 takes the final branch.
		int char_value = Scene_Explore.Get().mySom.char_value;
		if (char_value <= 3)
		{
			price_product1 = 300uL;
			price_product2 = 500uL;
			price_product3 = 700uL;
		}
		else if (char_value <= 6)
		{
			price_product1 = 600uL;
			price_product2 = 1000uL;
			price_product3 = 1500uL;
		}
		else if (char_value <= 9)
		{
			price_product1 = 1200uL;
			price_product2 = 2000uL;
			price_product3 = 3000uL;
		}
		else if (char_value <= 12)
		{
			price_product1 = 6000uL;
			price_product2 = 10000uL;
			price_product3 = 15000uL;
		}
		else if (char_value <= 15)
		{
			price_product1 = 42000uL;
			price_product2 = 70000uL;
			price_product3 = 105000uL;
		}
		else if (char_value <= 18)
		{
			price_product1 = 378000uL;
			price_product2 = 630000uL;
			price_product3 = 945000uL;
		}
		else if (char_value <= 21)
		{
			price_product1 = 4200000uL;
			price_product2 = 7000000uL;
			price_product3 = 10400000uL;
		}
		else if (char_value <= 24)
		{
			price_product1 = 54600000uL;
			price_product2 = 91000000uL;
			price_product3 = 135200000uL;
		}
		else if (char_value <= 27)
		{
			price_product1 = 900000000uL;
			price_product2 = 1400000000uL;
			price_product3 = 2100000000uL;
		}
		else
		{
			price_product1 = 15300000000uL;
			price_product2 = 23800000000uL;
			price_product3 = 35700000000uL;
		}
		label_price1.text = Utility.ShortMoney(price_product1);
		label_price2.text = Utility.ShortMoney(price_product2);
		label_price3.text = Utility.ShortMoney(price_product3);
	}

	public void PrePareProduct()
	{
		obj_asset.SetActive(true);
		obj_product1.SetActive(true);
		obj_product2.SetActive(true);
		obj_product3.SetActive(true);
		// Each product takes 0.3s, with delays of 0.25/0.5/0.75s. Product3 therefore lands at
		// 1.05s, just after the asset's 1s move, and that is when buying opens.
		obj_asset.transform.DOLocalMoveX(p_asset, 1f);
		obj_product1.transform.DOLocalMoveY(p_product1, 0.3f).SetDelay(0.25f);
		obj_product2.transform.DOLocalMoveY(p_product2, 0.3f).SetDelay(0.5f);
		obj_product3.transform.DOLocalMoveY(p_product3, 0.3f).SetDelay(0.75f).OnComplete(delegate
		{
			canBuy = true;
		});
	}

	public void CloseProduct()
	{
		// Removes every UITweener component from the product panels before the DOTween slide-out
		// starts.
		foreach (UITweener tween in obj_product1.GetComponents<UITweener>())
		{
			Object.Destroy(tween);
		}
		foreach (UITweener tween in obj_product2.GetComponents<UITweener>())
		{
			Object.Destroy(tween);
		}
		foreach (UITweener tween in obj_product3.GetComponents<UITweener>())
		{
			Object.Destroy(tween);
		}
		// Disables every BoxCollider2D under the popup. Together with clearing canBuy, this stops
		// further clicks while the popup closes.
		foreach (BoxCollider2D button in GetComponentsInChildren<BoxCollider2D>())
		{
			button.enabled = false;
		}
		canBuy = false;
		// Targets here are absolute positions, not offsets from the stored resting positions.
		obj_asset.transform.DOLocalMoveX(-500f, 1f);
		obj_product1.transform.DOLocalMoveY(-300f, 0.3f).SetDelay(0.25f);
		obj_product2.transform.DOLocalMoveY(-300f, 0.3f).SetDelay(0.5f);
		obj_product3.transform.DOLocalMoveY(-300f, 0.3f).SetDelay(0.75f).OnComplete(delegate
		{
			// Panels are hidden only after the last slide-out finishes, so they stay visible while
			// moving.
			obj_asset.SetActive(false);
			obj_product1.SetActive(false);
			obj_product2.SetActive(false);
			obj_product3.SetActive(false);
		});
	}

	/// <summary>
	/// _str must match one of the three button names; any other string does nothing.
	/// </summary>
	public void ClickProduct(string _str)
	{
		if (!canBuy)
		{
			return;
		}
		if (_str == "Btn_item1")
		{
			// A y of 0 means not bought. Buying moves the content down 10, so the next click reads
			// -10 and refunds, then resets y to exactly 0. That exact reset keeps the float
			// equality test reliable.
			float y = obj_content1.transform.localPosition.y;
			if (y == 0f)
			{
				// For example, with 250 gold and a price of 300, only the error sound plays and no
				// state changes.
				if (price_product1 > GameManager.Get().tplayer.MyGold)
				{
					AudioController.Play("se_btn_error");
					return;
				}
				AudioController.Play("se_base_btn");
				GameManager.Get().tplayer.SubGold(price_product1);
				SetDoubleHP(_buy: true);
				obj_content1.transform.localPosition += Vector3.down * 10f;
			}
			else
			{
				AudioController.Play("se_base_btn");
				// The refund uses whatever price_product1 holds now, which is the same value that
				// was charged unless CheckProductPrice ran in between.
				GameManager.Get().tplayer.AddGold(price_product1);
				SetDoubleHP(_buy: false);
				obj_content1.transform.localPosition = new Vector3(obj_content1.transform.localPosition.x, 0f, 0f);
			}
			// These use the y read before the click. After a purchase (y was 0) the click marker
			// shows and the default visual hides; after a refund the reverse happens.
			obj_onclick1.SetActive(y == 0f);
			obj_default1.SetActive(y != 0f);
		}
		else if (_str == "Btn_item2")
		{
			float y2 = obj_content2.transform.localPosition.y;
			if (y2 == 0f)
			{
				if (price_product2 > GameManager.Get().tplayer.MyGold)
				{
					AudioController.Play("se_btn_error");
					return;
				}
				AudioController.Play("se_base_btn");
				GameManager.Get().tplayer.SubGold(price_product2);
				SetMagnet(_buy: true);
				obj_content2.transform.localPosition += Vector3.down * 10f;
			}
			else
			{
				AudioController.Play("se_base_btn");
				GameManager.Get().tplayer.AddGold(price_product2);
				SetMagnet(_buy: false);
				obj_content2.transform.localPosition = new Vector3(obj_content2.transform.localPosition.x, 0f, 0f);
			}
			obj_onclick2.SetActive(y2 == 0f);
			obj_default2.SetActive(y2 != 0f);
		}
		else if (_str == "Btn_item3")
		{
			float y3 = obj_content3.transform.localPosition.y;
			if (y3 == 0f)
			{
				if (price_product3 > GameManager.Get().tplayer.MyGold)
				{
					AudioController.Play("se_btn_error");
					return;
				}
				AudioController.Play("se_base_btn");
				GameManager.Get().tplayer.SubGold(price_product3);
				SetResume(_buy: true);
				obj_content3.transform.localPosition += Vector3.down * 10f;
			}
			else
			{
				AudioController.Play("se_base_btn");
				GameManager.Get().tplayer.AddGold(price_product3);
				SetResume(_buy: false);
				obj_content3.transform.localPosition = new Vector3(obj_content3.transform.localPosition.x, 0f, 0f);
			}
			obj_onclick3.SetActive(y3 == 0f);
			obj_default3.SetActive(y3 != 0f);
		}
	}

	private void SetResume(bool _buy)
	{
		// Copies the purchase state straight into Scene_Explore.isResume.
		if (_buy)
		{
			Scene_Explore.Get().isResume = true;
		}
		else
		{
			Scene_Explore.Get().isResume = false;
		}
	}

	private void SetMagnet(bool _buy)
	{
		// Copies the purchase state straight into Scene_Explore.isMagnet.
		if (_buy)
		{
			Scene_Explore.Get().isMagnet = true;
		}
		else
		{
			Scene_Explore.Get().isMagnet = false;
		}
	}

	private void SetDoubleHP(bool _buy)
	{
		// Besides setting the scene flag, this tells mySom directly, so the HP change applies
		// right away in both directions.
		if (_buy)
		{
			Scene_Explore.Get().isDoubleHP = true;
			Scene_Explore.Get().mySom.SetDoubleHP(_isBuy: true);
		}
		else
		{
			Scene_Explore.Get().isDoubleHP = false;
			Scene_Explore.Get().mySom.SetDoubleHP(_isBuy: false);
		}
	}
}
