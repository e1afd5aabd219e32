/*
 * Contract for a setting that saves itself to a profile section, either always or only when in a
 * preset. It also loads back, optionally notifying, or records loaded values as history actions.
 */
using System.Collections.Generic;

using AMS.Profile;

using IxnoRel.Primitives.History;

namespace IxnoRel.Settings.Item
{
  public interface ISettingPersistance
  {
    void SaveSettingIfInPreset(IProfile profile, string sSection);
    void SaveSetting(IProfile profile, string sSection);
    void LoadSetting(IReadOnlyProfile profile, string sSection, bool bNotify);
    void LoadSettingToHistory(IReadOnlyProfile profile, string presetname, List<HistoryAction> historyActions);
  }

}
