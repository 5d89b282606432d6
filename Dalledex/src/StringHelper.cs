/*
 * Converts strings to values without throwing. Each parser returns a default supplied by the
 * caller when the input is null, empty or cannot be parsed. When asked, it also logs an error
 * through GameHelper.Error, which prints only in debug builds. The one-argument overloads at the
 * end pass zero or false as that default and never log. Safety applies the same substitution to
 * plain strings.
 */
using UnityEngine;

public class StringHelper
{
    /// <summary>
    /// Only null is replaced; an empty string is returned unchanged, so Safety("", "x") gives "".
    /// </summary>
    public static string Safety(string value, string defaultValue="")
    {
        if (value != null) {
            return value;
        }
        return defaultValue;
    }

    /// <summary>
    /// For example, IntValue("12a", 5, true) logs failure(1) and returns 5, while IntValue(" 12 ",
    /// 5) returns 12, because the default integer style allows leading and trailing whitespace.
    /// </summary>
    public static int IntValue(string value, int defaultValue, bool useWarning=false)
    {
        // Null and "" return the default; the message suffix (0) marks an empty input and (1)
        // marks a parse failure.
        if (string.IsNullOrEmpty(value)) {
            if (useWarning) {
                GameHelper.Error("int.TryParse() failure(0).");
            }
            return defaultValue;
        }
        int n;
        // TryParse leaves n at 0 on failure, so the default is assigned explicitly; out-of-range
        // text also fails.
        bool success = int.TryParse(value, out n);
        if (!success) {
            if (useWarning) {
                GameHelper.Error("int.TryParse() failure(1).");
            }
            n = defaultValue;
        }
        return n;
    }

    /// <summary>
    /// Same flow as IntValue over the 64-bit range; a value beyond that range, such as a 20-digit
    /// number, fails and returns the default.
    /// </summary>
    public static long LongValue(string value, long defaultValue, bool useWarning=false)
    {
        if (string.IsNullOrEmpty(value)) {
            if (useWarning) {
                GameHelper.Error("long.TryParse() failure(0).");
            }
            return defaultValue;
        }
        long n;
        bool success = long.TryParse(value, out n);
        if (!success) {
            if (useWarning) {
                GameHelper.Error("long.TryParse() failure(1).");
            }
            n = defaultValue;
        }
        return n;
    }

    /// <summary>
    /// A negative input such as "-1" fails to parse and returns the default instead of wrapping
    /// around to a large value.
    /// </summary>
    public static ulong UlongValue(string value, ulong defaultValue, bool useWarning=false)
    {
        if (string.IsNullOrEmpty(value)) {
            if (useWarning) {
                GameHelper.Error("ulong.TryParse() failure(0).");
            }
            return defaultValue;
        }
        ulong n;
        bool success = ulong.TryParse(value, out n);
        if (!success) {
            if (useWarning) {
                GameHelper.Error("ulong.TryParse() failure(1).");
            }
            n = defaultValue;
        }
        return n;
    }

    /// <summary>
    /// Text such as "1.5" can fail, or parse to a different value, under a locale that uses a comma
    /// as its decimal separator; in that case the default comes back.
    /// </summary>
    public static float FloatValue(string value, float defaultValue, bool useWarning=false)
    {
        if (string.IsNullOrEmpty(value)) {
            if (useWarning) {
                GameHelper.Error("float.TryParse() failure(0).");
            }
            return defaultValue;
        }
        float n;
        // Parses with the current culture, so the decimal separator depends on the device locale.
        bool success = float.TryParse(value, out n);
        if (!success) {
            if (useWarning) {
                GameHelper.Error("float.TryParse() failure(1).");
            }
            n = defaultValue;
        }
        return n;
    }

    public static double DoubleValue(string value, double defaultValue, bool useWarning=false)
    {
        if (string.IsNullOrEmpty(value)) {
            if (useWarning) {
                GameHelper.Error("float.TryParse() failure(0).");
            }
            return defaultValue;
        }
        double n;
        bool success = double.TryParse(value, out n);
        if (!success) {
            if (useWarning) {
                GameHelper.Error("double.TryParse() failure(1).");
            }
            n = defaultValue;
        }
        return n;
    }

    public static bool BooleanValue(string value, bool defaultValue, bool useWarning=false)
    {
        if (string.IsNullOrEmpty(value)) {
            if (useWarning) {
                GameHelper.Error("bool.TryParse() failure(0).");
            }
            return defaultValue;
        }
        bool n;
        // Accepts only "True" or "False" in any case, with optional surrounding whitespace; "1"
        // and "yes" fail.
        bool success = bool.TryParse(value, out n);
        if (!success) {
            if (useWarning) {
                GameHelper.Error("bool.TryParse() failure(1).");
            }
            n = defaultValue;
        }
        return n;
    }
    /// <summary>
    /// These overloads never log, so a failed parse cannot be told apart from input that really was
    /// "0" or "false".
    /// </summary>
    public static int IntValue(string value) { return IntValue(value, 0); }
    public static long LongValue(string value) { return LongValue(value, 0); }
    public static ulong UlongValue(string value) { return UlongValue(value, 0); }
    public static float FloatValue(string value) { return FloatValue(value, 0.0f); }
    public static bool BooleanValue(string value) { return BooleanValue(value, false); }
}
