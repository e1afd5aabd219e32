using IxnoRel.Features;
namespace IxnoRel.Settings.Item
{
    using Group;

    /// <summary>
    /// CTParameter object
    /// </summary>
    /// <typeparam name="T">Parameter type</typeparam>
    [System.Serializable]
    public class CTParameter<T> : Observable
    {
        #region FIELDS

        /// <summary>
        /// Never exposed directly when it is an IndexedColorMap; see Get and Set.
        /// </summary>
        private T _val;

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CTParameter{T}"/> class.
        /// </summary>
        /// <param name="id">The parameter-id.</param>
        public CTParameter(PARAMETER_ID id)
        {
            ID = id;
        }

        #endregion

        #region PROPERTIES

        public T Default { get; set; }

        public PARAMETER_ID ID { get; private set; }

        /// <summary>
        /// Return true to apply the corrected value in newval; false keeps the value as passed.
        /// </summary>
        public delegate bool CheckAndCorrectValueHandler(ref object newval, object value);

        /// <summary>
        /// Event for checking and correction parameter value
        /// </summary>
        public event CheckAndCorrectValueHandler CheckAndCorrectValue;
        #endregion

        #region METHODS

        /// <summary>
        /// Returns the value of variable
        /// </summary>
        /// <returns>Variable or a clone of the variable</returns>
        // Copy indexed colors preset -> the modification of the changes the target
        // preset as well, because only the reference is copied
        // We have to make sure, that we hand out an objekt, which is not referenced directly
        public T Get()
        {
            // Handing out a clone keeps callers from mutating the stored map, which would also
            // change every preset sharing it.
            if ((_val != null) && (_val is IndexedColorMap))
            {
                return (T)(object)((_val as IndexedColorMap).Clone());
            }
            else
            {
                return _val;
            }
        }

        public bool Set(T val, ParameterNotifyType notify)
        {
            // Notification is decided after storing, so listeners always see the new value.
            bool isChanged = Set(val);
            switch (notify)
            {
                case ParameterNotifyType.Always:
                {
                    // Always fires even when the value was unchanged.
                    this.FireParamChanged(ID, true);
                    break;
                }
                case ParameterNotifyType.IfChanged:
                {
                    if (isChanged)
                        this.FireParamChanged(ID, /* forced */ false);
                    break;
                }
                case ParameterNotifyType.Never:
                {
                    break;
                }
            }
            return isChanged;
        }

        /// <summary>
        /// Sets the value of variable
        /// </summary>
        /// <param name="val">new variable</param>
        /// <returns>
        /// True if the value has changed, false if the value has not changed
        /// </returns>
        // Copy indexed colors preset -> the modification of the changes the target
        // preset as well, because only the reference is copied
        // We have to make sure, that we hand out an objekt, which is not referenced directly
        private bool Set(T val)
        {
            // The equality checks run only when a value is stored; a first assignment goes
            // straight to correction.
            if (_val != null)
            {
                if (_val is double)
                {
                    // Doubles within 1e-9 count as equal, e.g. 0.1+0.2 versus 0.3 reports no
                    // change.
                    if (System.Math.Abs((double)(object)val - (double)(object)_val) < 0.000000001)
                        return false;
                }
                else if (_val is IndexedColorMap)
                {
                    // Assumes val is non-null when the current value is a map.
                    IndexedColorMap valImap = (IndexedColorMap)(object)val;
                    IndexedColorMap valCurrentImap = _val as IndexedColorMap;
                    if (valCurrentImap.Equals(valImap))
                    {
                        return false;
                    }
                    else
                    {
                        // Stores a private copy so later edits by the caller do not reach this
                        // parameter.
                        val = (T)(object)valImap.Clone();
                    }
                }
                else if (_val.Equals(val))
                    return false;
            }


            // Correction runs after the change check, so a value corrected back to the current one
            // returns false at the end.
            if (CheckAndCorrectValue != null)
            {
                object newVal = val;
                if (CheckAndCorrectValue(ref newVal, val))
                    val = (T)newVal;
            }

            // Rechecked because correction may have mapped the value onto the current one.
            if (_val == null || !_val.Equals(val))
            {
                _val = val;
                return true;
            }


            return false;
        }


        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Guid-valued parameters use their own value as the profile key.
            if (_val != null && _val is System.Guid)
                return _val.ToString();

            string strParamId = ID.ToString();
            const string strFilePrefix = "FILE_";
            const string strScanPrefix = "SCAN_";
            // FILE_ and SCAN_ prefixes are stripped so profile keys omit them, e.g. SCAN_DPI gives
            // key DPI.
            if (strParamId.StartsWith(strFilePrefix, System.StringComparison.OrdinalIgnoreCase))
                return strParamId.Substring(strFilePrefix.Length);
            if (strParamId.StartsWith(strScanPrefix, System.StringComparison.OrdinalIgnoreCase))
                return strParamId.Substring(strScanPrefix.Length);

            return this.ID.ToString();
        }
        #endregion
    }
}
