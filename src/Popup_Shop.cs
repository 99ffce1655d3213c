/*
 * Runs the shop popup, which has four tabs and a button that grants one free leaf per ad watched.
 * Start records each tab's rest and nudged positions, picks the opening tab and registers AdColony
 * handlers. OnDestroy removes those handlers again. RefreshTime works out the 30-minute ad
 * cooldown from the player's saved lastWatchAdTime, and Update counts it down on the timer label.
 * OnUnityAD tries a Unity Ads rewarded video first and falls back to an AdColony interstitial. The
 * isAlreadyOpenAD flag blocks a second start until a reward or result comes back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using System;

public class Popup_shop : Popup_Base
{
	public Panel_Harvest panelHarvest;
	public Panel_Adventure panelAdventure;
	public Panel_Box panelBox;
	public Panel_Leaf panelLeaf;

	public GameObject menu_harvest;
	public GameObject menu_adventure;
	public GameObject menu_box;
	public GameObject menu_leaf;

	/// <summary>
	/// When this is true at Start, the popup opens on the leaf tab instead of harvest.
	/// </summary>
	public bool goToLeafshop;

	public UILabel label_ad_timer;
	public Animator freeAd_ani;

	/// <summary>
	/// waitForAD is true while the countdown runs, and deltaADTime holds the seconds left.
	/// </summary>
	private bool waitForAD = false;
	private bool canWatchAD;
	private double deltaADTime;
	private DateTime lastADtime = new DateTime();

	private MENU current_menu;

	/// <summary>
	/// Index 0 of each pair is the tab's rest position and index 1 is the selected position, nudged
	/// right by 10, 12, 14 or 16 units.
	/// </summary>
	Vector3[] pHarvest = new Vector3[2];
	Vector3[] pAdventure = new Vector3[2];
	Vector3[] pBox = new Vector3[2];
	Vector3[] pLeaf = new Vector3[2];

	public void Awake()
	{
		TweenPosition tweenPos = TweenPosition.Begin(gameObject, 0.5f, Vector3.zero);
		tweenPos.from = new Vector3(-700, 0, 0);
		tweenPos.to = Vector3.zero;

		GameManager.Get().AddListener(this);
	}

	void Start()
	{
		pHarvest[0] = menu_harvest.transform.localPosition;
		pHarvest[1] = menu_harvest.transform.localPosition + Vector3.right * 10;

		pAdventure[0] = menu_adventure.transform.localPosition;
		pAdventure[1] = menu_adventure.transform.localPosition + Vector3.right * 12;

		pBox[0] = menu_box.transform.localPosition;
		pBox[1] = menu_box.transform.localPosition + Vector3.right * 14;

		pLeaf[0] = menu_leaf.transform.localPosition;
		pLeaf[1] = menu_leaf.transform.localPosition + Vector3.right * 16;


		if (goToLeafshop)
		{
			current_menu = MENU.LEAF;
		}
		else
		{
			current_menu = MENU.HARVEST;
		}

		Refresh();
		RefreshTime();

		AdColony.AppOptions options = new AdColony.AppOptions();
		options.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationAll;

		ZoneID = "YOUR_ADCOLONY_ZONE_ID";
		AppID = "YOUR_ADCOLONY_APP_ID";

		// Configure AdColony in your launch handler
		string[] all_zone_ids = { ZoneID };
		AdColony.Ads.Configure(AppID, options, all_zone_ids);
		// Each handler is stored in a field so OnDestroy can remove the same delegate from
		// AdColony's static events.
		AdColony.Ads.OnRewardGranted += onRewardGranted = (string zoneId, bool success, string rewardName, int amount) =>
		{
			// Any reward callback releases the ad lock. Only a successful one grants a leaf and
			// saves the time, which restarts the cooldown.
			isAlreadyOpenAD = false;
			if (success)
			{
				GameManager.Get().tplayer.AddLeaf(1);

				GameManager.Get().tplayer.lastWatchAdTime = UnbiasedTime.Instance.Now().ToLocalTime().Ticks.ToString();
				RefreshTime();
			}
		};

		AdColony.Ads.OnExpiring += onExpiring = (AdColony.InterstitialAd ad) =>
		{
			// An expiring ad is replaced by requesting a new one for its zone.
			AdColony.Ads.RequestInterstitialAd(ad.ZoneId, null);
		};

		AdColony.Ads.OnRequestInterstitial += onRequestInterstitial = (AdColony.InterstitialAd ad_) =>
		{
			// The loaded ad is kept for UnityAD's fallback, which shows it and clears
			// IsAdAvailable.
			Ad = ad_;
			IsAdAvailable = true;
		};

		AdColony.AdOptions adOptions = new AdColony.AdOptions();
		adOptions.ShowPrePopup = false;
		adOptions.ShowPostPopup = false;

		AdColony.Ads.RequestInterstitialAd(ZoneID, adOptions);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		AdColony.Ads.OnRewardGranted -= onRewardGranted;
		AdColony.Ads.OnExpiring -= onExpiring;
		AdColony.Ads.OnRequestInterstitial -= onRequestInterstitial;
	}

	// Update is called once per frame
	void Update()
	{
		if (waitForAD)
		{
			// The count drops by frame time each frame. For example, 125.4 seconds left gives min
			// 2 and sec 5, shown as "2:05"; under a minute shows "0:SS".
			deltaADTime -= Time.deltaTime;
			int min = (int)(deltaADTime / 60);
			int sec = (int)(deltaADTime % 60);

			if (min > 0)
			{
				label_ad_timer.text = string.Format("{0}:{1:00}", min, sec);
			}
			else
			{
				label_ad_timer.text = string.Format("0:{0:00}", sec);
			}

			if (deltaADTime <= 0)
			{
				// At zero the countdown stops, and RefreshTime recomputes the state from the saved
				// time.
				waitForAD = false;
				Utility.SetActive(label_ad_timer, false);
				canWatchAD = true;
				RefreshTime();
			}
		}
	}

	private void Refresh()
	{
		menu_harvest.transform.localPosition = (current_menu == MENU.HARVEST ? pHarvest[1] : pHarvest[0]);
		menu_adventure.transform.localPosition = (current_menu == MENU.ADVENTURE ? pAdventure[1] : pAdventure[0]);
		menu_box.transform.localPosition = (current_menu == MENU.BOX ? pBox[1] : pBox[0]);
		menu_leaf.transform.localPosition = (current_menu == MENU.LEAF ? pLeaf[1] : pLeaf[0]);


		Utility.SetActive(panelHarvest, (current_menu == MENU.HARVEST ? true : false));
		Utility.SetActive(panelAdventure, (current_menu == MENU.ADVENTURE ? true : false));
		Utility.SetActive(panelBox, (current_menu == MENU.BOX ? true : false));
		Utility.SetActive(panelLeaf, (current_menu == MENU.LEAF ? true : false));
	}

	public void RefreshTime()
	{
		DateTime now = UnbiasedTime.Instance.Now().ToLocalTime();
		// lastWatchAdTime holds a DateTime tick count as a string, and the ad unlocks 30 minutes
		// after it.
		lastADtime = new DateTime(long.Parse(GameManager.Get().tplayer.lastWatchAdTime));
		lastADtime = lastADtime.AddMinutes(30f);

		// If the last ad was 10 minutes ago, 20 minutes remain, so deltaADTime becomes 1200 and
		// the timer is shown.
		TimeSpan timeSpan = lastADtime - now;

		if (timeSpan.TotalSeconds > 0)
		{
			waitForAD = true;
			deltaADTime = timeSpan.TotalSeconds;
		}

		Utility.SetActive(label_ad_timer, (timeSpan.TotalSeconds > 0 ? true : false));
		// The animator's "show" integer is 0 when an ad can be watched and 1 while waiting.
		canWatchAD = (timeSpan.TotalSeconds <= 0 ? true : false);

		if (canWatchAD)
		{
			freeAd_ani.SetInteger("show", 0);
		}
		else
		{
			freeAd_ani.SetInteger("show", 1);
		}
	}

	public void ClickMenu(string _name)
	{
		if (_name == "Harvest")
		{
			current_menu = MENU.HARVEST;
		}
		else if (_name == "Adventure")
		{
			current_menu = MENU.ADVENTURE;
		}
		else if (_name == "Box")
		{
			current_menu = MENU.BOX;
		}
		else if (_name == "Leaf")
		{
			current_menu = MENU.LEAF;
		}
		else
		{
			// An unknown name puts every tab at rest and hides all four panels.
			current_menu = MENU.NONE;
		}

		Refresh();
	}

	public void ClickClose()
	{
		AudioController.Play("se_base_btn");

		TweenPosition tweenPos = TweenPosition.Begin(gameObject, 0.5f, new Vector3(0, -700, 0));
		tweenPos.from = Vector3.zero;
		tweenPos.to = new Vector3(-700, 0, 0);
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

	// Unity AD
	public void OnUnityAD()
	{
		// An ad starts only after the cooldown has ended and while no other ad is in progress.
		if (!canWatchAD)
		{
			AudioController.Play("se_btn_error");
			return;
		}

		if (isAlreadyOpenAD)
		{
			AudioController.Play("se_btn_error");
			return;
		}
		isAlreadyOpenAD = true;

		AudioController.Play("se_base_btn");
		StartCoroutine(UnityAD());
	}


	bool isAlreadyOpenAD;
	System.Collections.IEnumerator UnityAD()
	{
		float deltaTime = 0;
		// After an initial 0.5 s wait, Unity Ads is polled at most twice more (deltaTime goes 0,
		// 0.5, 1.0), so it waits about 1.5 s in all.
		yield return new WaitForSeconds(0.5f);

		while (!Advertisement.IsReady("rewardedVideo") && deltaTime < 1f)
		{
			yield return new WaitForSeconds(0.5f);
			deltaTime += 0.5f;
		}

		if (Advertisement.IsReady("rewardedVideo"))
		{
			// The reward for this path is granted in HandleShowResult.
			ShowOptions options = new ShowOptions
			{
				resultCallback = HandleShowResult
			};
			Advertisement.Show("rewardedVideo", options);
		}
		else
		{
			deltaTime = 0f;

			// This fallback requests an AdColony ad every 0.5 s, at most twice, until
			// OnRequestInterstitial sets IsAdAvailable.
			while (!IsAdAvailable && deltaTime < 1f)
			{
				AdColony.AdOptions adOptions = new AdColony.AdOptions();
				adOptions.ShowPrePopup = false;
				adOptions.ShowPostPopup = false;

				AdColony.Ads.RequestInterstitialAd(ZoneID, adOptions);

				deltaTime += 0.5f;
				yield return new WaitForSeconds(0.5f);
			}

			if (IsAdAvailable)
			{
				// The leaf for this path arrives later through the OnRewardGranted handler.
				AdColony.Ads.ShowAd(Ad);
				IsAdAvailable = false;
			}
			else
			{
				// When neither provider is ready, the default Advertisement.Show() is called, and
				// one leaf is granted and the cooldown started right away without waiting for a
				// result.
				Advertisement.Show();
				GameManager.Get().tplayer.AddLeaf(1);

				isAlreadyOpenAD = false;
				GameManager.Get().tplayer.lastWatchAdTime = UnbiasedTime.Instance.Now().ToLocalTime().Ticks.ToString();
				RefreshTime();
			}
		}

		// This is set once a path has been chosen, whichever path it was.
		GameManager.Get().isWatchAD = true;
	}

	void HandleShowResult(ShowResult result)
	{
		// Only a finished video grants the leaf and restarts the cooldown. Skipped and failed
		// results give nothing, but the lock is released in every case.
		switch (result)
		{
			case ShowResult.Finished:
				GameManager.Get().tplayer.AddLeaf(1);

				GameManager.Get().tplayer.lastWatchAdTime = UnbiasedTime.Instance.Now().ToLocalTime().Ticks.ToString();
				RefreshTime();
				break;
			case ShowResult.Skipped:
				break;
			case ShowResult.Failed:
				break;
		}

		isAlreadyOpenAD = false;
	}




	// AdColony
	private string ZoneID;
	private string AppID;
	private bool IsAdInitialized;
	private bool IsAdAvailable;

	private AdColony.InterstitialAd Ad;
	private Action<string, bool, string, int> onRewardGranted;
	private Action<AdColony.InterstitialAd> onExpiring;
	private Action<AdColony.InterstitialAd> onRequestInterstitial;



	private enum MENU
	{
		/// <summary>
		/// NONE is used by ClickMenu for names it does not recognise.
		/// </summary>
		NONE,
		HARVEST,
		ADVENTURE,
		BOX,
		LEAF
	}
}
