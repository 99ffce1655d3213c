/*
 * Shows a limited-use event box that can be opened once every six hours while the event lasts and
 * opens remain. RefreshTime derives the state from the stored event data. It hides the panel when
 * no opens remain or the end date has passed; otherwise it computes the time until the last open
 * plus six hours and either starts the FixedUpdate countdown or marks the box openable. OpenBox
 * spends one open, stamps the current time, recomputes the state, then rolls a fabric or wooden
 * box. Each roll creates rewards that go straight into the player's list or, in the basket scene,
 * are held until the box's callback adds them to the scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Panel_BoxEvent : MonoBehaviour
{
    public GameObject obj_panel;
    public UILabel label_count;
    public UILabel label_timer;
    public Animator eventBox_ani;
    /// <summary>
    /// The last open time shifted forward by six hours, which is the moment the box becomes
    /// openable again.
    /// </summary>
    private DateTime lastOpenTime = new DateTime();
    
    /// <summary>
    /// True while a positive wait remains; FixedUpdate only counts down and rewrites the timer
    /// while it is set.
    /// </summary>
    private bool waitForEvent;
    /// <summary>
    /// Seconds left until the box can be opened. RefreshTime seeds it and FixedUpdate decrements it
    /// by frame time.
    /// </summary>
    private double deltaEventTime;
    /// <summary>
    /// Gate for OpenBox. OpenBox clears it first, then RefreshTime recomputes it from the new
    /// timestamp.
    /// </summary>
    private bool canOpenEventBox;

    public Box_Wooden boxWooden;
    public Box_Fabric boxFabric;

    void Start()
    {
        CheckEventData();
    }

    void FixedUpdate()
    {
        if (waitForEvent)
        {
            deltaEventTime -= Time.deltaTime;

            // At an hour or more, the label shows whole hours rounded up; for example, 9000 s
            // gives _hour 2 and reads 3hrs.
            int _hour = (int)(deltaEventTime / 3600);
            if (_hour > 0)
            {
                label_timer.text = string.Format("{0}hrs", _hour + 1);
            }
            else
            {
                // Under an hour, the label shows minutes and seconds; for example, 3599 s reads
                // 59:59 and 42 s reads 0:42.
                int _minute = (int)((deltaEventTime) / 60);
                int _second = (int)((deltaEventTime) % 60);

                if (_minute > 0)
                {
                    label_timer.text = string.Format("{0}:{1:00}", _minute, _second);
                }
                else
                {
                    label_timer.text = string.Format("0:{0:00}", _second);
                }
            }
            
            // Once the wait ends, RefreshTime rechecks the open count and end date from the stored
            // data and sets the animator state.
            if (deltaEventTime <= 0)
            {
                waitForEvent = false;
                label_timer.text = "Open";
                canOpenEventBox = true;
                RefreshTime();
            }
            
        }
    }

    private void CheckEventData()
    {
        // Any count above zero goes through RefreshTime, which repeats the zero check itself.
        if (GameManager.Get().myEventData.openCount > 0)
        {
            RefreshTime();
        }
        else
        {
            obj_panel.SetActive(false);
        }
    }

    public void RefreshTime()
    {
        if (GameManager.Get().myEventData.openCount == 0)
        {
            obj_panel.SetActive(false);
            return;
        }


        // Times are compared in local ticks, which matches how OpenBox stores
        // lastOpenEventBoxTime.
        DateTime dateTimeNow = UnbiasedTime.Instance.Now().ToLocalTime();

        // EventEndDate and lastOpenEventBoxTime are stored as tick counts in strings; long.Parse
        // throws if either is not numeric.
        if (long.Parse(GameManager.Get().myEventData.EventEndDate) < dateTimeNow.Ticks)
        {
            obj_panel.SetActive(false);
            return;
        }

        lastOpenTime = new DateTime(long.Parse(GameManager.Get().myEventData.lastOpenEventBoxTime));
        // Example: a last open at 10:00 with the time now 13:30 gives lastOpenTime 16:00 and
        // remainTime 9000 seconds.
        lastOpenTime = lastOpenTime.AddHours(6);

        TimeSpan dateDiff = lastOpenTime - dateTimeNow;

        double remainTime = dateDiff.TotalSeconds;

        // Only a positive remainder starts the countdown; zero or a negative value leaves
        // waitForEvent unchanged.
        if (remainTime > 0)
        {
            waitForEvent = true;
            deltaEventTime = remainTime;
        }

        Utility.SetActive(label_timer, true);
        // A negative difference shows Open. Exactly zero leaves the previous text but still counts
        // as openable below.
        if (dateDiff.TotalSeconds < 0)
        {
            label_timer.text = "Open";
        }
        
        label_count.text = GameManager.Get().myEventData.openCount.ToString();
        canOpenEventBox = dateDiff.TotalSeconds <= 0 ? true : false;
        
        // The animator integer show is 0 when the box is openable and 1 while waiting.
        if (canOpenEventBox)
        {
            eventBox_ani.SetInteger("show", 0);
        }
        else
        {
            eventBox_ani.SetInteger("show", 1);
        }
    }

    public void OpenBox()
    {
        if (canOpenEventBox)
        {
            canOpenEventBox = false;

            // The count and timestamp change before RefreshTime runs. A box that used its last
            // open therefore hides the panel, and otherwise the next six-hour wait starts.
            GameManager.Get().myEventData.openCount--;
            GameManager.Get().myEventData.lastOpenEventBoxTime = UnbiasedTime.Instance.Now().ToLocalTime().Ticks.ToString();
            RefreshTime();


            // The event data decides which box type this event grants.
            if (GameManager.Get().myEventData.isWoodenBox)
            {
                OpenWoodenBox();
            }
            else
            {
                OpenFebricBox();
            }
        }
    }

    public void OpenFebricBox()
    {
        AudioController.Play("se_base_btn");
        AudioController.Play("se_chest_open");

        Analytics.CustomEvent("EVENT_FEBRICBOX", new Dictionary<string, object> { { "AMOUNT", 1 } });

        List<int> randomSom = new List<int>();
        List<OneBasketSom> getBasketSom = new List<OneBasketSom>();
        // Three draws, each adding exactly one id, so randomSom holds the three entries read
        // below.
        for (int i = 0; i < 3; ++i)
        {
            // Random.Range with int arguments excludes the maximum, so _rand is 1 to 100. The
            // ladder then gives id 8 at 9%, 7 at 15%, 6 at 20%, 5 at 45% and 4 at 11%.
            int _rand = UnityEngine.Random.Range(1, 101);

            if (_rand < 10)
            {
                OneBasketSom tempSom = new OneBasketSom();
                tempSom.MakeBasketSom(8, OneBasketSom.STATE.WORKING, true);
                // In the basket scene, the new item is held in getBasketSom and handed to
                // Scene_Basket by the callback registered below. In any other scene, it is
                // appended straight to the player's BasketSom list.
                if (Application.loadedLevelName == "Scene_Basket")
                {
                    getBasketSom.Add(tempSom);
                }
                else
                {
                    GameManager.Get().tplayer.BasketSom.Add(tempSom);
                }
                // The book flag for this id is set in every branch, whichever scene is loaded.
                GameManager.Get().tplayer.myBookInfo[8] = true;
                randomSom.Add(8);
            }
            else if (_rand < 25)
            {
                OneBasketSom tempSom = new OneBasketSom();
                tempSom.MakeBasketSom(7, OneBasketSom.STATE.WORKING, true);
                if (Application.loadedLevelName == "Scene_Basket")
                {
                    getBasketSom.Add(tempSom);
                }
                else
                {
                    GameManager.Get().tplayer.BasketSom.Add(tempSom);
                }
                GameManager.Get().tplayer.myBookInfo[7] = true;
                randomSom.Add(7);
            }
            else if (_rand < 45)
            {
                OneBasketSom tempSom = new OneBasketSom();
                tempSom.MakeBasketSom(6, OneBasketSom.STATE.WORKING, true);
                if (Application.loadedLevelName == "Scene_Basket")
                {
                    getBasketSom.Add(tempSom);
                }
                else
                {
                    GameManager.Get().tplayer.BasketSom.Add(tempSom);
                }
                GameManager.Get().tplayer.myBookInfo[6] = true;
                randomSom.Add(6);
            }
            else if (_rand < 90)
            {
                OneBasketSom tempSom = new OneBasketSom();
                tempSom.MakeBasketSom(5, OneBasketSom.STATE.WORKING, true);
                if (Application.loadedLevelName == "Scene_Basket")
                {
                    getBasketSom.Add(tempSom);
                }
                else
                {
                    GameManager.Get().tplayer.BasketSom.Add(tempSom);
                }
                GameManager.Get().tplayer.myBookInfo[5] = true;
                randomSom.Add(5);
            }
            else
            {
                OneBasketSom tempSom = new OneBasketSom();
                tempSom.MakeBasketSom(4, OneBasketSom.STATE.WORKING, true);
                if (Application.loadedLevelName == "Scene_Basket")
                {
                    getBasketSom.Add(tempSom);
                }
                else
                {
                    GameManager.Get().tplayer.BasketSom.Add(tempSom);
                }
                GameManager.Get().tplayer.myBookInfo[4] = true;
                randomSom.Add(4);
            }
        }

        // Sprite names pair the id with a 256 suffix; for example, id 7 gives 7@256.
        boxFabric.sprite_som1.spriteName = string.Format("{0}@256", randomSom[0]);
        boxFabric.sprite_som2.spriteName = string.Format("{0}@256", randomSom[1]);
        boxFabric.sprite_som3.spriteName = string.Format("{0}@256", randomSom[2]);
        Utility.SetActive(boxFabric, true);

        // The callback adds the held items to the basket scene and counts each one in makesom.
        // Outside that scene the list is empty and the callback does nothing.
        boxFabric.Insert_callback(() =>
        {
            foreach (OneBasketSom som in getBasketSom)
            {
                Scene_Basket.Get().AddBasketSom(som);
                GameManager.Get().tplayer.makesom++;
            }
        });
    }
    public void OpenWoodenBox()
    {
        AudioController.Play("se_base_btn");
        AudioController.Play("se_chest_open");

        Analytics.CustomEvent("EVENT_WOODENBOX", new Dictionary<string, object> { { "AMOUNT", 1 } });

        List<int> randomSom = new List<int>();
        List<OneBasketSom> getBasketSom = new List<OneBasketSom>();

        // Five draws. With _rand from 1 to 100, the ladder gives id 14 at 2%, 13 at 5%, 12 at 7%,
        // 11 at 15%, 10 at 20%, 9 at 40% and 8 at 11%.
        for (int i = 0; i < 5; ++i)
        {
            int _rand = UnityEngine.Random.Range(1, 101);

            if (_rand < 3)
            {
                OneBasketSom tempSom = new OneBasketSom();
                tempSom.MakeBasketSom(14, OneBasketSom.STATE.WORKING, true);
                // Same scene split as the fabric box: the item is deferred to the callback in
                // Scene_Basket and otherwise stored on the player at once.
                if (Application.loadedLevelName == "Scene_Basket")
                {
                    getBasketSom.Add(tempSom);
                }
                else
                {
                    GameManager.Get().tplayer.BasketSom.Add(tempSom);
                }
                GameManager.Get().tplayer.myBookInfo[14] = true;
                randomSom.Add(14);
            }
            else if (_rand < 8)
            {
                OneBasketSom tempSom = new OneBasketSom();
                tempSom.MakeBasketSom(13, OneBasketSom.STATE.WORKING, true);
                if (Application.loadedLevelName == "Scene_Basket")
                {
                    getBasketSom.Add(tempSom);
                }
                else
                {
                    GameManager.Get().tplayer.BasketSom.Add(tempSom);
                }
                GameManager.Get().tplayer.myBookInfo[13] = true;
                randomSom.Add(13);
            }
            else if (_rand < 15)
            {
                OneBasketSom tempSom = new OneBasketSom();
                tempSom.MakeBasketSom(12, OneBasketSom.STATE.WORKING, true);
                if (Application.loadedLevelName == "Scene_Basket")
                {
                    getBasketSom.Add(tempSom);
                }
                else
                {
                    GameManager.Get().tplayer.BasketSom.Add(tempSom);
                }
                GameManager.Get().tplayer.myBookInfo[12] = true;
                randomSom.Add(12);
            }
            else if (_rand < 30)
            {
                OneBasketSom tempSom = new OneBasketSom();
                tempSom.MakeBasketSom(11, OneBasketSom.STATE.WORKING, true);
                if (Application.loadedLevelName == "Scene_Basket")
                {
                    getBasketSom.Add(tempSom);
                }
                else
                {
                    GameManager.Get().tplayer.BasketSom.Add(tempSom);
                }
                GameManager.Get().tplayer.myBookInfo[11] = true;
                randomSom.Add(11);
            }
            else if (_rand < 50)
            {
                OneBasketSom tempSom = new OneBasketSom();
                tempSom.MakeBasketSom(10, OneBasketSom.STATE.WORKING, true);
                if (Application.loadedLevelName == "Scene_Basket")
                {
                    getBasketSom.Add(tempSom);
                }
                else
                {
                    GameManager.Get().tplayer.BasketSom.Add(tempSom);
                }
                GameManager.Get().tplayer.myBookInfo[10] = true;
                randomSom.Add(10);
            }
            else if (_rand < 90)
            {
                OneBasketSom tempSom = new OneBasketSom();
                tempSom.MakeBasketSom(9, OneBasketSom.STATE.WORKING, true);
                if (Application.loadedLevelName == "Scene_Basket")
                {
                    getBasketSom.Add(tempSom);
                }
                else
                {
                    GameManager.Get().tplayer.BasketSom.Add(tempSom);
                }
                GameManager.Get().tplayer.myBookInfo[9] = true;
                randomSom.Add(9);
            }
            else
            {
                OneBasketSom tempSom = new OneBasketSom();
                tempSom.MakeBasketSom(8, OneBasketSom.STATE.WORKING, true);
                if (Application.loadedLevelName == "Scene_Basket")
                {
                    getBasketSom.Add(tempSom);
                }
                else
                {
                    GameManager.Get().tplayer.BasketSom.Add(tempSom);
                }
                GameManager.Get().tplayer.myBookInfo[8] = true;
                randomSom.Add(8);
            }
        }
        // All five draws filled randomSom, so indices 0 to 4 exist for the five slots.
        boxWooden.sprite_som1.spriteName = string.Format("{0}@256", randomSom[0]);
        boxWooden.sprite_som2.spriteName = string.Format("{0}@256", randomSom[1]);
        boxWooden.sprite_som3.spriteName = string.Format("{0}@256", randomSom[2]);
        boxWooden.sprite_som4.spriteName = string.Format("{0}@256", randomSom[3]);
        boxWooden.sprite_som5.spriteName = string.Format("{0}@256", randomSom[4]);
        Utility.SetActive(boxWooden, true);

        // The closure captures only the deferred rewards from this open.
        boxWooden.Insert_callback(() =>
        {
            foreach (OneBasketSom som in getBasketSom)
            {
                Scene_Basket.Get().AddBasketSom(som);
                GameManager.Get().tplayer.makesom++;
            }
        });
    }
}
