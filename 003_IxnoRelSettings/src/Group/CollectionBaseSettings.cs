/*
 * Base for settings groups that keep their settings in lists and run loading, saving, presets and
 * notification over those lists. AllParams collects settings through AddToAllParams and is the
 * list queried for known changed values. ParamsWithNullArg is the list that is subscribed to,
 * notified, persisted and written to presets, minus ParamsNotToSaveAndLoad for disk and
 * ParamsNotToAutoLoadFromPreset for preset loading. A derived class must fill ParamsWithNullArg
 * before AddPropertyEventHandlers runs, because subscription covers only the items present at that
 * call.
 */
using System.Collections.Generic;
using System.Linq;
using AMS.Profile;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Item;

namespace IxnoRel.Settings.Group
{
    public abstract class CollectionBaseSettings : HistoryBase
    {
        public IList<BaseSetting> AllParams { get; } =
            new List<BaseSetting>();
        public IList<ISettingPersistance> ParamsWithNullArg { get; set; } =
            new List<ISettingPersistance>();
        public IList<ISettingPersistance> ParamsNotToSaveAndLoad { get; set; } =
            new List<ISettingPersistance>();
        public IList<ISettingPersistance> ParamsNotToAutoLoadFromPreset { get; set; } =
            new List<ISettingPersistance>();

        protected CollectionBaseSettings(string sectionSettings)
        {
            SectionSettings = sectionSettings;
        }

        public string SectionSettings { get; private set; }

        private bool _bInForceNotify;
        public void AddToAllParams(BaseSetting param)
        {
            AllParams.Add(param);
        }
        /// <summary>
        /// Asks each setting in AllParams order. The first answer of 1 or 0 is returned, and any
        /// other answer moves on to the next setting. The result is -1 when no setting answers 1 or
        /// 0, including when AllParams is empty.
        /// </summary>
        public int IsThisAChangedValueYouKnow(PARAMETER_ID id, ref object valObj)
        {
            foreach (var param in AllParams)
            {
                var result = param.IsThisAChangedValueYouKnow(valObj, id);
                if (result == 1)
                    return 1;
                if (result == 0)
                    return 0;
            }
            return -1;
        }
        #region creation

        protected virtual void AddPropertyEventHandlers()
        {
            // Forwards each setting's change as this group's own change, keeping its ID and Forced
            // flag; every entry must be a BaseSetting, or the cast throws InvalidCastException.
            if (ParamsWithNullArg != null)
                foreach (var paramwithnullarg in ParamsWithNullArg)
                {
                    ((BaseSetting)paramwithnullarg).ParamChanged += (sender, a) => FireParamChanged(a.ID, a.Forced);
                }
        }
        #endregion

        public abstract void Reset();

        public virtual void ForceNotifyParams()
        {
            // Guards against re-entry: if a notification leads back here while the loop runs, the
            // nested call returns at once.
            if (_bInForceNotify)
                return;
            _bInForceNotify = true;
            foreach (var paramWithNullArg in ParamsWithNullArg)
            {
                ((BaseSetting)paramWithNullArg).ForceNotifyValueChanged();
            }
            _bInForceNotify = false;
        }

        public virtual void LoadSettings(IReadOnlyProfile profile, bool bNotify)
        {
            // Except compares by the elements' default equality and also drops duplicates, so a
            // setting listed twice is loaded only once.
            LoadSettings(profile, bNotify,
                ParamsWithNullArg.Except(ParamsNotToSaveAndLoad).ToList());
        }

        public void LoadSettings(IReadOnlyProfile profile, bool bNotify,
            IList<ISettingPersistance> settings)
        {
            foreach (var setting in settings)
            {
                setting.LoadSetting(profile, SectionSettings, bNotify);
            }
        }
        public virtual void SaveSettings(IProfile profile)
        {
            SaveSettings(profile, 
                ParamsWithNullArg.Except(ParamsNotToSaveAndLoad).ToList());
        }

        public void SaveSettings(IProfile profile, IList<ISettingPersistance> settings)
        {
            foreach (var setting in settings)
            {
                setting.SaveSetting(profile, SectionSettings);
            }
        }
        public virtual bool DoCreatePreset(IProfile profile, string sectionname)
        {
            foreach (var paramWithNullArg in ParamsWithNullArg)
            {
                paramWithNullArg.SaveSettingIfInPreset(profile, sectionname);
            }
            return true;
        }

        public virtual bool CheckPresetValid(IReadOnlyProfile profile, string presetsection)
        {
            _ = profile.GetSectionNames().Contains(presetsection);
            return true;
        }

        protected void LoadSettingsToHistory(IReadOnlyProfile profile, string presetsection,
            List<HistoryAction> historyActions)
        {
            // Preset loading excludes ParamsNotToAutoLoadFromPreset rather than
            // ParamsNotToSaveAndLoad, so the two exclusion lists act independently.
            LoadSettingsToHistory(profile, presetsection, historyActions,
                ParamsWithNullArg.Except(ParamsNotToAutoLoadFromPreset).ToList());
        }

        protected void LoadSettingsToHistory(IReadOnlyProfile profile, string presetsection,
            List<HistoryAction> historyActions, IList<ISettingPersistance> settings)
        {
            foreach (var setting in settings)
            {
                setting.LoadSettingToHistory(profile, presetsection, historyActions);
            }
        }

        public virtual void UseDefaultSettings()
        {
            Reset();
        }
    }
}
