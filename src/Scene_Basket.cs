/*
 * Runs the basket screen. It builds one on-screen som per entry in the player's saved basket list
 * and keeps the capacity, gold and leaf labels current. It also shows how many soms the tree
 * scene's elapsed time would have made. listSom is the working copy, and it is copied back to the
 * player's BasketSom list when leaving for the explore or tree scene and when SaveSomData is
 * called. The screen also picks adventure candidates, runs an auto-merge coroutine and plays a
 * one-time merge tutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Scene_Basket : Scene_Base
{
	/// <summary>
	/// Awake sets this and Get returns it, so it always refers to the most recently awakened
	/// instance.
	/// </summary>
	public static Scene_Basket	singleton;
	public GameObject			obj_anchor;

	public Popup_Adventure_Select popupAdventure;
	List< OneBasketSom >		listSom = new List<OneBasketSom>();
	public Item_AutoMerge		autoMerge;

	public UILabel				label_som_capacity;
	public UILabel				label_gold;
	public UILabel				label_leaf;

	[HideInInspector]
	public bool					isUpgrade;

	/// <summary>
	/// Cap for the made-som badge count. Start reads it from the TREELEVEL shop entry for the
	/// player's tree level, and such an entry must exist.
	/// </summary>
	int							som_amount			= 0;

	public GameObject			obj_OneSom;

	public ParticleSystem		Fx_merge;

	public GameObject			obj_recoverTime;
	public GameObject			obj_getNewSom;
	public GameObject			obj_madeSom;
	public UILabel				label_madeSom;

	public GameObject			obj_sunshine1;
	public GameObject			obj_sunshine2;
	public GameObject			obj_sunshine3;

	float						deltaTime			= 5f;
	/// <summary>
	/// One-second countdown that throttles CheckPlayOtherSceneTime inside FixedUpdate.
	/// </summary>
	float						deltaMadeSom		= 1f;

	public GameObject	obj_tutorial;

	/// <summary>
	/// Set for the whole run of StartAutoMerge so that AutoMerge cannot start a second run.
	/// </summary>
	bool				isMerging			= false;

	/// <summary>
	/// Soms raised above the adventure popup, kept so ClosePopupAdventureSelect can put their panel
	/// depth back.
	/// </summary>
	List< OneBasketSom > listCandidate = new List<OneBasketSom>();

	public static Scene_Basket Get()
	{
		return singleton;
	}

	void Awake()
	{
		singleton	= this;
		Utility.SetActive( popupAdventure, false );
	}

	// Use this for initialization
	void Start()
	{
		GameManager.Get().HandleSceneEntered( this );

		StartCoroutine( PrepareBasket() );

		if( !AudioController.IsPlaying( "bgm_main" ) )
			AudioController.PlayMusic( "bgm_main" );
		
		if( GameManager.Get().tplayer.deltaAutoMergeTime > 0 )
		{
			autoMerge.SetAutoMerge( GameManager.Get().tplayer.deltaAutoMergeTime );
		}

		Shop_info shop	= GameManager.Get().shopInfo.Find( obj =>
		{
			return ( obj.KEY == "TREELEVEL" && obj.LEVEL == GameManager.Get().tplayer.treelevel );
		} );
		som_amount	= (int)shop.VALUE;


		// Tutorial;
		if( GameManager.Get().tplayer.tutorial == 1 )
		{
			// Tutorial stage 1 shows the merge hint after one second, then moves to stage 2 and
			// saves, so the hint appears only once.
			CoroutineManager.PerformWithDelay( () =>
			{
				Tutorial_Merge();
				GameManager.Get().tplayer.tutorial	= 2;
				this.SavePlayerData();
			}, 1f );
		}
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			GotoTreeScene();
		}
	}

	void FixedUpdate()
	{
		// The count turns red when the basket holds more soms than its capacity, for example
		// 12/10.
		if( listSom.Count > GameManager.Get().tplayer.GetMaxBasketCapacity )
			label_som_capacity.text	= string.Format( "[FF0000]{0}[-]/{1}", listSom.Count, GameManager.Get().tplayer.GetMaxBasketCapacity );
		else
			label_som_capacity.text	= string.Format( "{0}/{1}", listSom.Count, GameManager.Get().tplayer.GetMaxBasketCapacity );
		
		label_gold.text	= Utility.ShortMoney(  GameManager.Get().tplayer.MyGold, false );
		label_leaf.text	= Utility.ShortMoney(  GameManager.Get().tplayer.MyLeaf, false );

		obj_getNewSom.SetActive( GameManager.Get().getNewSom );

		deltaMadeSom	-= Time.deltaTime;
		// When the countdown runs out it is reset to one second and the made-som badge is
		// refreshed.
		if( deltaMadeSom <= 0 )
		{
			deltaMadeSom	= 1f;
			this.CheckPlayOtherSceneTime();
		}
		
		// treeSceneTime keeps growing while this screen is open, and CheckPlayOtherSceneTime reads
		// it.
		GameManager.Get().treeSceneTime	+= Time.deltaTime;
	}

	IEnumerator PrepareBasket()
	{
		// Stays set until every som is built, so a GotoTreeScene call in between does not copy a
		// partial listSom over the saved list.
		GameManager.Get().DontSaveLoad	= true;

		// If no som definitions are loaded yet, the coroutine waits three seconds once before
		// building.
		if( GameManager.Get().somInfo.Count == 0 )
			yield return new WaitForSeconds( 3f );

		foreach( OneBasketSom one in GameManager.Get().tplayer.BasketSom )
		{
			GameObject oneSom	= GameObject.Instantiate( obj_OneSom, Vector3.zero, Quaternion.identity );
			oneSom.transform.parent			= obj_anchor.transform;
			oneSom.transform.localScale		= Vector3.one;
			oneSom.transform.localPosition	= new Vector3( Random.Range( 50f, 400f ), Random.Range( 50f, 900f ), 0 );

			OneBasketSom som	= oneSom.GetComponent<OneBasketSom>();
			som.MakeBasketSom( one );

			// A recovering som resumes with its saved recovery time minus basketSceneTime. For
			// example, 30 saved with 12 elapsed leaves 18, while 10 saved with 12 elapsed starts
			// it working at once.
			if( som.state == OneBasketSom.STATE.RECOVER )
			{
				float savedRecTime	= one.GetDeltaRecoverTimr();
				float nowTime		= GameManager.Get().basketSceneTime;
				
				if( (savedRecTime - nowTime) < 0f )
				{
					som.BeginWorking();
				}
				else
				{
					som.SetRecoverTime( (savedRecTime - nowTime) );
				}
			}
			else
			{
				som.SetDeltaRecoverTime( one.GetDeltaRecoverTimr() );
			}

			listSom.Add( som );

			// Builds one som per frame.
			yield return null;
		}

		GameManager.Get().DontSaveLoad	= false;
	}

	/// <summary>
	/// Unlike PrepareBasket, this restarts recovery with BeginRecover instead of subtracting
	/// elapsed time, and it applies the saved delta recover time in every state.
	/// </summary>
	public void AddBasketSom( OneBasketSom _som )
	{
		GameObject oneSom							= Instantiate( obj_OneSom, Vector3.zero, Quaternion.identity );
		oneSom.transform.parent						= obj_anchor.transform;
		oneSom.transform.localScale					= Vector3.one;
		oneSom.transform.localPosition				= new Vector3( Random.Range( 50f, 400f ), Random.Range( 50f, 900f ), 0 );
		OneBasketSom som							= oneSom.GetComponent<OneBasketSom>();
		som.MakeBasketSom( _som );

		if( som.state == OneBasketSom.STATE.RECOVER )
		{
			som.BeginRecover();
		}

		som.SetDeltaRecoverTime( _som.GetDeltaRecoverTimr() );
		listSom.Add( som );
	}
	
	public void ShowPopupAdventureSelect()
	{
		AudioController.Play( "se_base_btn" );

		Utility.SetActive( popupAdventure, true );

		// Keeps one som per char_value, and a recovering som wins over a working one with the same
		// value. For example, working values 1, 1, 2 and recovering 2 give candidates working 1
		// then recovering 2.
		listCandidate.Clear();

		List< OneBasketSom > listRec	= new List<OneBasketSom>();
		List< OneBasketSom > listWorking= new List<OneBasketSom>();
		foreach( OneBasketSom one in listSom )
		{
			if( one.state == OneBasketSom.STATE.RECOVER )
			{
				OneBasketSom finded	= listRec.Find( obj =>
				{
					return ( obj.char_value == one.char_value );
				} );

				if( finded == null )
					listRec.Add( one );
			}
			else
			{
				OneBasketSom finded	= listWorking.Find( obj =>
				{
					return ( obj.char_value == one.char_value );
				} );

				if( finded == null )
					listWorking.Add( one );
			}
		}

		if( listRec.Count > 0 )
		{
			foreach( OneBasketSom tmp in listWorking )
			{
				OneBasketSom finded	= listRec.Find( obj =>
				{
					return ( obj.char_value == tmp.char_value );
				} );

				if( finded == null )
					listCandidate.Add( tmp );
			}
		}
		else
		{
			listCandidate.AddRange( listWorking );
		}

		listCandidate.AddRange( listRec );

		// Each candidate's panel is placed one depth above the popup, and a som below y = 200
		// tweens up to a random y between 200 and 350.
		foreach( OneBasketSom one in listCandidate )
		{
			UIPanel panel	= one.gameObject.GetComponent<UIPanel>();
			panel.depth		= popupAdventure.gameObject.GetComponent<UIPanel>().depth + 1;

			if( one.gameObject.transform.localPosition.y < 200 )
			{
				float new_y	= Random.Range( 200f, 350f );
				one.transform.DOLocalMoveY( new_y, 0.5f );
			}
		}
	}
	public void SelectedAdventureSom( OneBasketSom _selected )
	{
		AudioController.Play( "se_base_btn" );

		// The basket timer is reset before the chosen som starts recovering. Its ID is then stored
		// for the explore scene, and listSom is copied to the player data before the scene loads.
		GameManager.Get().basketSceneTime	= 0;
		_selected.BeginRecover();

		GameManager.Get().exploer_charID	= _selected.ID;

		// 씨앗을 담는 놈;
		GameManager.Get().tplayer.BasketSom	= new List<OneBasketSom>( listSom );

		SceneManager.LoadScene( "Scene_Explore" );
	}

	public void GotoTreeScene()
	{
		AudioController.Play( "se_base_btn" );

		GameManager.Get().basketSceneTime	= 0;

		// 씨앗을 담는 놈;
		if( !GameManager.Get().DontSaveLoad )
			GameManager.Get().tplayer.BasketSom	= new List<OneBasketSom>( listSom );
		// The copy above happens only after PrepareBasket has finished; the flag is cleared either
		// way before saving.
		GameManager.Get().DontSaveLoad	= false;

		this.SavePlayerData();

		SceneManager.LoadScene( "Scene_Tree" );
	}

	public void SaveSomData()
	{
		// 씨앗을 담는 놈;
		GameManager.Get().tplayer.BasketSom	= new List<OneBasketSom>( listSom );
	}

	public void ClosePopupAdventureSelect()
	{
		Utility.SetActive( popupAdventure, false );

		foreach( OneBasketSom one in listCandidate )
		{
			UIPanel panel	= one.gameObject.GetComponent<UIPanel>();
			// Candidate panels go back to depth 3.
			if( panel != null )
				panel.depth	= 3;
		}
	}

	public void RemoveSom( OneBasketSom _som )
	{
		listSom.Remove( _som );
	}

	public void AutoMerge()
	{
		if( isMerging )
			return;

		StartCoroutine( StartAutoMerge() );
	}
	IEnumerator StartAutoMerge()
	{
		isMerging	= true;

		bool isEnd	= false;
		while( !isEnd )
		{
			// Each pass sorts by char_value in ascending order, takes the lowest as one and walks
			// the rest. The first equal pair whose value is below somInfo.Count merges: the second
			// is removed and destroyed, one is upgraded, and after 0.2 s a new pass starts. The
			// run ends when one som or fewer is left, or once the walk reaches the last index,
			// even if that last pair merged. For example, [1, 1] merges once and then stops.
			SortSomList();

			OneBasketSom one = listSom.Count > 0 ? PopSomFromList() : null;
			if( listSom.Count <= 1 )
				isEnd			= true;
			else
			{
				for( int i = 1; i < listSom.Count; i++ )
				{
					OneBasketSom two = PopSomFromList( i );
					if( two == null )
					{
						isEnd		= true;
						break;
					}
					
					// Reaching the last index ends the run after this comparison.
					if( i == listSom.Count - 1 )
						isEnd = true;
					
					if( one.char_value == two.char_value )
					{
						if( one.char_value < GameManager.Get().somInfo.Count )
						{
							// 합성;
							RemoveSom( two );
							DestroyImmediate( two.gameObject );
							
							one.UpgradeSom();
							
							yield return new WaitForSeconds( 0.2f );
							break;
						}
					}
					else if( two.char_value >= one.char_value )
					{
						// After the sort a neighbour that is not equal is larger, so one moves
						// forward; an equal pair at or above somInfo.Count leaves one where it is.
						one	= two;
					}
				}
			}
		}

		isMerging	= false;
	}

	void SortSomList()
	{
		listSom.Sort( delegate(OneBasketSom x, OneBasketSom y)
		{
			return x.char_value.CompareTo( y.char_value );
		} );
	}

	/// <summary>
	/// Returns the som at _index without removing it. The default -1 returns the first som, and an
	/// index equal to the count returns null.
	/// </summary>
	OneBasketSom PopSomFromList( int _index = -1 )
	{
		if( _index == listSom.Count )
			return null;

		if( _index >= 0 )
			return listSom[ _index ];
		else
			return listSom[ 0 ];
	}

	/// <summary>
	/// Alternates an alpha tween between 0.4 and a peak chosen by name: 0.57 for "1", 1 for "2",
	/// and 0.5 otherwise. With no tween yet, it fades to 0.4. After that, a value at 0.4 fades up
	/// to the peak, and any other value fades back down to 0.4.
	/// </summary>
	void ActionSunShine( GameObject _obj, float _time )
	{
		TweenAlpha tween	= _obj.GetComponent<TweenAlpha>();

		float to			= 0;
		float from			= 0.4f;

		if( _obj.name == "1" )
			to	= 0.57f;
		else
		if( _obj.name == "2" )
			to	= 1f;
		else
			to	= 0.5f;

		if( tween == null )
		{
			tween				= TweenAlpha.Begin( _obj, _time, from );
			tween.to			= from;

		}
		else
		{
			if( tween.value == from )
			{
				tween				= TweenAlpha.Begin( _obj, _time, to );
				tween.from			= from;
				tween.to			= to;
			}
			else
			{
				tween				= TweenAlpha.Begin( _obj, _time, from );
				tween.from			= to;
				tween.to			= from;
			}
		}
		
	}


	/// <summary>
	/// Seconds per made som, taken from the MAKESOM shop entry for the player's makesom level; that
	/// entry must exist.
	/// </summary>
	float GetCreateSomTime()
	{
		Shop_info shop	= GameManager.Get().shopInfo.Find( obj =>
		{
			return ( obj.KEY == "MAKESOM" && obj.LEVEL == GameManager.Get().tplayer.makesom );
		} );

		return shop.VALUE;
	}

	/// <summary>
	/// The badge shows the number of whole intervals in the tree-scene time, capped by som_amount.
	/// For example, 95 s at 30 s per som gives 3, shown as min(3, som_amount). At or below one
	/// interval the badge is hidden.
	/// </summary>
	void CheckPlayOtherSceneTime()
	{
		float playTime		= 0;
		float makeSomTime	= GetCreateSomTime();

		playTime			= GameManager.Get().treeSceneTime;

		if( playTime > makeSomTime )
		{
			int count		= (int)(playTime / makeSomTime);
			count			= Mathf.Min( count, som_amount );

			obj_madeSom.SetActive( true );
			label_madeSom.text	= count.ToString();
		}
		else
			obj_madeSom.SetActive( false );
	}

	public void ShowLeaderBoard()
	{
		GameManager.Get().isWatchAD		= true;
		
		if( GameManager.Get().isLoginGPGS )
			GooglePlayServiceManager.Get().ShowBoard();
		else
			GooglePlayServiceManager.Get().Login();
	}

	public override void OnApplicationFocus( bool focusStatus )
	{
		base.OnApplicationFocus( focusStatus );
	}

	/// <summary>
	/// Needs at least two soms with char_value 1. A hint object starts at the first one, moves to
	/// the second one's world position three times, and then hides.
	/// </summary>
	void Tutorial_Merge()
	{
		List<OneBasketSom> lst	= listSom.FindAll( obj => obj.char_value == 1 );
		if( lst.Count >= 2 )
		{
			OneBasketSom one	= lst[0];
			OneBasketSom two	= lst[1];

			GameObject tmp		= GameObject.Instantiate( obj_tutorial, Vector3.zero, Quaternion.identity );
			tmp.transform.parent		= obj_anchor.transform;
			tmp.transform.localScale	= Vector3.one;
			tmp.transform.localPosition	= one.transform.localPosition;

			Tweener twn	= tmp.transform.DOMove( two.transform.position, 1f ).SetLoops( 3 );
			twn.OnComplete( () =>
			{
				tmp.SetActive( false );
			} );
		}
		
	}
}
