/*
 * On start, cancels pending Android local notifications and schedules two new ones from the
 * current local day and time. The day of the week picks a branch for Saturday, Sunday, Friday or
 * the remaining weekdays. Within that branch, the time relative to 12:00 and 18:00 picks which
 * upcoming noon or 18:00 slots are targeted. Each target becomes a delay from now plus a localized
 * title and message pair, handed to SendNotification, which fills in the shared display settings.
 */
using UnityEngine;
using System;

public class LocalNotificationManager : MonoBehaviour {


	// Use this for initialization
	void Start () {

		// Runs before scheduling so the cancel cannot remove the two notifications added below.
		ResetNotification();
		AskScheduleNotification();
	}


	// 로컬 푸시 노티피케이션. -> 모든 디바이스 시간이 정확히 일치하지 않을 수 도 있다. -> 정시 정각에 윗집에 올라가보면 이미 edit 되어 있을 수 있다. 정확한 시간 체크를 위해서는 앱이 필요하다.
	private void ResetNotification() {
		Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
	}

	private void AskScheduleNotification() {
		string title;
		string message;

		// The day-of-week test and the 12:00 and 18:00 targets below all come from this one local
		// time, so a single value drives the whole schedule.
		DateTime now			= (UnbiasedTime.Instance.Now()).ToLocalTime ();

		// Saturday example: at 10:00 the delays are 2 h to noon and 8 h to 18:00; at 19:00 they
		// are 17 h to Sunday noon and 23 h to Sunday 18:00.
		if (now.DayOfWeek == DayOfWeek.Saturday)			// 토요일
		{
			DateTime twelve		= new DateTime (now.Year, now.Month, now.Day, 12, 0, 0);
			DateTime eighteen	= new DateTime (now.Year, now.Month, now.Day, 18, 0, 0);

			// Comparing Ticks is a strict before-test, so exactly 12:00 falls to the next branch
			// and targets 18:00 today and Sunday noon.
			if (now.Ticks < twelve.Ticks)
			{
				TimeSpan timeSpan	= twelve - now;
				title		= Localization.Get("S00162");
				message		= Localization.Get("S00163");
				SendNotification (timeSpan, title, message);

				title		= Localization.Get("S00164");
				message		= Localization.Get("S00165");
				TimeSpan timeSpan2	= eighteen - now;
				SendNotification (timeSpan2, title, message);
			}
			else if (now.Ticks < eighteen.Ticks)
			{
				// 오후 6시 알람.
				title		= Localization.Get("S00164");
				message		= Localization.Get("S00165");
				TimeSpan timeSpan	= eighteen - now;
				SendNotification (timeSpan, title, message);

				// 후일 오전 12시 알람.
				title		= Localization.Get("S00166");
				message		= Localization.Get("S00167");
				// AddDays(1) on today's noon gives the next day's noon; from 14:00 Saturday that
				// is 22 h away.
				TimeSpan timeSpan2	= (twelve.AddDays(1)) - now;
				SendNotification (timeSpan2, title, message);
			}
			else
			{
				// 후일 오전 12시 알람.
				title		= Localization.Get("S00166");
				message		= Localization.Get("S00167");
				TimeSpan timeSpan	= (twelve.AddDays(1)) - now;
				SendNotification (timeSpan, title, message);

				// 후일 오후 6시 알람.
				title		= Localization.Get("S00168");
				message		= Localization.Get("S00169");
				TimeSpan timeSpan2	= (eighteen.AddDays(1)) - now;
				SendNotification (timeSpan2, title, message);
			}
		}
		else if (now.DayOfWeek == DayOfWeek.Sunday)		// 일요일
		{
			// Sunday example: at 20:00 the delays are 22 h to Monday 18:00 and 46 h to Tuesday
			// 18:00.
			DateTime twelve		= new DateTime (now.Year, now.Month, now.Day, 12, 0, 0);
			DateTime eighteen	= new DateTime (now.Year, now.Month, now.Day, 18, 0, 0);

			if (now.Ticks < twelve.Ticks)
			{
				// 오전 12시 알람.
				title		= Localization.Get("S00166");
				message		= Localization.Get("S00167");
				TimeSpan timeSpan	= twelve - now;
				SendNotification (timeSpan, title, message);

				// 오후 6시.
				title		= Localization.Get("S00168");
				message		= Localization.Get("S00169");
				TimeSpan timeSpan2	= eighteen - now;
				SendNotification (timeSpan2, title, message);
			}
			else if (now.Ticks < eighteen.Ticks)
			{
				// 오후 6시.
				title		= Localization.Get("S00168");
				message		= Localization.Get("S00169");
				TimeSpan timeSpan	= eighteen - now;
				SendNotification (timeSpan, title, message);

				// 익일 오후 6시 알람.
				title		= Localization.Get("S00152");
				message		= Localization.Get("S00153");
				TimeSpan timeSpan2	= (eighteen.AddDays(1)) - now;
				SendNotification (timeSpan2, title, message);
			}
			else
			{
				// 익일 오후 6시 알람.
				title		= Localization.Get("S00152");
				message		= Localization.Get("S00153");
				TimeSpan timeSpan	= (eighteen.AddDays(1)) - now;
				SendNotification (timeSpan, title, message);

				// 모레 오후 6시 알람.
				int random	=  UnityEngine.Random.Range(1, 5);

				// Random.Range with int arguments excludes the maximum, so random is 1 to 4 and
				// each of the four title and message pairs is equally likely; 4 reaches the final
				// else.
				if (random == 1)
				{
					title		= Localization.Get("S00154");
					message		= Localization.Get("S00155");
				}
				else if (random == 2)
				{
					title		= Localization.Get("S00156");
					message		= Localization.Get("S00157");
				}
				else if (random == 3)
				{
					title		= Localization.Get("S00158");
					message		= Localization.Get("S00159");
				}
				else
				{
					title		= Localization.Get("S00160");
					message		= Localization.Get("S00161");
				}
				TimeSpan timeSpan2	= (eighteen.AddDays(2)) - now;
				SendNotification (timeSpan2, title, message);
			}
		}
		else if (now.DayOfWeek == DayOfWeek.Friday)			// 금요일
		{
			// Today's noon is never a target here; only Saturday noon through AddDays(1) is,
			// alongside today's or Saturday's 18:00.
			DateTime twelve		= new DateTime (now.Year, now.Month, now.Day, 12, 0, 0);
			DateTime eighteen	= new DateTime (now.Year, now.Month, now.Day, 18, 0, 0);

			// Friday example: at 9:00 the delays are 9 h to 18:00 and 27 h to Saturday noon.
			if (now.Ticks < eighteen.Ticks)
			{
				// 오후6시 알람.
				title		= Localization.Get("S00160");
				message		= Localization.Get("S00161");
				TimeSpan timeSpan	= eighteen - now;
				SendNotification (timeSpan, title, message);

				// 익일 오전 12시 알람.
				title		= Localization.Get("S00162");
				message		= Localization.Get("S00163");
				TimeSpan timeSpan2	= twelve.AddDays(1) - now;
				SendNotification (timeSpan2, title, message);
			}
			else
			{
				// 익일 오전 12시 알람.
				title		= Localization.Get("S00162");
				message		= Localization.Get("S00163");
				TimeSpan timeSpan	= twelve.AddDays(1) - now;
				SendNotification (timeSpan, title, message);

				// 익일 오후 6시 알람.
				title		= Localization.Get("S00164");
				message		= Localization.Get("S00165");
				TimeSpan timeSpan2	= eighteen.AddDays(1) - now;
				SendNotification (timeSpan2, title, message);
			}
		}
		else
		{
			// Reached for Monday to Thursday, which need only the 18:00 mark; both notifications
			// use randomly picked pairs.
			DateTime eighteen	= new DateTime (now.Year, now.Month, now.Day, 18, 0, 0);

			if (now.Ticks < eighteen.Ticks)
			{
				// 오후 6시 알람.
				int random	=  UnityEngine.Random.Range(1, 5);

				if (random == 1)
				{
					title		= Localization.Get("S00154");
					message		= Localization.Get("S00155");
				}
				else if (random == 2)
				{
					title		= Localization.Get("S00156");
					message		= Localization.Get("S00157");
				}
				else if (random == 3)
				{
					title		= Localization.Get("S00158");
					message		= Localization.Get("S00159");
				}
				else
				{
					title		= Localization.Get("S00160");
					message		= Localization.Get("S00161");
				}
				TimeSpan timeSpan	= eighteen - now;
				SendNotification (timeSpan, title, message);

				// 익일.
				int random2	=  UnityEngine.Random.Range(1, 5);

				if (random2 == 1)
				{
					title		= Localization.Get("S00154");
					message		= Localization.Get("S00155");
				}
				else if (random2 == 2)
				{
					title		= Localization.Get("S00156");
					message		= Localization.Get("S00157");
				}
				else if (random2 == 3)
				{
					title		= Localization.Get("S00158");
					message		= Localization.Get("S00159");
				}
				else
				{
					title		= Localization.Get("S00160");
					message		= Localization.Get("S00161");
				}
				TimeSpan timeSpan2	= eighteen.AddDays(1) - now;
				SendNotification (timeSpan2, title, message);
			}
			else
			{
				// 익일.
				int random	=  UnityEngine.Random.Range(1, 5);

				if (random == 1)
				{
					title		= Localization.Get("S00154");
					message		= Localization.Get("S00155");
				}
				else if (random == 2)
				{
					title		= Localization.Get("S00156");
					message		= Localization.Get("S00157");
				}
				else if (random == 3)
				{
					title		= Localization.Get("S00158");
					message		= Localization.Get("S00159");
				}
				else
				{
					title		= Localization.Get("S00160");
					message		= Localization.Get("S00161");
				}
				// After 18:00 both targets move out a day: at 21:00 the delays are 21 h and 45 h.
				TimeSpan timeSpan	= eighteen.AddDays(1) - now;
				SendNotification (timeSpan, title, message);

				// 후일.
				int random2	=  UnityEngine.Random.Range(1, 5);

				if (random2 == 1)
				{
					title		= Localization.Get("S00154");
					message		= Localization.Get("S00155");
				}
				else if (random2 == 2)
				{
					title		= Localization.Get("S00156");
					message		= Localization.Get("S00157");
				}
				else if (random2 == 3)
				{
					title		= Localization.Get("S00158");
					message		= Localization.Get("S00159");
				}
				else
				{
					title		= Localization.Get("S00160");
					message		= Localization.Get("S00161");
				}
				TimeSpan timeSpan2	= eighteen.AddDays(2) - now;
				SendNotification (timeSpan2, title, message);
			}
		}
	}

	/// <summary>
	/// Sends one notification after _delay with the given text; the remaining fields are the same
	/// for every call.
	/// </summary>
	void SendNotification(TimeSpan _delay, string _title, string _msg)
	{
		// Id is a random non-negative int below int.MaxValue, so two notifications get different
		// ids unless the draws collide.
		var notificationParams = new Assets.SimpleAndroidNotifications.NotificationParams {
			Id						= UnityEngine.Random.Range(0, int.MaxValue),
			Delay 					= _delay,
			Title					= _title,
			Message					= _msg,
			Ticker					= Localization.Get("S00170"),	// 상태바에 뜨는 문구
			Sound					= true,
			Vibrate					= true,
			Light					= true,
			SmallIcon				= Assets.SimpleAndroidNotifications.NotificationIcon.Som,
			SmallIconColor			= new Color(0, 0.5f, 0),
			LargeIcon				= "app_icon"
		};
		Assets.SimpleAndroidNotifications.NotificationManager.SendCustom(notificationParams);
	}
}
