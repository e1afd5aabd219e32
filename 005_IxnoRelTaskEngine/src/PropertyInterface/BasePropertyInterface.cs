/*
 * Wraps the asynchronous property calls of taskEngine.GSEngine in blocking methods. Each method
 * takes thisLock, starts the engine call, waits on it, logs at Detailed level and returns the
 * value when the result is GalretiaResult.OK. Any other result goes to taskEngine.HandleError with
 * the property or filter and the method name, and the method returns a fallback instead. The
 * fallback is default(T), null, false, an empty list or (PropertyType)(-1). GetValue and SetValue
 * only log ScannerNotActivatedCode and do not pass it to HandleError. GetNames queries with the
 * filter fixed at construction, not with a per-call name.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Galretia.Errors;
using TELSALIA.Logic.TaskWrapper.Property;
using GalretiaLog;

namespace IxnoRel.TaskEngine.PropertyInterface
{
    public class BasePropertyInterface : IBasePropertyInterface
    {
        /// <summary>
        /// Raw result code that GetValue and SetValue compare against Code to report that the
        /// scanner needs activation instead of calling HandleError.
        /// </summary>
        private const uint ScannerNotActivatedCode = 2154087948u;

        protected readonly ITaskEngine taskEngine;
        private readonly string filter;
        /// <summary>
        /// Serialises every call made through this instance, so it has at most one engine request
        /// outstanding at a time. Each method holds the lock across Wait and while it reads the
        /// result.
        /// </summary>
        private readonly object thisLock = new object();

        public BasePropertyInterface(ITaskEngine taskEngine, string filter)
        {
            // A null engine triggers Debugger.Break, but no exception is thrown and the null is
            // still stored.
            if (taskEngine == null)
            {
                Debugger.Break();
            }
            this.taskEngine = taskEngine;
            this.filter = filter;
        }

        /// <summary>
        /// Returns the engine's boolean as-is; this method has no result-code check and no
        /// HandleError path.
        /// </summary>
        public bool IsSupported(string name)
        {
            Task<bool> task;
            bool result;
            lock (thisLock)
            {
                task = taskEngine.GSEngine.IsPropertySupported(name);
                // Wait blocks the calling thread; if the task faults, the AggregateException from
                // Wait is not caught in this method.
                task.Wait();

                Log.WriteLine(Log.Level.Detailed, name + " : " + task.Result);
                result = task.Result;
            }
            return result;
        }

        /// <summary>
        /// The generic T is passed straight to the engine, which decides how the stored value is
        /// converted.
        /// </summary>
        public virtual T GetValue<T>(string name)
        {
            lock (thisLock)
            {
                Task<PropertyValueResult<T>> task = taskEngine.GSEngine.GetPropertyValue<T>(name);
                task.Wait();

                if (task.Result.Result == GalretiaResult.OK)
                {
                    Log.WriteLine(Log.Level.Detailed, name + " : " + task.Result.Value);
                    return task.Result.Value;
                }

                // An unactivated scanner is logged only, so the caller receives the default below
                // without HandleError being called.
                if (task.Result.Result.Code == ScannerNotActivatedCode)
                {
                    Log.WriteLine(Log.Level.Error, "GetValue(" + name + ") : The scanner needs to be activated.");
                }
                else
                {
                    taskEngine.HandleError(task.Result.Result, "Property=" + name, "GetValue");
                }
                // For value types this is 0 or false, which the caller cannot tell apart from a
                // real property value of the same amount.
                return default(T);
            }
        }

        /// <summary>
        /// Returns true only for GalretiaResult.OK; the value is logged through string
        /// concatenation before it is sent.
        /// </summary>
        public virtual bool SetValue<T>(string name, T value)
        {
            lock (thisLock)
            {
                Log.WriteLine(Log.Level.Detailed, name + " : " + value);

                Task<GalretiaResult> task = taskEngine.GSEngine.SetPropertyValue(name, value);
                task.Wait();

                if (task.Result != GalretiaResult.OK)
                {
                    if (task.Result.Code == ScannerNotActivatedCode)
                    {
                        Log.WriteLine(Log.Level.Error, "SetValue(" + name + ") : The scanner needs to be activated.");
                    }
                    else
                    {
                        taskEngine.HandleError(task.Result, "Property=" + name + " : " + value, "SetValue");
                    }

                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Unlike GetValue, there is no activation special case here; every non-OK result goes to
        /// HandleError.
        /// </summary>
        public virtual T GetDefault<T>(string name)
        {
            lock (thisLock)
            {
                Task<PropertyValueResult<T>> task = taskEngine.GSEngine.GetPropertyDefault<T>(name);
                task.Wait();
                if (task.Result.Result == GalretiaResult.OK)
                {
                    Log.WriteLine(Log.Level.Detailed, name + " : " + task.Result.Value);

                    return task.Result.Value;
                }

                taskEngine.HandleError(task.Result.Result, "Property=" + name, "GetDefault");

                return default(T);
            }
        }

        public virtual string GetLocalizedName(string name)
        {
            lock (thisLock)
            {
                Task<PropertyValueResult<string>> task = taskEngine.GSEngine.GetLocalizedName(name);
                task.Wait();

                if (task.Result.Result == GalretiaResult.OK)
                {
                    Log.WriteLine(Log.Level.Detailed, name + " : " + task.Result.Value);
                    return task.Result.Value;
                }

                taskEngine.HandleError(task.Result.Result, "Property=" + name, "GetLocalizedName");

                return null;
            }
        }

        /// <summary>
        /// Reads the property info record; GetAccessRights queries the same record for other
        /// fields.
        /// </summary>
        public virtual PropertyType GetType(string name)
        {
            lock (thisLock)
            {
                Task<PropertyInfoResult> task = taskEngine.GSEngine.GetPropertyInfo(name);
                task.Wait();

                if (task.Result.Result == GalretiaResult.OK)
                {
                    Log.WriteLine(Log.Level.Detailed, name + " : " + task.Result.Info.type);

                    return task.Result.Info.type;
                }

                taskEngine.HandleError(task.Result.Result, "Property=" + name, "GetType");

                // The failure marker is the enum cast of -1, which callers can compare against.
                return (PropertyType) (-1);
            }
        }

        /// <summary>
        /// All three out parameters are assigned on both paths. On failure they are all default(T),
        /// for example 0, 0, 0 for int.
        /// </summary>
        public virtual void GetRange<T>(string name, out T min, out T max, out T inc)
        {
            lock (thisLock)
            {
                Log.WriteLine(Log.Level.Detailed, string.Format(CultureInfo.InvariantCulture, "Getting range for {0}", name));
                Task<PropertyIntervalResult<T>> task = taskEngine.GSEngine.GetPropertyInterval<T>(name);
                task.Wait();

                if (task.Result.Result == GalretiaResult.OK)
                {
                    Log.WriteLine(Log.Level.Detailed, name + " : " + task.Result.Minimum + " , " + task.Result.Maximum + " , " + task.Result.Increment);
                    min = task.Result.Minimum;
                    max = task.Result.Maximum;
                    inc = task.Result.Increment;
                    return;
                }

                taskEngine.HandleError(task.Result.Result, "Property=" + name, "GetRange");

                min = default(T);
                max = default(T);
                inc = default(T);
            }
        }

        public virtual EnumerationResult<T> GetEnumeration<T>(string name)
        {
            lock (thisLock)
            {
                Log.WriteLine(Log.Level.Detailed, string.Format(CultureInfo.InvariantCulture, "Getting enumeration for {0}", name));
                Task<PropertyEnumerationResult<T>> task = taskEngine.GSEngine.GetPropertyEnumeration<T>(name);
                task.Wait();

                if (task.Result.Result == GalretiaResult.OK)
                {
                    // The engine may return null lists; they become empty so the logging and the
                    // copying EnumerationResult constructor get non-null input.
                    List<T> hardcoded = task.Result.Hardcoded ?? new List<T>();

                    List<string> localized = task.Result.Localized ?? new List<string>();

                    Log.WriteLine(Log.Level.Detailed,
                        name + " : Hardcoded : " + string.Join(";", hardcoded.Select(x => x.ToString())));
                    Log.WriteLine(Log.Level.Detailed,
                        name + " : Localized : " + string.Join(";", localized.Select(x => x.ToString())));

                    return new EnumerationResult<T>(hardcoded, localized);
                }

                taskEngine.HandleError(task.Result.Result, "Property=" + name, "GetEnumeration");

                // Failure yields two empty lists, never null, so callers can enumerate without
                // checks.
                return new EnumerationResult<T>(new List<T>(), new List<string>());
            }
        }

        /// <summary>
        /// Lists the names matching the filter passed to the constructor; each instance is bound to
        /// one filter.
        /// </summary>
        public virtual List<string> GetNames()
        {
            lock (thisLock)
            {
                Log.WriteLine(Log.Level.Detailed,
                    string.Format(CultureInfo.InvariantCulture, "Getting property names for {0}", filter));
                Task<PropertyNamesResult> task = taskEngine.GSEngine.GetPropertyNames(filter);
                task.Wait();

                if (task.Result.Result == GalretiaResult.OK)
                {
                    Log.WriteLine(Log.Level.Detailed, filter + " : " + string.Join(";", task.Result.Names.Select(x => x.ToString())));
                    return task.Result.Names;
                }

                taskEngine.HandleError(task.Result.Result, "Filter=" + filter, "GetNames");

                return new List<string>();
            }
        }

        /// <summary>
        /// Uses the readable and writable flags of the property info; on failure both outputs are
        /// false.
        /// </summary>
        public virtual void GetAccessRights(string name, out bool getSupported, out bool setSupported)
        {
            lock (thisLock)
            {
                Task<PropertyInfoResult> task = taskEngine.GSEngine.GetPropertyInfo(name);
                task.Wait();
                if (task.Result.Result == GalretiaResult.OK)
                {
                    Log.WriteLine(Log.Level.Detailed, name + " : " + task.Result.Info.readable + " , " + task.Result.Info.writable);
                    getSupported = task.Result.Info.readable;
                    setSupported = task.Result.Info.writable;
                    return;
                }

                taskEngine.HandleError(task.Result.Result, "Property=" + name, "GetAccessRights");

                getSupported = false;
                setSupported = false;
            }
        }
    }
}
