// Stand-in for the Area730 Android notifications plug-in: prints what it would schedule and keeps the list.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Area730.Notifications
{
	public class Notification
	{
		public int Id;
		public string Title, Body;
		public int Delay;
		public long Interval;
		public bool Repeating;
		public DateTime When;
	}

	public class NotificationBuilder
	{
		readonly Notification n = new Notification();

		public NotificationBuilder(int id, string title, string body)
		{
			n.Id = id;
			n.Title = title;
			n.Body = body;
		}

		// Ticker, sound defaults, alert-once, auto-cancel and colour only change how it looks.
		public NotificationBuilder setTicker(string ticker)
		{
			return this;
		}

		public NotificationBuilder setDefaults(int defaults)
		{
			return this;
		}

		public NotificationBuilder setAlertOnlyOnce(bool once)
		{
			return this;
		}

		public NotificationBuilder setAutoCancel(bool autoCancel)
		{
			return this;
		}

		public NotificationBuilder setColor(string color)
		{
			return this;
		}

		public NotificationBuilder setDelay(int milliseconds)
		{
			n.Delay = milliseconds;
			return this;
		}

		public NotificationBuilder setRepeating(bool repeating)
		{
			n.Repeating = repeating;
			return this;
		}

		public NotificationBuilder setInterval(long interval)
		{
			n.Interval = interval;
			return this;
		}

		public Notification build()
		{
			return n;
		}
	}

	public static class AndroidNotifications
	{
		// Host only: the notifications scheduled and not cleared.
		public static readonly List<Notification> Scheduled = new List<Notification>();

		public static void scheduleNotification(Notification n)
		{
			// Only the host list and the log keep the notification; unlike the plug-in on a
			// device, nothing is shown when When falls due.
			n.When = DateTime.Now.AddMilliseconds(n.Delay);
			Scheduled.Add(n);
			Debug.Log("Notification " + n.Id + " scheduled for " + n.When.ToString("yyyy-MM-dd HH:mm") + (n.Repeating ? " every " + n.Interval + " ms" : "") + ": " + n.Title + " - " + n.Body);
		}

		public static void clearAll()
		{
			Scheduled.Clear();
			Debug.Log("Notifications cleared");
		}
	}
}
