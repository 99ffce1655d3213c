/*
 * Runs the options popup. It toggles music and sound effects between full volume and mute, and
 * each toggle keeps the sprite, the audio category, PlayerPrefs and GameManager's volume field in
 * step. It sets the game language from a popup list and switches between the options and credits
 * panels. LoadDataFromCloud replaces the basket soms with cloud data and reloads the scene.
 * ClickProduction counts taps down to fade out a hidden object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Popup_Option : Popup_Base
{
	public GameObject obj_option;
	public GameObject obj_credit;
	public UISprite sprite_music;
	public UISprite sprite_sfx;
	public UIPopupList popupList;

	private int currentLang;

	public GameObject obj_scret;
	/// <summary>
	/// Taps left before ClickProduction fades obj_scret.
	/// </summary>
	private int counter = 10;



	// Use this for initialization
	void Awake()
	{
		base.Awake();
	}

	void Start()
	{
		obj_credit.SetActive(false);
		obj_option.SetActive(true);

		currentLang = GameManager.Get().tplayer.Language;
		popupList.value = Localization.language;

		// A toggle shows "on" only when the stored volume is exactly 1; any other value shows
		// "off".
		if (GameManager.Get()._bgmVolume == 1f)
		{
			sprite_music.spriteName = "option_toggle_on";
		}
		else
		{
			sprite_music.spriteName = "option_toggle_off";
		}

		if (GameManager.Get()._fxVolume == 1f)
		{
			sprite_sfx.spriteName = "option_toggle_on";
		}
		else
		{
			sprite_sfx.spriteName = "option_toggle_off";
		}
	}

	public void ShowCredit()
	{
		AudioController.Play("se_base_btn");
		obj_credit.SetActive(true);
		obj_option.SetActive(false);
	}

	public void CloseCredit()
	{
		AudioController.Play("se_base_btn");
		obj_credit.SetActive(false);
		obj_option.SetActive(true);
	}

	public void OnLanguage()
	{
		// The chosen entry is matched by substring. Each match sets both the saved language index
		// (0 to 3) and NGUI's Localization language, and a value matching none changes nothing.
		if (popupList.value.Contains("한국어"))
		{
			GameManager.Get().tplayer.Language = 0;
			Localization.language = "Korean";
		}
		else if (popupList.value.Contains("English"))
		{
			GameManager.Get().tplayer.Language = 1;
			Localization.language = "English";
		}
		else if (popupList.value.Contains("Thai"))
		{
			GameManager.Get().tplayer.Language = 2;
			Localization.language = "Thai";
		}
		else if (popupList.value.Contains("日本語"))
		{
			GameManager.Get().tplayer.Language = 3;
			Localization.language = "Japanese";
		}
	}

	public void ClickMusic()
	{
		AudioController.Play("se_base_btn");
		// Each click flips between 1 and 0, updating the sprite, the BGM category volume, the
		// "VolumeBGM" pref and GameManager's field together.
		if (GameManager.Get()._bgmVolume == 1f)
		{
			sprite_music.spriteName = "option_toggle_off";
			AudioController.SetCategoryVolume("BGM", 0f);
			PlayerPrefs.SetFloat("VolumeBGM", 0);
			GameManager.Get()._bgmVolume = 0f;
		}
		else
		{
			sprite_music.spriteName = "option_toggle_on";
			AudioController.SetCategoryVolume("BGM", 1f);
			PlayerPrefs.SetFloat("VolumeBGM", 1);
			GameManager.Get()._bgmVolume = 1f;
		}
	}

	public void ClickSFX()
	{
		AudioController.Play("se_base_btn");
		// Same flip as ClickMusic, applied to the FX category and the "VolumeFX" pref.
		if (GameManager.Get()._fxVolume == 1f)
		{
			sprite_sfx.spriteName = "option_toggle_off";
			AudioController.SetCategoryVolume("FX", 0f);
			PlayerPrefs.SetFloat("VolumeFX", 0);
			GameManager.Get()._fxVolume = 0f;
		}
		else
		{
			sprite_sfx.spriteName = "option_toggle_on";
			AudioController.SetCategoryVolume("FX", 1f);
			PlayerPrefs.SetFloat("VolumeFX", 1);
			GameManager.Get()._fxVolume = 1f;
		}
	}

	public void LoadDataFromCloud()
	{
		// The cloud load reports back through LoadCloudData with the loaded string.
		Action<string> cb = LoadCloudData;
		GooglePlayServiceManager.Get().LoadFromCloud(cb, GooglePlayServiceManager.SAVE_TYPE.SOM_Data);
	}

	/// <summary>
	/// Soms that came back from the cloud take the place of the basket's, and the scene shows them.
	/// </summary>
	public void LoadCloudData(string _data)
	{
		// A null or empty result leaves the current data untouched.
		if (string.IsNullOrEmpty(_data))
			return;

		GameManager.Get().tplayer.BasketSom = new List<OneBasketSom>();
		GameManager.Get().Load_SomData(_data);
		// Reloading the current scene by name makes its objects rebuild from the data just loaded.
		SceneManager.LoadScene(Application.loadedLevelName);
	}

	public void ClickClose()
	{
		AudioController.Play("se_base_btn");

		// Slides the popup up by 900 units and destroys it when the tween finishes.
		TweenPosition tweenPos = TweenPosition.Begin(gameObject, 0.5f, new Vector3(0, 900, 0));
		tweenPos.from = Vector3.zero;
		tweenPos.to = new Vector3(0, 900, 0);
		tweenPos.onFinished.Add(new EventDelegate(this, "OnHideFinished"));

		if (CallbackClose != null)
		{
			CallbackClose(0);
		}
	}

	public void OnHideFinished()
	{
		Destroy(gameObject);
	}


	public void ClickProduction()
	{
		// counter starts at 10 and the first ten taps bring it to 0. The eleventh tap fades
		// obj_scret from 1 to 0 over 2 seconds and resets the count to 10.
		if (counter <= 0)
		{
			TweenAlpha al = TweenAlpha.Begin(obj_scret, 2f, 0);
			al.from = 1;
			al.to = 0;

			counter = 10;
		}
		else
		{
			counter--;
		}
	}

}
