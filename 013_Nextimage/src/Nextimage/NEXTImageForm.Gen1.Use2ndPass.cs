/*
 * Writes the 2nd-pass menu item's checked state into the general preference settings on each
 * click. Nothing else is validated or updated, so the stored value is the item's Checked state at
 * the time of the click.
 */
using System;
using System.Windows.Forms;
using IxnoRel.StateMachine;
using NEXTImage.Controls;
using NEXTImage.Dialogs;
using NEXTImage.Helpers;
using NEXTImage.Properties;
using IxnoRel.Settings.Group;
using IxnoRel.TaskEngine;
using NEXTImage;
using IxnoRel.StateMachine.Method;
using IxnoRel.Settings.Item;
using IxnoRel.Settings;

namespace NEXTImage
{
    public partial class NEXTImageForm
    {
        /// <summary>
        /// Stores the item's Checked state as the 2nd-pass preference.
        /// </summary>
        private void Use2ndPassMenuItem_Click(object sender, EventArgs e)
        {
            BusinessEngine.Instance.GeneralOperations.PreferenceSettings.Use2ndPass = Use2ndPassMenuItem.Checked;
        }
    }
}
