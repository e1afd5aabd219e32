/*
 * Wraps the task engine's property calls in blocking, lock-protected methods that read, write and
 * describe named properties and turn engine results into plain values. Each method takes thisLock,
 * starts one call on taskEngine.GSEngine and waits for it. It then logs the outcome at NOISE
 * level. On a non-OK result it either logs that the scanner must be activated or passes the result
 * to taskEngine.HandleError, then returns a fallback such as default(T), null or empty lists.
 * Every call blocks inside the lock, so calls through one instance run one at a time, while
 * separate instances share no lock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

using IxnoRel.TaskEngine.Interfaces;
using TELSALIA.Logic.TaskWrapper.Property;
using Galretia.Errors;
using GalretiaLog;

namespace IxnoRel.TaskEngine.Property
{
    public class BasePropertyInterface : IBasePropertyInterface
    {
        /// <summary>
        /// Compared against a result's Code; GetValue, GetArray and SetValue answer a match with an
        /// ERRORS log line only, never calling HandleError.
        /// </summary>
        private const uint PropertyNotSupportedInInactiveMode = 2154087948u;

        /// <summary>
        /// Every method reads GSEngine from this field, and the public constructor stores it
        /// exactly as given.
        /// </summary>
        protected readonly ITaskEngine taskEngine;
        /// <summary>
        /// Passed to GetPropertyNames; no other method reads it.
        /// </summary>
        private readonly string filter;
        /// <summary>
        /// Held around each engine call and its wait, so one instance never runs two property calls
        /// at the same time.
        /// </summary>
        private readonly object thisLock = new object();

        /// <summary>
        /// Leaves taskEngine and filter null while every base method reads taskEngine.GSEngine, so
        /// a type built through this constructor has to override any virtual method it calls;
        /// IsSupported is not virtual.
        /// </summary>
        protected BasePropertyInterface()
        {            
        }

        public BasePropertyInterface(ITaskEngine taskEngine, string filter)
        {
            // A null engine asks for a debugger break, and construction then continues and stores
            // the null.
            if (taskEngine == null)
            {
                System.Diagnostics.Debugger.Break();
            }

            this.taskEngine = taskEngine;
            this.filter = filter;
        }

        public bool IsSupported(string name)
        {
            lock (thisLock)
            {
                var result = taskEngine.GSEngine.IsPropertySupported(name);

                // Blocks until the engine answers; the answer is logged and returned as is, with
                // no error branch.
                result.Wait();

                Log.WriteLine(Log.Level.NOISE, name + " : " + result.Result);
                return result.Result;
            }
        }

        public virtual T GetValue<T>(string name)
        {
            lock (thisLock)
            {
                var result = taskEngine.GSEngine.GetPropertyValue<T>(name);
                result.Wait();

                if (result.Result.Result == GalretiaResult.OK)
                {
                    Log.WriteLine(Log.Level.NOISE, name + " : " + result.Result.Value);
                    return result.Result.Value;
                }

                // Only the Code is compared, so a read while the scanner is inactive logs one
                // ERRORS line and returns default(T), e.g. 0 for int or null for a reference type,
                // without HandleError.
                if (result.Result.Result.Code == PropertyNotSupportedInInactiveMode)
                {
                    Log.WriteLine(Log.Level.ERRORS, "GetValue(" + name + ") : The scanner needs to be activated.");
                }
                else
                {
                    taskEngine.HandleError(result.Result.Result, "Property=" + name);
                }

                return default(T);
            }
        }

        public virtual T[] GetArray<T>(string name)
        {
            lock (thisLock)
            {
                var result = taskEngine.GSEngine.GetPropertyArray<T>(name);
                result.Wait();

                if (result.Result.Result == GalretiaResult.OK)
                {
                    Log.WriteLine(Log.Level.NOISE, name + " : " + result.Result.Value);
                    return result.Result.Value;
                }

                if (result.Result.Result.Code == PropertyNotSupportedInInactiveMode)
                {
                    Log.WriteLine(Log.Level.ERRORS, "GetValue(" + name + ") : The scanner needs to be activated.");
                }
                else
                {
                    taskEngine.HandleError(result.Result.Result, "Property=" + name);
                }

                // Both failure paths return null rather than an empty array.
                return null;
            }
        }

        public virtual bool SetValue<T>(string name, T value)
        {
            lock (thisLock)
            {
                // The requested value is logged before the call, so it appears in the log even
                // when the write fails.
                Log.WriteLine(Log.Level.NOISE, name + " : " + value);
                var result = taskEngine.GSEngine.SetPropertyValue(name, value);
                result.Wait();

                // The inactive-mode check comes first; any other non-OK result goes to
                // HandleError, and the method returns true only for OK.
                if (result.Result.Code == PropertyNotSupportedInInactiveMode)
                {
                    Log.WriteLine(Log.Level.ERRORS, "SetValue(" + name + ") : The scanner needs to be activated.");
                }
                else if (result.Result != GalretiaResult.OK)
                {
                    taskEngine.HandleError(result.Result, "Property=" + name + " : " + value);
                }

                return result.Result == GalretiaResult.OK;
            }
        }

        public virtual T GetDefault<T>(string name)
        {
            lock (thisLock)
            {
                var result = taskEngine.GSEngine.GetPropertyDefault<T>(name);
                result.Wait();

                if (result.Result.Result == GalretiaResult.OK)
                {
                    Log.WriteLine(Log.Level.NOISE, name + " : " + result.Result.Value);
                    return result.Result.Value;
                }

                // Unlike GetValue there is no inactive-mode branch here: every non-OK result
                // reaches HandleError before default(T) is returned.
                taskEngine.HandleError(result.Result.Result, "Property=" + name);

                return default(T);
            }
        }

        public virtual string GetLocalizedName(string name)
        {
            lock (thisLock)
            {
                var result = taskEngine.GSEngine.GetLocalizedName(name);
                result.Wait();

                if (result.Result.Result == GalretiaResult.OK)
                {
                    Log.WriteLine(Log.Level.NOISE, name + " : " + result.Result.Value);
                    return result.Result.Value;
                }

                taskEngine.HandleError(result.Result.Result, "Property=" + name);

                return null;
            }
        }

        public virtual PropertyType GetType(string name)
        {
            lock (thisLock)
            {
                var result = taskEngine.GSEngine.GetPropertyInfo(name);
                result.Wait();

                if (result.Result.Result == GalretiaResult.OK)
                {
                    Log.WriteLine(Log.Level.NOISE, name + " : " + result.Result.Info.type.ToString());
                    return result.Result.Info.type;
                }

                taskEngine.HandleError(result.Result.Result, "Property=" + name);

                // Failure returns the enum cast from -1, which callers can compare against to tell
                // a failed lookup from a returned type.
                return unchecked((PropertyType)(-1));
            }
        }

        public virtual void GetRange<T>(string name, out T min, out T max, out T inc)
        {
            lock (thisLock)
            {
                Log.WriteLine(Log.Level.NOISE, string.Format(CultureInfo.InvariantCulture, "Getting range for {0}", name));

                var result = taskEngine.GSEngine.GetPropertyInterval<T>(name);
                result.Wait();

                if (result.Result.Result == GalretiaResult.OK)
                {
                    Log.WriteLine(Log.Level.NOISE, name + " : " + result.Result.Minimum + " , " + result.Result.Maximum + " , " + result.Result.Increment);
                    min = result.Result.Minimum;
                    max = result.Result.Maximum;
                    inc = result.Result.Increment;
                    return;
                }

                taskEngine.HandleError(result.Result.Result, "Property=" + name);

                // All three outs must be assigned on this path, so each gets default(T), e.g. 0, 0
                // and 0 for int.
                min = default(T);
                max = default(T);
                inc = default(T);
            }
        }

        public virtual EnumerationResult<T> GetEnumeration<T>(string name)
        {
            lock (thisLock)
            {
                Log.WriteLine(Log.Level.NOISE, string.Format(CultureInfo.InvariantCulture, "Getting enumeration for {0}", name));

                var result = taskEngine.GSEngine.GetPropertyEnumeration<T>(name);
                result.Wait();

                if (result.Result.Result == GalretiaResult.OK)
                {
                    // Null lists from the engine become empty ones, so the joins below and the
                    // returned result never hold null; the failure path also returns two empty
                    // lists.
                    var hardcoded = result.Result.Hardcoded ?? new List<T>();
                    var localized = result.Result.Localized ?? new List<string>();

                    Log.WriteLine(Log.Level.NOISE, name + " : Hardcoded : " + string.Join(";", hardcoded.Select(x => x.ToString())));
                    Log.WriteLine(Log.Level.NOISE, name + " : Localized : " + string.Join(";", localized.Select(x => x.ToString())));

                    return new EnumerationResult<T>(hardcoded, localized);
                }

                taskEngine.HandleError(result.Result.Result, "Property=" + name);

                return new EnumerationResult<T>(new List<T>(), new List<string>());
            }
        }

        public virtual List<string> GetNames()
        {
            lock (thisLock)
            {
                Log.WriteLine(Log.Level.NOISE, string.Format(CultureInfo.InvariantCulture, "Getting property names for {0}", filter));

                // Queries with the constructor's filter instead of a property name, and a failure
                // is reported as Filter= rather than Property=, then answered with an empty list.
                var result = taskEngine.GSEngine.GetPropertyNames(filter);
                result.Wait();

                if (result.Result.Result == GalretiaResult.OK)
                {
                    Log.WriteLine(Log.Level.NOISE, filter + " : " + string.Join(";", result.Result.Names.Select(x => x.ToString())));
                    return result.Result.Names;
                }

                taskEngine.HandleError(result.Result.Result, "Filter=" + filter);

                return new List<string>();
            }
        }

        public virtual void GetAccessRights(string name, out bool getSupported, out bool setSupported)
        {
            lock (thisLock)
            {
                // Same info query as GetType, but only readable and writable are used; after a
                // failure both outs are false.
                var result = taskEngine.GSEngine.GetPropertyInfo(name);
                result.Wait();

                if (result.Result.Result == GalretiaResult.OK)
                {
                    Log.WriteLine(Log.Level.NOISE, name + " : " + result.Result.Info.readable + " , " + result.Result.Info.writable);
                    getSupported = result.Result.Info.readable;
                    setSupported = result.Result.Info.writable;
                    return;
                }

                taskEngine.HandleError(result.Result.Result, "Property=" + name);

                getSupported = false;
                setSupported = false;
            }
        }
    }
}
