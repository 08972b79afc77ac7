using System;

/// <summary>
/// Turns enum values into the names that saves and tags store, and back.
/// </summary>
public static class EnumUtils
{
	public static string ParseToString<T>(T value) where T : struct
	{
		return value.ToString();
	}

	/// <summary>
	/// Throws when the name matches no value of the enum.
	/// </summary>
	public static T ParseEnum<T>(string value) where T : struct
	{
		return (T)Enum.Parse(typeof(T), value);
	}
}
