/*
 * Player progress whose public fields are written to PlayerPrefs as JSON by Scene_Base and
 * restored by GameManager.Load_UserData. Most integer fields are upgrade levels that start at 1.
 * Code such as GetMaxBasketCapacity matches them against Shop_info rows by KEY and LEVEL. Gold
 * additions pass through a small queue, while subtractions change the balance directly.
 */
using System;
using System.Collections.Generic;

public class PlayerState
{
    public ulong gold = 0;
    public ulong leaf = 0;

    public int makesom = 1; //upgrade level
    public int automerge = 1; //upgrade level
    public float deltaAutoMergeTime = 0; //som Merge Check
    public int treelevel = 1; //upgrade level

    public int basketcap = 1; //upgrade level
    public int poopspeed = 1; //upgrade level
    public int poopofftime = 1; //upgrade level
    public int heartprobability = 1; //upgrade level
    public int leafprobability = 1; //upgrade level
    public int reduceblockdamage = 1; //upgrade level
    public int reduceplanedamage = 1; //upgrade level
    public int reducebirddamage = 1; //upgrade level
    public int plusheart = 1; //upgrade level

    public int highestsomlevel = 1;
    public ulong totalmadesom = 0;
    public double highestdistance = 0;

    /// <summary>
    /// Times are stored as DateTime tick counts in string form, so they survive the JSON round
    /// trip.
    /// </summary>
    public string lastFreePaperBoxTime = new DateTime(2017, 1, 1).Ticks.ToString();
    public string lastWatchAdTime = new DateTime(2017, 1, 1).Ticks.ToString();

    public int FreeAdCount = 0;

    public int tutorial = 0;

    /// <summary>
    /// One flag per book entry, 80 in all. Load_UserData replaces the whole array with the saved
    /// one.
    /// </summary>
    public bool[] myBookInfo = new bool[80];

    /// <summary>
    /// Scene_Base raises this on focus return for time spent away, capped by the TREELEVEL shop
    /// value.
    /// </summary>
    public int treeSomCount = 3;
    public int Language = 0;

    public List<OneBasketSom> BasketSom = new List<OneBasketSom>();

    public PlayerState()
    {
    }

    public int GetMaxBasketCapacity
    {
        get
        {
            // The row for the current basketcap level is used, and its VALUE is truncated to int.
            Shop_info data = GameManager.Get().shopInfo.Find(obj => obj.KEY == "BASKETCAP" && obj.LEVEL == this.basketcap);
            return (int)data.VALUE;//마이 바구니 갯수
        }
    }

    public ulong MyLeaf
    {
        get {
            return leaf;
        }
    }

    public ulong MyGold
    {
        get
        {
            return gold;
        }
    }

    /// <summary>
    /// Requires _gold not to exceed gold. In C#'s default unchecked context, a larger value wraps
    /// around to a huge ulong.
    /// </summary>
    public void SubGold(ulong _gold)
    {
        this.gold -= _gold;
    }

    public void SubLeaf(ulong _leaf)
    {
        this.leaf -= _leaf;
    }

    private List<ulong> goldQueue = new List<ulong>();
    private bool addingGold = false;

    /// <summary>
    /// Adds queued amounts to gold front to back, recursing until the queue is empty.
    /// </summary>
    private void AddGoldQueue()
    {
        if (goldQueue.Count == 0)
        {
            addingGold = false;
            return;
        }
        ulong _add = goldQueue[0];
        goldQueue.RemoveAt(0);

        this.gold += _add;
        AddGoldQueue();
    }

    /// <summary>
    /// The amount is queued first. The queue is drained only when it held no earlier entries and
    /// addingGold is false.
    /// </summary>
    public void AddGold(ulong _add)
    {
        goldQueue.Add(_add);
        if (this.addingGold || goldQueue.Count > 1)
            return;
        AddGoldQueue();
    }

    public void AddLeaf(ulong _add)
    {
        this.leaf += _add;
    }
}
