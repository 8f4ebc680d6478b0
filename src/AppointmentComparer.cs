/*
 * Orders appointments by ascending start time, so a sorted list keeps each day's entries together.
 */
using System;
using System.Collections.Generic;
using Microsoft.Phone.UserData;

namespace Next7Days
{
    internal class AppointmentComparer : IComparer<Appointment>
    {
        public int Compare(Appointment x, Appointment y)
        {
            return x.StartTime.CompareTo(y.StartTime);
        }
    }
}
