/*
 * Runs the harvest upgrade shop, which has six upgrade tracks kept as levels on GameManager's
 * tplayer. Refresh reads each track's level and uses the inherited GetShopInfo to find the shop
 * row whose KEY and LEVEL match, returning null when none does. It looks up both the current level
 * and the level above, then fills each cell with the effect text, the next price, or a max-level
 * marker. BuyProduct takes a button string, charges the next level's price in gold or leaf, raises
 * that level and logs an analytics event. It then calls Refresh, so the cells always reflect the
 * levels just changed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_Harvest : Shop_Base
{

	/// <summary>
	/// Refresh matches slots to tracks by position: 0 MAKESOM, 1 AUTOMERGE, 2 TREELEVEL, 3
	/// BASKETCAP, 4 POOPSPEED, 5 POOPOFFTIME. The cells assigned here must follow that order.
	/// </summary>
	public Cell_Shop_OneItem[] items = new Cell_Shop_OneItem[6];

	void Start()
	{
		Refresh();
	}

	// Update is called once per frame
	void Update()
	{
	}


	public void Refresh()
	{
		for (int i = 0; i < items.Length; i++)
		{
			// For each slot this holds the row for the current level and the row one level up. A
			// null nextInfo means no row exists for the next level, which is treated as the track
			// being at max.
			Shop_info info = null;
			Shop_info nextInfo = null;
			if (i == 0)
			{
				info = GetShopInfo("MAKESOM", GameManager.Get().tplayer.makesom);
				nextInfo = GetShopInfo("MAKESOM", GameManager.Get().tplayer.makesom + 1);
			}
			else if (i == 1)
			{
				info = GetShopInfo("AUTOMERGE", GameManager.Get().tplayer.automerge);
				nextInfo = GetShopInfo("AUTOMERGE", GameManager.Get().tplayer.automerge + 1);
			}
			else if (i == 2)
			{
				info = GetShopInfo("TREELEVEL", GameManager.Get().tplayer.treelevel);
				nextInfo = GetShopInfo("TREELEVEL", GameManager.Get().tplayer.treelevel + 1);
			}
			else if (i == 3)
			{
				info = GetShopInfo("BASKETCAP", GameManager.Get().tplayer.basketcap);
				nextInfo = GetShopInfo("BASKETCAP", GameManager.Get().tplayer.basketcap + 1);
			}
			else if (i == 4)
			{
				info = GetShopInfo("POOPSPEED", GameManager.Get().tplayer.poopspeed);
				nextInfo = GetShopInfo("POOPSPEED", GameManager.Get().tplayer.poopspeed + 1);
			}
			else if (i == 5)
			{
				info = GetShopInfo("POOPOFFTIME", GameManager.Get().tplayer.poopofftime);
				nextInfo = GetShopInfo("POOPOFFTIME", GameManager.Get().tplayer.poopofftime + 1);
			}

			// An upgrade is still available: the buy button is shown and the max marker is hidden.
			if (nextInfo != null)
			{
				items[i].obj_button.SetActive(true);
				items[i].obj_max.SetActive(false);
				// The cell GameObject's tag picks which localized format string is used. A tag
				// matching none of the four leaves label_desc as it was.
				if (items[i].gameObject.tag == "time")
				{
					items[i].label_desc.text = string.Format(Localization.Get("S00138"), info.VALUE, nextInfo.VALUE);
				}
				else if (items[i].gameObject.tag == "amount")
				{
					items[i].label_desc.text = string.Format(Localization.Get("S00137"), info.VALUE, nextInfo.VALUE);
				}
				else if (items[i].gameObject.tag == "percent")
				{
					// Percent values are scaled by 100 for display, so a VALUE of 0.25 is shown as
					// 25.
					items[i].label_desc.text = string.Format(Localization.Get("S00140"), info.VALUE * 100, nextInfo.VALUE * 100);
				}
				else if (items[i].gameObject.tag == "minuate")
				{
					items[i].label_desc.text = string.Format(Localization.Get("S00139"), info.VALUE, nextInfo.VALUE);
				}
				// The level label shows the level already owned, while the price and the stored
				// key and level below belong to the next level.
				items[i].label_effect.text = string.Format("Level {0}", info.LEVEL);
				// PRICE is kept as a string in the shop data and parsed to ulong here; it must
				// hold a whole non-negative number or the parse throws.
				items[i].label_price.text = string.Format("{0}", Utility.ShortMoney(ulong.Parse(nextInfo.PRICE), false));
				// The cell remembers the row it would buy next.
				items[i].shop_key = nextInfo.KEY;
				items[i].level = nextInfo.LEVEL;
			}
			else
			{
				// At max level the buy button is hidden and the max marker shown, and the
				// description carries only the current value.
				items[i].obj_button.SetActive(false);
				items[i].obj_max.SetActive(true);
				if (items[i].gameObject.tag == "time")
				{
					items[i].label_desc.text = string.Format(Localization.Get("S00148"), info.VALUE);
				}
				else if (items[i].gameObject.tag == "amount")
				{
					items[i].label_desc.text = string.Format(Localization.Get("S00147"), info.VALUE);
				}
				else if (items[i].gameObject.tag == "percent")
				{
					items[i].label_desc.text = string.Format(Localization.Get("S00150"), info.VALUE * 100);
				}
				else if (items[i].gameObject.tag == "minuate")
				{
					items[i].label_desc.text = string.Format(Localization.Get("S00149"), info.VALUE);
				}
			}
		}
	}

	/// <summary>
	/// Each recognised _str runs the same steps for its own track: look up the next level's row,
	/// work out the price, compare it with the right balance, charge, play a sound, raise the level
	/// and log it. An unrecognised string buys nothing but still reaches the final Refresh.
	/// </summary>
	public void BuyProduct(string _str)
	{
		// Both balances are read once up front; each branch picks whichever one matches the row's
		// UNIT.
		ulong curGold = GameManager.Get().tplayer.MyGold;
		ulong curLeaf = GameManager.Get().tplayer.MyLeaf;

		if (_str == "FasterSom")
		{
			// Refresh hides the buy button at max level, which is the case where this lookup finds
			// no row.
			Shop_info shopInfo = GetShopInfo("MAKESOM", GameManager.Get().tplayer.makesom + 1);
			ulong price = ulong.Parse(shopInfo.PRICE);
			// Gold prices go through Utility.CutLeftMoney before both the comparison and the
			// charge; leaf prices are used as parsed.
			if (shopInfo.UNIT == "GOLD")
			{
				price = Utility.CutLeftMoney(price);
			}
			// Any UNIT other than "GOLD" is paid from leaf.
			ulong curMoney = (shopInfo.UNIT == "GOLD" ? curGold : curLeaf);

			// A price exactly equal to the balance is accepted.
			if (price <= curMoney)
			{
				if (shopInfo.UNIT == "GOLD")
				{
					GameManager.Get().tplayer.SubGold(price);
				}
				else
				{
					GameManager.Get().tplayer.SubLeaf(price);
				}
				AudioController.Play("se_upgrade");
				// The level is raised only after the charge, and the analytics event records the
				// new level.
				GameManager.Get().tplayer.makesom++;
				UnityEngine.Analytics.Analytics.CustomEvent(_str, new Dictionary<string, object>
					{
					{ "LEVEL", GameManager.Get().tplayer.makesom }
                    });
			}
			else
			{
				AudioController.Play("se_btn_error");
			}
		}
		else if (_str == "AutoMerge")
		{
			Shop_info shopInfo = GetShopInfo("AUTOMERGE", GameManager.Get().tplayer.automerge + 1);
			ulong price = ulong.Parse(shopInfo.PRICE);
			if (shopInfo.UNIT == "GOLD")
			{
				price = Utility.CutLeftMoney(price);
			}
			ulong curMoney = (shopInfo.UNIT == "GOLD" ? curGold : curLeaf);

			if (price <= curMoney)
			{
				if (shopInfo.UNIT == "GOLD")
				{
					GameManager.Get().tplayer.SubGold(price);
				}
				else
				{
					GameManager.Get().tplayer.SubLeaf(price);
				}
				AudioController.Play("se_upgrade");
				GameManager.Get().tplayer.automerge++;
				UnityEngine.Analytics.Analytics.CustomEvent(_str, new Dictionary<string, object>
					{
					{ "LEVEL", GameManager.Get().tplayer.automerge }
                    });
			}
			else
			{
				AudioController.Play("se_btn_error");
			}
		}
		else if (_str == "GrowTree")
		{
			Shop_info shopInfo = GetShopInfo("TREELEVEL", GameManager.Get().tplayer.treelevel + 1);
			ulong price = ulong.Parse(shopInfo.PRICE);
			if (shopInfo.UNIT == "GOLD")
			{
				price = Utility.CutLeftMoney(price);
			}
			ulong curMoney = (shopInfo.UNIT == "GOLD" ? curGold : curLeaf);

			if (price <= curMoney)
			{
				if (shopInfo.UNIT == "GOLD")
				{
					GameManager.Get().tplayer.SubGold(price);
				}
				else
				{
					GameManager.Get().tplayer.SubLeaf(price);
				}
				AudioController.Play("se_upgrade");
				GameManager.Get().tplayer.treelevel++;
				// Growing the tree also updates the tree scene directly, but only when that scene
				// is the one loaded.
				if (Application.loadedLevelName == "Scene_Tree")
				{
					Scene_Tree.Get().UpGradeTree();
				}
				UnityEngine.Analytics.Analytics.CustomEvent(_str, new Dictionary<string, object>
					{
					{ "LEVEL", GameManager.Get().tplayer.treelevel }
                    });
			}
			else
			{
				AudioController.Play("se_btn_error");
			}
		}
		else if (_str == "BasketCapacity")
		{
			Shop_info shopInfo = GetShopInfo("BASKETCAP", GameManager.Get().tplayer.basketcap + 1);
			ulong price = ulong.Parse(shopInfo.PRICE);
			if (shopInfo.UNIT == "GOLD")
			{
				price = Utility.CutLeftMoney(price);
			}
			ulong curMoney = (shopInfo.UNIT == "GOLD" ? curGold : curLeaf);

			if (price <= curMoney)
			{
				if (shopInfo.UNIT == "GOLD")
				{
					GameManager.Get().tplayer.SubGold(price);
				}
				else
				{
					GameManager.Get().tplayer.SubLeaf(price);
				}
				AudioController.Play("se_upgrade");
				GameManager.Get().tplayer.basketcap++;
				UnityEngine.Analytics.Analytics.CustomEvent(_str, new Dictionary<string, object>
					{
					{ "LEVEL", GameManager.Get().tplayer.basketcap }
                    });
			}
			else
			{
				AudioController.Play("se_btn_error");
			}
		}
		else if (_str == "FasterGold")
		{
			Shop_info shopInfo = GetShopInfo("POOPSPEED", GameManager.Get().tplayer.poopspeed + 1);
			ulong price = ulong.Parse(shopInfo.PRICE);
			if (shopInfo.UNIT == "GOLD")
			{
				price = Utility.CutLeftMoney(price);
			}
			ulong curMoney = (shopInfo.UNIT == "GOLD" ? curGold : curLeaf);

			if (price <= curMoney)
			{
				if (shopInfo.UNIT == "GOLD")
				{
					GameManager.Get().tplayer.SubGold(price);
				}
				else
				{
					GameManager.Get().tplayer.SubLeaf(price);
				}
				AudioController.Play("se_upgrade");
				GameManager.Get().tplayer.poopspeed++;
				UnityEngine.Analytics.Analytics.CustomEvent(_str, new Dictionary<string, object>
					{
					{ "LEVEL", GameManager.Get().tplayer.poopspeed }
                    });
			}
			else
			{
				AudioController.Play("se_btn_error");
			}
		}
		else if (_str == "AutoGold")
		{
			Shop_info shopInfo = GetShopInfo("POOPOFFTIME", GameManager.Get().tplayer.poopofftime + 1);
			ulong price = ulong.Parse(shopInfo.PRICE);
			if (shopInfo.UNIT == "GOLD")
			{
				price = Utility.CutLeftMoney(price);
			}
			ulong curMoney = (shopInfo.UNIT == "GOLD" ? curGold : curLeaf);

			if (price <= curMoney)
			{
				if (shopInfo.UNIT == "GOLD")
				{
					GameManager.Get().tplayer.SubGold(price);
				}
				else
				{
					GameManager.Get().tplayer.SubLeaf(price);
				}
				AudioController.Play("se_upgrade");
				GameManager.Get().tplayer.poopofftime++;
				UnityEngine.Analytics.Analytics.CustomEvent(_str, new Dictionary<string, object>
					{
					{ "LEVEL", GameManager.Get().tplayer.poopofftime }
                    });
			}
			else
			{
				AudioController.Play("se_btn_error");
			}
		}

		// Refresh runs after every call, successful or not, so the cells show the new levels,
		// prices and max state.
		Refresh();
	}
}
