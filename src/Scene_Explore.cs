using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scene_Explore : Scene_Base
{
	[HideInInspector]
	public float GRAVITY;

	[HideInInspector]
	public float UP_GRAVITY;

	public static Scene_Explore singleton;

	[Header("Change Bonus Som")]
	private int ExploreSomLevel;

	public double Som_Made_Distance;

	public int Adjust_Level;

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

	private float counterForstart = 5.5f;

	private List<StepBricks> stepBricks = new List<StepBricks>();

	private double moveSpeed = 0.30000001192092896;

	private double baseBrickGap;

	private double BrickGap = 6.5;

	private double BonusGap = 6.599999904632568;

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

	private double deltaCount = 1.5;

	private double distance;

	private bool isMadeBrick;

	private bool isMadeBonus;

	private bool isMadeBigMountain;

	private bool isMadeMiddleMountain;

	private int BonusIndex;

	private double currentBigMountain;

	private double currentMidMountatin;

	private double som_distance;

	private bool makeBonusSom;

	private List<float> stepY = new List<float>();

	[HideInInspector]
	public OneSomExploer mySom;

	private StepBricks current;

	public static Scene_Explore Get()
	{
		return singleton;
	}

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
		Adventure_level adventure_level = GameManager.Get().adventureLevel.Find((Adventure_level obj) => obj.LEVEL == 1);
		levelInfo = adventure_level;
		moveSpeed = adventure_level.SPEED;
		baseBrickGap = 10.0 * moveSpeed;
		if (adventure_level.LE_TIME > 0f)
		{
			deltaMadBird = adventure_level.LE_TIME;
			isMadBirdActive = true;
		}
		else
		{
			isMadBirdActive = false;
		}
		if (adventure_level.CE_DISTANCE > 0)
		{
			isPlaneActive = true;
			PaperPlaneGap = adventure_level.CE_DISTANCE;
			distancePaperPlane = BrickGap + PaperPlaneGap;
		}
		else
		{
			isPlaneActive = false;
		}
		Shop_info shop_info = GameManager.Get().shopInfo.Find((Shop_info obj) => obj.KEY == "HEARTPROBABILITY" && obj.LEVEL == GameManager.Get().tplayer.heartprobability);
		heart_probability = shop_info.VALUE;
		Shop_info shop_info2 = GameManager.Get().shopInfo.Find((Shop_info obj) => obj.KEY == "LEAFPROBABILITY" && obj.LEVEL == GameManager.Get().tplayer.leafprobability);
		leaf_probability = shop_info2.VALUE;
		BrickGap *= moveSpeed;
		BonusGap *= moveSpeed;
		PrepareStepBricks();
		ReadySom();
		currentBigMountain = BigMountainGap * moveSpeed;
		currentMidMountatin = MidMountainGap * moveSpeed;
		ReadyMountain(5);
		popup_startItem.CheckProductPrice();
		if (GameManager.Get().tplayer.gold >= popup_startItem.price_product1 || GameManager.Get().tplayer.gold >= popup_startItem.price_product2 || GameManager.Get().tplayer.gold >= popup_startItem.price_product3)
		{
			popup_startItem.PrePareProduct();
			isShowStartItem = true;
		}
	}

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
			double num = distance - baseBrickGap;
			if (num > 0.0)
			{
				label_distance.text = $"{(int)num} m";
			}
		}
		distance += moveSpeed * (double)Time.deltaTime;
		if (distance >= currentBigMountain && !isMadeBigMountain)
		{
			isMadeBigMountain = true;
			int num2 = UnityEngine.Random.Range(0, 3);
			if (num2 == 0)
			{
				GenerateMountain(MountainMrg.TYPE.BIG);
				num2 = UnityEngine.Random.Range(0, 2);
				if (num2 == 0)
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
			int num3 = UnityEngine.Random.Range(0, 2);
			if (num3 == 0)
			{
				GenerateMountain(MountainMrg.TYPE.MIDDLE);
				num3 = UnityEngine.Random.Range(0, 2);
				if (num3 == 0)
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
		som_distance += moveSpeed * (double)Time.deltaTime;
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
					int num4 = UnityEngine.Random.Range(1, 3);
					if (num4 == 1)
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
					int num5 = UnityEngine.Random.Range(1, 101);
					float num6 = levelInfo.P_LEAF + levelInfo.P_LEAF * leaf_probability;
					float num7 = levelInfo.P_HEART + levelInfo.P_HEART * heart_probability;
					if (num5 <= (int)num6)
					{
						GenerateBonus(ObjectPoolMrg.TYPE.LEAF);
					}
					else if (num5 <= (int)num7 + (int)num6)
					{
						GenerateBonus(ObjectPoolMrg.TYPE.HEART);
					}
					int num8 = UnityEngine.Random.Range(1, 101);
					if (num5 <= (int)num6)
					{
						if (num8 < (int)num7)
						{
							GenerateBonus(ObjectPoolMrg.TYPE.HEART, _isCreat: true, _isTop: false);
						}
					}
					else if (num8 <= (int)num6)
					{
						GenerateBonus(ObjectPoolMrg.TYPE.LEAF, _isCreat: true, _isTop: false);
					}
					else if (num8 <= (int)num7 + (int)num6)
					{
						GenerateBonus(ObjectPoolMrg.TYPE.HEART, _isCreat: true, _isTop: false);
					}
				}
			}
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
			GenerateBricks();
		}
		isMadeBrick = false;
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
			distancePaperPlane = distance;
		}
	}

	private void PrepareStepBricks(int _Max = 3)
	{
		if (distance - baseBrickGap >= levelInfo.LEVELUP_DISTANCE && levelInfo.LEVEL < GameManager.Get().adventureLevel.Count)
		{
			Adventure_level adventure_level = GameManager.Get().adventureLevel.Find((Adventure_level obj) => obj.LEVEL == levelInfo.LEVEL + 1);
			levelInfo = adventure_level;
			moveSpeed = adventure_level.SPEED;
			if (adventure_level.LE_TIME > 0f)
			{
				deltaMadBird = adventure_level.LE_TIME;
				isMadBirdActive = true;
			}
			else
			{
				isMadBirdActive = false;
			}
			if (adventure_level.CE_DISTANCE > 0)
			{
				isPlaneActive = true;
				PaperPlaneGap = adventure_level.CE_DISTANCE;
				distancePaperPlane = distance + PaperPlaneGap;
			}
			else
			{
				isPlaneActive = false;
			}
		}
		for (int i = 0; i < _Max; i++)
		{
			int num;
			int num2;
			switch (levelInfo.RANGE)
			{
			case 1:
				num = 4;
				num2 = 6;
				break;
			case 2:
				num = 3;
				num2 = 7;
				break;
			case 3:
				num = 2;
				num2 = 8;
				break;
			case 4:
				num = 1;
				num2 = 9;
				break;
			default:
				return;
			}
			int num3 = UnityEngine.Random.Range(num, num2);
			int num4 = 5;
			int num5 = UnityEngine.Random.Range(1, 101);
			if (num5 <= levelInfo.B_HARD)
			{
				num4 = 3;
			}
			else if (num5 <= levelInfo.B_MIDDLE)
			{
				num4 = 4;
			}
			else
			{
				num4 = 5;
			}
			int[] array = new int[10];
			int num6 = num3 + num4 / 2;
			int num7 = num3 - num4 / 2;
			num7 = ((num4 == 4) ? (num7 + 1) : num7);
			if (num6 > 9)
			{
				int num8 = 9 - num6;
				num6 += num8;
				num7 += num8;
			}
			else if (num7 < 0)
			{
				num6 -= num7;
				num7 = 0;
			}
			for (int j = num7; j <= num6; j++)
			{
				array[j] = 1;
			}
			StepBricks stepBricks = new StepBricks(array);
			stepBricks.damage = levelInfo.B_DAMAGE;
			this.stepBricks.Add(stepBricks);
		}
	}

	public void GenerateStepBricks()
	{
		PrepareStepBricks(1);
	}

	private void ReadySom()
	{
		Som_info som_info = GameManager.Get().somInfo.Find((Som_info obj) => obj.ID == GameManager.Get().exploer_charID);
		int index = som_info.INDEX;
		ExploreSomLevel = som_info.INDEX;
		GameObject gameObject = UnityEngine.Object.Instantiate(somPool.GetReadySom(index), Vector3.zero, Quaternion.identity);
		gameObject.transform.parent = obj_anchor.transform;
		gameObject.transform.localScale = Vector3.one;
		gameObject.tag = "Som";
		gameObject.transform.localPosition = new Vector3(75f, 500f, 0f);
		mySom = gameObject.GetComponent<OneSomExploer>();
		mySom.MakeBasketSom(GameManager.Get().exploer_charID);
		mySom.gravity = new Vector3(0f, 0f - GRAVITY, 0f);
		mySom.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
	}

	private void ReadyMountain(int _count)
	{
		for (int i = 0; i < _count; i++)
		{
			int num = UnityEngine.Random.Range(0, 2);
			MountainMrg.TYPE tYPE = MountainMrg.TYPE.NONE;
			if (num == 0)
			{
				tYPE = MountainMrg.TYPE.BIG;
			}
			else
			{
				tYPE = MountainMrg.TYPE.MIDDLE;
			}
			GameObject gameObject = mountainMrg.PopObject(tYPE);
			if (!(gameObject == null))
			{
				if (tYPE == MountainMrg.TYPE.BIG)
				{
					gameObject.transform.localPosition = new Vector3(UnityEngine.Random.Range(-300f, 300f), gameObject.transform.localPosition.y, 0f);
					gameObject.GetComponent<Cell_Mountain>().moveSpeed = moveSpeed * 0.30000001192092896;
				}
				else
				{
					gameObject.transform.localPosition = new Vector3(UnityEngine.Random.Range(-300f, 300f), gameObject.transform.localPosition.y, 0f);
					gameObject.GetComponent<Cell_Mountain>().moveSpeed = moveSpeed * 0.5;
				}
				gameObject.GetComponent<Cell_Mountain>().isMove = true;
			}
		}
		mountainMrg.bottom_setA_0.GetComponent<Cell_Mountain>().moveSpeed = moveSpeed * 0.6000000238418579;
		mountainMrg.bottom_setA_0.GetComponent<Cell_Mountain>().isMove = true;
		mountainMrg.bottom_setB_0.GetComponent<Cell_Mountain>().moveSpeed = moveSpeed * 0.6000000238418579;
		mountainMrg.bottom_setB_0.GetComponent<Cell_Mountain>().isMove = true;
		mountainMrg.bottom_setA_1.GetComponent<Cell_Mountain>().moveSpeed = moveSpeed * 0.6000000238418579;
		mountainMrg.bottom_setA_1.GetComponent<Cell_Mountain>().isMove = true;
		mountainMrg.bottom_setB_1.GetComponent<Cell_Mountain>().moveSpeed = moveSpeed * 0.6000000238418579;
		mountainMrg.bottom_setB_1.GetComponent<Cell_Mountain>().isMove = true;
	}

	private void GenerateMountain(MountainMrg.TYPE _type)
	{
		GameObject gameObject = mountainMrg.PopObject(_type);
		if (!(gameObject == null))
		{
			if (_type == MountainMrg.TYPE.BIG)
			{
				gameObject.transform.localPosition = new Vector3(0f, gameObject.transform.localPosition.y, 0f);
				gameObject.GetComponent<Cell_Mountain>().moveSpeed = moveSpeed * 0.30000001192092896;
			}
			else
			{
				gameObject.transform.localPosition = new Vector3(0f, gameObject.transform.localPosition.y, 0f);
				gameObject.GetComponent<Cell_Mountain>().moveSpeed = moveSpeed * 0.5;
			}
			gameObject.GetComponent<Cell_Mountain>().isMove = true;
		}
	}

	private void GenerateBricks()
	{
		if (this.stepBricks.Count == 0)
		{
			return;
		}
		StepBricks stepBricks = this.stepBricks[0];
		current = stepBricks;
		this.stepBricks.RemoveAt(0);
		int[] bricks = stepBricks.GetBricks();
		List<int> list = new List<int>();
		for (int i = 0; i < bricks.Length; i++)
		{
			if (bricks[i] == 1)
			{
				list.Add(i);
			}
		}
		if (list[0] != 0)
		{
			GameObject gameObject = poolMrg.PopObject(ObjectPoolMrg.TYPE.BRICK);
			gameObject.transform.parent = obj_anchor.transform;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = new Vector3(600f, 0f, 0f);
			gameObject.tag = "Brick";
			UISprite componentInChildren = gameObject.GetComponentInChildren<UISprite>();
			if (list[0] == 8)
			{
				componentInChildren.height = 96 * list[0] - 48;
			}
			else
			{
				componentInChildren.height = 96 * list[0];
			}
			componentInChildren.type = UIBasicSprite.Type.Tiled;
			componentInChildren.depth = 100;
			gameObject.GetComponent<Cell_Brick>().isMove = true;
			gameObject.GetComponent<Cell_Brick>().moveSpeed = moveSpeed;
			gameObject.GetComponent<Cell_Brick>().damage = current.damage;
			NGUITools.SetActive(gameObject, state: false);
			NGUITools.SetActive(gameObject, state: true);
		}
		if (list[list.Count - 1] != 1)
		{
			GameObject gameObject2 = poolMrg.PopObject(ObjectPoolMrg.TYPE.BRICK);
			gameObject2.transform.parent = obj_anchor.transform;
			gameObject2.transform.localScale = Vector3.one;
			if (list.Count >= 2)
			{
				if (list[list.Count - 1] - list[0] == 2)
				{
					gameObject2.transform.localPosition = new Vector3(600f, 96 * list[list.Count - 1] + 48, 0f);
					gameObject2.tag = "Brick";
					UISprite componentInChildren2 = gameObject2.GetComponentInChildren<UISprite>();
					componentInChildren2.height = 96 * (10 - list[list.Count - 1]);
					componentInChildren2.type = UIBasicSprite.Type.Tiled;
					componentInChildren2.depth = 100;
					gameObject2.GetComponent<Cell_Brick>().isMove = true;
					gameObject2.GetComponent<Cell_Brick>().moveSpeed = moveSpeed;
					gameObject2.GetComponent<Cell_Brick>().damage = current.damage;
				}
				else
				{
					gameObject2.transform.localPosition = new Vector3(600f, 96 * list[list.Count - 1], 0f);
					gameObject2.tag = "Brick";
					UISprite componentInChildren3 = gameObject2.GetComponentInChildren<UISprite>();
					componentInChildren3.height = 96 * (10 - list[list.Count - 1]);
					componentInChildren3.type = UIBasicSprite.Type.Tiled;
					componentInChildren3.depth = 100;
					gameObject2.GetComponent<Cell_Brick>().isMove = true;
					gameObject2.GetComponent<Cell_Brick>().moveSpeed = moveSpeed;
					gameObject2.GetComponent<Cell_Brick>().damage = current.damage;
				}
			}
			else
			{
				gameObject2.transform.localPosition = new Vector3(600f, 96 * list[list.Count - 1], 0f);
				gameObject2.tag = "Brick";
				UISprite componentInChildren4 = gameObject2.GetComponentInChildren<UISprite>();
				componentInChildren4.height = 96 * (10 - list[list.Count - 1]);
				componentInChildren4.type = UIBasicSprite.Type.Tiled;
				componentInChildren4.depth = 100;
				gameObject2.GetComponent<Cell_Brick>().isMove = true;
				gameObject2.GetComponent<Cell_Brick>().moveSpeed = moveSpeed;
				gameObject2.GetComponent<Cell_Brick>().damage = current.damage;
			}
			NGUITools.SetActive(gameObject2, state: false);
			NGUITools.SetActive(gameObject2, state: true);
		}
	}

	private void GenerateBonus(ObjectPoolMrg.TYPE _type, bool _isCreat = true, bool _isTop = true)
	{
		if (this.stepBricks.Count == 0)
		{
			return;
		}
		StepBricks stepBricks = current;
		StepBricks stepBricks2 = this.stepBricks[0];
		float num = MidlePositionBetweenBrick(stepBricks);
		float num2 = MidlePositionBetweenBrick(stepBricks2);
		float num3 = 0f;
		if (BonusIndex == 0)
		{
			stepY.Add(num);
			stepY.Add(num + (num2 - num) * 0.33f);
			stepY.Add(num + (num2 - num) * 0.66f);
			stepY.Add(num2);
		}
		if (BonusIndex < 4)
		{
			num3 = stepY[0];
		}
		else if (BonusIndex < 8)
		{
			num3 = stepY[1];
		}
		else if (BonusIndex < 12)
		{
			num3 = stepY[2];
		}
		else
		{
			num3 = stepY[3];
		}
		if (_isCreat)
		{
			GameObject gameObject = poolMrg.PopObject(_type);
			gameObject.transform.parent = obj_anchor.transform;
			gameObject.transform.localScale = Vector3.one;
			if (_type == ObjectPoolMrg.TYPE.COIN)
			{
				gameObject.transform.localPosition = new Vector3(600f, num3, 0f);
			}
			else if (_isTop)
			{
				gameObject.transform.localPosition = new Vector3(600f, 810f, 0f);
			}
			else
			{
				gameObject.transform.localPosition = new Vector3(600f, 90f, 0f);
			}
			gameObject.GetComponent<Cell_Bonus>().isMove = true;
			gameObject.GetComponent<Cell_Bonus>().moveSpeed = moveSpeed;
			if (_type == ObjectPoolMrg.TYPE.SOM)
			{
				if (ExploreSomLevel < 4)
				{
					gameObject.GetComponent<Cell_Bonus>().SetSomLevel(1);
				}
				else
				{
					double num4 = distance - baseBrickGap;
					if (num4 >= Som_Made_Distance)
					{
						double num5 = 100.0 - (num4 / Som_Made_Distance - 1.0) * Reduce_Som1_Probability;
						int num6 = UnityEngine.Random.Range(1, 101);
						if ((double)num6 > num5)
						{
							int num7 = Mathf.Min(4, ExploreSomLevel - Adjust_Level);
							int num8 = UnityEngine.Random.Range(2, num7 + 1);
							gameObject.GetComponent<Cell_Bonus>().SetSomLevel(num8);
						}
						else
						{
							gameObject.GetComponent<Cell_Bonus>().SetSomLevel(1);
						}
					}
					else
					{
						gameObject.GetComponent<Cell_Bonus>().SetSomLevel(1);
					}
				}
			}
			UISprite component = gameObject.GetComponent<UISprite>();
			component.depth = 110;
			CircleCollider2D component2 = gameObject.GetComponent<CircleCollider2D>();
			component2.isTrigger = true;
			if (Get().isMagnet)
			{
				if (_type == ObjectPoolMrg.TYPE.SOM)
				{
					component2.radius = 100f;
				}
				else
				{
					component2.radius = 60f;
				}
			}
			else if (_type == ObjectPoolMrg.TYPE.SOM)
			{
				component2.radius = 38f;
			}
			else
			{
				component2.radius = 21.5f;
			}
			NGUITools.SetActive(gameObject, state: false);
			NGUITools.SetActive(gameObject, state: true);
		}
		if (BonusIndex == 15)
		{
			stepY.Clear();
		}
	}

	private float MidlePositionBetweenBrick(StepBricks _bricks)
	{
		int[] bricks = _bricks.GetBricks();
		List<int> list = new List<int>();
		for (int i = 0; i < bricks.Length; i++)
		{
			if (bricks[i] == 1)
			{
				list.Add(i);
			}
		}
		float num = (float)(list[0] * 96 + (list[list.Count - 1] * 96 - list[0] * 96) * 0.5);
		return num;
	}

	private void GenerateMadBird()
	{
		int num = UnityEngine.Random.Range(1, 101);
		if (num > levelInfo.LE_CHANCE)
		{
			return;
		}
		float num2 = UnityEngine.Random.Range(140f, 810f);
		obj_alarm.transform.parent = obj_anchor.transform;
		obj_alarm.transform.localScale = Vector3.one;
		obj_alarm.transform.localPosition = new Vector3(510f, num2, 0f);
		obj_alarm.SetActive(value: true);
		NGUITools.SetActive(obj_alarm, state: false);
		NGUITools.SetActive(obj_alarm, state: true);
		AudioController.Play("se_crow_alert");
		Tweener tweener = obj_alarm.transform.DOScale(Vector3.one, 0.3f);
		tweener.ChangeValues(Vector3.one * 0.8f, Vector3.one);
		tweener.SetLoops(3);
		tweener.OnComplete(delegate
		{
			GameObject gameObject = poolMrg.PopObject(ObjectPoolMrg.TYPE.BIRD);
			gameObject.transform.parent = obj_anchor.transform;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = obj_alarm.transform.localPosition + Vector3.right * 100f;
			Enemy_Object component = gameObject.GetComponent<Enemy_Object>();
			component.moveSpeed = levelInfo.LE_SPEED;
			component.damage = levelInfo.LE_DAMAGE;
			component.isMove = true;
			UISprite component2 = gameObject.GetComponent<UISprite>();
			component2.depth = 150;
			NGUITools.SetActive(gameObject, state: false);
			NGUITools.SetActive(gameObject, state: true);
			obj_alarm.SetActive(value: false);
		});
	}

	private void GeneratePaperPlane()
	{
		float num = 130f;
		float num2 = 50f;
		int num3 = UnityEngine.Random.Range(1, 101);
		int num4 = 0;
		if (levelInfo.CE_EASY == 0 && levelInfo.CE_MIDDLE == 0 && levelInfo.CE_HARD == 0)
		{
			return;
		}
		if (num3 <= levelInfo.CE_HARD)
		{
			num4 = 3;
		}
		else if (num3 <= levelInfo.CE_MIDDLE)
		{
			num4 = 2;
		}
		else
		{
			num4 = 1;
		}
		float num5 = UnityEngine.Random.Range(140f, 810f);
		List<Vector3> list = new List<Vector3>();
		for (int i = 0; i <= 8; i++)
		{
			float num6 = 0f;
			float num7 = num5;
			num6 = 540f - num * (float)i;
			if (i % 4 == 1)
			{
				num7 += num2 * (float)num4;
			}
			else if (i % 4 == 3)
			{
				num7 -= num2 * (float)num4;
			}
			list.Add(new Vector3(num6, num7, 0f));
		}
		GameObject gameObject = poolMrg.PopObject(ObjectPoolMrg.TYPE.PLANE);
		gameObject.transform.parent = obj_anchor.transform;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = new Vector3(650f, num5, 0f);
		Enemy_Object component = gameObject.GetComponent<Enemy_Object>();
		component.damage = levelInfo.CE_DAMAGE;
		UISprite component2 = gameObject.GetComponent<UISprite>();
		component2.depth = 160;
		gameObject.transform.DOLocalPath(list.ToArray(), 6f, PathType.CatmullRom);
		NGUITools.SetActive(gameObject, state: false);
		NGUITools.SetActive(gameObject, state: true);
	}

	public void PauseGame()
	{
		if (!label_counter.gameObject.activeSelf && mySom.current_state != OneSomExploer.ACTION_TYPE.DEAD)
		{
			popup_pause.ShowPopupPause();
			base.enabled = false;
			isPauseGame = true;
		}
	}

	public void ResumeGame()
	{
		popup_pause.ClosePopupPause();
		isPauseGame = false;
		base.enabled = true;
	}

	public void ShowScoreBoard()
	{
		popup_score.OnScoreBoard();
	}
}
