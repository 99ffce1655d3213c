using UnityEngine;

public class Utility
{
	private static readonly string[] units = { "K", "M", "B", "T", "P", "E" };

	public static void SetActive(Component component, bool isActive)
	{
		component.gameObject.SetActive(isActive);
	}

	public static void SetActiveNGUI(GameObject gameObject, bool state)
	{
		NGUITools.SetActive(gameObject, state);
	}

	/// <summary>
	/// Under 1,000 the plain number; above it the leading base-1000 group and its unit, with one more
	/// digit after a point when isPoint: 2,560 gives "2.5K", or "2K" without the point.
	/// </summary>
	public static string ShortMoney(ulong money, bool isPoint = true)
	{
		if (money < 1000)
			return money.ToString();

		int unit = -1;
		ulong rest = 0;
		while (money >= 1000)
		{
			rest = money % 1000;
			money /= 1000;
			unit++;
		}
		return isPoint ? string.Format("{0}.{1}{2}", money, rest / 100, units[unit]) : money + units[unit];
	}

	public static string BeautyMoney(long money)
	{
		return string.Format("{0:#,##0}", money);
	}

	public static string BeautyMoneyTiny(int money)
	{
		return ShortMoney((ulong)money);
	}

	/// <summary>
	/// Every digit below the leading base-1000 group set to zero (2,560 gives 2,000), so the price
	/// charged is the one ShortMoney(price, false) shows.
	/// </summary>
	public static ulong CutLeftMoney(ulong money)
	{
		ulong scale = 1;
		while (money / scale >= 1000)
			scale *= 1000;
		return money / scale * scale;
	}

	public static long myLerp(long from, long to, float t)
	{
		return from + (long)((to - from) * Mathf.Clamp01(t));
	}

	public static double myLerp(double from, double to, float t)
	{
		return from + (to - from) * Mathf.Clamp01(t);
	}

	public static void RemoveTweens(UITweener tween)
	{
		foreach (UITweener one in tween.GetComponents<UITweener>())
			Object.Destroy(one);
	}
}
