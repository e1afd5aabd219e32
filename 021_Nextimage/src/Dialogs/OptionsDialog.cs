/*
 * Loads the stored preferences into the dialog's controls, lets the user edit them, and writes
 * them back only when the dialog closes with OK. The constructor hides controls the current
 * edition, OS, licence or scanner cannot use, then fills the keyboard layout list and picks the
 * font scaling entry. Load copies the preference values into the remaining controls. FormClosing
 * blocks an OK close while the cache folder does not exist. FormClosed then pushes every control
 * value into the preferences, the keyboard singleton, AppMode and the saved user settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using IxroRo;
using IxroRo.MessageBox;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.ScanHistoryManagement;
using Nextimage.Properties;

namespace Nextimage.Dialogs
{
	public partial class OptionsDialog : Form
	{
		/// <summary>
		/// Owning form; its RunResident flag is read on Load and written back on OK.
		/// </summary>
		private readonly NextimageForm parent;

		/// <summary>
		/// Item type held by the keyboard layout combo. IsoName is the culture name used to build a
		/// CultureInfo and to persist the choice, and DisplayName is the text the combo shows.
		/// </summary>
		private struct LanguageInfo
		{
			public LanguageInfo(string isoName, string displayName)
			{
				this.IsoName = isoName;
				this.DisplayName = displayName;
			}

			public string IsoName { get; private set; }
			public string DisplayName { get; private set; }
		}

		/// <summary>
		/// InitializeComponent must run first so the controls exist before they are hidden. The
		/// history controls can be hidden by two separate conditions, and when history is not
		/// allowed the whole touch screen group is hidden too.
		/// </summary>
		public OptionsDialog(NextimageForm parent)
		{
			this.InitializeComponent();
			this.parent = parent;

			if (TELSALIA.Logic.OS.SystemOptions.IsEmbeddedEdition)
			{
				SuspendLayout();
				this.checkBoxResident.Hide();
				this.labelSimple2.Hide();
				this.comboBoxFontScaling.Hide();
				this.ResumeLayout(true);
				PerformLayout();
			}

			if (TELSALIA.Logic.OS.SystemOptions.IsEmbeddedOS)
			{
				this.cacheFileLocationLabel.Hide();
				this.CacheFileLocationTextBox.Hide();
				CacheFileLocationBrowseButton.Hide();
				this.historyImageSizeLabel.Hide();
				this.historyImageSize.Hide();
				this.historyImageSizeUnitLabel.Hide();
			}

			if (!ProductInformation.AllowHistory())
			{
				this.historyImageSizeLabel.Hide();
				this.historyImageSize.Hide();
				this.historyImageSizeUnitLabel.Hide();
				this.groupBoxTouchScreen.Visible = false;
			}

			if (!BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.SupportsWakeUp)
			{
				this.checkBoxMakeScannerSleep.Hide();
			}

			InitializeComboBoxKeyboardLayout(Settings.Default.KeyboardCulture);
			// The preview button is always hidden here, even though
			// InitializeComboBoxKeyboardLayout set its Enabled state. The font scale maps 1.5 to
			// index 0 and 2.5 to index 2, and any other value (for example 2.0) maps to index 1.
			// This is the inverse of the switch in FormClosed.
			buttonShowKeyboard.Visible = false;

			// Font scaling combobox.
			if (Math.Abs(AppMode.TouchFontScaleFactor - 1.5f) < Double.Epsilon)
				comboBoxFontScaling.SelectedIndex = 0;
			else if (Math.Abs(AppMode.TouchFontScaleFactor - 2.5f) < Double.Epsilon)
				comboBoxFontScaling.SelectedIndex = 2;
			else
				comboBoxFontScaling.SelectedIndex = 1;

			OKButton.BackColor = Color.DimGray;
			CancelBtn.BackColor = Color.DimGray;
		}



		/// <summary>
		/// Adds the installed layouts first and the not-installed ones after, with a suffix, so the
		/// installed layouts sit at the top. A case-insensitive match on selectCulture wins and
		/// returns at once. Otherwise en-US is selected if it is listed, else the first item.
		/// Example: with selectCulture "de-DE" and items [fr-FR, en-US], no item matches, so en-US
		/// is selected.
		/// </summary>
		private void InitializeComboBoxKeyboardLayout(string selectCulture)
		{
			var installedLayouts = new List<LanguageInfo>();
			var availableLayouts = new List<LanguageInfo>();

			// Make a list of all installed keyboard layouts
			foreach (string layout in AlphaBuilder.KeyboardLayouts)
			{
				CultureInfo language = new CultureInfo(layout);
				string layoutName = language.NativeName;

				if (AlphaBuilder.IsKeyboardLayoutInstalled(layout))
				{
					installedLayouts.Add(new LanguageInfo(layout, layoutName));
				}
				else
				{
					availableLayouts.Add(new LanguageInfo(layout, layoutName + " - " + Resources.TouchOptionsDialog_KeyboardNotInstalled));
				}
			}

			foreach (LanguageInfo li in installedLayouts)
			{
				this.comboBoxKeyboardLayout.Items.Add(li);
			}

			foreach (LanguageInfo li in availableLayouts)
			{
				this.comboBoxKeyboardLayout.Items.Add(li);
			}

			// Set after the items are added; the combo then shows DisplayName and reports IsoName
			// as its value.
			comboBoxKeyboardLayout.ValueMember = "IsoName";
			comboBoxKeyboardLayout.DisplayMember = "DisplayName";

			// Enable/disable keyboard layout preview button
			buttonShowKeyboard.Enabled = (comboBoxKeyboardLayout.Items.Count > 0);

			// Nothing to select in an empty list
			if (comboBoxKeyboardLayout.Items.Count <= 0)
				return;

			// Default fall back to en-US or first item in list
			var selectedItem = (LanguageInfo)this.comboBoxKeyboardLayout.Items[0];

			// Select the requested keyboard culture
			foreach (LanguageInfo li in this.comboBoxKeyboardLayout.Items)
			{
				if (li.IsoName.Equals(selectCulture, StringComparison.OrdinalIgnoreCase))
				{
					this.comboBoxKeyboardLayout.SelectedItem = li;
					return;
				}

				if (li.IsoName.Equals("en-US", StringComparison.OrdinalIgnoreCase))
					selectedItem = li;
			}

			// select fall back item
			this.comboBoxKeyboardLayout.SelectedItem = selectedItem;
		}

		/// <summary>
		/// Runs after the constructor, so the keyboard items already exist when the drop-down width
		/// is measured.
		/// </summary>
		private void OptionsDialog_Load(object sender, EventArgs e)
		{
			var preferences = BusinessEngine.Instance.GeneralOperations.PreferenceSettings;
			this.unitsComboBox.Items.AddRange(preferences.Units.ValidEnumStrings.ToArray());
			// If the localized unit string is not in the list, IndexOf gives -1, which leaves no
			// unit selected. FormClosed then skips the units write.
			this.unitsComboBox.SelectedIndex = preferences.Units.ValidEnumStrings.IndexOf(preferences.Units.ValueLocalized);
			this.CacheFileLocationTextBox.Text = preferences.DataCacheLocation;
			this.paperSeriesIsoACheckBox.Checked = preferences.ShowPaperSeriesIsoA.Value;
			this.paperSeriesIsoBCheckBox.Checked = preferences.ShowPaperSeriesIsoB.Value;
			this.paperSeriesAnsiCheckBox.Checked = preferences.ShowPaperSeriesAnsi.Value;
			this.paperSeriesArchCheckBox.Checked = preferences.ShowPaperSeriesArch.Value;
			this.checkBoxPredefinedPresets.Checked = preferences.ShowPredefinedPresets.Value;
			this.checkBoxResident.Checked = this.parent.RunResident;
			this.checkBoxAutoUpdate.Checked = preferences.AutoSoftwareUpdate.Value;
			this.checkBoxMakeScannerSleep.Checked = preferences.PowerDownScannerWhenClosing.Value;
			// Width of keyboard layout dropdown.
			int maxWidth = this.comboBoxKeyboardLayout.Width;
			// The drop-down is widened to the widest rendered DisplayName but is never narrower
			// than the combo itself.
			foreach (LanguageInfo item in this.comboBoxKeyboardLayout.Items)
			{
				maxWidth = Math.Max(maxWidth, TextRenderer.MeasureText(item.DisplayName, this.comboBoxKeyboardLayout.Font).Width);
			}
			this.comboBoxKeyboardLayout.DropDownWidth = maxWidth;
			//History stuff
			this.historyImageSize.Value = preferences.ScanHistoryMaxEntries.Value;

			InitClearImageOptions(preferences);
			// When admin settings are in force, the clear-time and history-size controls are shown
			// but cannot be edited.
			this.clearImageComboBox.Enabled = !preferences.AdminSettings.UseAdminSettings;
			this.historyImageSize.Enabled = !preferences.AdminSettings.UseAdminSettings;
		}

		/// <summary>
		/// Item i is the localized string of ValidEnums[i], and FormClosed relies on that shared
		/// index to map the selection back. If no string equals the current value, nothing is
		/// selected.
		/// </summary>
		private void InitClearImageOptions(IxnoRel.Settings.Group.PreferencesSettings preferences)
		{
			clearImageComboBox.Items.Clear();
			for (int i = 0; i < preferences.ImageClearTimeOptions.ValidEnums.Count; i++)
			{
				string name = preferences.ImageClearTimeOptions.ValidEnumStrings[i];
				clearImageComboBox.Items.Add(name);
				if (name == preferences.ImageClearTimeOptions.ValueLocalized)
				{
					clearImageComboBox.SelectedIndex = i;
				}
			}
		}

		/// <summary>
		/// DialogResult is set before Close because FormClosing and FormClosed both branch on it.
		/// </summary>
		private void OKButton_Click(object sender, EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		private void CancelBtn_Click(object sender, EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// The browser opens at the path in the text box. A chosen folder reaches the text box only
		/// through TestCachePath, so only a folder that exists is copied in.
		/// </summary>
		private void buttonBrowseCacheFileLocation_Click(object sender, EventArgs e)
		{
			folderBrowserDialog1.SelectedPath = this.CacheFileLocationTextBox.Text;
			DialogResult result = folderBrowserDialog1.ShowDialog();
			if (result == DialogResult.OK)
			{
				TestCachePath(folderBrowserDialog1.SelectedPath);
			}
		}

		/// <summary>
		/// On success it writes dir into the text box and returns true. If the folder is missing it
		/// shows an error and returns false, and the text box keeps its old text.
		/// </summary>
		private bool TestCachePath(string dir)
		{
			if (Directory.Exists(dir))
			{
				this.CacheFileLocationTextBox.Text = dir;
				return true;
			}

			IxroRo.MessageBox.MessageBox.ShowDialog(
				this,
				Resources.NextimageForm_DataManageCacheDoesNotExist_Message,
				Resources.NextimageForm_DataManageCacheDoesNotExist_Caption,
				MessageBoxButtons.OK,
				MessageBoxIcon.Error);
			return false;
		}

		/// <summary>
		/// Closing with OK is cancelled whenever the checked folder does not exist; other closes
		/// only report it. On Cancel the stored cache location is checked instead of the typed text,
		/// so an edited but invalid path never blocks leaving without saving.
		/// </summary>
		private void OptionsDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				e.Cancel = !TestCachePath(this.CacheFileLocationTextBox.Text);
			}
			else
			{
				//Reset to system default
				TestCachePath(BusinessEngine.Instance.GeneralOperations.PreferenceSettings.DataCacheLocation);
			}
		}

		/// <summary>
		/// Runs only after an OK close, which FormClosing has already limited to an existing cache
		/// folder.
		/// </summary>
		private void OptionsDialog_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (DialogResult != DialogResult.OK) return;

			var preferences = BusinessEngine.Instance.GeneralOperations.PreferenceSettings;
			if (this.unitsComboBox.SelectedItem != null)
			{
				// Maps the localized string back to its enum through the shared index of
				// ValidEnumStrings and ValidEnums.
				int index = preferences.Units.ValidEnumStrings.IndexOf(this.unitsComboBox.SelectedItem.ToString());
				preferences.Units.Value = preferences.Units.ValidEnums[index];
			}
			preferences.DataCacheLocation = this.CacheFileLocationTextBox.Text;
			// The history folder follows the cache location. For example, a cache at "D:\cache"
			// gives "D:\cache\history", and only while history is enabled.
			if (ScanHistoryManager.Enabled)
				ScanHistoryManager.SetNewWorkFolder(System.IO.Path.Combine(preferences.DataCacheLocation, "history"));
			preferences.ShowPaperSeriesIsoA.Value = this.paperSeriesIsoACheckBox.Checked;
			preferences.ShowPaperSeriesIsoB.Value = this.paperSeriesIsoBCheckBox.Checked;
			preferences.ShowPaperSeriesAnsi.Value = this.paperSeriesAnsiCheckBox.Checked;
			preferences.ShowPaperSeriesArch.Value = this.paperSeriesArchCheckBox.Checked;
			preferences.ShowPredefinedPresets.Value = this.checkBoxPredefinedPresets.Checked;
			this.parent.RunResident = checkBoxResident.Checked;
			preferences.AutoSoftwareUpdate.Value = checkBoxAutoUpdate.Checked;
			preferences.PowerDownScannerWhenClosing.Value = checkBoxMakeScannerSleep.Checked;

			if (comboBoxKeyboardLayout.SelectedItem != null)
			{
				var li = (LanguageInfo)comboBoxKeyboardLayout.SelectedItem;
				// Applies the culture immediately and stores its name for the next start.
				KeyboardSingleton.KeyboardCulture = new CultureInfo(li.IsoName);
				Settings.Default.KeyboardCulture = li.IsoName;
			}

			// Font scaling.
			switch (comboBoxFontScaling.SelectedIndex)
			{
				// An index of -1 falls to the default and saves 2.0.
				case 0:
					AppMode.TouchFontScaleFactor = 1.5f;
					break;
				case 2:
					AppMode.TouchFontScaleFactor = 2.5f;
					break;
				default:
					AppMode.TouchFontScaleFactor = 2f;
					break;
			}
			Settings.Default.TouchFontScaleFactor = AppMode.TouchFontScaleFactor;
			// Persists both KeyboardCulture and TouchFontScaleFactor set above.
			Settings.Default.Save();
			// The input language is switched to the new keyboard culture only in touch mode.
			if (AppMode.TouchMode)
				IxroRo.Helper.SetCurrentInputLanguage(KeyboardSingleton.KeyboardCulture);

			//History.
			var itemCount = (int)this.historyImageSize.Value;
			// The value is bounded by the control's Maximum of 1000. The same count goes to the
			// stored preference and to the live ScanHistoryManager.
			preferences.ScanHistoryMaxEntries.Value = itemCount;
			ScanHistoryManager.MaximumEntries = itemCount;
			// A -1 selection (no matching option) leaves the stored clear-time option unchanged.
			if (clearImageComboBox.SelectedIndex >= 0)
				preferences.ImageClearTimeOptions.Value = preferences.ImageClearTimeOptions.ValidEnums[clearImageComboBox.SelectedIndex];
		}

		/// <summary>
		/// Shows the keyboard for the selected layout without saving it.
		/// </summary>
		private void buttonShowKeyboard_Click(object sender, EventArgs e)
		{
			if (comboBoxKeyboardLayout.SelectedItem != null)
			{
				var li = (LanguageInfo)comboBoxKeyboardLayout.SelectedItem;
				var culture = new CultureInfo(li.IsoName);
				KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.AlphaNormalTop, buttonShowKeyboard, NumericButtons.STANDARD, culture);
			}
		}

		private async void OptionsDialog_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
		{
			await WebsiteHelper.OpenHelp(this);
		}

		private async void OptionsDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// Only do own HelpRequest if not already handled from help button
			if (!hlpevent.Handled)
			{
				await WebsiteHelper.OpenHelp(this);
				// Marked handled only after the help has been opened.
				hlpevent.Handled = true;
			}
		}
	}
}
