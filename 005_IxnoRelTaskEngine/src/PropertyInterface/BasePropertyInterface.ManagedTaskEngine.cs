/*
 * Routes named property reads and writes to the COM property object of a ManagedTaskEngine,
 * resolving each name against an optional prefix first. Every public method except IsSupported
 * trims the name and passes it through AddFilter, which keeps it, replaces it with the prefixed
 * form, or reports it unknown. An unknown name yields a fallback value (null, false, an empty
 * list, default or an empty string) instead of a COM call. Each call reads
 * Engine.UnmanagedProperties, which is assigned only when the engine opens.
 */
using System;
using System.Collections.Generic;
using Galretia.Errors;
using CTXPROPERTYINTERFACESCOMPLib;
using GalretiaLib;
using GalretiaLog;

namespace IxnoRel.TaskEngine.PropertyInterface
{
    public class BasePropertyInterface
    {
        private readonly ManagedTaskEngine Engine;
        private readonly string PropertyFilter;

        public BasePropertyInterface(ManagedTaskEngine engine, string propertyFilter)
        {
            PropertyFilter = propertyFilter;
            Engine = engine;

            // The filter itself must be a supported name, so an interface can only be built for a
            // prefix the engine recognizes.
            if(!IsSupported(PropertyFilter)) throw new Exception("Interface does not exists.");
        }

        /// <summary>
        /// Returns true when the name is unknown. Example with filter IMG_IO_W_: Format is not
        /// supported but IMG_IO_W_Format is, so name becomes IMG_IO_W_Format and false is returned;
        /// a name already supported is left unchanged.
        /// </summary>
        private bool AddFilter(ref string name)
        {
            if (IsSupported(name))
            {
                return false;
            }
            string newName = PropertyFilter + name;
            if (IsSupported(newName))
            {
                name = newName;
                return false;
            }
            return true;
        }

        public object GetDefault(string name)
        {
            name = name.Trim();
            if(AddFilter(ref name)) return null;
            return Engine.UnmanagedProperties.GetDefault(name, false);
        }

        public virtual bool SetValue(string name, object value, bool correctValue = false)
        {
            name = name.Trim();
            if(AddFilter(ref name)) return false;
            return Engine.UnmanagedProperties.SetValue(name, value, false);
        }

        public bool SetValueStr(string name, string value, bool correctValue)
        {
            name = name.Trim();
            if(AddFilter(ref name)) return false;
            return Engine.UnmanagedProperties.SetValueStr(name, value, false);
        }

        public object GetValue(string name)
        {
            name = name.Trim();
            if(AddFilter(ref name)) return null;
            return Engine.UnmanagedProperties.GetValue(name);
        }

        /// <summary>
        /// Checks the name exactly as given, without trimming or adding the filter.
        /// </summary>
        public bool IsSupported(string name)
        {
            return Engine.UnmanagedProperties.IsSupported(name);
        }

        /// <summary>
        /// Collects the range entries from the minimum to the maximum index inclusive, so indexes 0
        /// to 2 give three values, each unboxed to T; getDefaultRange switches to the default-range
        /// calls.
        /// </summary>
        public List<T> GetEnumeration<T>(string name, bool getDefaultRange)
        {
            List<T> retVal = new List<T>();
            name = name.Trim();
            if(AddFilter(ref name)) return retVal;

            uint minIndex = (uint) (getDefaultRange ? Engine.UnmanagedProperties.GetMinDefaultRangeIndex(name) : Engine.UnmanagedProperties.GetMinRangeIndex(name));
            uint maxIndex =
                (uint) (getDefaultRange ? Engine.UnmanagedProperties.GetMaxDefaultRangeIndex(name) : Engine.UnmanagedProperties.GetMaxRangeIndex(name));

            for (uint i = minIndex; i <= maxIndex; i++)
            {
                retVal.Add((T) Engine.UnmanagedProperties.GetRangeValueByIndex(name, getDefaultRange, i));
            }
            return retVal;
        }

        public PropertyRange<T> GetRange<T>(string name, bool getDefaultRange)
        {
            name = name.Trim();
            if(AddFilter(ref name)) return default(PropertyRange<T>);

            int steps;
            // Both calls write steps, so the value kept is the one from the maximum call.
            int min = (int) (getDefaultRange ? Engine.UnmanagedProperties.GetMinDefaultRange(name, out steps) : Engine.UnmanagedProperties.GetMinRange(name, out steps));
            int max = (int) (getDefaultRange ? Engine.UnmanagedProperties.GetMaxDefaultRange(name, out steps) : Engine.UnmanagedProperties.GetMaxRange(name, out steps));

            // Min and max are read as int and then converted to the requested element type by
            // CastTo.
            PropertyRange<int> retVal = new PropertyRange<int> {Steps = steps, Max = max, Min = min};
            return retVal.CastTo<T>();
        }

        public bool ResetDefault(string name)
        {
            name = name.Trim();
            if(AddFilter(ref name)) return false;
            return Engine.UnmanagedProperties.ResetDefault(name, false);
        }

        public bool SetGroupCurrent(string name, bool current)
        {
            name = name.Trim();
            if(AddFilter(ref name)) return false;
            return Engine.UnmanagedProperties.SetGroupCurrent(name, current);
        }

        /// <summary>
        /// null means the name is unknown, as distinct from a status returned by the engine.
        /// </summary>
        public int? GetGroupDefaultStatus(string name)
        {
            name = name.Trim();
            if(AddFilter(ref name)) return null;
            return Engine.UnmanagedProperties.GetGroupDefaultStatus(name);
        }

        public bool ResetDefaultGroup(string name)
        {
            name = name.Trim();
            if(AddFilter(ref name)) return false;
            return Engine.UnmanagedProperties.ResetDefaultGroup(name);
        }

        public string GetString(string name)
        {
            name = name.Trim();
            if(AddFilter(ref name)) return "";
            return Engine.UnmanagedProperties.GetString(name);
        }
    }
}
