/*
 * Runs a timed auto-merge booster. A first tap on BuyItem shows a three-second guide, and a second
 * tap inside that window spends one leaf and starts the booster; SetAutoMerge starts it directly
 * with a given remaining time. While active, FixedUpdate calls Scene_Basket's AutoMerge every five
 * seconds, fills the timer sprite and copies the remaining time into the player's
 * deltaAutoMergeTime. When time runs out, Refresh swaps the active and inactive objects back.
 */
using UnityEngine;

public class Item_AutoMerge : MonoBehaviour {

    public GameObject obj_noActive;
    public GameObject obj_Active;
    public UISprite sprite_timer;
    public UILabel label_timer;

    public GameObject obj_tutorial;

    public UILabel label_guide;

    private bool isActived = false;

    private bool isShowGuide = false;

    /// <summary>
    /// Seconds until the next merge tick; 5f is both the period and the value the exact-equality
    /// check in FixedUpdate looks for.
    /// </summary>
    private float deltaTime = 5f;
    /// <summary>
    /// Remaining active seconds. BuyItem sets it to the shop VALUE plus one, so a 10-second item
    /// counts down from 11.
    /// </summary>
    private float deltaActiveTime = 11f;

    private float deltaGuideTime = 3f;

	// Use this for initialization
	void Start () {
	
	}

    void FixedUpdate()
    {
        if (isActived)
        {
            // deltaTime starts at exactly 5f, so the first tick of an activation merges at once
            // instead of waiting a full period.
            if (deltaTime == 5f)
            {
                Scene_Basket.Get().AutoMerge();
            }

            deltaActiveTime -= Time.deltaTime;

            deltaTime -= Time.deltaTime;

            if (deltaTime <= 0)
            {
                deltaTime = 5f;
                Scene_Basket.Get().AutoMerge();
            }
            else
            {
                // The fill drains with the period; for example, 2.5 s left gives 0.5.
                sprite_timer.fillAmount = deltaTime / 5f;
            }

            if (deltaActiveTime <= 0)
            {
                isActived = false;

                deltaActiveTime = 11f;

                GameManager.Get().tplayer.deltaAutoMergeTime = 0f;

                Refresh();
            }
            else
            {
                ShowRemainTime(deltaActiveTime);

                GameManager.Get().tplayer.deltaAutoMergeTime = deltaActiveTime;
            }
        }

        if (isShowGuide)
        {
            deltaGuideTime -= Time.deltaTime;

            if (deltaGuideTime <= 0)
            {
                isShowGuide = false;
                obj_tutorial.SetActive(false);
            }
        }
    }

    public void SetAutoMerge(float _deltaTime)
    {
        deltaActiveTime = _deltaTime;
        isActived = true;
        Refresh();
    }

    private void ShowRemainTime(float _time)
    {
        // For 75.4 s this gives 1 and 15, shown as 1:15; 42.9 s shows as 0:42.
        int _minute = (int)(_time / 60);
        int _second = (int)(_time % 60);

        if (_minute > 0)
        {
            label_timer.text = string.Format("{0}:{1:00}", _minute, _second);
        }
        else
        {
            label_timer.text = string.Format("0:{0:00}", _second);
        }
    }

    public void BuyItem()
    {
        if (isActived) return;

        // Outside the guide window, a tap only opens the guide for the item at the player's
        // current automerge level, and nothing is spent.
        if (!isShowGuide)
        {
            AudioController.Play("se_base_btn");

            Shop_info _shopInfo = GameManager.Get().shopInfo.Find(obj => (obj.KEY == "AUTOMERGE") && (obj.LEVEL == GameManager.Get().tplayer.automerge));

            label_guide.text = string.Format(Localization.Get("S00092", true), _shopInfo.VALUE);
            obj_tutorial.SetActive(true);
            deltaActiveTime = _shopInfo.VALUE + 1f;
            deltaGuideTime = 3f;
            isShowGuide = true;
        }
        else
        {
            // Inside the window, a tap either spends one leaf and activates or plays the error
            // sound; in both cases the guide closes.
            if (GameManager.Get().tplayer.MyLeaf >= 1)
            {
                GameManager.Get().tplayer.SubLeaf(1);

                UnityEngine.Analytics.Analytics.CustomEvent("RUN_AUTOMERGE", new System.Collections.Generic.Dictionary<string, object> { { "LEVEL", GameManager.Get().tplayer.automerge } });

                isActived = true;
                AudioController.Play("se_base_btn");
            }
            else
            {
                AudioController.Play("se_btn_error");
            }
            obj_tutorial.SetActive(false);
            isShowGuide = false;
        }

        Refresh();
    }

    private void Refresh()
    {
        obj_Active.SetActive(isActived);
        obj_noActive.SetActive(!isActived);
    }
}
