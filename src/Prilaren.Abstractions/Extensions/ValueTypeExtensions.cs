/*
 * Converts between a tri-state integer code and bool or bool?, where 1 means true, -1 means
 * unknown and any other value means false, and converts between double and decimal with explicit
 * null handling. ToIntRepresentation writes 1, 0 or -1, and ToNullableBoolean reads those back, so
 * a round trip keeps null; ToBoolean folds -1 and null into false.
 */
namespace Prilaren.Abstractions.Extensions;

public static class ValueTypeExtensions
{
	public static bool? ToNullableBoolean(this string? value)
	{
		// Null or "-1" gives null, "1" gives true, and any other string, such as "true", gives
		// false.
		if (value == null || value == "-1")
		{
			return null;
		}
		else
		{
			return value == "1";
		}
	}

	public static bool? ToNullableBoolean(this int? value)
	{
		if (value == null || value == -1)
		{
			return null;
		}
		else
		{
			return value == 1;
		}
	}

	public static bool? ToNullableBoolean(this int value)
	{
		if (value == -1)
		{
			return null;
		}
		else
		{
			return value == 1;
		}
	}

	public static bool ToBoolean(this int value)
	{
		return value == 1;
	}

	public static bool ToBoolean(this int? value)
	{
		return value == 1;
	}

	public static int ToIntRepresentation(this bool value)
	{
		return value ? 1 : 0;
	}

	public static int ToIntRepresentation(this bool? value)
	{
		if (value is null)
		{
			return -1;
		}
		else
		{
			return ((bool)value).ToIntRepresentation();
		}
	}

	public static decimal? ToNullableDecimal(this double? value, bool preferNullOverZero = false)
	{
		if (value is null)
		{
			return null;
		}
		else
		{
			return ((double)value).ToNullableDecimal(preferNullOverZero);
		}
	}

	/// <summary>
	/// preferNullOverZero turns a zero into null. The decimal cast throws OverflowException for
	/// NaN, infinities or values outside decimal range.
	/// </summary>
	public static decimal? ToNullableDecimal(this double value, bool preferNullOverZero = false)
	{
		if (preferNullOverZero && value == 0)
		{
			return null;
		}
		else
		{
			return (decimal)value;
		}
	}
	public static double? ToNullableDouble(this decimal? value)
	{
		if (value is null)
		{
			return null;
		}

		return (double)value;
	}
	/// <summary>
	/// Unlike ToNullableDouble, a null becomes 0 here, so a missing value cannot be told apart from
	/// a real zero.
	/// </summary>
	public static double ToDouble(this decimal? value)
	{
		if (value is null)
		{
			return 0;
		}

		return (double)value;
	}
}
