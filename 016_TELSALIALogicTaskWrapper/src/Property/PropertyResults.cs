/*
 * Holds the outcome of property queries. Each struct pairs a GalretiaResult with the data that was
 * asked for: a property's type and access rights, a single value, an array of values, an
 * interval's minimum, maximum and step, an enumeration's values with their display texts, or a
 * list of property names.
 */
using System.Collections.Generic;
using Galretia.Errors;

namespace TELSALIA.Logic.TaskWrapper.Property
{
    /// <summary>
    /// The basic value types come before Enumeration; callers rely on that order.
    /// </summary>
    public enum PropertyType
    {
        BOOL,
        CHAR,
        INT,
        UINT,
        DOUBLE,
        STRING,
        Enumeration,
        Interval,
        Array
    }

    public struct PropertyInfo
    {
        public PropertyType type;
        public bool readable;
        public bool writable;
    }

    public struct PropertyInfoResult
    {
        public GalretiaResult Result;
        public PropertyInfo Info;
    }

    public struct PropertyValueResult<T>
    {
        public GalretiaResult Result;
        public T Value;
    }

    public struct PropertyArrayResult<T>
    {
        public GalretiaResult Result;
        public T[] Value;
    }

    public struct PropertyIntervalResult<T>
    {
        public GalretiaResult Result;
        public T Minimum;
        public T Maximum;
        public T Increment;
    }

    public struct PropertyEnumerationResult<T>
    {
        public GalretiaResult Result;
        /// <summary>
        /// Hardcoded holds the values themselves and Localized holds display texts; these are two
        /// separate lists that the struct does not keep in step.
        /// </summary>
        public List<T> Hardcoded;
        public List<string> Localized;
    }

    public struct PropertyNamesResult
    {
        public GalretiaResult Result;
        public List<string> Names;
    }
}
