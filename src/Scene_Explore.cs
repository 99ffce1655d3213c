/*
 * Runs the side-scrolling explore stage. A distance counter grows by moveSpeed on each physics
 * step, and as it crosses a separate threshold for each kind of object, the stage spawns brick
 * columns, coins, bonus items, background mountains, mad birds and paper planes under obj_anchor.
 * Start reads level 1 from GameManager's adventure table, scales the gaps by its speed, queues
 * three brick steps and creates the player's character. Brick layouts are planned ahead in
 * stepBricks: GenerateBricks takes the head of the queue, and GenerateBonus places coins between
 * that consumed step and the next queued one. Pausing disables the component, which stops both
 * Update and FixedUpdate.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scene_Explore : Scene_Base
{
	/// <summary>
	/// Set to 0.048 in Start and handed to the character as downward gravity in ReadySom, so Start
	/// must set it before ReadySom runs.
	/// </summary>
	[HideInInspector]
	public float GRAVITY;

	[HideInInspector]
	public float UP_GRAVITY;

	/// <summary>
	/// Assigned in Awake and returned by Get.
	/// </summary>
	public static Scene_Explore singleton;

	/// <summary>
	/// INDEX of the chosen character's Som_info, set in ReadySom; below 4, every som bonus is level
	/// 1.
	/// </summary>
	[Header("Change Bonus Som")]
	private int ExploreSomLevel;

	/// <summary>
	/// Meters after which som bonuses above level 1 can appear; it is also the divisor in the
	/// falling level-1 chance.
	/// </summary>
	public double Som_Made_Distance;

	/// <summary>
	/// Subtracted from ExploreSomLevel to cap the highest som bonus level, which never exceeds 4.
	/// </summary>
	public int Adjust_Level;

	/// <summary>
	/// Percentage points taken off the level-1 som chance for each extra multiple of
	/// Som_Made_Distance travelled.
	/// </summary>
	public double Reduce_Som1_Probability;

	[Space(5f)]
	public UI2DSprite sprite_back;

	public UISprite sprite_black;

	public GameObject obj_hp;

	public UISprite sprite_hp;

	public UILabel label_hp;

	public UILabel label_distance;

	public UILabel label_counter;

	public bool isDoubleHP;

	public bool isResume;

	/// <summary>
	/// When set, bonus colliders are created with larger radii so they are picked up from farther
	/// away.
	/// </summary>
	public bool isMagnet;

	public Popup_ScoreBoard popup_score;

	public Popup_StartItem popup_startItem;

	public Popup_Pause popup_pause;

	public GameObject obj_anchor;

	public ObjectPoolMrg poolMrg;

	public MountainMrg mountainMrg;

	public GameObject obj_brick;

	public GameObject obj_som;

	public GameObject obj_coin;

	public Exploer_SomPool somPool;

	public GameObject obj_alarm;

	private float min_BackX = -540f;

	/// <summary>
	/// Countdown seconds before the character starts flying; the label shows the value truncated,
	/// so 2.7 shows "2".
	/// </summary>
	private float counterForstart = Constants.GameInfo.WAIT_TIME_FOR_START;

	/// <summary>
	/// FIFO queue of planned brick columns; index 0 is the next column GenerateBricks will spawn.
	/// </summary>
	private List<StepBricks> stepBricks = new List<StepBricks>();

	/// <summary>
	/// Distance units per second, replaced by the level's SPEED. Objects copy it when they spawn,
	/// so a later change only affects new objects.
	/// </summary>
	private double moveSpeed = 0.3f;

	/// <summary>
	/// Ten seconds of travel at level 1 speed, subtracted from distance so the meter readout and
	/// level-up checks start from zero.
	/// </summary>
	private double baseBrickGap;

	/// <summary>
	/// Distance at which the next brick column spawns. Start scales it by speed, and each column
	/// then pushes it forward by GAP.
	/// </summary>
	private double BrickGap = 6.5;

	/// <summary>
	/// Distance of the next coin, advanced by BGAP. Since BGAP is GAP/16, sixteen coins fall in
	/// each brick interval, matching BonusIndex's 0–15 cycle.
	/// </summary>
	private double BonusGap = 6.6f;

	private double BigMountainGap = 1.0;

	private double MidMountainGap = 0.5;

	private double GAP = 1.0;

	private double BGAP = 0.0625;

	private bool isMadBirdActive;

	private double deltaMadBird;

	private float heart_probability;

	private float leaf_probability;

	private bool isPlaneActive;

	private double distancePaperPlane;

	private double PaperPlaneGap;

	[HideInInspector]
	public int leafCount;

	[HideInInspector]
	public int goldCount;

	private bool isShowStartItem;

	private Adventure_level levelInfo = new Adventure_level();

	[HideInInspector]
	public bool isPauseGame;

	/// <summary>
	/// Timer for the countdown tick sound: the first tick comes after 1.5 seconds, then one every
	/// second.
	/// </summary>
	private double deltaCount = 1.5;

	private double distance;

	private bool isMadeBrick;

	private bool isMadeBonus;

	private bool isMadeBigMountain;

	private bool isMadeMiddleMountain;

	/// <summary>
	/// Position of the current coin within its 16-coin cycle; index 8 may also carry a som, leaf or
	/// heart item.
	/// </summary>
	private int BonusIndex;

	private double currentBigMountain;

	private double currentMidMountatin;

	/// <summary>
	/// Separate travel counter that arms makeBonusSom every 10 units past baseBrickGap; with
	/// baseBrickGap 3, the first arming is at 13.
	/// </summary>
	private double som_distance;

	private bool makeBonusSom;

	/// <summary>
	/// Four coin heights for the current cycle, filled at BonusIndex 0 and cleared at 15.
	/// </summary>
	private List<float> stepY = new List<float>();

	[HideInInspector]
	public OneSomExploer mySom;

	/// <summary>
	/// Brick step most recently spawned; GenerateBonus uses its opening as the starting height for
	/// coins.
	/// </summary>
	private StepBricks current;

	public static Scene_Explore Get()
	{
		return singleton;
	}

	/// <summary>
	/// Disabling the component when any table is empty keeps Start and the update loops from
	/// reading missing data while the intro scene loads.
	/// </summary>
	private void Awake()
	{
		singleton = this;
		if (GameManager.Get().adventureLevel.Count == 0 || GameManager.Get().shopInfo.Count == 0 || GameManager.Get().somInfo.Count == 0)
		{
			SceneManager.LoadScene("Scene_Intro");
			enabled = false;
		}
	}

	private void Start()
	{
		GRAVITY = 0.048f;
		UP_GRAVITY = 0.94f;
		GameManager.Get().HandleSceneEntered(this);
		AudioController.StopMusic();
		AudioController.PlayMusic("bgm_explore");
		obj_alarm.SetActive(false);
		obj_hp.transform.localPosition = new Vector3(0f, 550f, 0f);
		label_distance.transform.localPosition = new Vector3(label_distance.transform.localPosition.x, 550f, 0f);
		// The stage always begins at level 1; higher levels are loaded by PrepareStepBricks.
		levelInfo = GameManager.Get().adventureLevel.Find((Adventure_level obj) => obj.LEVEL == 1);
		moveSpeed = levelInfo.SPEED;
		// With SPEED 0.3 this gives 3, then BrickGap becomes 1.95 and BonusGap 1.98 after the
		// scaling below.
		baseBrickGap = 10.0 * moveSpeed;
		if (levelInfo.LE_TIME > 0f)
		{
			deltaMadBird = levelInfo.LE_TIME;
			isMadBirdActive = true;
		}
		else
		{
			isMadBirdActive = false;
		}
		if (levelInfo.CE_DISTANCE > 0)
		{
			isPlaneActive = true;
			PaperPlaneGap = levelInfo.CE_DISTANCE;
			// BrickGap is still the unscaled 6.5 here, because the speed scaling happens a few
			// lines later.
			distancePaperPlane = BrickGap + PaperPlaneGap;
		}
		else
		{
			isPlaneActive = false;
		}
		// Shop values are fractions added on top of the level's base leaf and heart chances, which
		// FixedUpdate uses when it rolls bonus items.
		heart_probability = GameManager.Get().shopInfo.Find((Shop_info obj) => obj.KEY == "HEARTPROBABILITY" && obj.LEVEL == GameManager.Get().tplayer.heartprobability).VALUE;
		leaf_probability = GameManager.Get().shopInfo.Find((Shop_info obj) => obj.KEY == "LEAFPROBABILITY" && obj.LEVEL == GameManager.Get().tplayer.leafprobability).VALUE;
		BrickGap *= moveSpeed;
		BonusGap *= moveSpeed;
		// Must follow the baseBrickGap assignment, since PrepareStepBricks measures level-up
		// distance against it.
		PrepareStepBricks();
		ReadySom();
		currentBigMountain = BigMountainGap * moveSpeed;
		currentMidMountatin = MidMountainGap * moveSpeed;
		ReadyMountain(5);
		popup_startItem.CheckProductPrice();
		// Offers start items only if the player's gold covers at least one of the three prices;
		// the flag lets the countdown close the popup later.
		if (GameManager.Get().tplayer.gold >= popup_startItem.price_product1 || GameManager.Get().tplayer.gold >= popup_startItem.price_product2 || GameManager.Get().tplayer.gold >= popup_startItem.price_product3)
		{
			popup_startItem.PrePareProduct();
			isShowStartItem = true;
		}
	}

	/// <summary>
	/// The same meter value the distance label shows, and negative while the opening offset has not
	/// yet been covered.
	/// </summary>
	public double result_distance
	{
		get
		{
			return distance - baseBrickGap;
		}
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			PauseGame();
		}
	}

	private void FixedUpdate()
	{
		GameManager.Get().treeSceneTime += Time.deltaTime;
		GameManager.Get().basketSceneTime += Time.deltaTime;
		// The countdown phase lasts while the counter label is visible; spawning continues
		// meanwhile, because distance advances on every step.
		if (label_counter.gameObject.activeSelf)
		{
			deltaCount -= Time.deltaTime;
			if (deltaCount <= 0.0)
			{
				deltaCount = 1.0;
				AudioController.Play("se_adventure_countdown");
			}
			if (counterForstart > 0f)
			{
				label_counter.text = $"{(int)counterForstart}";
				counterForstart -= Time.deltaTime;
			}
			else
			{
				mySom.current_state = OneSomExploer.ACTION_TYPE.FLYING;
				Utility.SetActive(label_counter, isActive: false);
				AudioController.Play("se_adventure_start");
				obj_hp.transform.DOLocalMoveY(446f, 2f);
				label_distance.transform.DOLocalMoveY(400f, 2f);
				if (isShowStartItem)
				{
					popup_startItem.CloseProduct();
				}
			}
		}
		else
		{
			double meters = distance - baseBrickGap;
			if (meters > 0.0)
			{
				label_distance.text = $"{(int)meters} m";
			}
		}
		// Time.deltaTime inside FixedUpdate is the fixed step length.
		distance += moveSpeed * Time.deltaTime;
		if (distance >= currentBigMountain && !isMadeBigMountain)
		{
			isMadeBigMountain = true;
			// A big mountain spawns one time in three. After a spawn the next check comes 1× or 5×
			// BigMountainGap ahead; after a miss it comes 4× ahead.
			int roll = UnityEngine.Random.Range(0, 3);
			if (roll == 0)
			{
				GenerateMountain(MountainMrg.TYPE.BIG);
				roll = UnityEngine.Random.Range(0, 2);
				if (roll == 0)
				{
					currentBigMountain = distance + BigMountainGap;
				}
				else
				{
					currentBigMountain = distance + BigMountainGap * 5.0;
				}
			}
			else
			{
				currentBigMountain = distance + BigMountainGap * 4.0;
			}
		}
		isMadeBigMountain = false;
		if (distance >= currentMidMountatin && !isMadeMiddleMountain)
		{
			isMadeBigMountain = true;
			// A middle mountain spawns half the time. The next check then comes 1× or 2×
			// MidMountainGap ahead after a spawn, or 3× ahead after a miss.
			int roll = UnityEngine.Random.Range(0, 2);
			if (roll == 0)
			{
				GenerateMountain(MountainMrg.TYPE.MIDDLE);
				roll = UnityEngine.Random.Range(0, 2);
				if (roll == 0)
				{
					currentMidMountatin = distance + MidMountainGap;
				}
				else
				{
					currentMidMountatin = distance + MidMountainGap * 2.0;
				}
			}
			else
			{
				currentMidMountatin = distance + MidMountainGap * 3.0;
			}
		}
		isMadeBigMountain = false;
		som_distance += moveSpeed * Time.deltaTime;
		// Resetting to baseBrickGap rather than zero keeps the 10-unit spacing between armings;
		// the flag stays set until the som is placed at BonusIndex 8.
		if (som_distance - baseBrickGap >= 10.0 && !makeBonusSom)
		{
			makeBonusSom = true;
			som_distance = baseBrickGap;
		}
		if (distance >= BonusGap && !isMadeBonus)
		{
			isMadeBonus = true;
			if (BonusIndex == 8)
			{
				if (makeBonusSom)
				{
					// Range's upper bound is exclusive, so roll is 1 or 2, giving an even split
					// between a top and a bottom som.
					int roll = UnityEngine.Random.Range(1, 3);
					if (roll == 1)
					{
						GenerateBonus(ObjectPoolMrg.TYPE.SOM);
					}
					else
					{
						GenerateBonus(ObjectPoolMrg.TYPE.SOM, _isCreat: true, _isTop: false);
					}
					makeBonusSom = false;
				}
				else
				{
					// Chances are percentages scaled by the shop bonus: P_LEAF 10 with
					// leaf_probability 0.5 gives 15, so rolls 1–15 give a top leaf and the next
					// (int)heartChance rolls give a top heart.
					int roll = UnityEngine.Random.Range(1, 101);
					float leafChance = levelInfo.P_LEAF + levelInfo.P_LEAF * leaf_probability;
					float heartChance = levelInfo.P_HEART + levelInfo.P_HEART * heart_probability;
					if (roll <= (int)leafChance)
					{
						GenerateBonus(ObjectPoolMrg.TYPE.LEAF);
					}
					else if (roll <= (int)heartChance + (int)leafChance)
					{
						GenerateBonus(ObjectPoolMrg.TYPE.HEART);
					}
					int bottomRoll = UnityEngine.Random.Range(1, 101);
					// If the top got a leaf, the bottom can only get a heart; otherwise the bottom
					// rolls the same leaf and heart bands as the top.
					if (roll <= (int)leafChance)
					{
						if (bottomRoll < (int)heartChance)
						{
							GenerateBonus(ObjectPoolMrg.TYPE.HEART, _isCreat: true, _isTop: false);
						}
					}
					else if (bottomRoll <= (int)leafChance)
					{
						GenerateBonus(ObjectPoolMrg.TYPE.LEAF, _isCreat: true, _isTop: false);
					}
					else if (bottomRoll <= (int)heartChance + (int)leafChance)
					{
						GenerateBonus(ObjectPoolMrg.TYPE.HEART, _isCreat: true, _isTop: false);
					}
				}
			}
			// Every bonus threshold spawns a coin, whatever item was added above.
			GenerateBonus(ObjectPoolMrg.TYPE.COIN);
			BonusGap += BGAP;
			BonusIndex++;
			if (BonusIndex > 15)
			{
				BonusIndex = 0;
			}
		}
		isMadeBonus = false;
		if (distance >= BrickGap && !isMadeBrick)
		{
			isMadeBrick = true;
			BrickGap += GAP;
			// Consumes the head of stepBricks; the queue is refilled through GenerateStepBricks.
			GenerateBricks();
		}
		isMadeBrick = false;
		// The bird timer runs only after the countdown, and it restarts from LE_TIME whether or
		// not the chance roll spawns a bird.
		if (isMadBirdActive && !label_counter.gameObject.activeSelf)
		{
			deltaMadBird -= Time.deltaTime;
			if (deltaMadBird <= 0.0)
			{
				deltaMadBird = levelInfo.LE_TIME;
				GenerateMadBird();
			}
		}
		if (isPlaneActive && !label_counter.gameObject.activeSelf)
		{
			if (distance >= distancePaperPlane)
			{
				distancePaperPlane += PaperPlaneGap;
				GeneratePaperPlane();
			}
		}
		else
		{
			// While planes are off or the countdown runs, the threshold tracks distance, so the
			// first plane after the countdown spawns on the next step.
			distancePaperPlane = distance;
		}
	}

	/// <summary>
	/// Checks for a level-up first, then queues _Max new columns. Each column is ten rows, and rows
	/// marked 1 form the opening.
	/// </summary>
	private void PrepareStepBricks(int _Max = 3)
	{
		// Advances at most one level per call, and only when the meters reached exceed
		// LEVELUP_DISTANCE and a higher level exists.
		if (distance - baseBrickGap >= levelInfo.LEVELUP_DISTANCE && levelInfo.LEVEL < GameManager.Get().adventureLevel.Count)
		{
			levelInfo = GameManager.Get().adventureLevel.Find((Adventure_level obj) => obj.LEVEL == levelInfo.LEVEL + 1);
			moveSpeed = levelInfo.SPEED;
			if (levelInfo.LE_TIME > 0f)
			{
				deltaMadBird = levelInfo.LE_TIME;
				isMadBirdActive = true;
			}
			else
			{
				isMadBirdActive = false;
			}
			if (levelInfo.CE_DISTANCE > 0)
			{
				isPlaneActive = true;
				PaperPlaneGap = levelInfo.CE_DISTANCE;
				// Planes are scheduled from the current distance, unlike the initial schedule in
				// Start.
				distancePaperPlane = distance + PaperPlaneGap;
			}
			else
			{
				isPlaneActive = false;
			}
		}
		for (int i = 0; i < _Max; i++)
		{
			int low;
			int high;
			// RANGE widens the band where an opening can be centred; Range's upper bound is
			// exclusive, so RANGE 1 gives centre 4 or 5. Any other value queues nothing.
			switch (levelInfo.RANGE)
			{
			case 1:
				low = 4;
				high = 6;
				break;
			case 2:
				low = 3;
				high = 7;
				break;
			case 3:
				low = 2;
				high = 8;
				break;
			case 4:
				low = 1;
				high = 9;
				break;
			default:
				return;
			}
			int center = UnityEngine.Random.Range(low, high);
			int openSize = 5;
			// B_HARD and B_MIDDLE are cumulative percent thresholds. With 20 and 50, there is a
			// 20% chance of a 3-row opening, 30% of 4 rows and 50% of 5 rows.
			int roll = UnityEngine.Random.Range(1, 101);
			if (roll <= levelInfo.B_HARD)
			{
				openSize = 3;
			}
			else if (roll <= levelInfo.B_MIDDLE)
			{
				openSize = 4;
			}
			else
			{
				openSize = 5;
			}
			int[] cells = new int[10];
			// A 5-row opening centred at 5 covers rows 3–7. For 4 rows the bottom is raised by
			// one, so centre 5 covers rows 4–7.
			int top = center + openSize / 2;
			int bottom = center - openSize / 2;
			bottom = ((openSize == 4) ? (bottom + 1) : bottom);
			// Shifts the whole window back inside rows 0–9 and keeps its size: centre 8 with size
			// 5 becomes rows 5–9, and centre 1 becomes rows 0–4.
			if (top > 9)
			{
				int shift = 9 - top;
				top += shift;
				bottom += shift;
			}
			else if (bottom < 0)
			{
				top -= bottom;
				bottom = 0;
			}
			for (int j = bottom; j <= top; j++)
			{
				cells[j] = 1;
			}
			StepBricks step = new StepBricks(cells);
			step.damage = levelInfo.B_DAMAGE;
			stepBricks.Add(step);
		}
	}

	/// <summary>
	/// Queues a single column; this may also trigger a level-up.
	/// </summary>
	public void GenerateStepBricks()
	{
		PrepareStepBricks(1);
	}

	private void ReadySom()
	{
		// The character's INDEX selects the prefab from somPool and is remembered in
		// ExploreSomLevel for som bonus levels.
		Som_info som_info = GameManager.Get().somInfo.Find((Som_info obj) => obj.ID == GameManager.Get().exploer_charID);
		ExploreSomLevel = som_info.INDEX;
		GameObject som = Instantiate(somPool.GetReadySom(som_info.INDEX), Vector3.zero, Quaternion.identity);
		som.transform.parent = obj_anchor.transform;
		som.transform.localScale = Vector3.one;
		som.tag = "Som";
		som.transform.localPosition = new Vector3(75f, 500f, 0f);
		mySom = som.GetComponent<OneSomExploer>();
		mySom.MakeBasketSom(GameManager.Get().exploer_charID);
		mySom.gravity = new Vector3(0f, -GRAVITY, 0f);
		// The 180° turn about Y flips the character to face the other way.
		mySom.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
	}

	/// <summary>
	/// Scatters _count mountains at random x between -300 and 300. Big mountains move at 0.3× and
	/// middle ones at 0.5× moveSpeed, and the bottom strips at 0.6×, giving a parallax effect; a
	/// null from the pool is skipped.
	/// </summary>
	private void ReadyMountain(int _count)
	{
		for (int i = 0; i < _count; i++)
		{
			int roll = UnityEngine.Random.Range(0, 2);
			MountainMrg.TYPE type = MountainMrg.TYPE.NONE;
			if (roll == 0)
			{
				type = MountainMrg.TYPE.BIG;
			}
			else
			{
				type = MountainMrg.TYPE.MIDDLE;
			}
			GameObject mountain = mountainMrg.PopObject(type);
			if (mountain != null)
			{
				if (type == MountainMrg.TYPE.BIG)
				{
					mountain.transform.localPosition = new Vector3(UnityEngine.Random.Range(-300f, 300f), mountain.transform.localPosition.y, 0f);
					mountain.GetComponent<Cell_Mountain>().moveSpeed = moveSpeed * 0.3f;
				}
				else
				{
					mountain.transform.localPosition = new Vector3(UnityEngine.Random.Range(-300f, 300f), mountain.transform.localPosition.y, 0f);
					mountain.GetComponent<Cell_Mountain>().moveSpeed = moveSpeed * 0.5;
				}
				mountain.GetComponent<Cell_Mountain>().isMove = true;
			}
		}
		mountainMrg.bottom_setA_0.GetComponent<Cell_Mountain>().moveSpeed = moveSpeed * 0.6f;
		mountainMrg.bottom_setA_0.GetComponent<Cell_Mountain>().isMove = true;
		mountainMrg.bottom_setB_0.GetComponent<Cell_Mountain>().moveSpeed = moveSpeed * 0.6f;
		mountainMrg.bottom_setB_0.GetComponent<Cell_Mountain>().isMove = true;
		mountainMrg.bottom_setA_1.GetComponent<Cell_Mountain>().moveSpeed = moveSpeed * 0.6f;
		mountainMrg.bottom_setA_1.GetComponent<Cell_Mountain>().isMove = true;
		mountainMrg.bottom_setB_1.GetComponent<Cell_Mountain>().moveSpeed = moveSpeed * 0.6f;
		mountainMrg.bottom_setB_1.GetComponent<Cell_Mountain>().isMove = true;
	}

	/// <summary>
	/// Like ReadyMountain's spawn, except the mountain starts at x 0.
	/// </summary>
	private void GenerateMountain(MountainMrg.TYPE _type)
	{
		GameObject mountain = mountainMrg.PopObject(_type);
		if (mountain != null)
		{
			if (_type == MountainMrg.TYPE.BIG)
			{
				mountain.transform.localPosition = new Vector3(0f, mountain.transform.localPosition.y, 0f);
				mountain.GetComponent<Cell_Mountain>().moveSpeed = moveSpeed * 0.3f;
			}
			else
			{
				mountain.transform.localPosition = new Vector3(0f, mountain.transform.localPosition.y, 0f);
				mountain.GetComponent<Cell_Mountain>().moveSpeed = moveSpeed * 0.5;
			}
			mountain.GetComponent<Cell_Mountain>().isMove = true;
		}
	}

	private void GenerateBricks()
	{
		if (stepBricks.Count == 0)
		{
			return;
		}
		// Removing the head also makes it current, which GenerateBonus needs as the starting
		// height for the next coin cycle.
		current = stepBricks[0];
		stepBricks.RemoveAt(0);
		int[] bricks = current.GetBricks();
		List<int> openings = new List<int>();
		for (int i = 0; i < bricks.Length; i++)
		{
			if (bricks[i] == 1)
			{
				openings.Add(i);
			}
		}
		// Rows are 96 units tall. The bottom brick fills from y 0 up to the opening, so openings
		// starting at row 3 give height 288; no bottom brick is made when the opening starts at
		// row 0.
		if (openings[0] != 0)
		{
			GameObject bottomBrick = poolMrg.PopObject(ObjectPoolMrg.TYPE.BRICK);
			bottomBrick.transform.parent = obj_anchor.transform;
			bottomBrick.transform.localScale = Vector3.one;
			bottomBrick.transform.localPosition = new Vector3(600f, 0f, 0f);
			bottomBrick.tag = "Brick";
			UISprite sprite = bottomBrick.GetComponentInChildren<UISprite>();
			if (openings[0] == 8)
			{
				sprite.height = 96 * openings[0] - 48;
			}
			else
			{
				sprite.height = 96 * openings[0];
			}
			sprite.type = UIBasicSprite.Type.Tiled;
			sprite.depth = 100;
			bottomBrick.GetComponent<Cell_Brick>().isMove = true;
			bottomBrick.GetComponent<Cell_Brick>().moveSpeed = moveSpeed;
			bottomBrick.GetComponent<Cell_Brick>().damage = current.damage;
			// Switching the pooled object off and on makes it go through activation again with its
			// new settings.
			NGUITools.SetActive(bottomBrick, state: false);
			NGUITools.SetActive(bottomBrick, state: true);
		}
		// The top brick starts at the last open row and spans up to row 10: a last open row of 7
		// gives y 672 and height 288.
		if (openings[openings.Count - 1] != 1)
		{
			GameObject topBrick = poolMrg.PopObject(ObjectPoolMrg.TYPE.BRICK);
			topBrick.transform.parent = obj_anchor.transform;
			topBrick.transform.localScale = Vector3.one;
			if (openings.Count >= 2)
			{
				// A span of 2 means a 3-row opening, and for it the brick is raised by an extra 48
				// units.
				if (openings[openings.Count - 1] - openings[0] == 2)
				{
					topBrick.transform.localPosition = new Vector3(600f, 96 * openings[openings.Count - 1] + 48, 0f);
					topBrick.tag = "Brick";
					UISprite sprite = topBrick.GetComponentInChildren<UISprite>();
					sprite.height = 96 * (10 - openings[openings.Count - 1]);
					sprite.type = UIBasicSprite.Type.Tiled;
					sprite.depth = 100;
					topBrick.GetComponent<Cell_Brick>().isMove = true;
					topBrick.GetComponent<Cell_Brick>().moveSpeed = moveSpeed;
					topBrick.GetComponent<Cell_Brick>().damage = current.damage;
				}
				else
				{
					topBrick.transform.localPosition = new Vector3(600f, 96 * openings[openings.Count - 1], 0f);
					topBrick.tag = "Brick";
					UISprite sprite = topBrick.GetComponentInChildren<UISprite>();
					sprite.height = 96 * (10 - openings[openings.Count - 1]);
					sprite.type = UIBasicSprite.Type.Tiled;
					sprite.depth = 100;
					topBrick.GetComponent<Cell_Brick>().isMove = true;
					topBrick.GetComponent<Cell_Brick>().moveSpeed = moveSpeed;
					topBrick.GetComponent<Cell_Brick>().damage = current.damage;
				}
			}
			else
			{
				topBrick.transform.localPosition = new Vector3(600f, 96 * openings[openings.Count - 1], 0f);
				topBrick.tag = "Brick";
				UISprite sprite = topBrick.GetComponentInChildren<UISprite>();
				sprite.height = 96 * (10 - openings[openings.Count - 1]);
				sprite.type = UIBasicSprite.Type.Tiled;
				sprite.depth = 100;
				topBrick.GetComponent<Cell_Brick>().isMove = true;
				topBrick.GetComponent<Cell_Brick>().moveSpeed = moveSpeed;
				topBrick.GetComponent<Cell_Brick>().damage = current.damage;
			}
			NGUITools.SetActive(topBrick, state: false);
			NGUITools.SetActive(topBrick, state: true);
		}
	}

	private void GenerateBonus(ObjectPoolMrg.TYPE _type, bool _isCreat = true, bool _isTop = true)
	{
		// Returns when nothing is queued, because coin heights need the next step's opening.
		if (stepBricks.Count == 0)
		{
			return;
		}
		float fromY = MidlePositionBetweenBrick(current);
		float toY = MidlePositionBetweenBrick(stepBricks[0]);
		float bonusY = 0f;
		// Once per cycle, four heights step from the current opening's middle to the next one's.
		// With 480 and 240 they are 480, 400.8, 321.6 and 240, and each is used for four
		// consecutive coins.
		if (BonusIndex == 0)
		{
			stepY.Add(fromY);
			stepY.Add(fromY + (toY - fromY) * 0.33f);
			stepY.Add(fromY + (toY - fromY) * 0.66f);
			stepY.Add(toY);
		}
		if (BonusIndex < 4)
		{
			bonusY = stepY[0];
		}
		else if (BonusIndex < 8)
		{
			bonusY = stepY[1];
		}
		else if (BonusIndex < 12)
		{
			bonusY = stepY[2];
		}
		else
		{
			bonusY = stepY[3];
		}
		if (_isCreat)
		{
			GameObject bonus = poolMrg.PopObject(_type);
			bonus.transform.parent = obj_anchor.transform;
			bonus.transform.localScale = Vector3.one;
			// Coins follow the stepped heights, while items sit at a fixed top (810) or bottom
			// (90) height.
			if (_type == ObjectPoolMrg.TYPE.COIN)
			{
				bonus.transform.localPosition = new Vector3(600f, bonusY, 0f);
			}
			else if (_isTop)
			{
				bonus.transform.localPosition = new Vector3(600f, 810f, 0f);
			}
			else
			{
				bonus.transform.localPosition = new Vector3(600f, 90f, 0f);
			}
			bonus.GetComponent<Cell_Bonus>().isMove = true;
			bonus.GetComponent<Cell_Bonus>().moveSpeed = moveSpeed;
			if (_type == ObjectPoolMrg.TYPE.SOM)
			{
				if (ExploreSomLevel < 4)
				{
					bonus.GetComponent<Cell_Bonus>().SetSomLevel(1);
				}
				else
				{
					// Past Som_Made_Distance, the level-1 chance is 100 −
					// (meters/Som_Made_Distance − 1) × Reduce. With 500, 10 and 1500 meters that
					// is 80, so rolls 81–100 give a level from 2 up to min(4, ExploreSomLevel −
					// Adjust_Level).
					double meters = distance - baseBrickGap;
					if (meters >= Som_Made_Distance)
					{
						double som1Chance = 100.0 - (meters / Som_Made_Distance - 1.0) * Reduce_Som1_Probability;
						int roll = UnityEngine.Random.Range(1, 101);
						if (roll > som1Chance)
						{
							int maxLevel = Mathf.Min(4, ExploreSomLevel - Adjust_Level);
							int level = UnityEngine.Random.Range(2, maxLevel + 1);
							bonus.GetComponent<Cell_Bonus>().SetSomLevel(level);
						}
						else
						{
							bonus.GetComponent<Cell_Bonus>().SetSomLevel(1);
						}
					}
					else
					{
						bonus.GetComponent<Cell_Bonus>().SetSomLevel(1);
					}
				}
			}
			bonus.GetComponent<UISprite>().depth = 110;
			CircleCollider2D coll = bonus.GetComponent<CircleCollider2D>();
			coll.isTrigger = true;
			if (Get().isMagnet)
			{
				if (_type == ObjectPoolMrg.TYPE.SOM)
				{
					coll.radius = 100f;
				}
				else
				{
					coll.radius = 60f;
				}
			}
			else if (_type == ObjectPoolMrg.TYPE.SOM)
			{
				coll.radius = 38f;
			}
			else
			{
				coll.radius = 21.5f;
			}
			NGUITools.SetActive(bonus, state: false);
			NGUITools.SetActive(bonus, state: true);
		}
		// stepY only grows by appending, so it must be cleared at the cycle's end for index 0 to
		// refill positions 0–3.
		if (BonusIndex == 15)
		{
			stepY.Clear();
		}
	}

	/// <summary>
	/// Returns the middle of a step's opening in local units: rows 3–7 give 288 + (672 − 288) × 0.5
	/// = 480.
	/// </summary>
	private float MidlePositionBetweenBrick(StepBricks _bricks)
	{
		int[] bricks = _bricks.GetBricks();
		List<int> openings = new List<int>();
		for (int i = 0; i < bricks.Length; i++)
		{
			if (bricks[i] == 1)
			{
				openings.Add(i);
			}
		}
		return (float)(openings[0] * 96 + (openings[openings.Count - 1] * 96 - openings[0] * 96) * 0.5);
	}

	/// <summary>
	/// LE_CHANCE is the percent chance of a bird. An alarm pulses at x 510 for three 0.3 s loops,
	/// then the bird spawns 100 units to its right.
	/// </summary>
	private void GenerateMadBird()
	{
		int roll = UnityEngine.Random.Range(1, 101);
		if (roll > levelInfo.LE_CHANCE)
		{
			return;
		}
		float y = UnityEngine.Random.Range(140f, 810f);
		obj_alarm.transform.parent = obj_anchor.transform;
		obj_alarm.transform.localScale = Vector3.one;
		obj_alarm.transform.localPosition = new Vector3(510f, y, 0f);
		obj_alarm.SetActive(value: true);
		NGUITools.SetActive(obj_alarm, state: false);
		NGUITools.SetActive(obj_alarm, state: true);
		AudioController.Play("se_crow_alert");
		Tweener tweener = obj_alarm.transform.DOScale(Vector3.one, 0.3f);
		tweener.ChangeValues(Vector3.one * 0.8f, Vector3.one);
		tweener.SetLoops(3);
		tweener.OnComplete(delegate
		{
			GameObject bird = poolMrg.PopObject(ObjectPoolMrg.TYPE.BIRD);
			bird.transform.parent = obj_anchor.transform;
			bird.transform.localScale = Vector3.one;
			bird.transform.localPosition = obj_alarm.transform.localPosition + Vector3.right * 100f;
			Enemy_Object enemy = bird.GetComponent<Enemy_Object>();
			// levelInfo is read when the tween completes, so a level-up during the warning gives
			// the bird the new speed and damage.
			enemy.moveSpeed = levelInfo.LE_SPEED;
			enemy.damage = levelInfo.LE_DAMAGE;
			enemy.isMove = true;
			bird.GetComponent<UISprite>().depth = 150;
			NGUITools.SetActive(bird, state: false);
			NGUITools.SetActive(bird, state: true);
			obj_alarm.SetActive(value: false);
		});
	}

	private void GeneratePaperPlane()
	{
		float stepX = 130f;
		float waveHeight = 50f;
		int roll = UnityEngine.Random.Range(1, 101);
		int difficulty = 0;
		// With all three weights zero, no plane is made.
		if (levelInfo.CE_EASY == 0 && levelInfo.CE_MIDDLE == 0 && levelInfo.CE_HARD == 0)
		{
			return;
		}
		// CE_HARD and CE_MIDDLE are cumulative percent thresholds; the difficulty multiplies the
		// 50-unit wave height.
		if (roll <= levelInfo.CE_HARD)
		{
			difficulty = 3;
		}
		else if (roll <= levelInfo.CE_MIDDLE)
		{
			difficulty = 2;
		}
		else
		{
			difficulty = 1;
		}
		float startY = UnityEngine.Random.Range(140f, 810f);
		List<Vector3> path = new List<Vector3>();
		// Nine waypoints go from x 540 to −500 in 130-unit steps, with y rising at i%4==1 and
		// falling at i%4==3 to make a zigzag, which is smoothed along a 6-second Catmull-Rom path.
		for (int i = 0; i <= 8; i++)
		{
			float x = 0f;
			float y = startY;
			x = 540f - stepX * i;
			if (i % 4 == 1)
			{
				y += waveHeight * difficulty;
			}
			else if (i % 4 == 3)
			{
				y -= waveHeight * difficulty;
			}
			path.Add(new Vector3(x, y, 0f));
		}
		GameObject plane = poolMrg.PopObject(ObjectPoolMrg.TYPE.PLANE);
		plane.transform.parent = obj_anchor.transform;
		plane.transform.localScale = Vector3.one;
		plane.transform.localPosition = new Vector3(650f, startY, 0f);
		plane.GetComponent<Enemy_Object>().damage = levelInfo.CE_DAMAGE;
		plane.GetComponent<UISprite>().depth = 160;
		plane.transform.DOLocalPath(path.ToArray(), 6f, PathType.CatmullRom);
		NGUITools.SetActive(plane, state: false);
		NGUITools.SetActive(plane, state: true);
	}

	/// <summary>
	/// Pausing works only after the countdown and while the character is alive; disabling the
	/// component stops both Update and FixedUpdate.
	/// </summary>
	public void PauseGame()
	{
		if (!label_counter.gameObject.activeSelf && mySom.current_state != OneSomExploer.ACTION_TYPE.DEAD)
		{
			popup_pause.ShowPopupPause();
			enabled = false;
			isPauseGame = true;
		}
	}

	/// <summary>
	/// Re-enables the update loops that PauseGame stopped.
	/// </summary>
	public void ResumeGame()
	{
		popup_pause.ClosePopupPause();
		isPauseGame = false;
		enabled = true;
	}

	public void ShowScoreBoard()
	{
		popup_score.OnScoreBoard();
	}
}
