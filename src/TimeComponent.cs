using System;

/// <summary>
/// A date and time split into fields, filled with the current time when made.
/// </summary>
public class TimeComponent
{
	public int years;
	public int months;
	public int days;
	public int hours;
	public int minutes;
	public int seconds;

	private readonly bool useUtc;

	/// <summary>
	/// useUtc false reads the device's local time.
	/// </summary>
	public TimeComponent(bool useUtc)
	{
		this.useUtc = useUtc;
		refreshToCurrentTime();
	}

	public void refreshToCurrentTime()
	{
		DateTime now = useUtc ? DateTime.UtcNow : DateTime.Now;

		years = now.Year;
		months = now.Month;
		days = now.Day;
		hours = now.Hour;
		minutes = now.Minute;
		seconds = now.Second;
	}
}
