/*
 * Shortens big numbers for display: values under 1000 stay as they are, and larger ones are scaled
 * by powers of 1000 and given a unit suffix. The fraction is cut off, not rounded.
 */
using System.Numerics;

/// <summary>
/// 大数显示：超过一千按 K、M、B、T、aa、ab… 缩写，保留 digits 位小数
/// </summary>
public static class BigNumUtils
{
    private static readonly string[] UNITS = { "", "K", "M", "B", "T" };

    public static string ToString(string num, int digits)
    {
        // BigInteger.Parse throws FormatException on text that is not an integer.
        return ToString(BigInteger.Parse(num), digits);
    }

    public static string ToString(this BigInteger num, int digits)
    {
        if (num.Sign < 0)
        {
            return "-" + ToString(BigInteger.Negate(num), digits);
        }
        if (num < 1000)
        {
            return num.ToString();
        }
        int unit = 0;
        BigInteger scale = 1;
        while (num >= scale * 1000)
        {
            scale *= 1000;
            unit++;
        }
        //截断到 digits 位小数
        BigInteger factor = BigInteger.Pow(10, digits);
        // For example, 1234567 with digits 2 gives scale 1000000 and unit 2, value 123 and integer
        // 1, so the result is "1.23M".
        BigInteger value = num * factor / scale;
        BigInteger integer = value / factor;
        string text = integer.ToString();
        if (digits > 0)
        {
            text += "." + (value % factor).ToString().PadLeft(digits, '0');
        }
        return text + GetUnit(unit);
    }

    private static string GetUnit(int unit)
    {
        if (unit < UNITS.Length)
        {
            return UNITS[unit];
        }
        //T 之后为 aa, ab, ... az, ba ...
        int index = unit - UNITS.Length;
        // Unit 5 is "aa", unit 6 "ab", and unit 31 gives index 26, which is "ba".
        return ((char)('a' + index / 26 % 26)).ToString() + (char)('a' + index % 26);
    }
}
