using System;
using System.Globalization;
using AMS.Profile;

using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Group;

namespace IxnoRel.Settings.Item
{
    /// <summary>
    /// Abstract class for general settings. If the settings shoild be saved as a preset value
    /// (inPreset == true), the variable should previously be set in the Constructor.
    /// </summary>
    public abstract class BaseSetting : AvoidNestingObservable
    {
        #region FIELDS

        /// <summary>
        /// Whether the setting is written to a preset is itself a parameter, so changing it goes
        /// through the history like any value.
        /// </summary>
        protected readonly CTParameter<bool> inPreset;

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseSetting"/> class.
        /// </summary>
        /// <param name="inPreset">The parameter which indicates if parameter should be saved in the preset.</param>
        /// <param name="param">The parameter-id.</param>
        public BaseSetting(CTParameter<bool> inPreset, PARAMETER_ID param)
        {
            this.inPreset = inPreset;
            // Defaults to true, so changes are undoable unless a caller opts out.
            UseHistory = true;
            ParameterID = param;
        }

        /// <summary>
        /// Method which covers options to identify event information
        /// </summary>
        /// <param name="obj">Content</param>
        /// <param name="id">Identification of the notification</param>
        /// <returns>method result (-1 means that the result of the method is not defined)</returns>
        public virtual int IsThisAChangedValueYouKnow(object obj, PARAMETER_ID id)
        {
            // -1 means the result is not defined; derived settings override this to recognise
            // their own notifications.
            return -1;
        }

        /// <summary>
        /// Gets the parameter-id of the setting.
        /// </summary>
        public PARAMETER_ID ParameterID { get; private set; }

        /// <summary>
        /// Forces parameter changed event.
        /// </summary>
        public virtual void ForceNotifyValueChanged()
        {
            // Forced is true so listeners react even though the value did not change.
            FireParamChanged(ParameterID, true);
        }

        /// <summary>
        /// Gets or sets if history-cmd should be used to change the setting.
        /// Default value = true.
        /// </summary>
        public bool UseHistory { get; set; }

        /// <summary>
        /// Gets or sets if this setting is saved to the preset.
        /// </summary>
        public bool InPreset
        {
            get { return inPreset.Get(); }
            set
            {
                // PREFERENCE marks this history entry as not requiring a user-interface
                // refresh.
                genericParamSettingsCmd<bool> cmd = new genericParamSettingsCmd<bool>(value, inPreset,
                    HISTORY_TYPE.PREFERENCE);
                ExecuteCmd(cmd);
            }
        }

        #endregion

        #region METHODS-PROTECTED

        protected void ExecuteCmd(HistoryAction cmd)
        {
            // With history off the command still runs but cannot be undone.
            if (UseHistory)
            {
                HistoryActionManager.Instance.AddAndExecuteCmd(cmd);
            }
            else
            {
                cmd.DoCmd();
            }
        }


        /// <summary>
        /// Base accepts everything; derived classes hook this into CheckAndCorrectValue to replace
        /// invalid values.
        /// </summary>
        protected virtual bool ValidateValue(ref object newval, object value)
        {
            return true;
        }

        /// <summary>
        /// Leaves the parameter unchanged when the key is missing; falls back to Default when the
        /// stored value cannot be converted to T.
        /// </summary>
        protected void LoadSetting<T>(IReadOnlyProfile profile, string sSection, CTParameter<T> parameter, bool bNotify)
        {
            object val = profile.GetValue(sSection, parameter.ToString());
            if (val == null)
                return;
            // An empty string stored for a non-string type is treated as absent rather than as a
            // conversion failure.
            if (typeof(T) != typeof(string) && val as string == "")
                //Problem with Vista resp. Win7 32bit
                return;
            val = GalretiaConvert.DoObjectCorrection<T>(val);
            if (val != null)
            {
                // With bNotify false the value is set silently, e.g. during bulk loading.
                parameter.Set((T)val, bNotify ? ParameterNotifyType.IfChanged : ParameterNotifyType.Never);
            }
            else
            {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error,
                    string.Format(CultureInfo.InvariantCulture, "error for {0}, using default value: {1} ",
                        ParameterID.ToString(), parameter.Default), nameof(LoadSetting));
                // The fallback is logged first so a converted-away value can be traced.
                parameter.Set(parameter.Default,
                    bNotify ? ParameterNotifyType.IfChanged : ParameterNotifyType.Never);
            }
        }

        /// <summary>
        /// Loads the setting with the original value from the currency preset
        /// and if needed corrects the value using the DoObjectCorrectionmethod.
        /// </summary>
        /// <typeparam name="T">Type of the parameter.</typeparam>
        /// <param name="profile">Currency preset</param>
        /// <param name="sSection">Current section</param>
        /// <param name="parameter">Required parameter</param>
        /// <param name="unValidated">Selected value</param>
        /// <returns>Corrected value</returns>
        protected object LoadSetting<T>(IReadOnlyProfile profile, string sSection, CTParameter<T> parameter,
            out object unValidated)
        {
            // Unlike the void overload this neither sets the parameter nor rejects empty strings;
            // a null result means missing or unconvertible.
            object val = profile.GetValue(sSection, parameter.ToString());
            if (val != null)
            {
                val = GalretiaConvert.DoObjectCorrection<T>(val);
            }

            unValidated = val;
            return val;
        }

        /// <summary>
        /// Loads the setting with the original value from the currency preset
        /// and if needed corrects the value using the DoObjectCorrectionmethod.
        /// </summary>
        /// <typeparam name="T">Type of the parameter.</typeparam>
        /// <param name="profile">Currency preset</param>
        /// <param name="sSection">Current section</param>
        /// <param name="parameter">Required parameter</param>
        /// <returns>Corrected value</returns>
        protected object LoadSetting<T>(IReadOnlyProfile profile, string sSection, CTParameter<T> parameter)
        {
            object val = profile.GetValue(sSection, parameter.ToString());
            if (val != null)
            {
                val = GalretiaConvert.DoObjectCorrection<T>(val);
            }
            return val;
        }

        /// <summary>
        /// Null values are skipped, so the profile keeps whatever entry it already had for this
        /// key.
        /// </summary>
        protected void SaveSetting<T>(IProfile profile, string sSection, CTParameter<T> parameter)
        {
            object obj = parameter.Get();
            if (obj != null)
                profile.SetValue(sSection, parameter.ToString(), obj);
        }

        #endregion
    }
}
