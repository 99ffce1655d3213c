/*
 * Runs a collection book popup that slides in from the left and pages through the game's somInfo
 * entries eight at a time. Entries the player has unlocked show their sprite and the rest stay
 * locked. ShowDetailSom fills the side pane for one entry, including how many of it the basket
 * holds. ClickClose slides the popup out and destroys it when the tween ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Popup_Book : Popup_Base
{

	public UISprite sprite_main_char;
	public UILabel label_index;
	public UILabel label_name;
	public UILabel label_hp;
	public UILabel label_poop_value;
	public UILabel label_haveNum;
	public UILabel label_note;
	public UILabel label_page;

	private int current_page;
	private int max_page;

	public Cell_OneBook[] books = new Cell_OneBook[8];

	public void Awake()
	{
		TweenPosition tweenPos = TweenPosition.Begin(gameObject, 0.5f, Vector3.zero);
		tweenPos.from = new Vector3(-700, 0, 0);
		tweenPos.to = Vector3.zero;

		GameManager.Get().AddListener(this);
	}

	void Start()
	{
		sprite_main_char.spriteName = "1@256";
		current_page = 1;
		// The page count is the number of entries divided by 8, rounded up, so 20 entries make 3
		// pages.
		max_page = Mathf.CeilToInt((float)GameManager.Get().somInfo.Count / 8);

		ShowDetailSom(1);
		Refresh();
	}


	// Update is called once per frame
	void Update()
	{
	}

	private void Refresh()
	{
		label_page.text = string.Format("{0} of {1}", current_page, max_page);
		// Every cell is reset to locked with char_value -1 first, so cells past the last entry on
		// the final page stay empty.
		foreach (Cell_OneBook item in books)
		{
			Utility.SetActive(item.sprite_som, false);

			item.obj_locked.SetActive(true);
			item.char_value = -1;
		}

		// i is the 1-based entry index and j is the cell slot, so page 2 covers entries 9 to 16.
		// The loop stops at the last entry or after eight cells.
		for (int i = 8 * (current_page - 1) + 1, j = 0; i <= GameManager.Get().somInfo.Count && j < 8; i++, j++)
		{
			// Entry 1 is always shown as unlocked. myBookInfo is indexed by the entry index, not
			// by cell.
			if (GameManager.Get().tplayer.myBookInfo[i] || i == 1)
			{
				books[j].obj_locked.SetActive(false);

				Utility.SetActive(books[j].sprite_som, true);
				books[j].sprite_som.spriteName = string.Format("{0}@256", i);
				books[j].char_value = i;
			}
			else
			{
				books[j].obj_locked.SetActive(true);
				Utility.SetActive(books[j].sprite_som, false);
			}
		}
	}


	public void ShowNextPage()
	{
		if (current_page < max_page)
		{
			AudioController.Play("se_base_btn");
			current_page++;
		}
		else
		{
			AudioController.Play("se_btn_error");
		}

		Refresh();
	}

	public void ShowPreviousPage()
	{
		if (current_page > 1)
		{
			AudioController.Play("se_base_btn");
			current_page--;
		}
		else
		{
			AudioController.Play("se_btn_error");
		}

		Refresh();
	}


	public void ShowDetailSom(int _index)
	{
		sprite_main_char.spriteName = string.Format("{0}@256", _index);

		// The entry is found by its INDEX field. The number owned is the count of basket soms
		// whose char_value equals _index.
		Som_info som = GameManager.Get().somInfo.Find(
								obj => obj.INDEX == _index);
		label_index.text = string.Format("No.{0}", _index);
		label_name.text = Localization.Get(som.NAME);
		label_hp.text = som.HP.ToString();
		label_poop_value.text = string.Format("{0}\n/{1}sec", som.IN_COIN.ToString(), som.IN_TIME.ToString());
		List<OneBasketSom> haveSom = GameManager.Get().tplayer.BasketSom.FindAll(obj => obj.char_value == _index);
		label_haveNum.text = string.Format("{0}", haveSom.Count);
		label_note.text = Localization.Get(som.DESC);
	}

	public void ClickClose()
	{
		AudioController.Play("se_base_btn");

		TweenPosition tweenPos = TweenPosition.Begin(gameObject, 0.5f, new Vector3(-700, 0, 0));
		tweenPos.from = Vector3.zero;
		tweenPos.to = new Vector3(-700, 0, 0);
		tweenPos.onFinished.Add(new EventDelegate(this, "OnHideFinished"));

		// The close callback fires at once, while the slide-out tween is still running; the
		// destroy waits for OnHideFinished.
		if (CallbackClose != null)
		{
			CallbackClose(0);
		}
	}

	public void OnHideFinished()
	{
		Destroy(gameObject);
	}
}
