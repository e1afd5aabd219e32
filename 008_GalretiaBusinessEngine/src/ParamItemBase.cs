/*
 * Base for one adjustable setting, identified by a PARAMETER_ID and paired with a boolean
 * parameter that marks whether the setting belongs to a preset. Changes are wrapped in
 * HistoryAction commands, which go through the shared HistoryActionManager when history is on and
 * run directly otherwise. Generic helpers read and write a CTParameter in a profile section under
 * the parameter's ToString() key, correcting loaded values through GalretiaConvert.
 */
using Galretia.BusinessEngine;
using Galretia.BusinessEngine.TaskEngineWrapper;
using System;
using AMS.Profile;
using GalretiaLog;
using System.Globalization;

namespace Galretia.BusinessEngine
{
    public abstract class ParamItemBase : AvoidNestingObservable
    {
        private PARAMETER_ID _param;
        private bool _bUseHistory = true;
        /// <summary>
        /// The caller creates this and shares it; ParamItemSimple factories build it with
        /// CreateNewInPreset.
        /// </summary>
        protected readonly CTParameter<bool> m_inPreset;

        internal ParamItemBase(ref CTParameter<bool> inPreset, PARAMETER_ID param)
        {
            m_inPreset = inPreset;
            _param = param; 
            _bUseHistory = true; 
        }

         
        /// <summary>
        /// The default answer of -1 means "not my value". Overrides return 0 for equal and 1 for
        /// changed.
        /// </summary>
        internal virtual int IsThisAChangedValueYouKnow(object obj, PARAMETER_ID id)
        {
            return -1;
        }

        
        public PARAMETER_ID ParameterID
        {
            get { return _param; }
        }

         
        /// <summary>
        /// The true flag marks the notification as forced, even though the value did not change.
        /// </summary>
        internal virtual void ForceNotifyValueChanged()
        {
            FireParamChanged(_param, true);
        }
        
        
        internal bool UseHistory
        {
            get { return _bUseHistory; }
            set { _bUseHistory = value; }
        }

        internal bool InPreset
        {
            get { return m_inPreset.Get(); }
            set
            {
                // Wrapping the change in a PRESET_SWITCH command lets history record and undo
                // preset membership like any other value.
                genericParamSettingsCmd<bool> cmd = new genericParamSettingsCmd<bool>(value, m_inPreset, HISTORY_TYPE.PRESET_SWITCH);
                ExecuteCmd(cmd);
            }
        }

        protected void ExecuteCmd(HistoryAction cmd)
        {
            // When history is off, the command runs once directly and is not recorded, so it
            // cannot be undone.
            if (_bUseHistory)
            {
                HistoryActionManager.TheHistoryActionManager.AddAndExecuteCmd(cmd);
            }
            else
            {
                cmd.DoCmd();
            }
        }

        // Verify incoming val before setting param. v may change from input if necessary.
        // For example, if you use a value of 10000 on a slider whose max val is 10, this will
        // adjust that to 10 for you.
        protected virtual bool ValidateValue(ref Object newval, object value) 
        {
            return true;
        }



        
        /// <summary>
        /// A missing key leaves the parameter untouched. A value that GalretiaConvert cannot
        /// correct is logged, and the parameter falls back to its Default.
        /// </summary>
        protected void LoadSetting<T>(IReadOnlyProfile profile, string sSection, CTParameter<T> parameter, bool bNotify)
        {
            object val = profile.GetValue(sSection, parameter.ToString());
            if (val != null)
            {
                val = GalretiaConvert.DoObjectCorrection<T>(val); 

                if (val != null)
                {
                    T cval = (T)val;
                    parameter.Set(cval, bNotify);
                }
                else
                {
                    Log.WriteLine(Log.Level.Alert, string.Format(CultureInfo.InvariantCulture, "error for {0}, using default value: {1} ", _param.ToString(), parameter.Default));
                    parameter.Set(parameter.Default, bNotify);
                }
            }
        }

        // This will return null if something didn't convert right too
        protected Object LoadSetting<T>(IReadOnlyProfile profile, string sSection, CTParameter<T> parameter, out Object unValidated)
        {
            // Both the return value and unValidated receive the same corrected object, or null
            // when the key is missing or conversion fails.
            var val = profile.GetValue(sSection, parameter.ToString());
            if (val != null)
            {
                val = GalretiaConvert.DoObjectCorrection<T>(val);
            }

            unValidated = val;
            return val;
        }


        protected Object LoadSetting<T>(IReadOnlyProfile profile, string sSection, CTParameter<T> parameter)
        {
            var val = profile.GetValue(sSection, parameter.ToString());
            if (val != null)
            {
                val = GalretiaConvert.DoObjectCorrection<T>(val);
            }

            return val;
        }


        /// <summary>
        /// A null value is logged and not written, so any earlier entry for that key in the profile
        /// stays.
        /// </summary>
        protected void SaveSetting<T>(IProfile profile, string sSection, CTParameter<T> parameter)
        {
            object val = parameter.Get();
            if (val != null)
            {
                profile.SetValue(sSection, parameter.ToString(), val);
            }
            else
            {
                Log.WriteLine(Log.Level.Alert, string.Format(CultureInfo.InvariantCulture, "length == null. section: {0}.", sSection));
            }
        }




    }

}
