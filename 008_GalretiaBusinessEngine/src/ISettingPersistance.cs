using AMS.Profile;
using System.Collections.Generic;

namespace Galretia.BusinessEngine
{
    /// <summary>
    /// A simple interface to provide persistance for individual GalretiaSetting objects
    /// </summary>
    interface ISettingPersistance
    {
        /// <summary>
        /// Load setting from stored preset/profile.
        /// </summary>
        /// <param name="profile">Profile where setting is stored</param>
        /// <param name="sSection">Section in profile where setting is stored</param>
        /// <param name="bNotify">flag if to fire ValueChanged on setting</param>
        void LoadSetting(IReadOnlyProfile profile, string sSection, bool bNotify);
        /// <summary>
        /// Load setting from stored preset/profile.
        /// </summary>
        /// <param name="profile">Profile where setting is stored</param>
        /// <param name="presetname">Section in profile where setting is stored (here Preset-Name, we use it for creating GUI name for corresponding HistoryAction)</param>
        /// <param name="historyActions">here we can append the initial value to the end of given list as history action (we need it for undo functionality)</param>
        void LoadSettingToHistory(IReadOnlyProfile profile, string presetname, ref List<HistoryAction> historyActions);
        /// <summary>
        /// Save setting to given stored preset/profile.
        /// </summary>
        /// <param name="profile">Profile where setting will be stored</param>
        /// <param name="sSection">Section in profile where setting will be stored</param>
        void SaveSetting(IProfile profile, string sSection);
        /// <summary>
        /// Save setting to given current preset/profile if the setting is relevant in profile.
        /// This function is called for settings which are stored in the current preset but do not have scan/file/copy specific sections.
        /// </summary>
        /// <param name="profile">Profile where setting will be stored</param>
        /// <param name="sSection">Section in profile where setting will be stored (here Preset-Name, we use it for creating GUI name for corresponding HistoryAction)</param>
        void SaveSettingIfInPreset(IProfile profile, string sSection);
    }
}
