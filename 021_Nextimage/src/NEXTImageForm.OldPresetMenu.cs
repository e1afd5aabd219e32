/*
 * Handles choices from the preset drop-down menu. It looks up the selected row in
 * presetMenuTuples, then makes a preset current, saves, saves as, deletes a deletable preset, or
 * resets all settings after a Yes confirmation. The presetChanging flag ignores selection events
 * raised while a command is still running, and the title is refreshed afterwards. A reset uses
 * file defaults when the GUI state has the File flag and scan defaults otherwise, with auto update
 * switched off around it.
 */
using System;
using System.IO;
using System.Runtime;
using System.Windows;
using System.Windows.Forms;

using TELSALIA.Logic.OS;
using CtxLog;
using IxroRo;
using IxnoRel.Settings;
using Ctx.Viewer.Interface;
using IxnoRel.Primitives;
using TELSALIA.Logic.IO.FileSystem;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.StateMachine;
using Galretia.SetupPanel.ActionPanel;
using IxroRo.Converters.OperationsData;
using Galretia.SetupPanel.Dialogs;
using Nextimage.Helpers;
using Nextimage.Drivers;
using MessageBox = IxroRo.MessageBox;

namespace Nextimage
{
	/// <summary>
	/// NEXTImage User interface.
	/// </summary>
	public partial class NEXTImageForm : Form
	{
		private void PresetDropDownMenu_MenuItemSelected(object sender, int index)
		{
			// A negative index means no row is selected. The presetChanging check drops menu
			// events that arrive while an earlier choice is still being handled.
			if (PresetDropDownMenu.SelectedIndex < 0 || presetChanging)
			{
				return;
			}

			presetChanging = true;
			// Item3 holds the menu row index, Item1 the command, and Item2 the preset name that
			// the Preset case assigns.
			var tuple = presetMenuTuples.Find(x => x.Item3 == PresetDropDownMenu.SelectedIndex);

			switch (tuple.Item1)
			{
				case PresetMenuCommand.Preset:
					// protectPresetSet keeps the CurrentPreset assignment from being entered again
					// while the setter is still running.
					if (!protectPresetSet)
					{
						protectPresetSet = true;

						MainProvider.Presets.CurrentPreset = tuple.Item2;

						protectPresetSet = false;
					}
					break;
				case PresetMenuCommand.Save:
					PresetSave(this, MainProvider.Presets.CurrentPreset);
					break;
				case PresetMenuCommand.SaveAs:
					PresetSaveAs(MainProvider.Presets.CurrentPreset);
					break;
				case PresetMenuCommand.Delete:

					if (MainProvider.Presets.IsDeletable(MainProvider.Presets.CurrentPreset))
					{
						PresetDelete(this, MainProvider.Presets.CurrentPreset);
					}

					break;
				case PresetMenuCommand.ResetAllSettings:
					ResetAllSettings();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			presetChanging = false;
			UpdatePresetTitle();
		}

		private void ResetAllSettings()
		{
			if (MessageBox.Show(this, Nextimage.Properties.Resources.ResetAllSettingsText,
								Nextimage.Properties.Resources.ResetAllSettingsTitle,
								MessageBoxButtons.YesNo,
								MessageBoxIcon.Asterisk) ==
				DialogResult.Yes)
			{
				// Auto update is paused during the reset and switched back on once either reset
				// path returns.
				SetAutoUpdateState(false);

				if (MainProvider.StateMachineProperties.State.HasFlag(Helpers.GuiStateType.File))
				{
					ResetFileSettings();
				}
				else
				{
					ResetScanSettings();
				}

				SetAutoUpdateState(true);
			}
		}

		private void ResetFileSettings()
		{
			// Each of the three file settings groups is reset and then forced to notify its
			// parameters, before the engine-wide file parameters are reset.
			foreach (CollectionBaseSettings setting in new CollectionBaseSettings[]
				{
					IxnoRel.StateMachine.BusinessEngine.Instance.FileOperations.OriginalSettings,
					IxnoRel.StateMachine.BusinessEngine.Instance.FileOperations.AdjustmentSettings,
					IxnoRel.StateMachine.BusinessEngine.Instance.FileOperations.DestinationSettings,
				})
			{
				setting.Reset();
				setting.ForceNotifyParams();
			}

			IxnoRel.StateMachine.BusinessEngine.Instance.Settings.ResetFileParameters(true);
		}

		private void ResetScanSettings()
		{
			// Reloads the predefined task settings for the current mode, passing the TWAIN flag,
			// and then resets the scan and copy parameters.
			TaskSettings.LoadPredefined(MainProvider.StateMachineProperties.Mode, Twain.Enabled);
			IxnoRel.StateMachine.BusinessEngine.Instance.Settings.ResetScanCopyParameters(true);
		}
	}
}
