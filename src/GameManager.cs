/*
 * A single shared manager that loads the static game tables, stacks popups over the current scene
 * and restores saved player data. The private constructor runs once, through a static field
 * initializer, and fills somInfo, adventureLevel and shopInfo from CSV resources. It also preloads
 * the loading prefab. ShowPopup parents each new popup under the scene set by HandleSceneEntered,
 * so a scene must be registered first. It places the popup above every popup still tracked in
 * alerts, and popups leave that list through HandlePopupHided. Load_UserData rebuilds tplayer and
 * myEventData from PlayerPrefs keys that Scene_Base.SavePlayerData writes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameManager : EventPublisher 
{
	/// <summary>
	/// The initializer runs the private constructor the first time the class is used, so the CSV
	/// tables are loaded before Get can return. A parse failure there surfaces as a
	/// TypeInitializationException.
	/// </summary>
	private static GameManager singleton = new GameManager ();

	private GameManager()
	{
		Load_Som_Info ();
        Load_AdventureLevel_Info();
		Load_Shop_Info ();

		loadingPrefab = Resources.Load("Popups/Popup_Loading", typeof(GameObject)) as GameObject;
	}

	public static GameManager Get()
	{
		return singleton;
	}

	/// <summary>
	/// Popups shown and not yet removed. A destroyed popup compares equal to null under Unity's
	/// object equality, so entries can turn null until HasPopup prunes them.
	/// </summary>
	private List<Popup_Base> alerts = new List<Popup_Base>();
	/// <summary>
	/// The scene that new popups are attached to. It is null until HandleSceneEntered runs and
	/// after HandleSceneLeft clears it.
	/// </summary>
	private Scene_Base scene;
	private GameObject loadingPrefab;
	/// <summary>
	/// The popup opened by LockScreen, or null when the screen is not locked.
	/// </summary>
	private Popup_Base loadingPopup;
	public float _bgmVolume;
	public float _fxVolume;
	public float _voiceVolume;

	/// <summary>
	/// Scene_Base sets this when focus returns while Scene_Intro is loaded, instead of crediting
	/// offline progress there.
	/// </summary>
	public bool isreservedPoop;

	/// <summary>
	/// Filled field by field by Load_UserData and written whole as JSON by
	/// Scene_Base.SavePlayerData.
	/// </summary>
	public PlayerState tplayer = new PlayerState ();
	public List<Som_info> somInfo = new List<Som_info> ();
	public List<Adventure_level> adventureLevel = new List<Adventure_level>();
	public List<Shop_info> shopInfo = new List<Shop_info> ();
	public string exploer_charID;
	public float treeSceneTime;
	public float basketSceneTime;
	/// <summary>
	/// When false on focus return, Scene_Base loads Scene_Intro instead of crediting offline
	/// progress.
	/// </summary>
	public bool isFromIntro;
	public bool getNewSom;
	/// <summary>
	/// When set, offline gold is credited without a confirm popup, and Scene_Base then clears the
	/// flag.
	/// </summary>
	public bool isWatchAD;

	/// <summary>
	/// When true, Scene_Base.OnApplicationFocus neither saves nor credits offline progress.
	/// </summary>
	public bool DontSaveLoad;
	public bool isLoginGPGS;

	/// <summary>
	/// Selects which PlayerPrefs key, EVENT_ONE or EVENT_TWO, the event data is read from and
	/// written to.
	/// </summary>
	public bool isEventOne;
	public EventData myEventData = new EventData();

	void Awake()
	{
		singleton = this;
	}

	public Popup_Base ShowPopup(string id)
	{
		// The id is a prefab path under Resources/Popups.
		GameObject prefab = Resources.Load("Popups/" + id, typeof(GameObject)) as GameObject;
		return ShowPopup(prefab);
	}

	public Popup_Base ShowPopup(GameObject prefab)
	{
		// The instance is created as a child of the current scene, so scene must not be null here.
		GameObject obj = NGUITools.AddChild(scene.gameObject, prefab);
		Popup_Base popup = obj.GetComponent<Popup_Base>();
		UIPanel panel = obj.GetComponent<UIPanel>();

		// get the highest depth so far
		int highest = 0;
		// The new depth must exceed every tracked popup's depth, including that of popups opened
		// earlier but not yet removed.
		foreach (Popup_Base alert in alerts) {
			int d = alert.GetComponent<UIPanel>().depth;
			if (highest < d)
				highest = d;
		}

		// add popup
		alerts.Add(popup);

		// show at correct depth/zorder
		int depth = 4000 + (alerts.Count * 100) + 1;
		// The depth normally grows with the list size: one popup gives 4101 and three give 4301.
		// If a gap leaves a popup higher, the depth rises above it. For example, alerts holding
		// only a 4301 popup gives 4000+2*100+1=4201 here, which is at most 4301, so
		// i=(4301-4001)/100+1=4 and depth becomes 4401.
		if (highest >= depth) {
			int i = ((highest - 4001) / 100) + 1;
			depth = 4000 + (i * 100) + 1;
		}
		Utility.SetActiveNGUI(obj, true);
		UIPanel scene_panel = scene.GetComponent<UIPanel>();
		panel.transform.parent = scene_panel.transform;
		panel.depth = depth;

		//The below lines change the popups panels "Z Position Ordering" field to match the depth we're putting the prefab to
		panel.renderQueue = UIPanel.RenderQueue.StartAt;
		// The render queue starts at the same number as the depth. The loop below offsets nested
		// panels by the popup's depth, so a child at 2 under a popup at 4101 becomes 4103.
		// GetComponentsInChildren also returns the root panel, and the depth check skips it.
		panel.startingRenderQueue = depth;

		// make sure widgets render on top of other popups
		foreach (UIPanel panel2 in obj.GetComponentsInChildren<UIPanel>()) {
			// don't set (depth of 0 is highest, starting point) panel
			if (panel2.depth != depth)
				panel2.depth = panel.depth + panel2.depth;
		}
		
		return popup;
	}

	/// <summary>
	/// Only one loading popup is kept at a time. Hide only starts a tween, so the old popup stays
	/// in alerts until its OnDestroy calls HandlePopupHided.
	/// </summary>
	public void LockScreen()
	{
		if (loadingPopup != null)
			loadingPopup.Hide();

		loadingPopup = ShowPopup(loadingPrefab);
	}

	/// <summary>
	/// Does nothing when no loading popup is shown.
	/// </summary>
	public void UnlockScreen()
	{
		if (loadingPopup != null) {
			loadingPopup.Hide();
			loadingPopup = null;
		}
	}

	public bool HasPopup()
	{
		// remove invalid
		for (int i = alerts.Count - 1; i >= 0; --i) {
			if (alerts[i] == null) alerts.RemoveAt(i);
		}
		
		return alerts.Count > 0;
	}

	/// <summary>
	/// Called from Popup_Base.OnDestroy, so destroyed popups stop counting toward HasPopup and
	/// depth.
	/// </summary>
	public void HandlePopupHided(Popup_Base popup)
	{
		alerts.Remove(popup);
	}

	public void HandleSceneEntered(Scene_Base scene)
	{
		this.scene = scene;
	}

	public void HandleSceneLeft(Popup_Base scene)
	{
		// The scene is cleared only when the leaving object is the one registered, so a newer
		// scene that already registered is kept.
		if (this.scene == scene)
			this.scene = null;
	}

    #region -------------------------------- CSV FILE LOAD -------------------------------

    private void Load_Som_Info()
    {
        // Each row is a dictionary keyed by column header. A missing column throws
        // KeyNotFoundException and an unparsable value throws FormatException, and neither is
        // caught. float.Parse uses the current culture's number format.
        List<Dictionary<string, object>> data = CSVReader.Read("som_info");

        foreach (Dictionary<string, object> line in data)
        {
            Som_info new_data = new Som_info();

            new_data.INDEX = int.Parse(line["INDEX"].ToString());
            new_data.ID = line["ID"].ToString();
            new_data.NAME = line["NAME"].ToString();
            new_data.DESC = line["DESC"].ToString();
            new_data.IN_TIME = float.Parse(line["IN_TIME"].ToString());
            new_data.IN_COIN = long.Parse(line["IN_COIN"].ToString());
            new_data.OUT_TIME = float.Parse(line["OUT_TIME"].ToString());
            new_data.OUT_COIN = long.Parse(line["OUT_COIN"].ToString());
            new_data.HP = int.Parse(line["HP"].ToString());
            new_data.RECOVER_TIME = float.Parse(line["RECOVER_TIME"].ToString());

            this.somInfo.Add(new_data);
        }
    }
    private void Load_AdventureLevel_Info()
    {
        // Rows are appended in file order, so list position follows the CSV order and not the
        // LEVEL value.
        List<Dictionary<string, object>> data = CSVReader.Read("adventure_level");

        foreach (Dictionary<string, object> line in data)
        {
            Adventure_level new_data = new Adventure_level();

            new_data.LEVEL = int.Parse(line["LEVEL"].ToString());
            new_data.SPEED = float.Parse(line["SPEED"].ToString());
            new_data.RANGE = int.Parse(line["RANGE"].ToString());

            new_data.B_EASY = int.Parse(line["B_EASY"].ToString());
            new_data.B_MIDDLE = int.Parse(line["B_MIDDLE"].ToString());
            new_data.B_HARD = int.Parse(line["B_HARD"].ToString());
            new_data.B_DAMAGE = int.Parse(line["B_DAMAGE"].ToString());

            new_data.CE_DISTANCE = int.Parse(line["CE_DISTANCE"].ToString());
            new_data.CE_EASY = int.Parse(line["CE_EASY"].ToString());
            new_data.CE_MIDDLE = int.Parse(line["CE_MIDDLE"].ToString());
            new_data.CE_HARD = int.Parse(line["CE_HARD"].ToString());
            new_data.CE_DAMAGE = int.Parse(line["CE_DAMAGE"].ToString());

            new_data.LE_TIME = float.Parse(line["LE_TIME"].ToString());
            new_data.LE_CHANCE = int.Parse(line["LE_CHANCE"].ToString());
            new_data.LE_SPEED = float.Parse(line["LE_SPEED"].ToString());
            new_data.LE_DAMAGE = int.Parse(line["LE_DAMAGE"].ToString());

            new_data.P_HEART = int.Parse(line["P_HEART"].ToString());
            new_data.P_LEAF = int.Parse(line["P_LEAF"].ToString());
            new_data.LEVELUP_DISTANCE = int.Parse(line["LEVELUP_DISTANCE"].ToString());

            this.adventureLevel.Add(new_data);
        }

    }

    private void Load_Shop_Info()
    {
        // PlayerState and Scene_Base find rows by matching KEY and LEVEL, for example BASKETCAP,
        // TREELEVEL and MAKESOM at the player's upgrade level. PRICE is kept as a string.
        List<Dictionary<string, object>> data = CSVReader.Read("shop_info");

        foreach (Dictionary<string, object> line in data)
        {
            Shop_info new_data = new Shop_info();

            new_data.KEY = line["KEY"].ToString();
            new_data.LEVEL = int.Parse(line["LEVEL"].ToString());
            new_data.VALUE = float.Parse(line["VALUE"].ToString());
            new_data.UNIT = line["UNIT"].ToString();
            new_data.PRICE = line["PRICE"].ToString();

            this.shopInfo.Add(new_data);
        }
    }

    #endregion

    /// <summary>
    /// Expects BasketSom to be empty, because saved soms are appended. Fields not listed here keep
    /// their current values.
    /// </summary>
    public void Load_UserData()
    {
        // An empty string means nothing was saved, and tplayer keeps its constructor defaults.
        string userData = PlayerPrefs.GetString("USER_DATA", string.Empty);

        if (userData.Length > 0)
        {
            // Values are copied into the existing tplayer rather than replacing it, so that object
            // and its BasketSom list stay in place. BasketSom is filled from SOM_DATA below.
            PlayerState _tmpTPlayer = JsonUtility.FromJson<PlayerState>(userData);

            this.tplayer.gold = _tmpTPlayer.gold;
            this.tplayer.leaf = _tmpTPlayer.leaf;
            this.tplayer.makesom = _tmpTPlayer.makesom;
            this.tplayer.automerge = _tmpTPlayer.automerge;
            this.tplayer.treelevel = _tmpTPlayer.treelevel;
            this.tplayer.basketcap = _tmpTPlayer.basketcap;
            this.tplayer.poopspeed = _tmpTPlayer.poopspeed;
            this.tplayer.poopofftime = _tmpTPlayer.poopofftime;
            this.tplayer.heartprobability = _tmpTPlayer.heartprobability;
            this.tplayer.leafprobability = _tmpTPlayer.leafprobability;
            this.tplayer.reduceblockdamage = _tmpTPlayer.reduceblockdamage;
            this.tplayer.reduceplanedamage = _tmpTPlayer.reduceplanedamage;
            this.tplayer.reducebirddamage = _tmpTPlayer.reducebirddamage;
            this.tplayer.plusheart = _tmpTPlayer.plusheart;
            this.tplayer.deltaAutoMergeTime = _tmpTPlayer.deltaAutoMergeTime;
            this.tplayer.highestsomlevel = _tmpTPlayer.highestsomlevel;
            this.tplayer.highestdistance = _tmpTPlayer.highestdistance;
            this.tplayer.totalmadesom = _tmpTPlayer.totalmadesom;
            this.tplayer.lastFreePaperBoxTime = _tmpTPlayer.lastFreePaperBoxTime;
            this.tplayer.lastWatchAdTime = _tmpTPlayer.lastWatchAdTime;
            this.tplayer.treeSomCount = _tmpTPlayer.treeSomCount;
            this.tplayer.FreeAdCount = _tmpTPlayer.FreeAdCount;
            this.tplayer.tutorial = _tmpTPlayer.tutorial;
            this.tplayer.Language = _tmpTPlayer.Language;

            this.tplayer.myBookInfo = _tmpTPlayer.myBookInfo;
        }

        // Soms are stored under a separate key in a colon- and comma-separated format that
        // Load_SomData parses.
        string somData = PlayerPrefs.GetString("SOM_DATA", string.Empty);
        if (somData.Length > 0)
        {
            Load_SomData(somData);
        }

        // Without saved data, event one starts with 5 openings and event two with 30.
        if (isEventOne)
        {
            string strEventOne = PlayerPrefs.GetString("EVENT_ONE", string.Empty);
            if (strEventOne.Length > 0)
            {
                EventData _tmpEventOne = JsonUtility.FromJson<EventData>(strEventOne);
                this.myEventData.lastOpenEventBoxTime = _tmpEventOne.lastOpenEventBoxTime;
                this.myEventData.openCount = _tmpEventOne.openCount;
            }
            else
            {
                this.myEventData.openCount = 5;
            }

            // Writing an empty string to the other event's key makes a later read of it fall into
            // its default branch.
            PlayerPrefs.SetString("EVENT_TWO", string.Empty);
        }
        else
        {
            string strEventTwo = PlayerPrefs.GetString("EVENT_TWO", string.Empty);
            if (strEventTwo.Length > 0)
            {
                EventData _tmpEventTwo = JsonUtility.FromJson<EventData>(strEventTwo);
                this.myEventData.lastOpenEventBoxTime = _tmpEventTwo.lastOpenEventBoxTime;
                this.myEventData.openCount = _tmpEventTwo.openCount;
            }
            else
            {
                this.myEventData.openCount = 30;
            }


            // Mirrors the EVENT_TWO reset above, so switching events later starts EVENT_ONE from
            // its default of 5.
            PlayerPrefs.SetString("EVENT_ONE", string.Empty);
        }
    }

    /// <summary>
    /// Appends the soms of a SOM_DATA string to BasketSom.
    /// </summary>
    public void Load_SomData(string _data)
    {
        // The string holds colon-terminated entries of three comma-separated fields, as written by
        // Scene_Base.SavePlayerData. Because of the trailing colon, the last split piece is empty
        // and the length check skips it. For example, "3,x,0:5,y,12.5:" yields two soms.
        string[] somArray = _data.Split(':');

        for (int i = 0; i < somArray.Length; i++)
        {
            string[] somInfo = somArray[i].Split(',');

            if (somInfo[0].Length > 0)
            {
                OneBasketSom somData = new OneBasketSom();
                // The first field is parsed as an int and the second is passed through as a
                // string. The third, parsed as a float, becomes the recover time below.
                somData.MakeBasketSom(int.Parse(somInfo[0]), somInfo[1], true);                    
                somData.SetDeltaRecoverTime(float.Parse(somInfo[2]));

                this.tplayer.BasketSom.Add(somData);
            }
        }
    }
}
