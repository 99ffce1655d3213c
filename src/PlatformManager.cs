using UnityEngine;

/*
* Platform Manager
* 객체명: GameSettingsPrefab
* 기능: Platform 관련하여 필요한 기능들을 관리
* 추가로 PlatformManager 에 필요한 기능이 있는경우 이곳에 추가해주시면 됩니다
*/
public class PlatformManager : MonoBehaviour 
{
	static PlatformManager _singleton;
	public string pushToken;

	public static PlatformManager Get() 
	{
		if(_singleton == null) 
		{
			_singleton = new GameObject("[PlatformManager]").AddComponent<PlatformManager>();
		}
		return _singleton;
	}


	public void Awake() 
	{
		_singleton = this;
		DontDestroyOnLoad(gameObject);

		Application.runInBackground = true;
		
		Init();
	}

	public static void Init() 
	{
	}
}
