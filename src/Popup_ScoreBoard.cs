/*
 * Shows the end-of-run results panel and offers a rewarded ad that multiplies the run's gold.
 * OnScoreBoard slides the panel in, counts up distance, coins and leaves, and records a new best
 * distance. ReqeustBonus ignores repeat taps and starts RewardAD, which tries a Unity Ads rewarded
 * video first, then the AdColony interstitial requested in Start, and otherwise shows a plain
 * Unity ad and grants the reward at once. Each reward path ends in MultipleRewardForAD, which adds
 * gold and loads the basket scene.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System;

public class Popup_ScoreBoard : MonoBehaviour
{
    string ZoneID;
    string AppID;
    bool IsAdInitialized = false;
    /// <summary>
    /// Set by the OnRequestInterstitial handler when AdColony returns an ad, and cleared once that
    /// ad is shown.
    /// </summary>
    bool IsAdAvailable = false;
    AdColony.InterstitialAd Ad;
    /// <summary>
    /// The handlers are stored so OnDestroy can remove the same delegates from the static AdColony
    /// events.
    /// </summary>
    Action<string, bool, string, int> onRewardGranted;
    Action<AdColony.InterstitialAd> onRequestInterstitial;

    public UILabel label_score;
    public UILabel label_coin;
    public UILabel label_leaf;

    /// <summary>
    /// True while an ad is in progress; blocks ReqeustBonus until a result handler or the fallback
    /// path clears it.
    /// </summary>
    bool isAlreadyOpenAD = false;

    // Use this for initialization
    void Start()
    {
        label_score.text = "0";
        label_leaf.text = "0";

        AdColony.AppOptions appOptions = new AdColony.AppOptions();
        appOptions.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationAll;

        ZoneID = "YOUR_ADCOLONY_ZONE_ID";
        AppID = "YOUR_ADCOLONY_APP_ID";

        string[] zoneIds = new string[] {ZoneID};

        // Configure comes before the handlers and the first RequestInterstitialAd, so the reply to
        // that request is not missed.
        AdColony.Ads.Configure(AppID, appOptions, zoneIds);

        // 보상형 게시가 끝났을 경우.
        AdColony.Ads.OnRewardGranted += onRewardGranted = (string zoneId, bool success, string rewardName, int amount) =>
        {
            // Cleared on every reward callback, but only a successful one grants the bonus.
            isAlreadyOpenAD = false;

            if (success)
            {
                MultipleRewardForAD();
            }
        };

        // 저장된 게시를 갖고와서, 성공적으로 갖고 올 경우, 광고는 유효.
        AdColony.Ads.OnRequestInterstitial += onRequestInterstitial = (ad_) =>
        {
            Ad = ad_;
            IsAdAvailable = true;
        };

        // 광고를 로드를 시도.
        AdColony.AdOptions adOptions = new AdColony.AdOptions();
        adOptions.ShowPrePopup = false;
        adOptions.ShowPostPopup = false;

        AdColony.Ads.RequestInterstitialAd(ZoneID, adOptions);
    }

    void OnDestroy()
    {
        AdColony.Ads.OnRewardGranted -= onRewardGranted;
        AdColony.Ads.OnRequestInterstitial -= onRequestInterstitial;
    }

    public void OnScoreBoard()
    {
        Tweener t = transform.DOLocalMove(Vector3.zero, 1.0f);
        t.ChangeEndValue(Vector3.zero,false);

        double _distance = Scene_Explore.Get().result_distance;

        // Negative distance is clamped to 0 for both the count-up and the best-distance check.
        if (_distance < 0)
            _distance = 0;

        // Distance counts for 1 s after a 1 s delay; coins and leaves count for 0.5 s after a 2 s
        // delay, so they start once distance has finished.
        StartCoroutine(SetRunningNumberD(label_score, 0, _distance, 1.0f, 1.0f));
        StartCoroutine(SetRunningNumberL(label_coin, 0, Scene_Explore.Get().goldCount, 0.5f, 2.0f));
        StartCoroutine(SetRunningNumberL(label_leaf, 0, Scene_Explore.Get().leafCount, 0.5f, 2.0f));

        // Only a strictly greater distance replaces the record; it is reported only when signed
        // in, cast to long so 123.9 reports as 123.
        if (GameManager.Get().tplayer.highestdistance < _distance)
        {
            GameManager.Get().tplayer.highestdistance = _distance;

            if (GameManager.Get().isLoginGPGS && Social.localUser.authenticated)
                GooglePlayServiceManager.Get().ReportScore((long)_distance, GooglePlayServiceManager.TYPE.GODOFADVENTURE);
        }
    }

    public void GoToBasket()
    {
        // Player data is saved before the scene change so the new totals carry into the basket
        // scene.
        Scene_Basket.Get().SavePlayerData();

        SceneManager.LoadScene("Scene_Basket");
    }

    public void ReqeustBonus()
    {
        if (!isAlreadyOpenAD)
        {
            isAlreadyOpenAD = true;

            OnRequestRewardADs();
        }
    }

    /// <summary>
    /// Counts _label from _sNumber to _eNumber over _time seconds after _delay. Each frame it
    /// enlarges the font by 5 with a yellow outline, writes the interpolated value with thousand
    /// separators, then after the yield restores size, colour and effect, so the label pulses while
    /// counting. The final write shows exactly _eNumber, whatever step the last frame reached.
    /// </summary>
    IEnumerator SetRunningNumberL(UILabel _label ,long _sNumber ,long _eNumber ,float _time, float _delay)
    {
        float fDeltaTime = 0.0f;
        float fTotalTime = _time;
        long fCurValue = 0;
        float fStep = 0;

        yield return new WaitForSeconds(_delay);

        while (fStep < 1.0f)
        {
            fDeltaTime += Time.deltaTime;
            fStep = fDeltaTime / fTotalTime;
            fCurValue = Utility.myLerp(_sNumber, _eNumber, fStep);

            //현재 label 구성 보존
            int fsize = _label.fontSize;
            Color ocolor = _label.color;

            //조치
            int esize = fsize + 5;
            _label.fontSize = esize;
            _label.effectStyle = UILabel.Effect.Outline;
            _label.effectDistance = new Vector2(1, 1);
            _label.effectColor = Color.yellow;

            //숫자표시
            _label.text = String.Format("{0:#,##0}", fCurValue);

            yield return null;

            _label.fontSize = fsize;
            _label.color = ocolor;
            _label.effectStyle = UILabel.Effect.None;
        }

        _label.text = String.Format("{0:#,##0}", _eNumber);
    }

    /// <summary>
    /// Same as SetRunningNumberL for a double, shown with one decimal and an "m" suffix, e.g.
    /// 1234.56 becomes 1,234.6m.
    /// </summary>
    IEnumerator SetRunningNumberD(UILabel _label ,double _sNumber, double _eNumber ,float _time, float _delay)
    {
        float fDeltaTime = 0.0f;
        float fTotalTime = _time;
        double fCurValue = 0;
        float fStep = 0;

        yield return new WaitForSeconds(_delay);

        while (fStep < 1.0f)
        {
            fDeltaTime += Time.deltaTime;
            fStep = fDeltaTime / fTotalTime;
            fCurValue = Utility.myLerp(_sNumber, _eNumber, fStep);

            //현재 label 구성 보존
            int fsize = _label.fontSize;
            Color ocolor = _label.color;

            //조치
            int esize = fsize + 5;
            _label.fontSize = esize;
            _label.effectStyle = UILabel.Effect.Outline;
            _label.effectDistance = new Vector2(1, 1);
            _label.effectColor = Color.yellow;

            //숫자표시
            _label.text = String.Format("{0:#,##0.0}m", fCurValue);

            yield return null;

            _label.fontSize = fsize;
            _label.color = ocolor;
            _label.effectStyle = UILabel.Effect.None;
        }

        _label.text = String.Format("{0:#,##0.0}m", _eNumber);
    }

    public void OnRequestRewardADs()
    {
        StartCoroutine(RewardAD());
    }

    IEnumerator UnityAD()
    {
        float deltaTime = 0.0f;

        while (!UnityEngine.Advertisements.Advertisement.IsReady() && deltaTime < 1.0f)
        {
            yield return new WaitForSeconds(0.5f);
            deltaTime += Time.deltaTime;
        }

        if (UnityEngine.Advertisements.Advertisement.IsReady())
        {
            UnityEngine.Advertisements.Advertisement.Show();
        }


        GameManager.Get().isWatchAD = true;
    }

    protected void MultipleRewardForAD()
    {
        // Grants four times the gold collected this run (25 coins give 100 more), then saves and
        // leaves through GoToBasket.
        GameManager.Get().tplayer.AddGold((ulong)(Scene_Explore.Get().goldCount * 4));
        GoToBasket();
    }

    /// <summary>
    /// Polls the rewardedVideo placement every 0.5 s for about 1 s. If it is ready,
    /// HandleShowResult decides the reward. Otherwise it keeps requesting an AdColony ad for about
    /// 1 s and shows it, with the reward coming through OnRewardGranted; if none arrives, it shows
    /// a non-rewarded Unity ad and grants the bonus directly.
    /// </summary>
    IEnumerator RewardAD()
    {
        float deltaTime = 0.0f;

        while (!UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo") && deltaTime < 1.0f)
        {
            yield return new WaitForSeconds(0.5f);
            deltaTime += 0.5f;
        }

        if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
        {
            UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
            options.resultCallback = HandleShowResult;

            UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            deltaTime = 0.0f;

            while (!IsAdAvailable && deltaTime < 1.0f)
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
                AdColony.Ads.ShowAd(Ad);
                IsAdAvailable = false;
            }
            else
            {
                UnityEngine.Advertisements.Advertisement.Show();
                isAlreadyOpenAD = false;
                MultipleRewardForAD();
            }
        }

        // isWatchAD is set on every path once an ad has been started.
        GameManager.Get().isWatchAD = true;
    }

    private void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
    {
        // Only a finished video grants the bonus; skipped or failed results just clear
        // isAlreadyOpenAD so the bonus can be requested again.
        switch (result)
        {
            case UnityEngine.Advertisements.ShowResult.Finished:
                {
                    MultipleRewardForAD();
                }
                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                {

                }
                break;
            case UnityEngine.Advertisements.ShowResult.Failed:
                {

                }
                break;
        }

        isAlreadyOpenAD = false;
    }
}
