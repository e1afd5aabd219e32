/*
 * Declares a contract for properties looked up by name, where generic methods let the caller
 * choose the value type for reading, writing, defaults, ranges and enumerations.
 */
using TELSALIA.Logic.TaskWrapper.Property;
using System.Collections.Generic;

namespace IxnoRel.TaskEngine.PropertyInterface
{
    public interface IBasePropertyInterface
    {
        bool IsSupported(string name);
        T GetValue<T>(string name);
        bool SetValue<T>(string name, T value);
        T GetDefault<T>(string name);
        string GetLocalizedName(string name);
        PropertyType GetType(string name);
        /// <summary>
        /// Min, max and increment come back through out parameters of the same type T.
        /// </summary>
        void GetRange<T>(string name, out T min, out T max, out T inc);
        EnumerationResult<T> GetEnumeration<T>(string name);
        List<string> GetNames();
        void GetAccessRights(string name, out bool getSupported, out bool setSupported);
    }
}
