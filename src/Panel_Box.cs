/*
 * Runs the shop's box panel: a paper box that is free after a rewarded ad once its hourly wait has
 * passed, and fabric and wooden boxes paid in leaf. RefreshTime derives the free-box state from
 * the saved last-open ticks and the daily ad count, and FixedUpdate counts the wait down and calls
 * RefreshTime at zero. OpenPaperBox either sells a paper box for 3 leaf while the wait runs or
 * starts an ad, Unity Ads first and AdColony second, whose callbacks grant the box, store the open
 * time and refresh. Each box roll adds basket entries, marks them in myBookInfo and shows a result
 * popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class Panel_Box : MonoBehaviour
{
	public Popup_shop parent;
	public Box_Paper boxPaper;
	public Box_Fabric boxFabric;
	public Box_Wooden boxWooden;
	public UILabel label_freeTime;
	// 무료 나무상자 UI 나타내는 오브젝트
	public GameObject obj_freeBox;
	// 상자 UI 나타내는 오브젝트
	public GameObject obj_NotFreeBox;
	// 무료상자 딜레이시간 나타내는 오브젝트
	public GameObject obj_freeTime;
	// 상자 아이콘, 캐릭터, 가격 연출 오브젝트 (맨 아래에 있는 오브젝트)
	public GameObject obj_adBoxPrice;

	/// <summary>
	/// Last free-box open time read from the save; RefreshTime moves it 60 minutes forward to get
	/// when the next free box is due.
	/// </summary>
	DateTime lastTime = default(DateTime);
	/// <summary>
	/// True while a countdown runs; FixedUpdate ticks only when set, and OpenPaperBox then sells a
	/// box for leaf instead of showing an ad.
	/// </summary>
	bool waitForFreeBox = false;
	/// <summary>
	/// Gate for starting an ad. It is cleared as soon as an ad starts so repeated taps are refused,
	/// and set again when the wait ends or an ad is skipped, fails or is not fully watched.
	/// </summary>
	bool canOpenBox = false;
	/// <summary>
	/// Seconds left in the countdown. RefreshTime and UnityAD declare locals of the same name, so
	/// there only this.deltaTime means the field.
	/// </summary>
	double deltaTime = 0;

	#region AdColony private variables
	private string ZoneID;
	private string AppID;
	private bool IsAdInitialized = false;
	private bool IsAdAvailable = false;
	private AdColony.InterstitialAd Ad;
	/// <summary>
	/// Handlers are kept in fields so OnDestroy can remove exactly these delegate instances from
	/// the AdColony events.
	/// </summary>
	private Action<string, bool, string, int> onRewardGranted;
	private Action<AdColony.InterstitialAd> onExpiring;
	private Action<AdColony.InterstitialAd> onRequestInterstitial;
	#endregion
	// Use this for initialization
	void Start ()
	{
		// Sets the box UI and countdown from saved data before any ad setup, so the panel state
		// does not depend on ads becoming available.
		RefreshTime();
		AdColony.AppOptions appOptions = new AdColony.AppOptions();
		appOptions.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationAll;
		ZoneID = "YOUR_ADCOLONY_ZONE_ID";
		AppID = "YOUR_ADCOLONY_APP_ID";
		AdColony.Ads.Configure(AppID, appOptions, ZoneID);
		
		//called when a rewarded ad has successfully been shown, provides name, and two parameters: 1) a bool value, True if the user viewed the full ad and False otherwise, and 2) amount rewarded as specified in the client-side Zone UI
		AdColony.Ads.OnRewardGranted += onRewardGranted = (string zoneId, bool success, string rewardName, int amount) =>
		{
			// A view that was not fully watched only re-enables the button for another try; no box
			// is given and no open time is stored.
			if ( success == true)
			{
				// 열어있는 무료 상자를 열어주고 현재시간을 마지막 무료상자 연 시간으로 만든다
				PaperBox(false);
				// Local-time ticks are stored as a string, the form RefreshTime parses back with
				// long.Parse.
				GameManager.Get().tplayer.lastFreePaperBoxTime = UnbiasedTime.Instance.Now().ToLocalTime().Ticks.ToString();
				RefreshTime();
			}
			else
			{
				canOpenBox = true;
			}
		};
		
		//called when an interstitial is about to expire, use this to request a new interstitial ad to keep the interstitial ad object valid
		AdColony.Ads.OnExpiring += onExpiring = (AdColony.InterstitialAd ad) =>
		{
			// Requests a replacement for the expiring ad's zone; the new ad object arrives through
			// OnRequestInterstitial.
			AdColony.Ads.RequestInterstitialAd(ad.ZoneId, null);
		};
		
		//called when an interstitial is successfully requested and provides an interstitial ad object as the parameter
		AdColony.Ads.OnRequestInterstitial += onRequestInterstitial = (AdColony.InterstitialAd ad_) =>
		{
			Ad = ad_;
			IsAdAvailable = true;
		};
		
		// Startup request so an AdColony ad may already be loaded when the player first taps the
		// free box.
		AdColony.AdOptions adOptions = new AdColony.AdOptions();
		adOptions.ShowPrePopup = false;
		adOptions.ShowPostPopup = false;
		AdColony.Ads.RequestInterstitialAd(ZoneID, adOptions);
	}

	void OnDestroy()
	{
		// Without unsubscribing, the AdColony events would keep invoking these lambdas after the
		// panel is destroyed.
		AdColony.Ads.OnRewardGranted -= onRewardGranted;
		AdColony.Ads.OnExpiring -= onExpiring;
		AdColony.Ads.OnRequestInterstitial -= onRequestInterstitial;
	}

	void FixedUpdate()
	{
		if(waitForFreeBox)
		{
			// Time.deltaTime inside FixedUpdate returns the fixed timestep, so the countdown drops
			// by elapsed seconds per physics step.
			deltaTime -= Time.deltaTime;
			// Example: 3725.4 seconds left gives minutes 62 and seconds 5, shown as 62:05; minutes
			// are never split into hours, so a wait until midnight can show values such as 300:00.
			int minutes = (int)(deltaTime / 60);
			int seconds = (int)(deltaTime % 60);
			if(minutes>0)
			{
				label_freeTime.text = string.Format("{0}:{1:00}", minutes, seconds);
			}
			else
			{
				label_freeTime.text = string.Format("0:{0:00}", seconds);
			}
			// Only this end-of-wait path clears waitForFreeBox; RefreshTime then re-derives the
			// state, which after a day change also resets the daily ad count.
			if(deltaTime <= 0)
			{			
				waitForFreeBox = false;
				// 무료 나무상자 기다리는 시간(1시간) 기다리면 무료 나무상자를 보여주고 광고 보고 나무상자 UI를 안보여줌.
				obj_freeBox.SetActive(true);
				obj_NotFreeBox.SetActive(false);
				canOpenBox = true;
				RefreshTime();
			}
		}
	}

	public void RefreshTime()
	{
		// lastFreePaperBoxTime must hold a tick-count string; long.Parse throws otherwise.
		lastTime = new DateTime(long.Parse(GameManager.Get().tplayer.lastFreePaperBoxTime));
		DateTime nowTime = UnbiasedTime.Instance.Now().ToLocalTime();
		// Midnight at the start of today in local time, used to tell whether the last free box was
		// opened today.
		DateTime tempTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day);
		
		//마지막 무료 상자를 오늘 열었으면
		if(tempTime <= lastTime)
		{
			// 무료 광고 횟수가 최대치면 다음날 되면 광고 보이게
			if(GameManager.Get().tplayer.FreeAdCount>=10)
			{
				//다음 날 날짜를 만듬
				DateTime tomorrowDate = tempTime.AddDays(1);
				// The wait runs to next midnight, e.g. 3 hours or 10800 seconds at 21:00. When it
				// ends, RefreshTime sees the last open as before today and resets FreeAdCount.
				TimeSpan deltaTime = tomorrowDate - nowTime;
				waitForFreeBox = true;
				this.deltaTime = deltaTime.TotalSeconds;
				canOpenBox = false;
				obj_freeBox.SetActive(false);
				obj_NotFreeBox.SetActive(true);
				obj_freeTime.SetActive(false);
				// Hiding the countdown label and raising the price group by 20 units is the layout
				// for the daily-limit state; the branch below puts it back at zero.
				obj_adBoxPrice.transform.localPosition = new Vector3(0f, 20f , 0f);
				return;
			}
			else
			{
				obj_freeTime.SetActive(true);
				obj_adBoxPrice.transform.localPosition = Vector3.zero;
			}
		}
		else
		{
			// A new day has started since the last free box, so the daily ad count starts over.
			GameManager.Get().tplayer.FreeAdCount=0;
		}
		// Example: last open 10:15, now 10:40, so due at 11:15 and delta is 2100 seconds; the
		// countdown starts and the paid box is shown. A negative delta shows the free box and
		// allows an ad.
		lastTime = lastTime.AddMinutes(60);
		TimeSpan delta = lastTime - nowTime;
		if(delta.TotalSeconds > 0)
		{
			waitForFreeBox = true;
			deltaTime = delta.TotalSeconds;
		}
		obj_freeBox.SetActive(delta.TotalSeconds < 0);
		obj_NotFreeBox.SetActive(delta.TotalSeconds > 0f);
		canOpenBox = ( delta.TotalSeconds <= 0 )? true : false;
	}

	// 무료 상자 여는 버튼의 콜백
	public void OpenPaperBox()
	{
		bool isSellingItem = false;
		// While the hourly wait runs, the same button sells a paper box for 3 leaf with the paid
		// odds instead of offering an ad.
		if(waitForFreeBox)
		{
			if(GameManager.Get().tplayer.MyLeaf < 3)
			{
				AudioController.Play("se_btn_error"); 
				return;
			}
			GameManager.Get().tplayer.SubLeaf(3);
			isSellingItem = true;
			PaperBox(isSellingItem);
		}
		else
		{
			if(!canOpenBox)
			{
				AudioController.Play("se_btn_error"); 
				return;
			}
			// Cleared before the ad starts so further taps are refused until a callback or the
			// countdown re-enables it.
			canOpenBox = false;
			OnUnityAD();
		}
		// Reached only after a purchase or an ad start; refusals return early with the error
		// sound.
		AudioController.Play("se_base_btn");
	}

	/// <summary>
	/// Rolls and grants one paper box, with r an integer from 1 to 100. Paid: r&lt;20 gives type 4
	/// (19%), r&lt;55 type 3 (35%), else type 2 (46%). Free: r&lt;20 gives 1 leaf (19%), r&lt;60
	/// gives 1000 to 3000 gold (40%), and the remaining 41% makes a second roll with the paid odds.
	/// </summary>
	private void PaperBox(bool _isSellingItem=false)
	{		
		AudioController.Play("se_chest_open");
		if(_isSellingItem)
		{
			string str = "PAID_PAPERBOX";
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("AMOUNT", 1);
			UnityEngine.Analytics.Analytics.CustomEvent(str, dic);	
		}
		else
		{
			string str = "FREE_PAPERBOX";
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("AMOUNT", 1);
			UnityEngine.Analytics.Analytics.CustomEvent(str, dic);	
		}
		bool isLeaf = false;
		bool isGold = false;
		ulong save_gold = 0;	
		List<int> hints = new List<int>();

		if(_isSellingItem)
		{
			int r = UnityEngine.Random.Range(1,101);
			if(r<20)
			{
				OneBasketSom tempSom = new OneBasketSom();
				tempSom.MakeBasketSom(4, OneBasketSom.STATE.WORKING, true);
				// In the basket scene the entry is handed to Scene_Basket.AddBasketSom; in any
				// other scene it is appended to the player's BasketSom list.
				if(Application.loadedLevelName == "Scene_Basket")
				{
					Scene_Basket.Get().AddBasketSom(tempSom);
				}
				else
				{
					GameManager.Get().tplayer.BasketSom.Add(tempSom);
				}
				GameManager.Get().tplayer.myBookInfo[4] = true;
				hints.Add(4);
			}
			else if(r<55)
			{
				OneBasketSom tempSom = new OneBasketSom();
				tempSom.MakeBasketSom(3, OneBasketSom.STATE.WORKING, true);
				if(Application.loadedLevelName == "Scene_Basket")
				{
					Scene_Basket.Get().AddBasketSom(tempSom);
				}
				else
				{
					GameManager.Get().tplayer.BasketSom.Add(tempSom);
				}
				GameManager.Get().tplayer.myBookInfo[3] = true;
				hints.Add(3);
			}
			else
			{
				OneBasketSom tempSom = new OneBasketSom();
				tempSom.MakeBasketSom(2, OneBasketSom.STATE.WORKING, true);
				if(Application.loadedLevelName == "Scene_Basket")
				{
					Scene_Basket.Get().AddBasketSom(tempSom);
				}
				else
				{
					GameManager.Get().tplayer.BasketSom.Add(tempSom);
				}
				GameManager.Get().tplayer.myBookInfo[2] = true;
				hints.Add(2);
			}
		}
		else
		{
			int r = UnityEngine.Random.Range(1,101);
			if(r<20)
			{
				boxPaper.label_gold.text = "1";
				isLeaf = true;
				GameManager.Get().tplayer.AddLeaf(1);
			}
			else if(r<60)
			{
				// Int Random.Range excludes its upper bound, so n runs from 1000 to 3000.
				int n = UnityEngine.Random.Range(1000, 3001);
				isGold = true;
				save_gold = (ulong)n;
				boxPaper.label_gold.text = string.Format("{0}", Utility.BeautyMoneyTiny(n));
				GameManager.Get().tplayer.AddGold((ulong)n);
			}
			else
			{
				int k = UnityEngine.Random.Range(1,101);
				if(k<20)
				{
					OneBasketSom tempSom = new OneBasketSom();
					tempSom.MakeBasketSom(4, OneBasketSom.STATE.WORKING, true);
					if(Application.loadedLevelName == "Scene_Basket")
					{
						Scene_Basket.Get().AddBasketSom(tempSom);
					}
					else
					{
						GameManager.Get().tplayer.BasketSom.Add(tempSom);
					}
					GameManager.Get().tplayer.myBookInfo[4] = true;
					hints.Add(4);
				}
				else if(k<55)
				{
					OneBasketSom tempSom = new OneBasketSom();
					tempSom.MakeBasketSom(3, OneBasketSom.STATE.WORKING, true);
					if(Application.loadedLevelName == "Scene_Basket")
					{
						Scene_Basket.Get().AddBasketSom(tempSom);
					}
					else
					{
						GameManager.Get().tplayer.BasketSom.Add(tempSom);
					}
					GameManager.Get().tplayer.myBookInfo[3] = true;
					hints.Add(3);
				}
				else
				{
					OneBasketSom tempSom = new OneBasketSom();
					tempSom.MakeBasketSom(2, OneBasketSom.STATE.WORKING, true);
					if(Application.loadedLevelName == "Scene_Basket")
					{
						Scene_Basket.Get().AddBasketSom(tempSom);
					}
					else
					{
						GameManager.Get().tplayer.BasketSom.Add(tempSom);
					}
					GameManager.Get().tplayer.myBookInfo[2] = true;
					hints.Add(2);
				}
			}
		}
		
		// The amount label is shown only for gold or leaf results; a basket entry shows just its
		// sprite.
		Utility.SetActive (boxPaper.label_gold, isGold || isLeaf);
		
		// from, to and delay are set after Begin so the label fades from transparent to opaque
		// over one second after a two-second delay.
		TweenAlpha tween = TweenAlpha.Begin(boxPaper.label_gold.gameObject, 1f, 1f, 0f);
		tween.from = 0f;
		tween.to = 1f;
		tween.delay = 2f;
		if(isGold)
		{
			boxPaper.sprite_som.spriteName = string.Format("gold@256");	
		}
		else if(isLeaf)
		{
			boxPaper.sprite_som.spriteName = string.Format("leaf@256");	
		}
		else
		{
			// Every path that grants neither gold nor leaf adds exactly one type, so hints[0] is
			// that type and names a "{type}@256" sprite.
			boxPaper.sprite_som.spriteName = string.Format("{0}@256", hints[0]);
			if(Application.loadedLevelName == "Scene_Tree")
			{
				Scene_Tree.Get().current_som+=1;
			}
		}
		Utility.SetActive(boxPaper, true);
	}

	public void OnUnityAD()
	{
		StartCoroutine(UnityAD());
	}

	private IEnumerator UnityAD()
	{
		// At first, wait for unity ad to be ready in a second.
		float deltaTime = 0f;
		// Polls every half second and gives Unity Ads about one second before falling back to
		// AdColony.
		while (!Advertisement.IsReady("rewardedVideo") && deltaTime < 1)
		{
			yield return new WaitForSeconds(0.5f);
			deltaTime += 0.5f;
		}
		// If unity ad is ready, call the API of unity ad.
		if(Advertisement.IsReady("rewardedVideo"))
		{
			ShowOptions options = new ShowOptions();  
			// The box is granted only in HandleShowBoxResult, which also counts the ad toward the
			// daily limit.
			options.resultCallback = HandleShowBoxResult;  
			
			Advertisement.Show("rewardedVideo", options);
		}
		// Unless unity ad is ready, call the API of ad colony.
		else
		{
			// Call ad colony's API to show ad as much as a half second, until adcolony video is ready.
			deltaTime = 0;
			// Re-requests an AdColony ad each half second for up to one second;
			// OnRequestInterstitial sets IsAdAvailable when one arrives.
			while(!IsAdAvailable && deltaTime < 1)
			{
				AdColony.AdOptions adOptions = new AdColony.AdOptions();
				adOptions.ShowPrePopup = false;
				adOptions.ShowPostPopup = false;
				AdColony.Ads.RequestInterstitialAd(ZoneID, adOptions);
				deltaTime += 0.5f;
				yield return new WaitForSeconds(0.5f);
			}
			// ad colony is available
			if(IsAdAvailable)
			{
				// The box for an AdColony ad is granted later by the OnRewardGranted handler.
				AdColony.Ads.ShowAd(Ad);
				IsAdAvailable = false;
			}
			// Ad colony isn't available. So, it's adfree.ad
			else
			{
				// With neither network ready, the box is granted right after the default Unity Ads
				// show call, without waiting for a result.
				Advertisement.Show();
				PaperBox(false);
				GameManager.Get().tplayer.lastFreePaperBoxTime = UnbiasedTime.Instance.Now().ToLocalTime().Ticks.ToString();
				RefreshTime();
			}
			// Both fallback outcomes count the ad when it is started, whereas the Unity Ads path
			// counts only a finished view.
			GameManager.Get().tplayer.FreeAdCount++;
		}
	}

	private void HandleShowBoxResult(ShowResult result)
	{
		// Finished grants the box, records the time and counts the ad; Skipped and Failed only
		// re-enable the button.
		switch (result)  
		{  
		case ShowResult.Finished:  
			PaperBox(false);
			GameManager.Get().tplayer.lastFreePaperBoxTime = UnbiasedTime.Instance.Now().ToLocalTime().Ticks.ToString();
			RefreshTime();
			GameManager.Get().tplayer.FreeAdCount++;
			break;  
		case ShowResult.Skipped:  
			canOpenBox = true;
			break;  
		case ShowResult.Failed:
			canOpenBox = true;
			break;  
		}  
	}

	/// <summary>
	/// Costs 10 leaf and grants three independently rolled entries: r&lt;10 type 8 (9%), r&lt;25
	/// type 7 (15%), r&lt;45 type 6 (20%), r&lt;90 type 5 (45%), else type 4 (11%).
	/// </summary>
	public void OpenFebricBox()
	{
		if(GameManager.Get().tplayer.MyLeaf < 10)
		{
			AudioController.Play("se_btn_error"); 
			return;
		}
		
		AudioController.Play("se_base_btn");
		AudioController.Play("se_chest_open");
		string str = "PAID_FEBRICBOX";
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("AMOUNT", 1);
		UnityEngine.Analytics.Analytics.CustomEvent(str, dic);	
		GameManager.Get().tplayer.SubLeaf(10);
		
		List<int> hints = new List<int>();
		
		// Three rolls always add three types, filling hints[0] to hints[2]; repeats are allowed
		// and each adds its own entry.
		for(int i=0; i<3; ++i)
		{
			int r = UnityEngine.Random.Range(1, 101);
			if(r<10)
			{
				OneBasketSom tempSom = new OneBasketSom();
				tempSom.MakeBasketSom(8, OneBasketSom.STATE.WORKING, true); // 왼쪽 2번째 숫자
				if(Application.loadedLevelName == "Scene_Basket")
				{
					Scene_Basket.Get().AddBasketSom(tempSom);
				}
				else
				{
					GameManager.Get().tplayer.BasketSom.Add(tempSom);
				}
				GameManager.Get().tplayer.myBookInfo[8] = true;
				hints.Add(8);
			}
			else if(r<25)
			{
				OneBasketSom tempSom = new OneBasketSom();
				tempSom.MakeBasketSom(7, OneBasketSom.STATE.WORKING, true);
				if(Application.loadedLevelName == "Scene_Basket")
				{
					Scene_Basket.Get().AddBasketSom(tempSom);
				}
				else
				{
					GameManager.Get().tplayer.BasketSom.Add(tempSom);
				}
				GameManager.Get().tplayer.myBookInfo[7] = true;
				hints.Add(7);
			}
			else if(r<45)
			{
				OneBasketSom tempSom = new OneBasketSom();
				tempSom.MakeBasketSom(6, OneBasketSom.STATE.WORKING, true);
				if(Application.loadedLevelName == "Scene_Basket")
				{
					Scene_Basket.Get().AddBasketSom(tempSom);
				}
				else
				{
					GameManager.Get().tplayer.BasketSom.Add(tempSom);
				}
				GameManager.Get().tplayer.myBookInfo[6] = true;
				hints.Add(6);
			}
			else if(r<90)
			{
				OneBasketSom tempSom = new OneBasketSom();
				tempSom.MakeBasketSom(5, OneBasketSom.STATE.WORKING, true);
				if(Application.loadedLevelName == "Scene_Basket")
				{
					Scene_Basket.Get().AddBasketSom(tempSom);
				}
				else
				{
					GameManager.Get().tplayer.BasketSom.Add(tempSom);
				}
				GameManager.Get().tplayer.myBookInfo[5] = true;
				hints.Add(5);
			}
			else
			{
				// 왼쪽 1번째 숫자
				OneBasketSom tempSom = new OneBasketSom();
				tempSom.MakeBasketSom(4, OneBasketSom.STATE.WORKING, true);
				if(Application.loadedLevelName == "Scene_Basket")
				{
					Scene_Basket.Get().AddBasketSom(tempSom);
				}
				else
				{
					GameManager.Get().tplayer.BasketSom.Add(tempSom);
				}
				GameManager.Get().tplayer.myBookInfo[4] = true;
				hints.Add(4);
			}
		}

		boxFabric.sprite_som1.spriteName = string.Format("{0}@256", hints[0]);
		boxFabric.sprite_som2.spriteName = string.Format("{0}@256", hints[1]);
		boxFabric.sprite_som3.spriteName = string.Format("{0}@256", hints[2]);
		
		Utility.SetActive(boxFabric, true);
	}

	/// <summary>
	/// Costs 35 leaf and grants five independently rolled entries: r&lt;3 type 14 (2%), r&lt;8 type
	/// 13 (5%), r&lt;15 type 12 (7%), r&lt;30 type 11 (15%), r&lt;50 type 10 (20%), r&lt;90 type 9
	/// (40%), else type 8 (11%).
	/// </summary>
	public void OpenWoodenBox()
	{
		if(GameManager.Get().tplayer.MyLeaf < 35)
		{
			AudioController.Play("se_btn_error"); 
			return;
		}
		
		AudioController.Play("se_base_btn");
		AudioController.Play("se_chest_open");
		
		GameManager.Get().tplayer.SubLeaf(35);
		
		string str = "PAID_WOODENBOX";
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("AMOUNT", 1);
		UnityEngine.Analytics.Analytics.CustomEvent(str, dic);	
		List<int> hints = new List<int>();
		
		for(int i=0; i<5; ++i)
		{
			int r = UnityEngine.Random.Range(1, 101);
			
			if(r<3)
			{
				OneBasketSom tempSom = new OneBasketSom();
				tempSom.MakeBasketSom(14, OneBasketSom.STATE.WORKING, true);
				if(Application.loadedLevelName == "Scene_Basket")
				{
					Scene_Basket.Get().AddBasketSom(tempSom);
				}
				else
				{
					GameManager.Get().tplayer.BasketSom.Add(tempSom);
				}
				GameManager.Get().tplayer.myBookInfo[14] = true;
				hints.Add(14);
			}
			else if(r<8)
			{
				OneBasketSom tempSom = new OneBasketSom();
				tempSom.MakeBasketSom(13, OneBasketSom.STATE.WORKING, true);
				if(Application.loadedLevelName == "Scene_Basket")
				{
					Scene_Basket.Get().AddBasketSom(tempSom);
				}
				else
				{
					GameManager.Get().tplayer.BasketSom.Add(tempSom);
				}
				
				GameManager.Get().tplayer.myBookInfo[13] = true;
				hints.Add(13);
			}
			else if(r<15)
			{
				OneBasketSom tempSom = new OneBasketSom();
				tempSom.MakeBasketSom(12, OneBasketSom.STATE.WORKING, true);
				if(Application.loadedLevelName == "Scene_Basket")
				{
					Scene_Basket.Get().AddBasketSom(tempSom);
				}
				else
				{
					GameManager.Get().tplayer.BasketSom.Add(tempSom);
				}
				GameManager.Get().tplayer.myBookInfo[12] = true;
				hints.Add(12);
			}
			else if(r<30)
			{
				OneBasketSom tempSom = new OneBasketSom();
				tempSom.MakeBasketSom(11, OneBasketSom.STATE.WORKING, true);
				if(Application.loadedLevelName == "Scene_Basket")
				{
					Scene_Basket.Get().AddBasketSom(tempSom);
				}
				else
				{
					GameManager.Get().tplayer.BasketSom.Add(tempSom);
				}
				GameManager.Get().tplayer.myBookInfo[11] = true;
				hints.Add(11);
			}
			else if(r<50)
			{
				OneBasketSom tempSom = new OneBasketSom();
				tempSom.MakeBasketSom(10, OneBasketSom.STATE.WORKING, true);
				if(Application.loadedLevelName == "Scene_Basket")
				{
					Scene_Basket.Get().AddBasketSom(tempSom);
				}
				else
				{
					GameManager.Get().tplayer.BasketSom.Add(tempSom);
				}
				GameManager.Get().tplayer.myBookInfo[10] = true;
				hints.Add(10);
			}
			else if(r<90)
			{
				OneBasketSom tempSom = new OneBasketSom();
				tempSom.MakeBasketSom(9, OneBasketSom.STATE.WORKING, true);
				if(Application.loadedLevelName == "Scene_Basket")
				{
					Scene_Basket.Get().AddBasketSom(tempSom);
				}
				else
				{
					GameManager.Get().tplayer.BasketSom.Add(tempSom);
				}
				GameManager.Get().tplayer.myBookInfo[9] = true;
				hints.Add(9);
			}
			else
			{
				OneBasketSom tempSom = new OneBasketSom();
				tempSom.MakeBasketSom(8, OneBasketSom.STATE.WORKING, true);
				if(Application.loadedLevelName == "Scene_Basket")
				{
					Scene_Basket.Get().AddBasketSom(tempSom);
				}
				else
				{
					GameManager.Get().tplayer.BasketSom.Add(tempSom);
				}
				GameManager.Get().tplayer.myBookInfo[8] = true;
				hints.Add(8);
			}
		}
		
		boxWooden.sprite_som1.spriteName = string.Format("{0}@256", hints[0]);
		boxWooden.sprite_som2.spriteName = string.Format("{0}@256", hints[1]);
		boxWooden.sprite_som3.spriteName = string.Format("{0}@256", hints[2]);
		boxWooden.sprite_som4.spriteName = string.Format("{0}@256", hints[3]);
		boxWooden.sprite_som5.spriteName = string.Format("{0}@256", hints[4]);
		
		// The popup is activated only after all five sprites are set, so it opens on this roll's
		// results.
		Utility.SetActive(boxWooden, true);
	}
}
