using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Reads typed values back out of the string dictionaries that saves are made of.
/// </summary>
public static class DictionaryUtils
{
    /// <summary>
    /// Returns the value stored under key, converted from its text to T: an enum by its name, a
    /// number or a bool as ToString wrote it ("True", "False"). A missing key, or text that does not
    /// convert, gives default(T) instead of an exception, so an old or damaged save loads with
    /// start values. For example "3" under "replay" gives 3 as an int, and a missing key gives 0.
    /// </summary>
    public static T SafeCastSelectValue<T, TKey>(Dictionary<TKey, string> dictionary, TKey key)
    {
        string text;
        if (dictionary == null || key == null || !dictionary.TryGetValue(key, out text) || text == null)
        {
            return default(T);
        }

        try
        {
            if (typeof(T).IsEnum)
            {
                return (T)Enum.Parse(typeof(T), text);
            }
            return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
        }
        catch (FormatException)
        {
            return default(T);
        }
        catch (ArgumentException)
        {
            return default(T);
        }
        catch (InvalidCastException)
        {
            return default(T);
        }
        catch (OverflowException)
        {
            return default(T);
        }
    }
}
