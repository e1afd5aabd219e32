/*
 * Builds the list of setting tiles for a page from a controller name and an ordered list of
 * setting types. It also supplies the Bootstrap class that limits the list to narrow screens or to
 * wider ones.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.RazorPages;
using ScannerWebRemoteControl.ExtensionMethods;
using System;
using System.Collections.Generic;

namespace ScannerWebRemoteControl.Pages.Partial
{
    public class _SettingListModel : PageModel
    {
        public bool IsNarrowScreenList { get; set; } = false;
        /// <summary>
        /// With UseModelCommon true, the default, no visibility class is added and the list shows
        /// at every width. When it is false, a narrow list gets visible-xs and a wide one gets
        /// hidden-xs.
        /// </summary>
        private string narrowScreenBootStrap => UseModelCommon ? "" : (IsNarrowScreenList ? "visible-xs" : "hidden-xs");
        /// <summary>
        /// Padded with spaces so it can sit between other class names in the view.
        /// </summary>
        public string ScreenSizeText => " " + narrowScreenBootStrap + " ";
        public List<_SettingModel> Items { get; set; }
        public static _SettingListModel Create(string controller, IList<SettingType> shownSettings)
        {
            var listModel = new _SettingListModel() { Items = new List<_SettingModel>(shownSettings.Count) };

            for (int i = 0; i < shownSettings.Count; i++)
            {
                var type = shownSettings[i];
                var settingModel = new _SettingModel();
                // Each tile's receiver ID is its position in shownSettings, so the first type gets
                // ID 0. Reordering the input changes which ID each setting is reported under.
                settingModel.Receiver.ID = i;
                settingModel.Receiver.Controller = controller;
                settingModel.IsInput = type.IsInputType();
                settingModel.Setting.SettingType = type;                  
                listModel.Items.Add(settingModel);
            }
            return listModel;
        }

        public bool UseModelCommon { get; set; } = true;

    }

}
