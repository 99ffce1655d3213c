using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Runs delayed actions on one object kept across scenes.
/// </summary>
public class CoroutineManager : MonoBehaviour
{
	private static CoroutineManager singleton;

	/// <summary>
	/// Runs the action once, after that many seconds of game time.
	/// </summary>
	public static void PerformWithDelay(Action action, float delay)
	{
		if (singleton == null)
		{
			singleton = new GameObject("CoroutineManager").AddComponent<CoroutineManager>();
			DontDestroyOnLoad(singleton.gameObject);
		}
		singleton.StartCoroutine(Delay(action, delay));
	}

	private static IEnumerator Delay(Action action, float delay)
	{
		yield return new WaitForSeconds(delay);
		action();
	}
}
