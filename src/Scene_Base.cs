/*
 * Base behaviour for scenes: fading and scaling in, saving on focus loss and crediting offline
 * progress on focus return. SavePlayerData writes the SOM_DATA, PAUSE_TIME, event and USER_DATA
 * keys that GameManager.Load_UserData reads back. On return, elapsed time since PAUSE_TIME adds
 * tree soms and basket gold and advances recovering soms. The shop, book and option popups open at
 * most once each, through flags that their close callbacks reset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Scene_Base : MonoBehaviour, EventListener 
{
    public delegate void Callback(int result);
	protected Callback callback;

	private DateTime PuaseTime;

	private bool isOpenedShop = false;
	private bool isOpenedBook = false;
    private bool isOpenedOption = false;

    /// <summary>
    /// Keeps SavePlayerData from running again while a save is in progress.
    /// </summary>
    private bool isSaving = false;

	public virtual void Awake()
	{
		// The screen stays awake and the game keeps running while unfocused.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.runInBackground = true;

		//tease Scene
		TweenAlpha tweenAlpha = TweenAlpha.Begin(this.gameObject, 0.2f, 1);
		// The scene fades from alpha 0 and grows from zero scale over 0.2 seconds.
		tweenAlpha.from = 0;
		TweenScale tweenScale = TweenScale.Begin(this.gameObject, 0.2f, Vector3.one);
		tweenScale.from = Vector3.zero;

		GameManager.Get().AddListener(this);
	}

	public virtual void Hide()
	{
        TweenScale.Begin(this.gameObject, 0.3f, Vector3.zero);
        TweenAlpha tweenAlpha = TweenAlpha.Begin(gameObject, 0.15f, 0);
        // The destroy is tied to the 0.15 second fade, so it happens before the 0.3 second shrink
        // completes.
        tweenAlpha.onFinished.Add(new EventDelegate(this, "OnHideFinished"));
	}

	public void OnHideFinished()
	{
		Destroy(gameObject);
	}

	public virtual void HandleEvent(GameEvent e)
	{
	}

	public virtual void OnApplicationFocus(bool focusStatus)
	{
		if (GameManager.Get().DontSaveLoad)
		{
			return;
		}

		if (focusStatus == false)
		{
            // No save happens from the intro or explore scenes.
            if (Application.loadedLevelName != "Scene_Intro" && Application.loadedLevelName != "Scene_Explore")
            {
                this.SavePlayerData();

                // totalmadesom is reported as the score only when logged in and the local user is
                // authenticated.
                if (GameManager.Get().isLoginGPGS && Social.localUser.authenticated)
                {
                    GooglePlayServiceManager.Get().ReportScore((long)GameManager.Get().tplayer.totalmadesom, GooglePlayServiceManager.TYPE.GODOFSOM);
                }
            }            
		}
		else
		{
            DateTime endTime = UnbiasedTime.Instance.Now();
            // Without a stored PAUSE_TIME, the default is now, giving zero elapsed seconds.
            string dateStr = PlayerPrefs.GetString("PAUSE_TIME", endTime.Ticks.ToString());
			DateTime startTime = new DateTime ();

			// An unparsable stored time ends the method without crediting anything.
			try{
				startTime = new DateTime (long.Parse(dateStr));
			}catch(Exception){
				return;
			}

			TimeSpan distance = endTime - startTime;
			double totalSeconds = distance.TotalSeconds;

			if (GameManager.Get().isFromIntro) {
                
				if (Application.loadedLevelName == "Scene_Intro") {
					GameManager.Get().isreservedPoop = true;
				}
                else if (Application.loadedLevelName != "Scene_Explore")
                {
                    // The stamp is reset to now, so a later focus return measures only from this
                    // point.
                    PlayerPrefs.SetString("PAUSE_TIME", endTime.Ticks.ToString());

					float makeSec = 0.0f;
					Shop_info treeInfo = GameManager.Get().shopInfo.Find(obj => obj.KEY == "TREELEVEL" && obj.LEVEL == GameManager.Get().tplayer.treelevel);
					int maxSomCount = (int)treeInfo.VALUE;
					Shop_info makeSomInfo = GameManager.Get().shopInfo.Find(obj => obj.KEY == "MAKESOM" && obj.LEVEL == GameManager.Get().tplayer.makesom);
					float makeSomTime = makeSomInfo.VALUE;
					makeSec = (float)totalSeconds;
					
					int newSom = 0;
					if (makeSec > makeSomTime){
						// Example: makeSomTime 30 and 100 seconds away give 3. With maxSomCount 10
						// and treeSomCount 8, only min(3,2)=2 are added. An absence no longer than
						// makeSomTime adds none.
						newSom = Mathf.Min((int)(makeSec / makeSomTime), maxSomCount - GameManager.Get().tplayer.treeSomCount);
                    }

                    // Outside the tree scene the count is raised directly and capped. Inside it,
                    // the soms are added through the tree manager after a one-second delay
                    // instead.
                    if (Application.loadedLevelName != "Scene_Tree")
                    {
                        GameManager.Get().tplayer.treeSomCount += newSom;
                        GameManager.Get().tplayer.treeSomCount = Mathf.Min(maxSomCount, GameManager.Get().tplayer.treeSomCount);
                    }

                    if (Application.loadedLevelName == "Scene_Tree"){
                        CoroutineManager.PerformWithDelay(() => {
                            for (int i = 0; i < newSom; i++)
                            {
                                Scene_Tree.Get().somTreeMrg.AddSom (true);
                            }
                        }, 1.0f);                        
                    }

					List<OneBasketSom> basketSomList = GameManager.Get().tplayer.BasketSom;
					ulong totalMoney = 0;
					
					foreach (OneBasketSom som in basketSomList) {
						// Earning time is capped at the poop-off time. Example: poopTime 5,
						// poopOffTime 60 and 200 seconds away give 60/5=12 payouts of GetPoopGold.
						// Under one second earns nothing.
						if (som.state == OneBasketSom.STATE.WORKING) {
							float poopTime = som.GetPoopTime (true);
							float poopOffTime = som.GetPoopOffTime ();
							double realTime = poopOffTime < totalSeconds ? poopOffTime : totalSeconds;

							if (realTime < 1) {
								continue;
							}

							int poopCount = (int)(realTime / poopTime);
							totalMoney += (ulong)poopCount * (ulong)som.GetPoopGold ();
						} else if (som.state == OneBasketSom.STATE.RECOVER) {
							// A recovering som earns nothing here. It returns to working if its
							// remaining recovery time has passed, or otherwise has that time
							// reduced by the seconds away.
							if (som.GetDeltaRecoverTimr () < totalSeconds) {
								som.state = OneBasketSom.STATE.WORKING;
							} else {
								float deltaRecoverTime = som.GetDeltaRecoverTimr () - (float)totalSeconds;
								som.SetDeltaRecoverTime(deltaRecoverTime);
							}
						}
					}

					if (totalMoney > 0) {
						// After an ad the gold is added silently and the flag cleared. Otherwise a
						// confirm popup shows the amount, and the gold is added at once either
						// way.
						if (GameManager.Get ().isWatchAD) {
                            GameManager.Get().isWatchAD = false;
							GameManager.Get().tplayer.AddGold (totalMoney);
						} else {
							Popup_Confirm temp = GameManager.Get ().ShowPopup ("Popup_Confirm") as Popup_Confirm;
							temp.label_text.text = string.Format(Localization.Get("S00142", true), Utility.ShortMoney (totalMoney, false));
							Font font = temp.label_text.trueTypeFont;
							// The glyphs are requested in the dynamic font textures so the popup
							// text renders at those sizes.
							font.RequestCharactersInTexture (Localization.Get("S00142", true), 40, FontStyle.Normal);
							Font font2 = temp.label_yes.trueTypeFont;
							font2.RequestCharactersInTexture ("OK", 60, FontStyle.Normal);

							GameManager.Get ().tplayer.AddGold (totalMoney);
						}
					}
				} 
			} else {
				SceneManager.LoadScene ("Scene_Intro");        
			}
		}
	}

    public void ShowPopupShop ()
	{
        AudioController.Play("se_base_btn");

        // The flag keeps the shop to one instance. It is reset only when the popup invokes its
        // close callback.
        if (!isOpenedShop) {
			isOpenedShop = true;
			var popupShop = GameManager.Get().ShowPopup ("Popup_Shop") as Popup_shop;
			popupShop.Insert_callback ((int result) => {
				isOpenedShop = false;
			});
		}
	}

	public void ShowPopupBook()
	{
        AudioController.Play("se_base_btn");

        // Opening the book clears the new-som flag even when the book is already open.
        GameManager.Get().getNewSom = false;

        if (!isOpenedBook)
        {
			isOpenedBook = true;
			var popupBook = GameManager.Get().ShowPopup ("Popup_Book") as Popup_Book;
			popupBook.Insert_callback ((int result) => {
				isOpenedBook = false;
			});
		}
	}

    public void ShowOption()
    {
        AudioController.Play("se_base_btn");

        if (!isOpenedOption)
        {
            isOpenedOption = true;
            
            var optionGame = GameManager.Get().ShowPopup("Popup_Option") as Popup_Option;
            optionGame.Insert_callback((int result) => {
                isOpenedOption = false;
            });
        }
    }

    public void SavePlayerData()
    {
        // Nothing is saved while fewer than 4 soms have been made and no leaf has been earned.
        if (GameManager.Get().tplayer.totalmadesom < 4 && GameManager.Get().tplayer.leaf == 0)
        {
            return;
        }

        if (this.isSaving)
        {
            return;
        }
        isSaving = true;

        List<OneBasketSom> somList = GameManager.Get().tplayer.BasketSom;

        // Each som becomes three comma-separated fields ending in a colon, the format Load_SomData
        // splits. Concatenating onto null yields plain text, and with no soms somStr stays null.
        string somStr = null;
        foreach (OneBasketSom som in somList)
        {
            var tempSom = som.GetSomData();
            somStr += tempSom[0] + "," + tempSom[1] + "," + tempSom[2] + ":";
        }

        PlayerPrefs.SetString("SOM_DATA", somStr);
        //deltaTime 체크용
        DateTime endTime = UnbiasedTime.Instance.Now();
        // This is the start time OnApplicationFocus measures offline progress from.
        PlayerPrefs.SetString("PAUSE_TIME", endTime.Ticks.ToString());

        // EVENT DATA
        string eventJson = JsonUtility.ToJson(GameManager.Get().myEventData);
        // The key choice mirrors Load_UserData, so each event keeps its own saved data.
        if (GameManager.Get().isEventOne)
        {
            PlayerPrefs.SetString("EVENT_ONE", eventJson);
        }
        else
        {
            PlayerPrefs.SetString("EVENT_TWO", eventJson);
        }

        string str = JsonUtility.ToJson(GameManager.Get().tplayer);

        PlayerPrefs.SetString("USER_DATA", str);
        // PlayerPrefs.Save writes the pending values to disk right away.
        PlayerPrefs.Save();
        isSaving = false;
    }
}
