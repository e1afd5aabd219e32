/*
 * Lets the user give each of three One-Touch app keys a mode (Scan or Copy) and a preset. On load,
 * LoadOneTouchModelSetup uses the scanner's keyboard layout to choose which stored AppKey settings
 * the first, second and third on-screen rows edit. ConfigureFromModelSetup then fills the combo
 * boxes and icons from that mapping, which is kept in m_setup. When the form closes with
 * DialogResult OK, the chosen presets and modes are written back to the same settings and the
 * application settings are saved. For an unknown layout m_setup stays null, so the combo boxes
 * stay empty and nothing is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Preset;
using IxnoRel.Settings.Item;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;

namespace NEXTImage.Dialogs
{
	/// <summary>
	///  Provides the One-Touch application  configuration dialog
	/// </summary>
	public partial class OneTouchConfigurationDialog : Form
	{
		/// <summary>
		/// Row-to-setting mapping built on load. It is null until LoadOneTouchModelSetup meets a
		/// known layout, and both ConfigureFromModelSetup and the close handler check for that.
		/// </summary>
		private OneTouchModelSetup m_setup;

		/// <summary>
		/// One on-screen row: the mode and preset settings it edits and the icon shown beside it.
		/// </summary>
		private class OneTouchAppKeyMappings
		{
			public SettingEnum<OneTouchModeType> Mode { get; set; }
			public SettingSimple<string> PresetName { get; set; }
			public System.Drawing.Bitmap Icon { get; set; }
		}

		private class OneTouchModelSetup
		{
			public OneTouchAppKeyMappings FirstKey{ get; set; }
			public OneTouchAppKeyMappings SecondKey { get; set; }
			public OneTouchAppKeyMappings ThirdKey { get; set; }
		}

		public OneTouchConfigurationDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		///  Reacts to window loading
		/// </summary>
		private void OptionsDialog_Load(object sender, EventArgs e)
		{
			LoadOneTouchModelSetup();
			// Must run after the load because it reads m_setup.
			ConfigureFromModelSetup();
		}

		private void ConfigureFromModelSetup()
		{
			if (m_setup == null)
			{
				return;
			}
			SetupScanCopy(comboBoxScanCopyButton1, m_setup.FirstKey.Mode.Value);
			SetupScanCopy(comboBoxScanCopyButton2, m_setup.SecondKey.Mode.Value);
			SetupScanCopy(comboBoxScanCopyButton3, m_setup.ThirdKey.Mode.Value);
			SetupPreset(presetForButton1, m_setup.FirstKey.PresetName.Value);
			SetupPreset(presetForButton2, m_setup.SecondKey.PresetName.Value);
			SetupPreset(presetForButton3, m_setup.ThirdKey.PresetName.Value);
			pictureBoxAppKey1.Image = m_setup.FirstKey.Icon;
			pictureBoxAppKey2.Image = m_setup.SecondKey.Icon;
			pictureBoxAppKey3.Image = m_setup.ThirdKey.Icon;
		}

		private void LoadOneTouchModelSetup()
		{
			var scanner = BusinessEngine.Instance.ScanOperations.ScannerInterface;
			var settings = BusinessEngine.Instance.GeneralOperations.OneTouchSettings;
			// EnsureValid runs on the settings before any AppKey setting is read into the mapping.
			settings.EnsureValid();

			// Rows map to keys in a different order per layout. For Default and iX, row one edits
			// AppKey3, row two AppKey1 and row three AppKey2. For TW the order is AppKey2,
			// AppKey1, AppKey3.
			switch (scanner.KeyboardLayout)
			{
				case OneTouchKeyboardLayoutType.Default:
					{
						m_setup = new OneTouchModelSetup
						{
							FirstKey = new OneTouchAppKeyMappings
							{
								Icon = NEXTImage.Properties.Resources.SD_OneTouchButton1,
								Mode = settings.AppKey3Mode,
								PresetName = settings.AppKey3PresetName
							},
							SecondKey = new OneTouchAppKeyMappings
							{
								Icon = NEXTImage.Properties.Resources.SD_OneTouchButton2,
								Mode = settings.AppKey1Mode,
								PresetName = settings.AppKey1PresetName
							},
							ThirdKey = new OneTouchAppKeyMappings
							{
								Icon = NEXTImage.Properties.Resources.SD_OneTouchButton3,
								Mode = settings.AppKey2Mode,
								PresetName = settings.AppKey2PresetName
							}
						};
						break;
					}

				case OneTouchKeyboardLayoutType.iX:
					{
						m_setup = new OneTouchModelSetup
						{
							FirstKey = new OneTouchAppKeyMappings
							{
								Icon = NEXTImage.Properties.Resources.HD_OneTouchButtonEmail,
								Mode = settings.AppKey3Mode,
								PresetName = settings.AppKey3PresetName
							},
							SecondKey = new OneTouchAppKeyMappings
							{
								Icon = NEXTImage.Properties.Resources.HD_OneTouchButtonCopy,
								Mode = settings.AppKey1Mode,
								PresetName = settings.AppKey1PresetName
							},
							ThirdKey = new OneTouchAppKeyMappings
							{
								Icon = NEXTImage.Properties.Resources.HD_OneTouchButtonScan,
								Mode = settings.AppKey2Mode,
								PresetName = settings.AppKey2PresetName
							}
						};
						break;
					}

				case OneTouchKeyboardLayoutType.TW:
					{
						m_setup = new OneTouchModelSetup
						{
							FirstKey = new OneTouchAppKeyMappings
							{
								Icon = NEXTImage.Properties.Resources.TW_OneTouchButtonScan,
								Mode = settings.AppKey2Mode,
								PresetName = settings.AppKey2PresetName
							},
							SecondKey = new OneTouchAppKeyMappings
							{
								Icon = NEXTImage.Properties.Resources.TW_OneTouchButtonCopy,
								Mode = settings.AppKey1Mode,
								PresetName = settings.AppKey1PresetName
							},
							ThirdKey = new OneTouchAppKeyMappings
							{
								Icon = NEXTImage.Properties.Resources.TW_OneTouchButtonEmail,
								Mode = settings.AppKey3Mode,
								PresetName = settings.AppKey3PresetName
							}
						};
						break;
					}
				default:
					break;
			}
		}

		/// <summary>
		/// Appends Scan and then Copy, and selects whichever matches value. If neither matches,
		/// nothing is selected and SaveMode later leaves that setting unchanged. The list is not
		/// cleared first.
		/// </summary>
		private void SetupScanCopy(ComboBox comboBox, OneTouchModeType value)
		{
			comboBox.SuspendLayout();
			AddScanCopyItem(
				comboBox,
				new ModeItem(
					OneTouchModeType.Scan,
					NEXTImage.Properties.Resources.OneTouchConfigurationDialog_Scan),
				value);
			AddScanCopyItem(
				comboBox,
				new ModeItem(
					OneTouchModeType.Copy,
					NEXTImage.Properties.Resources.OneTouchConfigurationDialog_Copy),
				value);
			comboBox.ResumeLayout();
		}

		/// <summary>
		/// Combo box entry that pairs a mode with its localized text; ToString supplies the text
		/// the combo box displays.
		/// </summary>
		private class ModeItem
		{
			public OneTouchModeType Mode { get; private set; }
			public string DisplayString { get; private set; }

			public ModeItem(OneTouchModeType mode, string displayString)
			{
				Mode = mode;
				DisplayString = displayString;
			}

			public override string ToString()
			{
				return DisplayString;
			}
		}

		private void AddScanCopyItem(ComboBox comboBox, ModeItem item, OneTouchModeType selected)
		{
			// Add returns the new item's index, which is then used to select it. For example, Copy
			// is added second and gets index 1.
			var comboBoxIndex = comboBox.Items.Add(item);
			if (item.Mode == selected)
			{
				comboBox.SelectedIndex = comboBoxIndex;
			}
		}

		/// <summary>
		/// Index 0 is always the none entry, followed by all presets. Assigning SelectedItem
		/// selects the first item equal to presetName. If no item equals it, SelectedIndex stays -1
		/// and the none entry is chosen, so a name missing from the list shows as none.
		/// </summary>
		private void SetupPreset(ComboBox comboBox, string presetName)
		{
			comboBox.SuspendLayout();
			comboBox.Items.Add(NEXTImage.Properties.Resources.OneTouchConfigurationDialog_Preset_None);
			comboBox.Items.AddRange(BusinessEngine.Instance.ScanOperations.Presets.PresetsAll.ToArray());
			comboBox.SelectedItem = presetName;
			if (comboBox.SelectedIndex == -1)
			{
				comboBox.SelectedIndex = 0;
			}
			comboBox.ResumeLayout();
		}

		/// <summary>
		/// OK button
		/// </summary> 
		private void OKButton_Click(object sender, EventArgs e)
		{
			// The handler sets OK itself, and OptionsDialog_FormClosed saves only on that result.
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Cancel button
		/// </summary>
		private void CancelBtn_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
	    ///  Reacts to closing the window
	    /// </summary> 
		private void OptionsDialog_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Any result other than OK, or a missing mapping, skips saving and leaves the settings
			// as they were loaded.
			if (DialogResult == DialogResult.OK && m_setup != null)
			{
				SavePreset(presetForButton1, m_setup.FirstKey.PresetName);
				SavePreset(presetForButton2, m_setup.SecondKey.PresetName);
				SavePreset(presetForButton3, m_setup.ThirdKey.PresetName);
				SaveMode(comboBoxScanCopyButton1, m_setup.FirstKey.Mode);
				SaveMode(comboBoxScanCopyButton2, m_setup.SecondKey.Mode);
				SaveMode(comboBoxScanCopyButton3, m_setup.ThirdKey.Mode);
				// Persists the application settings after all six values have been written.
				NEXTImage.Properties.Settings.Default.Save();
			}
		}

		/// <summary>
		/// Writes only when a ModeItem is selected; otherwise the setting keeps its value.
		/// </summary>
		private void SaveMode(ComboBox comboBox, SettingEnum<OneTouchModeType> mode)
		{
			if (comboBox.SelectedItem is ModeItem selectedItem)
			{
				mode.Value = selectedItem.Mode;
			}
		}

		private void SavePreset(ComboBox comboBox, SettingSimple<string> param)
		{
			// Both the none entry and an empty selection store an empty string. Any other choice
			// stores the item's text, which SetupPreset matches against on the next load.
			if (comboBox.SelectedIndex == 0 || comboBox.SelectedItem == null)
			{
				param.Value = string.Empty;
			}
			else
			{
				param.Value = comboBox.SelectedItem.ToString();
			}
		}

		#region Help requested events
		private void OneTouchConfigurationDialog_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
		{
			CtxHelpProvider.ShowHelp(this, @"One-Touch.htm", "");
		}

		/// <summary>
		/// Handles help requests such as F1 with the same topic as the title-bar help button.
		/// Setting Handled stops further processing of the request.
		/// </summary>
		private void OneTouchConfigurationDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			if (!hlpevent.Handled)
			{
				CtxHelpProvider.ShowHelp(this, @"One-Touch.htm", "");
				hlpevent.Handled = true;
			}
		}

        #endregion
    }
}
