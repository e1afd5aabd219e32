using System;
using System.Globalization;

using GalretiaLog;

namespace IxnoRel.Primitives
{
    /// <summary>
    /// Turns a string or an already typed value into one of a fixed set of primitive and enum
    /// types. Failures are logged and yield null rather than throwing.
    /// </summary>
    public static class GalretiaConvert
    {
        /// <summary>
        /// Doubles are parsed with en-US number format, so "2.5" is read as two and a half on any
        /// machine, whatever the user's locale.
        /// </summary>
        private static readonly NumberFormatInfo nfi = new CultureInfo(@"en-US", false).NumberFormat;

        /// <summary>
        /// Creates a new object of the specified type and stores the value in it.
        /// The value can be a string or it can be of the specified type already. 
        /// </summary>
        public static object DoObjectCorrection<T>(object value)
        {
            return DoObjectCorrection(value, typeof(T));
        }

        /// <summary>
        /// value must not be null, since GetType and ToString are called on it. An
        /// ArgumentException, FormatException or OverflowException from Parse is logged and
        /// gives null.
        /// </summary>
        public static object DoObjectCorrection(object value, Type type)
        {
            // trivial case
            if (value.GetType() == type)
            {
                // The same instance is returned, not a copy.
                return value;
            }

            // all object are correctable to string
            string StrValue = value.ToString();

            // correct non string types
            try
            {
                // correct bool
                if (type == typeof(bool))
                {
                    // Unlike double, the integer parses use the current culture.
                    return bool.Parse(StrValue);
                }
                // correct short
                else if (type == typeof(short))
                {
                    return short.Parse(StrValue);
                }
                // correct int
                else if (type == typeof(int))
                {
                    return int.Parse(StrValue);
                }
                // correct long
                else if (type == typeof(long))
                {
                    return long.Parse(StrValue);
                }
                // correct unsigned short
                else if (type == typeof(ushort))
                {
                    return ushort.Parse(StrValue);
                }
                // correct unsigned int
                else if (type == typeof(uint))
                {
                    return uint.Parse(StrValue);
                }
                // correct unsigned long
                else if (type == typeof(ulong))
                {
                    return ulong.Parse(StrValue);
                }
                // correct double
                else if (type == typeof(double))
                {
                    return double.Parse(StrValue, nfi);
                }
                // correct enum
                else if (type.IsSubclassOf(typeof(Enum)))
                {
                    // Enum.Parse is case sensitive here and also accepts a numeric string such as
                    // "2".
                    return Enum.Parse(type, StrValue);
                }
                else
                {
                    Log.WriteLine(Log.Level.ERROR, string.Format(CultureInfo.InvariantCulture, "Unknown type ({0}) in DoObjectCorrection", type));
                    // A string target or any type not listed lands here and gives null.
                    return null;
                }
            }
            catch (ArgumentException e)
            {
                Log.WriteLine(Log.Level.ERROR, string.Format(CultureInfo.InvariantCulture, "Exception in DoObjectCorrection: error for type {0}, message: {1} ", type.ToString(), e.Message));
                return null;
            }
            catch (FormatException e)
            {
                Log.WriteLine(Log.Level.ERROR, string.Format(CultureInfo.InvariantCulture, "Exception in DoObjectCorrection: error for type {0}, message: {1} ", type.ToString(), e.Message));
                return null;
            }
            catch (OverflowException e)
            {
                Log.WriteLine(Log.Level.ERROR, string.Format(CultureInfo.InvariantCulture, "Exception in DoObjectCorrection: error for type {0}, message: {1} ", type.ToString(), e.Message));
                return null;
            }
        }
    }
}
