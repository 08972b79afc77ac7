/*
 * Converts between a string form, TimeComponent and DateTime, and computes differences and offsets
 * between TimeComponent values. One lazily created instance is shared through getInstance.
 * timeSpan goes through DateTime subtraction, then splits the day count into years and months
 * using fixed average lengths. addIntervalInTimeComponent adds hours, minutes and seconds with
 * manual carry. getCurrentTime keeps one cached TimeComponent and refreshes it on each later call.
 */
using System;
using UnityEngine;

public class TimeController{

    private readonly float monthsVariations;
    TimeComponent currentTime;

    private static TimeController instance = null;

    private TimeController()
    {
        // Average month length in days, 365.25 / 12.
        this.monthsVariations = 30.4375f;
    }

    public static TimeController getInstance()
    {
        if(instance == null)
        {
            instance = new TimeController();
        }

        return instance;
    }

    public void convertToTimeComponent(string timeComponent, out TimeComponent component)
    {
        component = this.stringToTimeComponent(timeComponent);
    }

    public TimeComponent stringToTimeComponent(string timeComponent)
    {
        // Expects four dash-separated fields, years-months-days-hours:minutes:seconds; the last
        // field is split on colons, and a non-numeric field makes int.Parse throw.
        String[] dateTime = timeComponent.Split('-');
        String[] time = dateTime[dateTime.Length-1].Split(':');
        
        return new TimeComponent(false)
        {
            years = int.Parse(dateTime[0]),
            months = int.Parse(dateTime[1]),
            days = int.Parse(dateTime[2]),
            hours = int.Parse(time[0]),
            minutes = int.Parse(time[1]),
            seconds = int.Parse(time[2])
        }
           ;
    }

    public DateTime componentToDateTime(TimeComponent component)
    {
        // Throws if the fields do not form a valid DateTime, for example month 0.
        return new DateTime(
            component.years,
            component.months,
            component.days,
            component.hours,
            component.minutes,
            component.seconds);
    }

    public TimeComponent timeSpan(TimeComponent time1, TimeComponent time2)
    {
        DateTime time1Datetime = this.componentToDateTime(time1);
        DateTime time2Datetime = this.componentToDateTime(time2);
        // Negative when time2 is earlier than time1; the int casts below then truncate toward zero
        // and the fields come out negative.
        TimeSpan span = time2Datetime - time1Datetime;

        TimeComponent returnValue = new TimeComponent(false);

        returnValue.days = span.Days;
        returnValue.hours = span.Hours;
        returnValue.minutes = span.Minutes;
        returnValue.seconds = span.Seconds;

        int days = span.Days;
        // Example: a 400-day span gives 1 year, leaving 35 days, then 1 month of 30 days because
        // the cast truncates 30.4375, leaving 5 days.
        returnValue.years = (int)((float)days / 365f);
        days-= 365 * returnValue.years;
        returnValue.months = (int)((float)days / monthsVariations);
        days -= (int)(monthsVariations * (float)returnValue.months);

        returnValue.days = days;

        return returnValue;
    }

    public TimeComponent getCurrentTime()
    {
        // The same object is returned on every call, so a reference kept by a caller changes when
        // the next call refreshes it.
        if(currentTime == null)
        {
            currentTime = new TimeComponent(false);
        }
        else
        {
            this.currentTime.refreshToCurrentTime();
        }

        return currentTime;
    }

    public TimeComponent addIntervalInTimeComponent(TimeComponent interval)
    {
        TimeComponent componentReturn = new TimeComponent(false);

        // Only the interval's seconds, minutes and hours are added; its days, months and years are
        // ignored.
        componentReturn.seconds += interval.seconds;
        componentReturn.minutes += interval.minutes;
        componentReturn.hours += interval.hours;

        int calcHelper = 0;

        // Carries only upward, e.g. 180 seconds become 3 minutes and 0 seconds; hours past 24 go
        // into days, days never carry into months, and negative values are left unchanged.
        if (componentReturn.seconds >= 60)
        {
            calcHelper = componentReturn.seconds / 60;
            componentReturn.seconds -= calcHelper * 60;
            componentReturn.minutes += calcHelper;
        }

        if (componentReturn.minutes >= 60)
        {
            calcHelper = componentReturn.minutes / 60;
            componentReturn.minutes -= calcHelper * 60;
            componentReturn.hours += calcHelper;
        }
        

        if (componentReturn.hours >= 24)
        {
            calcHelper = componentReturn.hours / 24;
            componentReturn.hours -= calcHelper * 24;
            componentReturn.days += calcHelper;
        }
    

        return componentReturn;
    }


}
