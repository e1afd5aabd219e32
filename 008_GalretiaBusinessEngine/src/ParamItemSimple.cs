/*
 * Concrete setting items built on ParamItemBase, each wrapping one CTParameter whose change events
 * are relayed as the item's own. ParamItemSimple<T> offers value access, defaults, profile loading
 * and saving, and ways to queue history commands. ParamItemUnitSimple stores lengths in
 * inchDiv1200 and converts to and from GalretiaUnits.CurrentUnits on every read and write, and it
 * re-notifies listeners when the units change. ParamItemUnitSimpleReadOnly keeps the same
 * conversion but makes the setter internal. The unit classes hide base members with new, so code
 * holding a ParamItemSimple<double> reference sees the raw stored value, not the converted one.
 */
using Galretia.BusinessEngine;
using Galretia.BusinessEngine.TaskEngineWrapper;
using System;
using System.Collections.Generic;
using GalretiaLog;
using AMS.Profile;

namespace Galretia.BusinessEngine
{
    public class ParamItemSimple<T> : ParamItemBase, ISettingPersistance
    {
        /// <summary>
        /// Static fields are per closed generic type. ParamItemSimple&lt;int&gt; and
        /// ParamItemSimple&lt;double&gt; each keep their own list.
        /// </summary>
        private static IList<PARAMETER_ID> _allParams;


        protected readonly CTParameter<T> m_var;
         
        /// <summary>
        /// Created on first access.
        /// </summary>
        internal static IList<PARAMETER_ID> AllParams
        {
            get
            {
                if (_allParams == null) _allParams = new List<PARAMETER_ID>();
                return _allParams;
            }
        }

         
        static void AddToAllParams(PARAMETER_ID param)
        {
            AllParams.Add(param); 
        }


        /// <summary>
        /// The flag is set without notification, because nothing can be listening to a parameter
        /// that has only just been created.
        /// </summary>
        protected static CTParameter<bool> CreateNewInPreset(PARAMETER_ID paramInPreset, bool bVal)
        {
            CTParameter<bool> inPreset = new CTParameter<bool>(paramInPreset);
            inPreset.Set(bVal,false);
            return inPreset;
        }

        

        /// <summary>
        /// Builds the preset flag and the item together, so the item receives its own in-preset
        /// parameter.
        /// </summary>
        internal static ParamItemSimple<T> CreateNew(PARAMETER_ID param, PARAMETER_ID paramInPreset, bool bIsInPreset)
        {
            CTParameter<bool> inprst = CreateNewInPreset(paramInPreset, bIsInPreset);
            return new ParamItemSimple<T>(ref inprst, param);
        }

         
        internal ParamItemSimple(ref CTParameter<bool> inPreset, PARAMETER_ID param)
            : base(ref inPreset, param)
        {
            m_var = new CTParameter<T>(param);
             

            // Relays every change of the wrapped parameter, including forced ones, as a change of
            // this item with the same id and forced flag.
            m_var.ParamChanged += (sender, args) => FireParamChanged(args.paramId, args.bForced);
             
           
        }

         
        internal override int IsThisAChangedValueYouKnow(object obj, PARAMETER_ID id)
        {
            // Returns -1 when the id is not this item's, when obj is null, or when obj's runtime
            // type differs from the stored value's type.
            if (id != ParameterID) return -1; 

            if (obj == null) return -1;
            Type t = obj.GetType();
            if (m_var.Get().GetType() != t) return -1;
            if (t.Equals(typeof(Double))) {
                Double d = (Double)obj;
                Double val = (Double)(object)m_var.Get();
                // Doubles within 1e-9 count as equal. For example, 0.1+0.2 against 0.3 differ by
                // about 5.5e-17 and return 0.
                if (Math.Abs(d - val) < 0.000000001) return 0;
                else return 1;
            }
            if (t.Equals(typeof(GalretiaIndexedColorMap)))
            {
                GalretiaIndexedColorMap tmap = obj as GalretiaIndexedColorMap;
                GalretiaIndexedColorMap mymap = (object)m_var.Get() as GalretiaIndexedColorMap;
                if (mymap.Equals(tmap)) return 0;
                else return 1;
            }
            // All other types fall back to Equals, with 0 for equal and 1 for different.
            if(obj.Equals(m_var.Get())) return 0;
            return 1;
        }
           
        /// <summary>
        /// Restores the default without notifying listeners.
        /// </summary>
        internal void Reset()
        {
            this.m_var.Set(this.m_var.Default, false);
        }

        internal void SetDefault(T val)
        {
            this.m_var.Default = val;
        }

        public virtual T Default
        {
            get
            {
                return this.m_var.Default;
            }
        }

        public T Value
        {
            get
            {
                T val = this.m_var.Get();
                // A color map is returned as a clone, so callers editing it do not change the
                // stored map without going through the setter.
                if (val != null && val is GalretiaIndexedColorMap)
                {
                    GalretiaIndexedColorMap m = (object)val as GalretiaIndexedColorMap;
                    return (T)(object)m.Clone();
                }
                return val;
            }
            set
            {
                DoSetValue(value);
            }
        }

        public virtual void LoadSetting(IReadOnlyProfile profile, string sSection, bool bNotify)
        {
             this.LoadSetting<T>(profile, sSection, this.m_var, bNotify);
        }

        /// <summary>
        /// Returns the corrected profile value without applying it, or null when it is missing or
        /// unconvertible.
        /// </summary>
        internal virtual Object LoadSetting(IReadOnlyProfile profile, string sSection)
        {
            return this.LoadSetting<T>(profile, sSection, this.m_var);
        }

        /// <summary>
        /// Only appends a command to the caller's list. A non-null val of the wrong type throws
        /// InvalidCastException on the cast.
        /// </summary>
        internal void AddValueToHistory(Object val, ref List<HistoryAction> historyActions)
        {
            if (val != null)
            {
                T msg = (T)val;
                historyActions.Add(new genericParamSettingsCmd<T>(msg, this.m_var));
            }
        }

        public void AddValueToHistory(Object val)
        {
            if (val != null)
            {
                T msg = (T)val;
                // Appends straight to the manager's _historyActions list instead of calling
                // AddAndExecuteCmd.
                HistoryActionManager._historyActions.Add(new genericParamSettingsCmd<T>(msg, this.m_var));
            }
        }

        /// <summary>
        /// A missing or unconvertible entry adds nothing.
        /// </summary>
        public void LoadSettingToHistory(IReadOnlyProfile profile, string presetname, ref List<HistoryAction> historyActions)
        {
            Object val = this.LoadSetting<T>(profile, presetname, this.m_var);
            if (val != null)
            {
                T t = (T)val;
                historyActions.Add(new genericParamSettingsCmd<T>(t, this.m_var));
                // The value command is queued first, and then a second command marks the item as
                // part of the preset.
                historyActions.Add(new genericParamSettingsCmd<bool>(true, this.m_inPreset));
            }
        }

        // subclass should call this plus any LoadSetting it may need
        public virtual void SaveSetting(IProfile profile, string sSection)
        {
            this.SaveSetting<T>(profile, sSection, this.m_var);
        }

        /// <summary>
        /// Skips items whose in-preset flag is false, so only preset members are written.
        /// </summary>
        public void SaveSettingIfInPreset(IProfile profile, string sSection)
        {
            if (this.InPreset)
                SaveSetting(profile, sSection);
        }
    }

    // This is a class that holds a CTP double parameter that is subject to convert to make it always be in terms
    // of the everything else working and UI ... for example it always set the value in terms of Inches and read out
    // in whatever GalretiaUnits.CurrentUnits are set to. 
    public class ParamItemUnitSimple : ParamItemSimple<double>
    {

        internal ParamItemUnitSimple(ref CTParameter<bool> inPreset, PARAMETER_ID param)
            : base(ref inPreset, param)
        {
            // Fires a non-forced change whenever the units change, so listeners re-read Value in
            // the new units.
            GalretiaUnits.UnitsChangedHandler ev = () => FireParamChanged(param, false);  
            GalretiaUnits.UnitsChanged += ev;
        }

        internal static new ParamItemUnitSimple CreateNew(PARAMETER_ID param, PARAMETER_ID paramInPreset, bool bIsInPreset)
        {
            CTParameter<bool> inprst = CreateNewInPreset(paramInPreset, bIsInPreset);
            return new ParamItemUnitSimple(ref inprst, param);
        }

        /// <summary>
        /// Unlike the base, only doubles are compared. Any other matching type returns 1.
        /// </summary>
        internal override int IsThisAChangedValueYouKnow(object obj, PARAMETER_ID id)
        {
            if (id != ParameterID) return -1;

            if (obj == null) return -1;
            Type t = obj.GetType();
            if (this.m_var.Get().GetType() != t) return -1;
            if (t.Equals(typeof(Double)))
            {
                Double d = (Double)obj;
                Double val = Value;
                // The tolerance is half a millimetre expressed in the current units, and Value is
                // already converted, so obj must be in the current units too.
                if (Math.Abs(d - val) < GalretiaUnits.Convert(.5, GalretiaUnits.unitType.mm, GalretiaUnits.CurrentUnits))
                    return 0;
                else 
                    return 1;
            }
            return 1;
        }


        internal new void Reset()
        {
            this.m_var.Set(this.m_var.Default, false);
        }

        // Set the internal 'Default value'. this get used by 'reset' 
        internal void SetDefault(Double val)
        {
            // The argument is taken in the current units and stored as inchDiv1200, which is what
            // Reset restores.
            Double dd = GalretiaUnits.Convert(val, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200);
            this.m_var.Default = dd; 
        }

        
        /// <summary>
        /// Converted from storage to the current units on each read.
        /// </summary>
        public new Double Default
        {
            get
            {
                Double val = this.m_var.Default;
                return GalretiaUnits.Convert(val, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits);
            }
        }

        public new Double Value
        {
            get
            {
                Double val = base.Value;
                return GalretiaUnits.Convert(val, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits);
            }
            set
            {
                // Converted from the current units to inchDiv1200 before it reaches the base
                // setter. Reading back in the same units returns the value that was set, up to the
                // conversion's rounding.
                Double dd = GalretiaUnits.Convert(value, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200);
                base.Value = dd;
            }
        }

        /// <summary>
        /// Unlike the Object overload inherited from the base, this converts the value from the
        /// current units before queueing it.
        /// </summary>
        internal void AddValueToHistory(Double val, ref List<HistoryAction> historyActions)
        {
            Double dd = GalretiaUnits.Convert(val, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200);
            historyActions.Add(new genericParamSettingsCmd<Double>(dd, this.m_var));
        }

        internal void AddValueToHistory(Double val)
        {
            Double dd = GalretiaUnits.Convert(val, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200);
            HistoryActionManager._historyActions.Add(new genericParamSettingsCmd<Double>(dd, this.m_var));
        }
    }
    // Extended verion to make value read only, value only settable from within this Assembly
    public class ParamItemUnitSimpleReadOnly : ParamItemUnitSimple
    {
        /// <summary>
        /// Inherits the unit conversion and the units-changed subscription unchanged.
        /// </summary>
        internal ParamItemUnitSimpleReadOnly(ref CTParameter<bool> inPreset, PARAMETER_ID param)
            : base(ref inPreset, param)
        {
        }

        internal static new ParamItemUnitSimpleReadOnly CreateNew(PARAMETER_ID param, PARAMETER_ID paramInPreset, bool bIsInPreset)
        {
            CTParameter<bool> inprst = CreateNewInPreset(paramInPreset, bIsInPreset);
            return new ParamItemUnitSimpleReadOnly(ref inprst, param);
        }

        // get only , set is internal
        public new Double Value
        {
            // Reads the converted value from ParamItemUnitSimple. The internal setter below
            // converts in the same way, so only code in this assembly can change the value.
            get
            {
                return base.Value;
            }
            internal set
            {
                base.Value = value;
            }
        }

    }

 
}
