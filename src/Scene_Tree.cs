/*
 * Controls the main tree scene. A static singleton is set in Awake so that Cell_SOM and SomTreeMrg
 * can reach the scene through Get. Start reads shop rows matched to the player's levels to get the
 * growth interval and slot count, sets up branches, and computes otherscenemade from
 * treeSceneTime. FixedUpdate turns touches into Cell_SOM harvests and counts down the growth
 * timer, which pauses while isFullTree is set. It calls SomTreeMrg.AddSom each interval and
 * refreshes the tutorial, basket fill sprites and gold, leaf and capacity labels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scene_Tree : Scene_Base
{
    /// <summary>
    /// Each Awake overwrites this field, and Get returns it as is.
    /// </summary>
    public static Scene_Tree singleton;
    public SomTreeMrg somTreeMrg;
    public GameObject obj_anchor;

    public GameObject obj_basket; 
    public UILabel label_som_capacity;
    public UILabel label_gold;
    public UILabel label_leaf;
    public GameObject obj_getNewSom;
    public GameObject obj_oneSom;
    public UISprite sprite_som_1st;
    public UISprite sprite_som_2nd;
    public UISprite sprite_som_3rd;

    [HideInInspector]
    public bool isFullTree;
    /// <summary>
    /// Seconds left until the next som grows.
    /// </summary>
    private float deltaTime;
    /// <summary>
    /// The number of usable slots, taken from the TREELEVEL row for the player's tree level.
    /// </summary>
    public int som_amount;
    /// <summary>
    /// The basket count used for display; it is set from BasketSom.Count in Start and raised by
    /// Cell_SOM when a flight lands.
    /// </summary>
    public int current_som;

    public GameObject obj_tutorial1;
    public GameObject obj_tutorial2;

    [HideInInspector]
    private bool isOpenedQuitGame;
    [HideInInspector]
    public int otherscenemade; 

    private void Awake()
    {
        singleton = this;
    }
    public static Scene_Tree Get()
    {
        return singleton;
    }

    // Use this for initialization
    void Start()
    {
        GameManager.Get().HandleSceneEntered(this);
        
        // Find returns the first shop row whose KEY and LEVEL both match.
        Shop_info makeSomInfo = GameManager.Get().shopInfo.Find(obj => obj.KEY == "MAKESOM" && obj.LEVEL == GameManager.Get().tplayer.makesom); 
        deltaTime = makeSomInfo.VALUE;               //레벨에 따른 소생성시간
        Shop_info treeInfo = GameManager.Get().shopInfo.Find(obj => obj.KEY == "TREELEVEL" && obj.LEVEL == GameManager.Get().tplayer.treelevel);
        som_amount = (int)treeInfo.VALUE;     //레벨에 따른 나뭇가지 갯수 
        somTreeMrg.CheckTreeBranch(GameManager.Get().tplayer.treelevel);
        // This runs after som_amount is set because it caps the catch-up amount by som_amount.
        CheckPlayOtherSceneTime();

        current_som = GameManager.Get().tplayer.BasketSom.Count;
        if (AudioController.IsPlaying("bgm_main") == false)
        {
            AudioController.PlayMusic("bgm_main");
        }
        // The flag set by Scene_Intro is consumed here, so OnApplicationFocus(true) runs once on
        // the first entry after the intro.
        if (GameManager.Get().isreservedPoop == true)
        {
            GameManager.Get().isreservedPoop = false;
            OnApplicationFocus(true);
        }

        //튜토리얼
        if(GameManager.Get().tplayer.tutorial == 0)
        {
            // While the tutorial is at step 0, entry 1 of myBookInfo is marked true.
            GameManager.Get().tplayer.myBookInfo[1] = true;
        }
        obj_tutorial1.SetActive(GameManager.Get().tplayer.tutorial == 0);
        obj_tutorial2.SetActive(false);
    }

    void Update()
    {
        // The isOpenedQuitGame check keeps a second quit popup from opening while one is showing.
        if (Input.GetKeyDown(KeyCode.Escape) && isOpenedQuitGame == false)
        {
            QuitGame();
        }
    }

    void FixedUpdate()
    {
        if (Input.touchCount >= 1)//이벤트 트리거 대신 처리할 코드
        {
            // The raycast uses the mouse position whenever at least one touch exists, and a
            // zero-direction 2D raycast returns the collider at that point. It repeats every
            // FixedUpdate while touching; ClickSom's hidden-sprite and alreadyClicked checks stop
            // repeated harvests.
            Vector2 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(wp, Vector2.zero);
            if (hit.collider != null)
            {
                Cell_SOM som = hit.collider.gameObject.GetComponent<Cell_SOM>();
                if (som != null)
                {
                    som.ClickSom();
                }
            }
        }
        // The tutorial moves from step 0 to step 1 once two pieces have been made in total.
        if (GameManager.Get().tplayer.tutorial == 0 && GameManager.Get().tplayer.totalmadesom >= 2)
        {
            obj_tutorial1.SetActive(false);
            obj_tutorial2.SetActive(true);
            GameManager.Get().tplayer.tutorial = 1;
        }

        // The timer freezes while the tree is full; ClickSom clears the flag.
        if (isFullTree == false)
        {
            deltaTime -= Time.deltaTime;
        }

        GameManager.Get().basketSceneTime += Time.deltaTime;
        obj_getNewSom.SetActive(GameManager.Get().getNewSom);
        if (deltaTime <= 0)
        {
            // If no slot is free, AddSom sets isFullTree, so the timer below stays frozen at its
            // reset value.
            somTreeMrg.AddSom();
            deltaTime = GetCreateSomTime();
        }

        
        // For example, capacity 20 with 12 pieces gives 0.6, so the first and second sprites show;
        // 20 shows only the third, and 0 shows none.
        float Persent = (float)current_som / GameManager.Get().tplayer.GetMaxBasketCapacity;
        Utility.SetActive(sprite_som_1st, (0 < Persent && Persent < 1));
        Utility.SetActive(sprite_som_2nd, (0.5f <= Persent && Persent < 1));
        Utility.SetActive(sprite_som_3rd, (1 <= Persent));

        label_gold.text = Utility.ShortMoney(GameManager.Get().tplayer.MyGold);
        label_leaf.text = Utility.ShortMoney(GameManager.Get().tplayer.MyLeaf);

        if (current_som > GameManager.Get().tplayer.GetMaxBasketCapacity)
        {
            // The NGUI colour tag paints the count red while it exceeds capacity.
            label_som_capacity.text = string.Format("[FF0000]{0}[-]/{1}", current_som, GameManager.Get().tplayer.GetMaxBasketCapacity);
        }
        else
        {
            label_som_capacity.text = string.Format("{0}/{1}", current_som, GameManager.Get().tplayer.GetMaxBasketCapacity);
        }
    }
    public void QuitGame()
    {
        isOpenedQuitGame = true;
        Popup_YESNO popup = GameManager.Get().ShowPopup("Popup_YESNO") as Popup_YESNO;
        popup.label_text.text = Localization.Get("S00151");
        // A result of 1 calls OnApplicationFocus(false) before quitting; any result clears the
        // popup guard.
        popup.Insert_callback((int result) =>
        {
            if (result == 1)
            {
                OnApplicationFocus(false);
                Application.Quit();
            }
            isOpenedQuitGame = false;
        });
    }

    public void UpGradeTree()
    {
        Shop_info treeInfo = GameManager.Get().shopInfo.Find(obj => obj.KEY == "TREELEVEL" && obj.LEVEL == GameManager.Get().tplayer.treelevel);
        som_amount = (int)treeInfo.VALUE;
        somTreeMrg.CheckTreeBranch(GameManager.Get().tplayer.treelevel);
    }

    public void GoToBasket()
    {
        AudioController.Play("se_base_btn");
        // Resets treeSceneTime to 0 before the basket scene loads.
        GameManager.Get().treeSceneTime = 0;
        SceneManager.LoadScene("Scene_Basket");
    }

    /// <summary>
    /// 리더보드를 보여준다.
    /// </summary>
	public void ShowLeaderBoard()
	{
		// isWatchAD is set before either showing the board or starting a login.
		GameManager.Get().isWatchAD = true;
		if (GameManager.Get().isLoginGPGS)
		{
			GooglePlayServiceManager.Get().ShowBoard();
		}
        else
        {
            GooglePlayServiceManager.Get().Login();
        }
	}

    private float GetCreateSomTime()
    {
        Shop_info makeSomInfo = GameManager.Get().shopInfo.Find(obj => obj.KEY == "MAKESOM" && obj.LEVEL == GameManager.Get().tplayer.makesom);
        return makeSomInfo.VALUE;  
    }
    private void CheckPlayOtherSceneTime()
    {
        float deltatime = 0;
        float makesom_time = GetCreateSomTime();
        deltatime = GameManager.Get().treeSceneTime;
        if (deltatime > makesom_time)
        {
            // The catch-up count is the whole intervals elapsed, capped by free slots; for
            // example, 100 seconds with a 30-second interval, 8 slots and 5 grown gives min(3, 3)
            // = 3. When the time does not exceed one interval, otherscenemade keeps its current
            // value.
            int amount = Mathf.Min((int)(deltatime / makesom_time), (som_amount - GameManager.Get().tplayer.treeSomCount));
            otherscenemade = amount;
        }
    }
    public override void OnApplicationFocus(bool focusStatus)
    {
        // Only forwards the call to Scene_Base.
        base.OnApplicationFocus(focusStatus);
    }
}
