/*
 * Converts strings, nullable ints and arbitrary enum values into defined members of an enum. When
 * input is empty, unparseable or undefined, it falls back to the member with the lowest numeric
 * value. ConvertToEnum tries a member-name parse first, then a numeric parse through
 * TryParseNumericEnumValue keyed on the enum's underlying TypeCode. Every fallback goes through
 * GetFirstEnumValue, which folds all values with CompareEnumValues, so "first" means smallest
 * numerically, not first declared. The helpers hold no state, so the order of calls does not
 * matter.
 */
using System;
using System.Linq;

namespace Prilaren.Abstractions.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Null or empty input returns the fallback at once. Enum.TryParse also accepts digit
        /// strings, so "2" can succeed in the first step when 2 is defined. The IsDefined check
        /// rejects parsed values that name no member, such as an out-of-range number or an
        /// undefined combination of names.
        /// </summary>
        public static TEnum ConvertToEnum<TEnum>(this string value) where TEnum : struct, Enum
        {
            if (string.IsNullOrEmpty(value))
            {
                return GetFirstEnumValue<TEnum>();
            }

            // Try to parse the value as an enum member name
            if (Enum.TryParse(value, out TEnum enumResult) && Enum.IsDefined(typeof(TEnum), enumResult))
            {
                return enumResult;
            }

            // If parsing as enum member name fails, try parsing the value based on enum's underlying type
            Type underlyingType = Enum.GetUnderlyingType(typeof(TEnum));
            TypeCode typeCode = Type.GetTypeCode(underlyingType);

            // The parsed number is boxed as the underlying type, because Enum.IsDefined and
            // Enum.ToObject need a value of exactly that type. Underlying types that
            // TryParseNumericEnumValue does not parse end up at the fallback below.
            if (value.TryParseNumericEnumValue(typeCode, out var result) && Enum.IsDefined(typeof(TEnum), result))
            {
                return (TEnum)Enum.ToObject(typeof(TEnum), result);
            }

            return GetFirstEnumValue<TEnum>();
        }

        /// <summary>
        /// A null int? becomes an empty string through ToString, so it yields the lowest-valued
        /// member. A number with no member, such as 99, also gets the fallback.
        /// </summary>
        public static TEnum ConvertToEnum<TEnum>(this int? value) where TEnum : struct, Enum
            => value.ToString().ConvertToEnum<TEnum>();

        /// <summary>
        /// Casting an arbitrary number, such as (TEnum)99, is legal in C# but names no member; such
        /// values are replaced by the lowest-valued member.
        /// </summary>
        public static TEnum ValidateSetEnum<TEnum>(this TEnum input) where TEnum : struct, Enum
        {
            if (!Enum.IsDefined(typeof(TEnum), input))
            {
                return GetFirstEnumValue<TEnum>();
            }

            return input;
        }

        /// <summary>
        /// Non-generic twin for when only the boxed Enum is known. The runtime type drives both the
        /// IsDefined check and the fallback lookup.
        /// </summary>
        public static Enum ValidateSetEnum(this Enum input)
        {
            var enumType = input.GetType();

            if (!Enum.IsDefined(enumType, input))
            {
                return GetFirstEnumValue(enumType);
            }

            return input;
        }


        /// <summary>
        /// An enum with no members throws InvalidOperationException instead of returning default.
        /// Example: for members A=3, B=-1 and C=0, the fold keeps B because -1 compares lowest. On
        /// equal values the later member replaces the kept one, which has the same numeric value.
        /// </summary>
        public static TEnum GetFirstEnumValue<TEnum>() where TEnum : struct, Enum
        {
            var enumValues = Enum.GetValues(typeof(TEnum)).Cast<TEnum>();

            if (!enumValues.Any())
            {
                throw new InvalidOperationException("Enum type has no values.");
            }

            // Determine the enum underlying type
            var underlyingType = Enum.GetUnderlyingType(typeof(TEnum));
            var typeCode = Type.GetTypeCode(underlyingType);

            // Use Aggregate to find the enum with the minimum value
            return enumValues.Aggregate((minEnum, nextEnum) 
                => typeCode.CompareEnumValues(minEnum, nextEnum) < 0 ? minEnum : nextEnum);
        }

        /// <summary>
        /// Does the same minimum search for a runtime Type. A non-enum type throws
        /// ArgumentException before any values are read. Comparisons go through the private Enum
        /// overload below.
        /// </summary>
        public static Enum GetFirstEnumValue(this Type enumType)
        {
            if (!enumType.IsEnum)
            {
                throw new ArgumentException("Type must be an enum.", nameof(enumType));
            }

            var enumValues = Enum.GetValues(enumType).Cast<Enum>();

            if (!enumValues.Any())
            {
                throw new InvalidOperationException("Enum type has no values.");
            }


            // Determine the enum underlying type
            var underlyingType = Enum.GetUnderlyingType(enumType);
            var typeCode = Type.GetTypeCode(underlyingType);

            // Use Aggregate to find the enum with the minimum value
            return enumValues.Aggregate((minEnum, nextEnum)
                => typeCode.CompareEnumValues(minEnum, nextEnum) < 0 ? minEnum : nextEnum);
        }

        /// <summary>
        /// Parses with the numeric type that matches typeCode, so an out-of-range string fails
        /// instead of wrapping; for example, "300" fails for Byte. The default arm covers UInt16,
        /// UInt32, UInt64 and any other TypeCode, and returns false with a null result.
        /// </summary>
        public static bool TryParseNumericEnumValue(this string value, TypeCode typeCode, out object result)
        {
            switch (typeCode)
            {
                case TypeCode.SByte:
                    if (sbyte.TryParse(value, out sbyte sbyteValue))
                    {
                        result = sbyteValue;
                        return true;
                    }
                    break;
                case TypeCode.Byte:
                    if (byte.TryParse(value, out byte byteValue))
                    {
                        result = byteValue;
                        return true;
                    }
                    break;
                case TypeCode.Int16:
                    if (short.TryParse(value, out short shortValue))
                    {
                        result = shortValue;
                        return true;
                    }
                    break;
                case TypeCode.Int32:
                    if (int.TryParse(value, out int intValue))
                    {
                        result = intValue;
                        return true;
                    }
                    break;
                case TypeCode.Int64:
                    if (long.TryParse(value, out long longValue))
                    {
                        result = longValue;
                        return true;
                    }
                    break;
                default:
                    result = null;
                    return false;
            }

            result = null;
            return false;
        }

        /// <summary>
        /// Signed and unsigned integer types are supported; any other underlying type throws
        /// ArgumentException.
        /// </summary>
        public static int CompareEnumValues<TEnum>(this TypeCode typeCode, TEnum enum1, TEnum enum2) where TEnum : Enum
        {
            // Each value is converted to its underlying numeric type before comparing, so signed
            // values order by sign; for example, sbyte -1 sorts before 1.
            switch (typeCode)
            {
                case TypeCode.SByte:
                    return Convert.ToSByte(enum1).CompareTo(Convert.ToSByte(enum2));
                case TypeCode.Byte:
                    return Convert.ToByte(enum1).CompareTo(Convert.ToByte(enum2));
                case TypeCode.Int16:
                    return Convert.ToInt16(enum1).CompareTo(Convert.ToInt16(enum2));
                case TypeCode.Int32:
                    return Convert.ToInt32(enum1).CompareTo(Convert.ToInt32(enum2));
                case TypeCode.Int64:
                    return Convert.ToInt64(enum1).CompareTo(Convert.ToInt64(enum2));
                case TypeCode.UInt16:
                    return Convert.ToUInt16(enum1).CompareTo(Convert.ToUInt16(enum2));
                case TypeCode.UInt32:
                    return Convert.ToUInt32(enum1).CompareTo(Convert.ToUInt32(enum2));
                case TypeCode.UInt64:
                    return Convert.ToUInt64(enum1).CompareTo(Convert.ToUInt64(enum2));
                default:
                    throw new ArgumentException("Unsupported enum underlying type.");
            }
        }

        /// <summary>
        /// Used by the Type-based GetFirstEnumValue. It handles only the signed types and Byte, so
        /// any other underlying type reaches the ArgumentException.
        /// </summary>
        private static int CompareEnumValues(this TypeCode typeCode, Enum enum1, Enum enum2)
        {
            switch (typeCode)
            {
                case TypeCode.SByte:
                    return Convert.ToSByte(enum1).CompareTo(Convert.ToSByte(enum2));
                case TypeCode.Byte:
                    return Convert.ToByte(enum1).CompareTo(Convert.ToByte(enum2));
                case TypeCode.Int16:
                    return Convert.ToInt16(enum1).CompareTo(Convert.ToInt16(enum2));
                case TypeCode.Int32:
                    return Convert.ToInt32(enum1).CompareTo(Convert.ToInt32(enum2));
                case TypeCode.Int64:
                    return Convert.ToInt64(enum1).CompareTo(Convert.ToInt64(enum2));
                default:
                    throw new ArgumentException("Unsupported enum underlying type.");
            }
        }
    }
}
