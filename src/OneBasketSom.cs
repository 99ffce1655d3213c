/*
 * Runs one character in the basket scene. In the WORKING state it steps a few units in a random
 * direction about every two seconds and pays gold at intervals from GetPoopTime. In the RECOVER
 * state it counts down a timer shown on a spawned indicator, then returns to WORKING. Dropping a
 * held character onto a resting one of the same level destroys the held one and upgrades the
 * resting one, with Scene_Basket.isUpgrade as the shared guard. A MakeBasketSom overload must fill
 * baseInfo before the timers or payouts read it, and Start pays gold for
 * GameManager.basketSceneTime once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using DG.Tweening;

public class OneBasketSom : MonoBehaviour {

	public enum STATE {
		NONE, WORKING, RECOVER
	};

	public STATE state;
	public UISprite sprite_char;	//	캐릭터 이미지
	public UISprite sprite_poop;	//	똥이미지
	public UILabel label_gold;		//	금액
	public int char_value;			//	캐릭터 레벨
	[HideInInspector]
	private bool isClicked;

	//	ID만 프로퍼티로 사용
	public string ID { get { return baseInfo.ID; } }

	//	내부 전역 변수.
	private Som_info baseInfo = new Som_info();
	/// <summary>
	/// Countdown to the next random step, reset to a random value between 1.8 and 2.3 seconds each
	/// time it runs out.
	/// </summary>
	private float deltaTime = 2f;					//	캐릭터 이동을 위한 변수
	/// <summary>
	/// Countdown to the next gold payout; every reset takes its value from GetPoopTime(true).
	/// </summary>
	private float deltaPoopTime = 60f;				//	똥을생성을 위한 변수
	/// <summary>
	/// Seconds left in RECOVER, written out by GetSomData and restored through SetRecoverTime or
	/// SetDeltaRecoverTime.
	/// </summary>
	private float deltaRecoverTime = 60;
	/// <summary>
	/// Indicator instance made by BeginRecover or SetRecoverTime and destroyed by BeginWorking.
	/// </summary>
	private GameObject obj_recover;
	private UILabel label_counter;

	void Awake()
	{
		Utility.SetActive( sprite_poop, false);
	}

	void Start()
	{
		if (state == STATE.WORKING) {
			CheckPauseTime();
		}
	}

	void FixedUpdate()
	{
		//	Working State라면
		if (state == STATE.WORKING) {
			//	#___위치 옮기기
			deltaTime -= Time.deltaTime;
			if(deltaTime <= 0) {
				deltaTime = Random.Range(1.8f, 2.3f);
				FreeMove();
			}

			//	#___돈 생성하기
			deltaPoopTime -= Time.deltaTime;
			if(deltaPoopTime <= 0) {
				deltaPoopTime = GetPoopTime(true);
				MakePoop(true);
			}
		}
		//	Recover State라면
		else if(state == STATE.RECOVER) {

			// The recover indicator shows only while the adventure popup is open, and the
			// character is tinted red only in that case.
			if(Scene_Basket.Get().popupAdventure.gameObject.activeSelf) obj_recover.SetActive(true);
			else obj_recover.SetActive(false);

			//	#___기절 아이콘
			sprite_char.color = obj_recover.activeSelf ? new Color(1f, 0.38f, 0.38f) : Color.white;
			//	#___회복 타이머
			deltaRecoverTime -= Time.deltaTime;
			ShowRemainTime(deltaRecoverTime);
			if(deltaRecoverTime <= 0) BeginWorking();
		}


		//	#___그 위치는 화면 밖이다.
		if(state != STATE.NONE) {
			int screenWidth = Screen.width;
			// Integer division splits the width beyond 540 units between both sides: Screen.width
			// 720 or 721 gives space 90, so x must stay within -90 to 630 and a character past the
			// left edge jumps to -40.
			float space = (screenWidth - 540) / 2;
			if(transform.localPosition.x < 0 - space) transform.localPosition = new Vector3( 50 - space, transform.localPosition.y, 0f );
			if(transform.localPosition.x > 540 + space) transform.localPosition = new Vector3( 500 + space, transform.localPosition.y, 0f );
			// Vertically, anything above 960 is put back at 900, and anything below 0 at 50.
			if(transform.localPosition.y > 960) transform.localPosition = new Vector3( transform.localPosition.x, 900, 0f );
			if(transform.localPosition.y < 0) transform.localPosition = new Vector3( transform.localPosition.x, 50, 0f );
		}
	}

	/// <summary>
	/// Returns level, state name and remaining recover time as strings; the state name matches what
	/// the string overload of MakeBasketSom parses.
	/// </summary>
	public string[] GetSomData()
	{
		List<string> list = new List<string>();
		list.Add(char_value.ToString());
		list.Add(state.ToString());
		list.Add(deltaRecoverTime.ToString());

		return list.ToArray();
	}

	public void SetDeltaRecoverTime(float _time)
	{
		deltaRecoverTime = _time;
	}

	public float GetDeltaRecoverTimr()
	{
		return deltaRecoverTime;
	}

	/// <summary>
	/// Pays gold for time spent away, one silent payout per full interval: basketSceneTime 130 with
	/// a 40-second interval gives 3 payouts, and no payout when the time does not exceed one
	/// interval.
	/// </summary>
	public void CheckPauseTime()
    {
		//	Out Financial Logic.
		float realDeltaTime = 0f;
		float financialDeltaTime = GetPoopTime(true);
		realDeltaTime = GameManager.Get().basketSceneTime;
		if (realDeltaTime > financialDeltaTime)
		{
			int financialMakePoop = (int)(realDeltaTime / financialDeltaTime);
			for (int i = 0; i < financialMakePoop; i++)
				MakePoop(false);
		}
	}

	public long GetPoopGold()
	{
		return baseInfo.IN_COIN;
	}


	#region 캐릭터를 구성하는 함수들

	//	Som을 바꿔주기 위한 함수(그 동안 안쓴 값을 사용합니다.)
	public void MakeBasketSom( OneBasketSom _som)
	{
		// Copies level and state but not the recover timer, then rebuilds the sprite, the collider
		// and the gold label for the new level.
		char_value = _som.char_value;
		state = _som.state;
		sprite_char.spriteName = _som.char_value.ToString();
		sprite_char.MakePixelPerfect();
		BoxCollider2D boxCol = GetComponent<BoxCollider2D>();
		// The collider covers 60% of the sprite's pixel-perfect size, so neighbours must overlap
		// before they collide.
		boxCol.size = new Vector3(sprite_char.width * 0.6f, sprite_char.height * 0.6f);
		Som_info info = GameManager.Get().somInfo.Find(
			(Som_info obj) => {
				return obj.INDEX == char_value;
			}
			);
		baseInfo.Set(info);
		deltaPoopTime = GetPoopTime(true);
		label_gold.text = Utility.BeautyMoney(info.IN_COIN);
	}

	//	새로 Som을 생성하는 함수(게임 시작시에만 샤용)
	public void MakeBasketSom(int _index, string _state, bool _onlyInfo = false)
	{
		STATE res = STATE.NONE;
		// Any text other than "WORKING" or "RECOVER" leaves the state at NONE, which turns off
		// movement, payouts and edge clamping.
		if (_state == "WORKING")
			res = STATE.WORKING;
		else if (_state == "RECOVER")
			res = STATE.RECOVER;

		MakeBasketSom(_index, res, _onlyInfo);
	}

	public void MakeBasketSom(int _index, STATE _state = STATE.WORKING, bool _onlyInfo = false)
	{
		char_value = _index;
		// With _onlyInfo set, only the data is loaded and the sprite and collider stay as they
		// are.
		if (!_onlyInfo)
		{
			sprite_char.spriteName = _index.ToString();
			sprite_char.MakePixelPerfect();
			BoxCollider2D boxCol = GetComponent<BoxCollider2D>();
			boxCol.size = new Vector3(sprite_char.width * 0.6f, sprite_char.height * 0.6f);
		}
		Som_info info = GameManager.Get().somInfo.Find(
			(Som_info obj) => {
				return obj.INDEX == _index;
			}
			);
		baseInfo.Set(info);
		state = _state;
		deltaPoopTime = GetPoopTime(true);
	}

	public float GetPoopTime(bool _isIngame)
	{
		float poopTime = 0;
		 
		// The in-game interval is IN_TIME cut by the shop fraction for the player's POOPSPEED
		// level, so 60 with VALUE 0.25 gives 45; with false the result is 0.
		if(_isIngame == true) {
			poopTime = baseInfo.IN_TIME;
			Shop_info poopSpeedInfo = GameManager.Get().shopInfo.Find(
				(Shop_info obj) => {
					return (obj.KEY == "POOPSPEED" && obj.LEVEL == GameManager.Get().tplayer.poopspeed);
				}
			);

			poopTime -= (poopTime * poopSpeedInfo.VALUE);
			return poopTime;
		} else {
			return poopTime;
		}
	}

	public float GetPoopOffTime()
	{
		// Adds the POOPOFFTIME level's VALUE in minutes: OUT_TIME 300 with VALUE 2 gives 420
		// seconds.
		float poopTime = baseInfo.OUT_TIME;
		Shop_info poopOffTimeInfo = GameManager.Get().shopInfo.Find(
			(Shop_info obj) => {
				return (obj.KEY == "POOPOFFTIME" && obj.LEVEL == GameManager.Get().tplayer.poopofftime);
			}
		);
		poopTime += (poopOffTimeInfo.VALUE * 60);
		return poopTime;
	}

	//	#___똥을 만들기
	private void MakePoop(bool _isAni = false)
	{
		long financialgold = baseInfo.IN_COIN;
		label_gold.text = Utility.BeautyMoney(baseInfo.IN_COIN);
		// Gold is always credited; _isAni only adds sound and animation.
		GameManager.Get().tplayer.AddGold((ulong)financialgold);

		if(_isAni) {
			AudioController.Play("se_gold_farming");
			Tweener tween = sprite_char.gameObject.transform.DOScale( new Vector3( 0.9f, 0.9f, 0.9f ), 1f );
			// Restarts the scale tween to run from 0.9 to 1 over one second, a small bounce.
			tween.ChangeValues( Vector3.one * 0.9f, Vector3.one );

			// The clone is placed at the character's lower-right corner, then reparented to the
			// scene anchor so it stays put while the character moves.
			GameObject poop = Instantiate( sprite_poop.gameObject, Vector3.zero, Quaternion.identity );
			poop.transform.parent = this.transform;
			poop.transform.localScale = Vector3.one;
			float xpos = (float)(sprite_char.width*0.5);
			float ypos= (float)(sprite_char.height*0.5*-1);
			poop.transform.localPosition = new Vector3( xpos, ypos, 0f );
			poop.transform.parent = Scene_Basket.Get().obj_anchor.transform;
			poop.SetActive( true );

			TweenAlpha ta = TweenAlpha.Begin(poop.gameObject, 2f, 1f, 0f);
			ta.from = 0f;
			ta.to = 1f;
			// After a 2-second fade in, the clone fades back out while rising 50 units over 2
			// seconds and is then destroyed.
			ta.AddOnFinished(
				delegate() {
					ta.PlayReverse();
					Tweener tween2 = poop.transform.DOLocalMoveY( poop.transform.localPosition.y + 50, 2f );
					tween2.OnComplete(
						delegate() { poop.SetActive(false);
							DestroyImmediate( poop );
						}
						);
				}
				);

		}
	}

	//	#___캐릭터 업그레이드

	public void UpgradeSom()
	{
		AudioController.Play("se_som_compose");
		// Tutorial step 2 advances to 3 even when the character is already at the top level.
		if(GameManager.Get().tplayer.tutorial == 2) GameManager.Get().tplayer.tutorial = 3;
		// The top level equals the number of somInfo entries, so there is nothing to upgrade to.
		if( char_value == GameManager.Get().somInfo.Count ) {
			return;
		}


		GameObject fx_obj = Instantiate( Scene_Basket.Get().Fx_merge.gameObject, Vector3.zero, Quaternion.identity );
		fx_obj.transform.parent = this.transform;
		fx_obj.transform.localScale = Vector3.one;
		fx_obj.transform.localPosition = Vector3.zero;
		fx_obj.transform.localRotation = Scene_Basket.Get().Fx_merge.transform.localRotation;
		fx_obj.SetActive( true );
		// The merge effect is removed after one second.
		CoroutineManager.PerformWithDelay(
			delegate() { DestroyImmediate( fx_obj ); },
			1f
			);

		char_value++;
		sprite_char.spriteName = char_value.ToString();
		sprite_char.MakePixelPerfect();
		BoxCollider2D boxCol = GetComponent<BoxCollider2D>();
		boxCol.size = new Vector3(sprite_char.width * 0.6f, sprite_char.height * 0.6f);
		Som_info info = GameManager.Get().somInfo.Find(
			(Som_info obj) => {
				return obj.INDEX == char_value;
			}
			);
		deltaPoopTime = GetPoopTime(true);
		baseInfo.Set(info);
		BeginWorking();

		// myBookInfo is indexed by level; the first time a level is reached it is recorded,
		// flagged through getNewSom and sent as an analytics event.
		if(GameManager.Get().tplayer.myBookInfo[char_value] == false) {
			GameManager.Get().getNewSom = true;
			GameManager.Get().tplayer.myBookInfo[char_value] = true;
			var param = new Dictionary<string, object>();

			param.Add("LEVEL", char_value);
			Analytics.CustomEvent("UPGRADE_SOM", param);
		}

		// Player and character data are both saved after each upgrade.
		Scene_Basket.Get().SavePlayerData();
		Scene_Basket.Get().SaveSomData();
	}


	public void BeginRecover()
	{
		// Starts the full recover time for this level; SetRecoverTime does the same with a given
		// remaining time.
		deltaRecoverTime = baseInfo.RECOVER_TIME;
		state = STATE.RECOVER;

		GameObject recover = Instantiate(Scene_Basket.Get().obj_recoverTime.gameObject, Vector3.zero, Quaternion.identity);
		recover.transform.parent = this.transform;
		recover.transform.localScale = Vector3.one;
		recover.transform.localPosition = new Vector3(sprite_char.width / 2, sprite_char.height / 2, 0f);

		obj_recover = recover;
		label_counter = recover.GetComponentInChildren<UILabel>();
		
		int minute = (int)(baseInfo.RECOVER_TIME / 60);
		// 125 seconds shows as "2:05" and 45 seconds as "0:45".
		int second = (int)(baseInfo.RECOVER_TIME % 60);

		if (minute > 0)
		{
			label_counter.text = string.Format("{0}:{1:00}", minute, second);
		}
		else
		{
			label_counter.text = string.Format("0:{0:00}", second);
		}


	}

	public void SetRecoverTime(float _recoverTime)
	{
		deltaRecoverTime = _recoverTime;
		state = STATE.RECOVER;

		GameObject recover = Instantiate(Scene_Basket.Get().obj_recoverTime.gameObject, Vector3.zero, Quaternion.identity);
		recover.transform.parent = this.transform;
		recover.transform.localScale = Vector3.one;
		recover.transform.localPosition = new Vector3(sprite_char.width / 2, sprite_char.height / 2, 0f);
		
		obj_recover = recover;
		label_counter = recover.GetComponentInChildren<UILabel>();
		
		int minute = (int)(deltaRecoverTime / 60);
		int second = (int)(deltaRecoverTime % 60);

		if (minute > 0)
		{
			label_counter.text = string.Format("{0}:{1:00}", minute, second);
		}
		else
		{
			label_counter.text = string.Format("0:{0:00}", second);
		}
	}

	private void ShowRemainTime(float _time)
	{
		// Before an indicator is spawned there is no label to update.
		if (label_counter == null)
			return;

		int minute = (int)(_time / 60);
		int second = (int)(_time % 60);

		if (minute > 0)
		{
			label_counter.text = string.Format("{0}:{1:00}", minute, second);
		}
		else
		{
			label_counter.text = string.Format("0:{0:00}", second);
		}
	}

	public void BeginWorking()
	{
		deltaPoopTime = GetPoopTime(true);
		// The indicator only exists in RECOVER, so it is destroyed only when leaving that state.
		if(state == STATE.RECOVER) DestroyImmediate(obj_recover);
		sprite_char.color = Color.white;
		state = STATE.WORKING;
	}

	private void FreeMove()
	{
		// Integer Range gives 0 to 3; 1 is left, 2 right, 3 up and 0 down, each five units.
		int dir = Random.Range(0, 4);
		Vector3 desPos = Vector3.zero;
		Vector3 curPos = transform.localPosition;
		
		if(dir == 1) desPos = curPos + (Vector3.left * 5);
		else if(dir == 2) desPos = curPos + (Vector3.right * 5);
		else if(dir == 3) desPos = curPos + (Vector3.up * 5);
		else desPos = curPos + (Vector3.down * 5);

		transform.localPosition = desPos;
	}
	#endregion
	#region OnEvent
	private void OnPress( bool _OnOff )
	{
		// While the adventure popup is open, a press picks this character for adventure. A
		// recovering character first costs leaves from GetPriceRecover.
		if( _OnOff && Scene_Basket.Get().popupAdventure.gameObject.activeSelf ) {
			if( state == STATE.RECOVER ) {
				Popup_YESNO popup = GameManager.Get().ShowPopup( "Popup_YESNO" ) as Popup_YESNO;
				popup.label_text.text = string.Format(Localization.Get("S00141"), GetPriceRecover());
				popup.isGold = false;
				popup.isSellingItem = true;
				popup.price = (ulong)(GetPriceRecover());
				popup.Insert_callback(
					delegate(int result) {
						if( result == 1 ) {
							ulong price = (ulong)(GetPriceRecover());
							// Leaves are checked before SubLeaf; if there are too few, a second
							// popup offers to open the leaf shop.
							if (price > GameManager.Get().tplayer.MyLeaf)
							{
								Popup_YESNO retry = GameManager.Get().ShowPopup( "Popup_YESNO" ) as Popup_YESNO;
								retry.label_text.text =  "나뭇잎이 부족합니다. 상점으로 이동 할까요?";
								retry.isSellingItem = false;
								retry.Insert_callback(
									delegate(int result1) {
										if(result1 == 1) {
											Popup_shop popupShop = GameManager.Get().ShowPopup("Popup_Shop") as Popup_shop;
											popupShop.goToLeafshop = true;
										}
									}
								);
							}
							else
							{
								GameManager.Get().tplayer.SubLeaf(price);
								Scene_Basket.Get().SelectedAdventureSom( this );
							}
						}
					}
				);
			}
			else {
				Scene_Basket.Get().SelectedAdventureSom( this );
			}
		}
		else {
			// Outside adventure selection, the press state marks which character of a colliding
			// pair is being held.
			isClicked = _OnOff;
		}
	}

	private int GetPriceRecover()
	{
		int price = 0;

		// Price rises by level tier: levels 1 to 3 cost 1, level 17 costs 7, and anything above 27
		// costs 15.
		if(char_value <= 3) price = 1;
		else if(char_value <= 6) price = 2;
		else if(char_value <= 9) price = 3;
		else if(char_value <= 12) price = 4;
		else if(char_value <= 15) price = 5;
		else if(char_value <= 18) price = 7;
		else if(char_value <= 21) price = 9;
		else if(char_value <= 24) price = 11;
		else if(char_value <= 27) price = 13;
		else price = 15;

		return price;
	}

	private void OnDrag(Vector2 _pos)
	{
		// Follows the mouse through the main camera rather than using the drag delta.
		Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		gameObject.transform.position = new Vector3(point.x, point.y, 0.0f);
	}

	/// <summary>
	/// Both characters of a pair get this call, and each handles its own side of the merge.
	/// </summary>
	void OnCollisionEnter2D(Collision2D _coll)
	{
		if( char_value == GameManager.Get().somInfo.Count ) {
			return;
		}

		if( Scene_Basket.Get().popupAdventure.gameObject.activeSelf ) {
			return;
		}

		//	외부 인자의 포인터가 존재하지 않는 경우,
		if( _coll.gameObject.GetComponent<OneBasketSom>() == null ) {
			return;
		}

		// #___이 캐릭터와 충돌한 캐릭터가 모두 클릭되어 있는 경우
		if(isClicked && _coll.gameObject.GetComponent<OneBasketSom>().isClicked) {
			return;
		}

		if(isClicked) {
			// The held character of an equal-level pair is removed from the scene and destroyed.
			if(_coll.gameObject.tag == "Som" && _coll.gameObject.GetComponent<OneBasketSom>().char_value == char_value) {
				Scene_Basket.Get().RemoveSom(this);
				Destroy(gameObject);
			}
		}
		else {
			if(_coll.gameObject.tag == "Som") {
				OneBasketSom otherSom = _coll.gameObject.GetComponent<OneBasketSom>();
				// The resting character upgrades after 0.1 seconds. isUpgrade blocks further
				// upgrades until that delay runs out.
				if(otherSom.isClicked == true && (otherSom.char_value == char_value) && (Scene_Basket.Get().isUpgrade == false)) {
					Scene_Basket.Get().isUpgrade = true;
					CoroutineManager.PerformWithDelay(
						delegate() {
							Scene_Basket.Get().isUpgrade = false;
							UpgradeSom();
						},
						0.1f
					);
				}
			}
		}
	}
	#endregion
    
}
