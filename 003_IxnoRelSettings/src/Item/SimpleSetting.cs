/*
 * Wraps one typed CTParameter as a setting that can be compared, changed, loaded, saved and queued
 * in history. Changes made through Value go through the virtual DoSetValue, which drops values
 * equal to the current one. Otherwise it wraps the new value in a genericParamSettingsCmd handed
 * to ExecuteCmd instead of writing m_var directly. The history methods build the same command type
 * against m_var, either into a caller's list or into HistoryActionManager's shared list; preset
 * loading also queues a command setting the inPreset flag. IndexedColorMap values are cloned on
 * the way in and on the way out.
 */
using System;
using System.Collections.Generic;
using AMS.Profile;
using IxnoRel.Features;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Group;

namespace IxnoRel.Settings.Item
{
    public class SimpleSetting<T> : BaseSetting, ISettingPersistance
    {
        /// <summary>
        /// Holds the stored value and its default; its ParamChanged events are re-raised through
        /// FireParamChanged with the same ID and Forced flag.
        /// </summary>
        protected readonly CTParameter<T> m_var;

        public SimpleSetting(CTParameter<bool> inPreset, PARAMETER_ID param)
            : base(inPreset, param)
        {
            m_var = new CTParameter<T>(param);
            m_var.ParamChanged += (sender, a) => FireParamChanged(a.ID, a.Forced);
        }

        public static SimpleSetting<T> CreateNew(PARAMETER_ID param, PARAMETER_ID paramInPreset, bool bIsInPreset)
        {
            return new SimpleSetting<T>(CreateNewInPreset(paramInPreset, bIsInPreset), param);
        }

        /// <summary>
        /// Static fields of a generic class are separate for each T, so
        /// SimpleSetting&lt;double&gt;.AllParams and SimpleSetting&lt;int&gt;.AllParams are
        /// different lists. The list is created on first access, and AddToAllParams appends without
        /// checking for duplicates.
        /// </summary>
        static IList<PARAMETER_ID> _allParams;

        public static IList<PARAMETER_ID> AllParams
        {
            get
            {
                if (_allParams == null)
                {
                    _allParams = new List<PARAMETER_ID>();
                }

                return _allParams;
            }
        }

        static void AddToAllParams(PARAMETER_ID param)
        {
            AllParams.Add(param);
        }


        /// <summary>
        /// The starting flag is set with ParameterNotifyType.Never, so building a setting raises no
        /// change notification for it.
        /// </summary>
        protected static CTParameter<bool> CreateNewInPreset(PARAMETER_ID paramInPreset, bool bVal)
        {
            var inPreset = new CTParameter<bool>(paramInPreset);
            inPreset.Set(bVal, ParameterNotifyType.Never);
            return inPreset;
        }

        /// <summary>
        /// Returns -1 when id is not this setting's parameter, obj is null, or obj's runtime type
        /// differs from the stored value's; 0 when obj counts as equal; 1 otherwise. Example:
        /// stored 1.0 and obj 1.0000000005 differ by 5e-10, under 1e-9, so the result is 0.
        /// </summary>
        public override int IsThisAChangedValueYouKnow(object obj, PARAMETER_ID id)
        {
            if (id != ParameterID)
            {
                return -1;
            }
            Type oType = obj?.GetType();
            if (obj == null || m_var.Get().GetType() != oType)
            {
                return -1;
            }

            if (oType.Equals(typeof(Double)))
            {
                Double currVal = (Double)(object)m_var.Get();
                Double newVal = (Double)obj;
                if (Math.Abs(newVal - currVal) < 0.000000001)
                {
                    return 0;
                }
            }
            else if (oType.Equals(typeof(IndexedColorMap)))
            {

                IndexedColorMap newColorMap = (obj as IndexedColorMap);

                if (((object)m_var.Get() as IndexedColorMap).Equals(newColorMap))
                {
                    return 0;
                }

            }
            else if (obj.Equals(m_var.Get()))
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Writes the default straight into m_var, bypassing DoSetValue, so no command is run and
        /// no range clamping applies. By default no notification is raised.
        /// </summary>
        public void Reset(ParameterNotifyType notifyType = ParameterNotifyType.Never)
        {
            m_var.Set(m_var.Default, notifyType);
        }

        internal void SetDefault(T val)
        {
            m_var.Default = val;
        }

        protected virtual void DoSetValue(T value)
        {
            // A value equal to the current one is dropped here and never becomes a command.
            if (value.Equals(m_var.Get()))
            {
                return;
            }

            if (value is double)
            {
                double val = (double)(object)value;
                double nomVal = (double)(object)m_var.Get();
                // Doubles within 1e-9 of the current value also count as unchanged.
                if (Math.Abs(val - nomVal) < 0.000000001)
                {
                    return;
                }
            }
            else if (value is IndexedColorMap)
            {
                IndexedColorMap newColorMap = ((object)value as IndexedColorMap);

                if (((object)m_var.Get() as IndexedColorMap).Equals(newColorMap))
                {
                    return;
                }
                else
                {
                    // The incoming map is cloned so that the stored map is not the caller's
                    // instance.
                    value = (T)(object)newColorMap.Clone();
                }
            }
            // The command is bound to m_var and passed to ExecuteCmd, so the actual store happens
            // there, not in this method.
            var c = new genericParamSettingsCmd<T>(value, m_var);

            ExecuteCmd(c);
        }
      

      

        public virtual T Default
        {
            get { return m_var.Default; }
        }

        public virtual T Value
        {
            get
            {
                T val = m_var.Get();

                // Callers get a clone of a stored IndexedColorMap, so editing the returned map
                // leaves the stored one as it was.
                if (val != null && (val) is IndexedColorMap)
                {
                    return (T)(object)(((object)val as IndexedColorMap).Clone());
                }
                return val;
            }

            set
            {
                // Always routes through the virtual DoSetValue, which is where RangeSetting
                // clamps.
                DoSetValue(value);
            }

        }

        /// <summary>
        /// Uses the virtual Value, so UnitRangeSetting, which overrides Value, prints its converted
        /// value. UnitSetting hides Value with new, so it prints the stored one.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}", Value);
        }

        public virtual void LoadSetting(IReadOnlyProfile profile, string sSection, bool bNotify)
        {
            this.LoadSetting(profile, sSection, m_var, bNotify);
        }

        public virtual object LoadSetting(IReadOnlyProfile profile, string sSection)
        {
            return this.LoadSetting(profile, sSection, m_var);
        }

        /// <summary>
        /// A null val is ignored; any other val is cast to T, which throws InvalidCastException on
        /// a type mismatch. The command is only added to the list, not executed.
        /// </summary>
        public void AddValueToHistory(object val, List<HistoryAction> historyActions)
        {
            if (val != null)
            {
                historyActions.Add(new genericParamSettingsCmd<T>((T)val, m_var));
            }
        }

        public void AddValueToHistory(object val)
        {
            if (val != null)
            {
                // Same as above, but appends to the shared HistoryActionManager.Instance list.
                HistoryActionManager.Instance.HistoryActions.Add(new genericParamSettingsCmd<T>((T)val, m_var));
            }
        }

        public void LoadSettingToHistory(IReadOnlyProfile profile, string presetname, List<HistoryAction> historyActions)
        {
            // A null loaded value queues nothing; otherwise the overload below queues two
            // commands.
            object val = this.LoadSetting(profile, presetname, m_var);
            if (val != null)
            {
                T typedVal = (T)val;
                LoadSettingToHistory(typedVal, historyActions);
            }
        }

        public void LoadSettingToHistory(T val, List<HistoryAction> historyActions)
        {
            // Queues the value command before the command setting inPreset to true; neither is
            // executed here.
            historyActions.Add(new genericParamSettingsCmd<T>(val, m_var));
            historyActions.Add(new genericParamSettingsCmd<bool>(true, inPreset));
        }


        public virtual void SaveSetting(IProfile profile, string sSection)
        {
            this.SaveSetting(profile, sSection, m_var);
        }

        public void SaveSettingIfInPreset(IProfile profile, string sSection)
        {
            // Settings not marked as in the preset are skipped and nothing is written for them.
            if (InPreset)
            {
                SaveSetting(profile, sSection);
            }
        }
    }


    public class SimpleReadonlySetting<T> : SimpleSetting<T>
    {
        public SimpleReadonlySetting(CTParameter<bool> inPreset, PARAMETER_ID param)
            : base(inPreset, param)
        {
        }

        public static SimpleReadonlySetting<T> CreateNew(PARAMETER_ID param, PARAMETER_ID paramInPreset, bool bIsInPreset)
        {
            return new SimpleReadonlySetting<T>(CreateNewInPreset(paramInPreset, bIsInPreset), param);
        }

        public override T Value
        {
            get
            {
                return base.Value;
            }
        }

        /// <summary>
        /// The write path for this type; it goes through base.Value and so through DoSetValue.
        /// </summary>
        public T ValueInternal { set => base.Value = value; }
    }
}
