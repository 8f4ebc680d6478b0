/*
 * Fills the labels of one appointment card, leaving a label's text empty when its location or
 * organizer is missing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.UserData;

namespace Next7Days
{
	public partial class AppointmentViewControl : UserControl
	{
		public AppointmentViewControl(string subject, DateTime startTime, DateTime endTime, string location,
		                                     Attendee organizer)
		{
			InitializeComponent();
			Subject.Text = subject;
			Location.Text = string.IsNullOrEmpty(location) ? string.Empty : string.Format("地点: {0}", location);
			// Hours are truncated, so any span from exactly 24 hours up to just under 25 counts as
			// all-day, while a 48-hour span shows as a duration.
			int hours = (int)endTime.Subtract(startTime).TotalHours;
			if (hours == 24)
			{
				Time.Text = "全天";
				Duration.Text = string.Empty;
			}
			else
			{
			    Time.Text = startTime.ToString("t");
				int minutes = endTime.Subtract(startTime).Minutes;
				string hourText = hours == 0 ? string.Empty : string.Format("{0} 小时", hours);
				// Minutes is only the minutes part of the span: 9:00 to 10:30 gives 1 hour 30
				// minutes, and TrimStart drops the leading space when hours are zero.
				Duration.Text = string.Format("{0} {1}", hourText, (minutes == 0 ? string.Empty : string.Format("{0} 分钟", minutes))).TrimStart();
			}
			Organizer.Text = organizer == null ? string.Empty : string.Format("主办方: {0}", organizer.DisplayName);
		}
	}
}
