/*
 * Sets a fixed date caption, or turns a Unix timestamp string into a localized weekday, a 24-hour
 * time and a Persian-calendar date.
 */
using System;
using System.Globalization;
using UnityEngine;

public class MatchDateTextRow : MonoBehaviour
{
    public UILabel MatchDateFix;
    public UILabel MatchDateFloat;

    public void SetFixedTittles(string _matchDateFix)
    {
        MatchDateFix.text = _matchDateFix;
    }

    /// <summary>
    /// Throws if the string is not a number. The output is the weekday, HH:mm, then year/month/day
    /// without padding, each followed by two spaces, so 9:05 shows as 09:05; the DayOfWeek name
    /// serves as the localization key.
    /// </summary>
    public void SetFloatTittles(string _matchDateFloat)
    {
        CultureInfo persianCI = new CultureInfo("fa-ir");
        double unixMatchDate = double.Parse(_matchDateFloat);
        System.Globalization.PersianCalendar pc = new System.Globalization.PersianCalendar();
        var date = DateTimeUtility.UnixTimeStampToDateTime(unixMatchDate, true);
        string daySting = Localization.Get(pc.GetDayOfWeek(date).ToString());
        var PersianWeekDay = daySting + "  " +
                             String.Format("{0:D2}:{1:D2}", date.TimeOfDay.Hours,
                                 date.TimeOfDay.Minutes) + "  " + pc.GetYear(date.Date) + "/" +
                             pc.GetMonth(date.Date) + "/" + pc.GetDayOfMonth(date.Date) + "  ";
        MatchDateFloat.text = PersianWeekDay;
    }
}
