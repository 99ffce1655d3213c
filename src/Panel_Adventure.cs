/*
 * Drives a shop panel of six upgradeable adventure stats, each shown by one Cell_Shop_OneItem.
 * Refresh reads the player's current level of each stat from GameManager's tplayer, looks up the
 * shop rows for that level and the next through GetShopInfo, and fills each cell's text, price and
 * purchase key. A cell with no next-level row is switched to its max state. BuyProduct takes a
 * product string, charges gold or leaf for the next level, raises that stat by one, sends an
 * analytics event and then calls Refresh so the cells show the new level.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_Adventure : Shop_Base
{
	/// <summary>
	/// Refresh fixes the cell order: index 0 heart probability, 1 leaf probability, 2 block damage,
	/// 3 plane damage, 4 bird damage, 5 plus heart. Each cell's GameObject tag picks which
	/// localized description format it uses.
	/// </summary>
	public Cell_Shop_OneItem[] items = new Cell_Shop_OneItem[6];

	// Use this for initialization
	void Start ()
	{
		// Fills the cells once when the panel starts; later changes come through BuyProduct, which
		// refreshes after every call.
		Refresh ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Refresh()
	{
		for(int i=0; i<items.Length; ++i)
		{
			// info is the row for the level the player already has; infoPrice is the row for the
			// next level and supplies the price and key for buying it. For a heartprobability of
			// 2, info is the level-2 row and infoPrice the level-3 row.
			Shop_info info = null;
			Shop_info infoPrice = null;

			if(i == 0)
			{
				info = GetShopInfo("HEARTPROBABILITY", GameManager.Get().tplayer.heartprobability);
				infoPrice = GetShopInfo("HEARTPROBABILITY", GameManager.Get().tplayer.heartprobability+1);
			}
			else if(i == 1)
			{
				info = GetShopInfo("LEAFPROBABILITY", GameManager.Get().tplayer.leafprobability);
				infoPrice = GetShopInfo("LEAFPROBABILITY", GameManager.Get().tplayer.leafprobability+1);
			}
			else if(i == 2)
			{
				info = GetShopInfo("REDUCEBLOCKDAMAGE", GameManager.Get().tplayer.reduceblockdamage);
				infoPrice = GetShopInfo("REDUCEBLOCKDAMAGE", GameManager.Get().tplayer.reduceblockdamage+1);
			}
			else if(i == 3)
			{
				info = GetShopInfo("REDUCEPLANEDAMAGE", GameManager.Get().tplayer.reduceplanedamage);
				infoPrice = GetShopInfo("REDUCEPLANEDAMAGE", GameManager.Get().tplayer.reduceplanedamage+1);
			}
			else if(i == 4)
			{
				info = GetShopInfo("REDUCEBIRDDAMAGE", GameManager.Get().tplayer.reducebirddamage);
				infoPrice = GetShopInfo("REDUCEBIRDDAMAGE", GameManager.Get().tplayer.reducebirddamage+1);
			}
			else if(i == 5)
			{
				info = GetShopInfo("PLUSHEART", GameManager.Get().tplayer.plusheart);
				infoPrice = GetShopInfo("PLUSHEART", GameManager.Get().tplayer.plusheart+1);
			}
			
			// A missing next-level row means the stat is at its top level: the else branch hides
			// the buy button, shows the max marker and describes only the current value.
			if(infoPrice != null)
			{
				// The cell's tag selects the localized format; a tag other than the four checked
				// here leaves the description text unchanged.
				if(items[i].gameObject.tag == "time")
				{
					items[i].label_desc.text = string.Format( Localization.Get( "S00138"), info.VALUE, infoPrice.VALUE);
				}
				else if(items[i].gameObject.tag == "amount")
				{
					items[i].label_desc.text = string.Format( Localization.Get( "S00137"), info.VALUE, infoPrice.VALUE);
				}
				else if(items[i].gameObject.tag == "percent")
				{
					// Percent values are scaled by 100 for display, so a stored VALUE of 0.05
					// appears as 5.
					items[i].label_desc.text = string.Format( Localization.Get( "S00140"), (info.VALUE*100), (infoPrice.VALUE*100));
				}
				else if(items[i].gameObject.tag == "minuate")
				{
					items[i].label_desc.text = string.Format( Localization.Get("S00139"), info.VALUE, infoPrice.VALUE);
				}
				// The level label shows the current level, while shop_key and level below come
				// from the next-level row that a purchase would buy.
				items[i].label_effect.text = string.Format("Level {0}",info.LEVEL);
				// PRICE is held as a numeric string; ulong.Parse throws if it is not numeric.
				items[i].label_price.text = string.Format("{0}", Utility.ShortMoney(ulong.Parse(infoPrice.PRICE)));
				items[i].shop_key = infoPrice.KEY;
				items[i].level = infoPrice.LEVEL;
			}
			else
			{
				items[i].obj_button.SetActive(false);
				items[i].obj_max.SetActive(true);	
				if(items[i].gameObject.tag == "time")
				{
					items[i].label_desc.text = string.Format( Localization.Get( "S00148"), info.VALUE);
				}
				else if(items[i].gameObject.tag == "amount")
				{
					items[i].label_desc.text = string.Format( Localization.Get( "S00147"), info.VALUE);
				}
				else if(items[i].gameObject.tag == "percent")
				{
					items[i].label_desc.text = string.Format( Localization.Get( "S00150"), (info.VALUE*100));
				}
				else if(items[i].gameObject.tag == "minuate")
				{
					items[i].label_desc.text = string.Format( Localization.Get("S00149"), info.VALUE);
				}
			}
		}
	}

	/// <summary>
	/// _str is both the product selector and the analytics event name. Each branch follows the same
	/// steps: fetch the next-level row, parse its price, pick gold or leaf by UNIT, and only if the
	/// balance covers the price subtract it and raise the stat by one. An unrecognised _str changes
	/// nothing but still refreshes the cells.
	/// </summary>
	public void BuyProduct(string _str)
	{
		// Balances are read once before the branch, so the check uses the amounts held when the
		// button was pressed.
		ulong myGold = GameManager.Get().tplayer.MyGold;
		ulong myLeaf = GameManager.Get().tplayer.MyLeaf;
		if(_str == "MoreHeart")
		{
			Shop_info info = GetShopInfo("HEARTPROBABILITY", GameManager.Get().tplayer.heartprobability+1);
			ulong price = ulong.Parse(info.PRICE);
			// Any UNIT other than GOLD is paid in leaf.
			ulong mineMoney = info.UNIT == "GOLD" ? myGold : myLeaf;
			if(info.UNIT == "GOLD")
			{
				// Gold prices pass through Utility.CutLeftMoney before the affordability check,
				// and that adjusted value is what gets subtracted.
				price = Utility.CutLeftMoney(price);
			}
			if(price <= mineMoney)
			{
				if(info.UNIT == "GOLD")
				{
					GameManager.Get().tplayer.SubGold(price);
				}
				else
				{
					GameManager.Get().tplayer.SubLeaf(price);
				}
				// The level is raised after payment, so the analytics LEVEL below reports the
				// newly bought level, e.g. 3 after buying from 2.
				GameManager.Get().tplayer.heartprobability += 1;
				AudioController.Play("se_upgrade"); 

				string str = _str;
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic.Add( "LEVEL", GameManager.Get().tplayer.heartprobability);
				UnityEngine.Analytics.Analytics.CustomEvent(str, dic);	
			}
			else
			{
				AudioController.Play("se_btn_error");
			}
		}
		else if(_str == "MoreLeaf")
		{
			Shop_info info = GetShopInfo("LEAFPROBABILITY", GameManager.Get().tplayer.leafprobability+1);
			ulong price = ulong.Parse(info.PRICE);
			if(info.UNIT == "GOLD")
			{
				price = Utility.CutLeftMoney(price);
			}
			ulong mineMoney = info.UNIT == "GOLD" ? myGold : myLeaf;
			if(price <= mineMoney)
			{
				if(info.UNIT == "GOLD")
				{
					GameManager.Get().tplayer.SubGold(price);
				}
				else
				{
					GameManager.Get().tplayer.SubLeaf(price);
				}

				AudioController.Play("se_upgrade"); 
				GameManager.Get().tplayer.leafprobability += 1;

				string str = _str;
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic.Add("LEVEL", GameManager.Get().tplayer.leafprobability);
				UnityEngine.Analytics.Analytics.CustomEvent(str, dic);	
			}
			else
			{
				AudioController.Play("se_btn_error");
			}
		}
		else if(_str == "LessBlockDamage")
		{
			Shop_info info = GetShopInfo("REDUCEBLOCKDAMAGE", GameManager.Get().tplayer.reduceblockdamage+1);
			ulong price = ulong.Parse(info.PRICE);
			if(info.UNIT == "GOLD")
			{
				price = Utility.CutLeftMoney(price);
			}
			ulong mineMoney = info.UNIT == "GOLD" ? myGold : myLeaf;
			if(price <= mineMoney)
			{
				if(info.UNIT == "GOLD")
				{
					GameManager.Get().tplayer.SubGold(price);
				}
				else
				{
					GameManager.Get().tplayer.SubLeaf(price);
				}
				AudioController.Play("se_upgrade"); 
				GameManager.Get().tplayer.reduceblockdamage += 1;

				string str = _str;
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic.Add("LEVEL", GameManager.Get().tplayer.reduceblockdamage);
				UnityEngine.Analytics.Analytics.CustomEvent(str, dic);	
			}
			else
			{
				AudioController.Play("se_btn_error");
			}
		}	
		else if(_str == "LessPlaneDamage")
		{
			Shop_info info = GetShopInfo("REDUCEPLANEDAMAGE", GameManager.Get().tplayer.reduceplanedamage+1);
			ulong price = ulong.Parse(info.PRICE);
			if(info.UNIT == "GOLD")
			{
				price = Utility.CutLeftMoney(price);
			}
			ulong mineMoney = info.UNIT == "GOLD" ? myGold : myLeaf;
			if(price <= mineMoney)
			{
				if(info.UNIT == "GOLD")
				{
					GameManager.Get().tplayer.SubGold(price);
				}
				else
				{
					GameManager.Get().tplayer.SubLeaf(price);
				}
				AudioController.Play("se_upgrade"); 
				GameManager.Get().tplayer.reduceplanedamage += 1;

				string str = _str;
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic.Add("LEVEL", GameManager.Get().tplayer.reduceplanedamage);
				UnityEngine.Analytics.Analytics.CustomEvent(str, dic);	
			}
			else
			{
				AudioController.Play("se_btn_error");
			}
		}
		else if(_str == "LessBirdDamage")
		{
			Shop_info info = GetShopInfo("REDUCEBIRDDAMAGE", GameManager.Get().tplayer.reducebirddamage+1);
			ulong price = ulong.Parse(info.PRICE);
			if(info.UNIT == "GOLD")
			{
				price = Utility.CutLeftMoney(price);
			}
			ulong mineMoney = info.UNIT == "GOLD" ? myGold : myLeaf;
			if(price <= mineMoney)
			{
				if(info.UNIT == "GOLD")
				{
					GameManager.Get().tplayer.SubGold(price);
				}
				else
				{
					GameManager.Get().tplayer.SubLeaf(price);
				}
				AudioController.Play("se_upgrade"); 
				GameManager.Get().tplayer.reducebirddamage += 1;

				string str = _str;
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic.Add("LEVEL", GameManager.Get().tplayer.reducebirddamage);
				UnityEngine.Analytics.Analytics.CustomEvent(str, dic);	
			}
			else
			{
				AudioController.Play("se_btn_error");
			}
		}
		else if(_str == "MoreHeartRecovery")
		{
			Shop_info info = GetShopInfo("PLUSHEART", GameManager.Get().tplayer.plusheart+1);
			ulong price = ulong.Parse(info.PRICE);
			if(info.UNIT == "GOLD")
			{
				price = Utility.CutLeftMoney(price);
			}
			ulong mineMoney = info.UNIT == "GOLD" ? myGold : myLeaf;
			if(price <= mineMoney)
			{
				if(info.UNIT == "GOLD")
				{
					GameManager.Get().tplayer.SubGold(price);
				}
				else
				{
					GameManager.Get().tplayer.SubLeaf(price);
				}
				AudioController.Play("se_upgrade"); 
				GameManager.Get().tplayer.plusheart += 1;

				string str = _str;
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic.Add( "LEVEL", GameManager.Get().tplayer.plusheart);
				UnityEngine.Analytics.Analytics.CustomEvent(str, dic);	
			}
			else
			{
				AudioController.Play("se_btn_error");
			}
		}		
		// Runs after success, refusal or an unknown product alike, so the cells show the stat
		// levels now held.
		this.Refresh();
	}
}
