using System.Diagnostics.CodeAnalysis;

namespace Prilaren.Client.Portal.Components;

[ExcludeFromCodeCoverage]
internal static class Num
{
    public static T? To<T>(double d)
    {
        // Each range check comes before its conversion, so an out-of-range d falls through to
        // default instead of making Convert throw OverflowException. Integer conversions round to
        // the nearest whole number with ties to even, so for int 2.5 gives 2 and 3.5 gives 4.
        if (typeof(T) == typeof(sbyte) && d is >= sbyte.MinValue and <= sbyte.MaxValue)
        {
            return (T) (object) Convert.ToSByte(d);
        }
        if (typeof(T) == typeof(byte) && d is >= byte.MinValue and <= byte.MaxValue)
        {
            return (T) (object) Convert.ToByte(d);
        }
        if (typeof(T) == typeof(short) && d is >= short.MinValue and <= short.MaxValue)
        {
            return (T) (object) Convert.ToInt16(d);
        }
        if (typeof(T) == typeof(ushort) && d is >= ushort.MinValue and <= ushort.MaxValue)
        {
            return (T) (object) Convert.ToUInt16(d);
        }
        if (typeof(T) == typeof(int) && d is >= int.MinValue and <= int.MaxValue)
        {
            return (T) (object) Convert.ToInt32(d);
        }
        if (typeof(T) == typeof(uint) && d is >= uint.MinValue and <= uint.MaxValue)
        {
            return (T) (object) Convert.ToUInt32(d);
        }
        if (typeof(T) == typeof(long) && d is >= long.MinValue and <= long.MaxValue)
        {
            return (T) (object) Convert.ToInt64(d);
        }
        if (typeof(T) == typeof(ulong) && d is >= ulong.MinValue and <= ulong.MaxValue)
        {
            return (T) (object) Convert.ToUInt64(d);
        }
        if (typeof(T) == typeof(float) && d is >= float.MinValue and <= float.MaxValue)
        {
            return (T) (object) Convert.ToSingle(d);
        }
        if (typeof(T) == typeof(double) && d is >= double.MinValue and <= double.MaxValue)
        {
            return (T) (object) Convert.ToDouble(d);
        }
        // (double)decimal.MaxValue rounds up to 2^96, which is one above the decimal maximum. The
        // strict comparisons keep such a d away from Convert.ToDecimal.
        if (typeof(T) == typeof(decimal) && d > (double)decimal.MinValue && d < (double)decimal.MaxValue)
        {
            return (T) (object) Convert.ToDecimal(d);
        }
        // Nullable targets repeat the same checks. Boxing the underlying value lets the
        // (T)(object) cast produce the nullable type, so To<int?>(7.0) gives 7.
        if (typeof(T) == typeof(sbyte?) && d is >= sbyte.MinValue and <= sbyte.MaxValue)
        {
            return (T) (object) Convert.ToSByte(d);
        }
        if (typeof(T) == typeof(byte?) && d is >= byte.MinValue and <= byte.MaxValue)
        {
            return (T) (object) Convert.ToByte(d);
        }
        if (typeof(T) == typeof(short?) && d is >= short.MinValue and <= short.MaxValue)
        {
            return (T) (object) Convert.ToInt16(d);
        }
        if (typeof(T) == typeof(ushort?) && d is >= ushort.MinValue and <= ushort.MaxValue)
        {
            return (T) (object) Convert.ToUInt16(d);
        }
        if (typeof(T) == typeof(int?) && d is >= int.MinValue and <= int.MaxValue)
        {
            return (T) (object) Convert.ToInt32(d);
        }
        if (typeof(T) == typeof(uint?) && d is >= uint.MinValue and <= uint.MaxValue)
        {
            return (T) (object) Convert.ToUInt32(d);
        }
        if (typeof(T) == typeof(long?) && d is >= long.MinValue and <= long.MaxValue)
        {
            return (T) (object) Convert.ToInt64(d);
        }
        if (typeof(T) == typeof(ulong?) && d is >= ulong.MinValue and <= ulong.MaxValue)
        {
            return (T) (object) Convert.ToUInt64(d);
        }
        if (typeof(T) == typeof(float?) && d is >= float.MinValue and <= float.MaxValue)
        {
            return (T) (object) Convert.ToSingle(d);
        }
        if (typeof(T) == typeof(double?) && d is >= double.MinValue and <= double.MaxValue)
        {
            return (T) (object) Convert.ToDouble(d);
        }
        if (typeof(T) == typeof(decimal?) && d > (double)decimal.MinValue && d < (double)decimal.MaxValue)
        {
            return (T) (object) Convert.ToDecimal(d);
        }
        // Reached for an unsupported T, an out-of-range d, or a NaN or infinite d, since NaN fails
        // every comparison and infinities lie outside every finite range.
        return default;
    }
    
    public static double From<T>(T? v)
    {
        try
        {
            return v is not null ? Convert.ToDouble(v) : 0;
        }
        catch
        {
            return 0;
        }
    }
}
