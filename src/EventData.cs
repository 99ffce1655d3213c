/*
 * Holds event state with defaults; both time fields store DateTime tick counts as decimal strings.
 */
using UnityEngine;

public class EventData
{
	public bool isWoodenBox = false;
	public string EventEndDate = new System.DateTime (2017, 10, 10).ToLocalTime().Ticks.ToString();
	public string lastOpenEventBoxTime = new System.DateTime (2017, 1, 1).Ticks.ToString();
	public int openCount = 0;
}
