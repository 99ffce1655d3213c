/*
 * Wraps Google Play Games sign-in, leaderboards, achievements and saved-game cloud storage behind
 * a singleton that persists across scenes. Login activates the platform once, then authenticates
 * and copies the result into GameManager.isLoginGPGS. A cloud load runs as a coroutine that opens
 * a named saved game, reads its bytes and decodes them as UTF-8, polling isProcessing each frame
 * until the callback chain clears it. A save reuses loadedData as the outgoing buffer, so load and
 * save share loadedData and isProcessing.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class GooglePlayServiceManager : MonoBehaviour {

	static GooglePlayServiceManager singleton;
	bool isAlreadyInit = false;

	public enum TYPE : int {
		GODOFSOM 		= 0,
		GODOFADVENTURE 	= 1
	}

	/// <summary>
	/// Returns the instance registered in Awake; it is null before any instance has woken.
	/// </summary>
	public static GooglePlayServiceManager Get()
	{
		return singleton;
	}	

	void Awake()
	{
		singleton = this;
	}

	void Start()
	{
		DontDestroyOnLoad( gameObject );
	}

	void Initialize()
	{
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.RequestIdToken() 
				.Build ();
		PlayGamesPlatform.InitializeInstance (config);

		// Activate Google Play
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();

		// 로그인 시도
		Login ();
	}

	private void SignInCallback(bool _isSucceed) {
	}

	public void Login()
	{
		// Configures and activates the platform only on the first call; later calls go straight to
		// the connectivity and authentication checks.
		if (!isAlreadyInit)
		{
			// Configure the client and activate the Google Play Games platform for Social.Active
			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
				.RequestIdToken() 
				.Build ();
			PlayGamesPlatform.InitializeInstance (config);
			// Activate Google Play
			PlayGamesPlatform.DebugLogEnabled = true;
			PlayGamesPlatform.Activate();
			isAlreadyInit = true;
		}

		// An offline device returns here and leaves isLoginGPGS unchanged.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			return;
		}

		if (Social.localUser.authenticated == false)
		{
			// The callback runs asynchronously, so isLoginGPGS changes only once authentication
			// finishes.
			Social.localUser.Authenticate((bool  success) =>  {
				if (success == true)
				{
					GameManager.Get().isLoginGPGS	= true;
				}
				else
				{
					GameManager.Get().isLoginGPGS	= false;
				}
			});
		}
	}



	public void ShowBoard()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			return;
		}

		GameManager.Get().isWatchAD		= true;

		// When the user is not yet signed in, the leaderboard opens only after authentication
		// succeeds; a failure just records false.
		if (Social.localUser.authenticated == false)
		{
			Social.localUser.Authenticate((bool  success) =>  {
				if (success == true)
				{
					Social.ShowLeaderboardUI();
					GameManager.Get().isLoginGPGS	= true;
				}
				else
				{
					GameManager.Get().isLoginGPGS	= false;
				}
			});
		}
		else
		{
			Social.ShowLeaderboardUI();
		}
	}

	public void ShowAchievement()
	{
		Social.ShowAchievementsUI();
	}


	public void ReportScore(long score, TYPE _type)
	{
		GameManager.Get().isWatchAD		= true;

		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			return;
		}

		string id		= String.Empty;
		// Any type other than GODOFSOM selects the second leaderboard id.
		if (_type == TYPE.GODOFSOM)
		{
			id			= "YOUR_GODOFSOM_LEADERBOARD_ID";
		}
		else
		{
			id			= "YOUR_GODOFADVENTURE_LEADERBOARD_ID";
		}

			// The outcome of the report is stored in isLoginGPGS as the sign-in state.
			PlayGamesPlatform.Instance.ReportScore (score, id, (bool success) => {
				if (success == true)
				{
					GameManager.Get().isLoginGPGS	= true;
				}
				else
				{
					GameManager.Get().isLoginGPGS	= false;
				}
			});
	}





	/************************************************************     Google Cloud Save And Load     *************************************************************/
	public enum SAVE_TYPE : int
	{
		PLAYER_DATA		= 0,
		SOM_Data		= 1
	}

	private const string PlayerData		= "player_save_data";
	private const string SomData		= "som_save_data";


	/// <summary>
	/// True from the start of a load or save until its last callback runs; the load coroutine waits
	/// on it.
	/// </summary>
	public bool isProcessing { get; private set; }
	/// <summary>
	/// Holds the decoded result of a load, and during a save holds the string being written.
	/// </summary>
	public string loadedData { get; private set; }

	private void ProcessCloudData(byte[] cloudData)
	{
		// Null bytes leave loadedData as it was, which after the coroutine's reset is null.
		if (cloudData == null)
		{
			return;
		}

		string stringToProcess = BytesToString (cloudData);
		loadedData = stringToProcess;			
	}

	public void LoadFromCloud(Action<string> afterLoadAction, SAVE_TYPE _type)
	{
		// If the user is not signed in or another operation is running, this only retries Login,
		// and afterLoadAction is not invoked.
		if (Social.localUser.authenticated == true && !isProcessing)
		{
			StartCoroutine(LoadFromCloudRoutin(afterLoadAction, _type));
		}
		else
		{
			Login();
		}
	}

	private IEnumerator LoadFromCloudRoutin(Action<string> loadAction, SAVE_TYPE _type)
	{
		isProcessing = true;
		// Clearing first means a failed open or read hands null to loadAction, not data from an
		// earlier load.
		loadedData = null;
		string saveFileName	= string.Empty;
		if (_type == SAVE_TYPE.PLAYER_DATA)
		{
			saveFileName		= PlayerData;
		}
		else
		{
			saveFileName		= SomData;
		}

		((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(saveFileName, DataSource.ReadCacheOrNetwork,
			ConflictResolutionStrategy.UseLongestPlaytime,OnFileOpenToLoad);
		// Yields one frame at a time until OnFileOpenToLoad or OnGameLoad clears the flag.
		while (isProcessing) { yield return null; }
		loadAction.Invoke(loadedData);
	}


	public void SaveToCloud(string dataToSave, SAVE_TYPE _type)
	{
		string saveFileName	= string.Empty;
		if (_type == SAVE_TYPE.PLAYER_DATA)
		{
			saveFileName		= PlayerData;
		}
		else
		{
			saveFileName		= SomData;
		}

		if (Social.localUser.authenticated == true)
		{
			// The payload is parked in loadedData because the open callback receives no data of
			// its own.
			loadedData = dataToSave;
			isProcessing = true;
			((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(saveFileName, DataSource.ReadCacheOrNetwork,
				ConflictResolutionStrategy.UseLongestPlaytime,OnFileOpenToSave);
		}
		else
		{
			Login();
		}
	}

	private void OnFileOpenToSave(GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus status, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata metaData)
	{
		if (status == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success)
		{
			// Encodes the parked string as UTF-8 and commits it with an empty metadata update.
			byte[] dataToSave = StringToBytes(loadedData);

			GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate.Builder builder;

			builder = new GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate.Builder();
			GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate updatedMetadata = builder.Build();
			((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(metaData, updatedMetadata, dataToSave, OnGameSave);
		} 
		else
		{
			isProcessing = false;
		}
	}

	private void OnFileOpenToLoad(GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus status, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata metaData)
	{
		if (status == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success)
		{
			((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(metaData, OnGameLoad);
		} 
		else
		{
			isProcessing = false;
		}
	}

	private void OnGameLoad(GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus status, byte[] bytes)
	{
		if (status == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success)
		{
			ProcessCloudData(bytes);
		}
		// Cleared whatever the status, so the waiting coroutine always resumes.
		isProcessing = false;
	}

	private void OnGameSave(GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus status, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata metaData)
	{
		// Clears the flag regardless of status; the save result is not passed on.
		isProcessing = false;
	}
		
	private byte[] StringToBytes( string stringToConvert )
	{
		return Encoding.UTF8.GetBytes(stringToConvert);
	}

	private string BytesToString( byte[] bytes )
	{
		return Encoding.UTF8.GetString(bytes);
	}




}
