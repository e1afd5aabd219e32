/*
 * Binds the scan and output settings controls to a FreePanelViewModel in both directions. Control
 * events write the user's choices into view model properties, and the view model's PropertyChanged
 * events are routed by property name back into the controls, but only while MonitorSettingChanges
 * is true. Initialize should be called after construction so the view model loads before the scan
 * mode text, slider ranges and destination controls are read from it. Which folder, destination,
 * file name and file type controls are visible depends on IsTwain and FileDestination. The two
 * text boxes check path syntax and keep focus when the syntax is invalid.
 */
using IxroRo;
using IxnoRel.Primitives;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;
using Galretia.SetupPanel.Properties;
using TELSALIA.Logic.IO.FileSystem;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using CancelEventArgs = System.ComponentModel.CancelEventArgs;
using ComboBox = IxroRo.ComboBox;
using MessageBox = IxroRo.MessageBox.MessageBox;

namespace Galretia.SetupPanel
{
	public partial class FreePanel : UserControl
	{
		#region Properties

		/// <summary>
		/// Created together with the panel and disposed in Dispose, so the panel owns the view
		/// model's lifetime.
		/// </summary>
		private readonly FreePanelViewModel viewModel = new FreePanelViewModel();

		public bool MonitorSettingChanges
		{
			get { return viewModel.MonitorSettingChanges; }
			set
			{
				if (viewModel == null)
				{
					return;
				}

				viewModel.MonitorSettingChanges = value;
			}
		}

		public FreePanelViewModel ViewModel { get { return viewModel; } }

		#endregion Properties

		#region Implicit Constructor

		public FreePanel()
		{
			InitializeComponent();
			viewModel.PropertyChanged += viewModel_PropertyChanged;
		}

		/// <summary>
		/// InitializeComponent always assigns components, so once disposing is true the view model
		/// is disposed together with the designer components.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
				viewModel.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion Implicit Constructor

		#region Public Methods

		/// <summary>
		/// The view model is initialized first because the scan mode, brightness values and
		/// destination read below come from it.
		/// </summary>
		public void Initialize()
		{
			viewModel.Initialize();
			imageTypeDropDownMenu.Text = viewModel.ScanMode.Value;
			UpdateBrightnessRanges();
			UpdateDestinationControls();
		}

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Runs on the "MenuItems" notification. Each menu is cleared, refilled from the view
		/// model's lists, and then given the current setting as its text. The image type menu gets
		/// no text here; its text follows ScanMode.
		/// </summary>
		private void UpdateMenuItems()
		{
			resolutionDropDownMenu.MenuItemsClear();
			resolutionDropDownMenu.MenuItemsAddRange(viewModel.Resolutions);
			resolutionDropDownMenu.SetTextWithoutSelection(viewModel.Resolution.Value.ToString());

			imageTypeDropDownMenu.MenuItemsClear();
			imageTypeDropDownMenu.MenuItemsAddRange(viewModel.ScanModes);

			rotateDropDownMenu.MenuItemsClear();
			rotateDropDownMenu.MenuItemsAddRange(viewModel.Rotates);
			rotateDropDownMenu.SetTextWithoutSelection(viewModel.Rotate.Value);

			destinationDropDownMenu.MenuItemsClear();
			destinationDropDownMenu.MenuItemsAddRange(viewModel.Destinations);
			// FileDestinationPairs maps each destination value (Item1) to its display text
			// (Item2); this finds the text for the current destination.
			var destinationString = viewModel.FileDestinationPairs.Find(x => x.Item1 == viewModel.FileDestination.Value).Item2;
			destinationDropDownMenu.SetTextWithoutSelection(destinationString);

			fileTypeDropDownMenu.MenuItemsClear();
			fileTypeDropDownMenu.MenuItemsAddRange(viewModel.SaveAsFileTypes);
			fileTypeDropDownMenu.Text = viewModel.FileType.Value;
		}

		/// <summary>
		/// A "---" entry becomes a separator and every other entry a button item, so
		/// {"A","---","B"} gives A, a separator, then B. The comparison is culture-sensitive and
		/// case-sensitive.
		/// </summary>
		private void UpdateComboBoxMenu(ComboBox box, string[] entries)
		{
			box.MenuItemsClear();
			foreach (string entry in entries)
			{
				if (String.Compare("---", entry, StringComparison.CurrentCulture) == 0)
				{
					box.MenuItemsAddSeparator();
				}
				else
				{
					box.MenuItemsAdd(entry, true, MenuItemStyle.Button);
				}
			}
		}

		/// <summary>
		/// Helpers.UpdateRanges applies each view model value's range to its slider.
		/// </summary>
		private void UpdateBrightnessRanges()
		{
			Helpers.UpdateRanges(brightnessSlider, viewModel.BrightnessValue);
			Helpers.UpdateRanges(bwaBrightnessSlider, viewModel.BwaBrightnessValue);
		}

		/// <summary>
		/// Exactly one brightness pair is visible: when ShowBrightness is true the bwa slider and
		/// label are shown, otherwise the standard ones are.
		/// </summary>
		private void UpdateBrightnessShown()
		{
			var show = viewModel.ShowBrightness.Value;

			brightnessLabel.Visible = !show;
			brightnessSlider.Visible = !show;

			bwaBrightnessLabel.Visible = show;
			bwaBrightnessSlider.Visible = show;
		}

		/// <summary>
		/// Sets the destination text first, then recomputes which controls depend on it.
		/// </summary>
		private void UpdateDestinationControls()
		{
			destinationDropDownMenu.Text = viewModel.FileDestinationPairs.Find(x => x.Item1 == viewModel.FileDestination.Value).Item2;

			UpdateDestinationControlsVisibility();
		}

		/// <summary>
		/// Nothing is copied into the controls while MonitorSettingChanges is false, so the
		/// controls can drift from the view model until the next notification.
		/// </summary>
		private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!MonitorSettingChanges)
			{
				return;
			}

			switch (e.PropertyName)
			{
				case "Enabled":
					// The panel follows the view model, both enabling and disabling.
					if (Enabled != ViewModel.Enabled.Value)
					{
						Enabled = ViewModel.Enabled.Value;
					}
					break;

				case "MenuItems":
					UpdateMenuItems();
					break;

				case "Paper":
					paperInputSizeDropDown.Text = viewModel.Paper.Value;
					break;

				case "PaperSizes":
					Helpers.FillMenuEntries(paperInputSizeDropDown, viewModel.PaperSizes);
					break;

				case "Resolution":
					// Formatted with the invariant culture, so 300 shows as "300". The text is
					// later parsed back with Int32.Parse in ResolutionDropDownMenuItemSelected.
					resolutionDropDownMenu.Text = viewModel.Resolution.Value.ToString(CultureInfo.InvariantCulture);
					break;

				case "ScanMode":
					imageTypeDropDownMenu.SelectedString = viewModel.ScanMode.Value;
					break;

				case "Brightness":
					UpdateBrightnessShown();
					break;

				case "BrightnessValue":
					brightnessSlider.Value = viewModel.BrightnessValue.Value;
					break;

				case "BrightnessValues":
					UpdateBrightnessRanges();
					break;

				case "BwaBrightnessValue":
					bwaBrightnessSlider.Value = viewModel.BwaBrightnessValue.Value;
					break;

				case "NegativeOriginal":
					negativeOriginalCheckBox.Checked = viewModel.NegativeOriginal.Value;
					break;

				case "Rotate":
					rotateDropDownMenu.SelectedString = viewModel.Rotate.Value;
					break;

				case "AlignAuto":
					autoAlignCheckBox.Checked = viewModel.AutoAlign.Value;
					break;

				case "Mirror":
					mirrorCheckBox.Checked = viewModel.Mirror.Value;
					break;

				case "FileDestination":
					UpdateDestinationControls();
					break;

				case "FolderName":
					folderNameTextBox.Text = viewModel.FolderName.Value;
					break;

				case "FileName":
					fileNameTextBox.Text = viewModel.FileName.Value;
					break;

				case "FileType":
					UpdateFileTypeText();
					break;

				case "IsTwain":
					UpdateDestinationControlsVisibility();
					break;

				case "IsPdfArchive":
					UpdateFileTypeText();
					break;
			}
		}

		/// <summary>
		/// The raw FileType is selected first. If it belongs to the PDF family, IsPdfArchive
		/// decides the shown entry, so FileType "PDF" with IsPdfArchive true shows "PDF/A". Refresh
		/// repaints the box after the change.
		/// </summary>
		private void UpdateFileTypeText()
		{
			fileTypeDropDownMenu.SelectedString = viewModel.FileType.Value;

			// Workaround because PDF is replaced with PDF/A in FilesControl.
			if (viewModel.FileType.Value == "PDF" || viewModel.FileType.Value == "PDF/A")
			{
				fileTypeDropDownMenu.SelectedString = viewModel.IsPdfArchive.Value ? "PDF/A" : "PDF";
			}

			fileTypeDropDownMenu.Refresh();
		}

		/// <summary>
		/// The visibility change reaches the controls through the "IsTwain" notification, so it
		/// shows only while MonitorSettingChanges is true.
		/// </summary>
		public void SetTwain(bool isTwain)
		{
			viewModel.IsTwain.Value = isTwain;
		}

		#endregion Private Methods

		#region Control events

		/// <summary>
		/// Entry 0 selects automatic sizing. Any other entry stores the chosen paper name before
		/// switching to manual mode, so manual mode starts with the new paper.
		/// </summary>
		private void OnPaperSizeDropDownMenuItemSelected(object sender, Int32 index)
		{
			if (paperInputSizeDropDown.SelectedIndex == 0)
			{
				viewModel.PaperSizeMode(SizeMethodType.AUTOSIZE);
			}
			else
			{
				viewModel.Paper.Value = paperInputSizeDropDown.SelectedString;
				viewModel.PaperSizeMode(SizeMethodType.MANUAL);
			}
		}

		/// <summary>
		/// The paper list is rebuilt each time the menu opens, so it reflects the view model's
		/// current PaperSizes.
		/// </summary>
		private void OnPaperInputSizeDropDown(object sender, EventArgs e)
		{
			Helpers.FillMenuEntries(paperInputSizeDropDown, viewModel.PaperSizes);
		}

		private void ResolutionDropDownMenuItemSelected(object sender, Int32 index)
		{
			// Int32.Parse throws FormatException if the selected text is not an integer; the
			// entries come from viewModel.Resolutions.
			viewModel.Resolution.Value = Int32.Parse(resolutionDropDownMenu.SelectedString);
		}

		private void ImageTypeDropDownMenuItemSelected(object sender, Int32 index)
		{
			viewModel.SetScanMode(imageTypeDropDownMenu.SelectedString);
			// The file type box is read again from the view model right after the scan mode is
			// applied.
			fileTypeDropDownMenu.Text = viewModel.FileType.Value;
		}

		private void BrightnessSliderValueChangedEvent(object sender, EventArgs e)
		{
			// The designer delays this slider's ValueChanged event by 800 ms, so dragging sends
			// fewer updates; the bwa slider has no delay.
			viewModel.BrightnessValue.Value = brightnessSlider.ValueInt;
		}

		private void BwaBrightnessSliderValueChangedEvent(object sender, EventArgs e)
		{
			viewModel.BwaBrightnessValue.Value = bwaBrightnessSlider.ValueInt;
		}

		private void NegativeOriginalCheckBoxCheckedChangedEvent(object sender, EventArgs e)
		{
			viewModel.NegativeOriginal.Value = negativeOriginalCheckBox.Checked;
		}

		private void RotateDropDownMenuItemSelected(object sender, Int32 index)
		{
			viewModel.Rotate.Value = rotateDropDownMenu.SelectedString;
		}

		private void AutoAlignCheckBoxCheckedChangedEvent(object sender, EventArgs e)
		{
			viewModel.AutoAlign.Value = autoAlignCheckBox.Checked;
		}

		private void MirrorCheckBoxCheckedChangedEvent(object sender, EventArgs e)
		{
			viewModel.Mirror.Value = mirrorCheckBox.Checked;
		}

		private void FileBrowseButtonClickEvent(object sender, EventArgs e)
		{
			viewModel.LaunchFileBrowser();
		}

		/// <summary>
		/// IsPdfArchive is set before FileType, so the archive flag is already in place when the
		/// FileType change reaches UpdateFileTypeText.
		/// </summary>
		internal void OnSaveAsTypeDropDownMenuItemSelected(object sender, Int32 index)
		{
			ViewModel.IsPdfArchive.Value = fileTypeDropDownMenu.SelectedString == "PDF/A";
			viewModel.FileType.Value = fileTypeDropDownMenu.SelectedString;
		}

		private void OnSaveAsTypeDropDownMenuDropDown(object sender, EventArgs e)
		{
			// JPG cannot hold a black-and-white image, so the JPG entry
			// is disabled while a black-and-white scan mode is selected.

			var jpgText = viewModel.FileFormatPairs.Find(x => x.Item1 == FreePanelViewModel.FileFormatsEnum.Jpg).Item2;
			foreach (var item in fileTypeDropDownMenu.DropDownMenuItems)
			{
				if (item.Text == jpgText)
				{
					// If the current scan mode text has no matching pair, jpgEnabled stays false
					// and the JPG entry is disabled.
					var scanModePair = viewModel.ScanModePairs.Find(x => x.Item2 == viewModel.ScanMode.Value);
					var jpgEnabled = false;
					if (scanModePair != null)
					{
						var selectedMode = scanModePair.Item1;
						jpgEnabled = selectedMode != ScanModeType.BWTHRESHOLD && selectedMode != ScanModeType.BWADAPTIVE;
					}
					item.Enabled = jpgEnabled; // Set to false when the selected mode is black and white.
				}
			}
		}

		/// <summary>
		/// Event raised when validation of <see cref="folderNameTextBox"/> starts.
		/// </summary>
		private void FolderTextBox_Validating(Object sender, CancelEventArgs e)
		{
			// Ignore services events consequences
			if (!Visible)
			{
				return;
			}

			// Skip validation if object is silent.
			if (!viewModel.MonitorSettingChanges)
			{
				return;
			}

			// Only validate if destination is Folder
			if (!viewModel.IsDestination(FileDestinationType.FOLDER))
			{
				return;
			}

			if (PathTags.IsFormatValid(folderNameTextBox.Text))
			{
				return;
			}

			// Invalid syntax shows a modal message, and setting e.Cancel keeps the focus in the
			// folder box.
			MessageBox.ShowDialog
			(
				this,
				Resources.InvalidSyntaxInFolder,
				Resources.InvalidSyntaxInFolderTitle,
				MessageBoxButtons.OK,
				MessageBoxIcon.Hand
			);

			e.Cancel = true;
		}

		/// <summary>
		/// Event raised when validation of <see cref="folderNameTextBox"/> finishes.
		/// </summary>
		private void FolderTextBox_Validated(Object sender, EventArgs e)
		{
			// Skip validation if object is silent.
			if (!viewModel.MonitorSettingChanges)
			{
				return;
			}

			// Skip if destination is e-mail
			if (ViewModel.FileDestination.Value == FileDestinationType.EMAIL)
			{
				return;
			}

			// Validating checks syntax only for the folder destination, but this step stores the
			// text for every destination except e-mail.
			viewModel.FolderName.Value = folderNameTextBox.Text = folderNameTextBox.Text;
		}

		/// <summary>
		/// Event raised when <see cref="folderNameTextBox"/> is entered; acts only if <see cref="AppMode.TouchMode"/> is <b>True</b>.
		/// Its purpose is to avoid to put cursor over not wanted position.
		/// </summary>
		private void FolderTextBox_GotFocus(Object sender, EventArgs e)
		{
			if (!AppMode.TouchMode)
			{
				return;
			}
			// Moves the caret to the end of the text when touch mode is on.
			folderNameTextBox.SelectionStart = folderNameTextBox.Text.Length;
		}

		private void FolderTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Both text boxes share the view model's key filter.
			viewModel.HandleValidKeys(e);
		}

		private void FileNameTextBox_Validating(Object sender, CancelEventArgs e)
		{
			// Ignore services events consequences
			if (!Visible)
			{
				return;
			}

			// Skip validation if object is silent.
			if (!viewModel.MonitorSettingChanges)
			{
				return;
			}

			// If input text is valid don't do nothing
			if (PathTags.IsFormatValid(fileNameTextBox.Text))
			{
				return;
			}

			// Else warn about error and cancel the focus lost
			MessageBox.ShowDialog
			(
				this,
				Resources.OutputFileControlFileNameSyntaxInvalidText,
				Resources.OutputFileControlFileNameSyntaxInvalidTitle,
				MessageBoxButtons.OK,
				MessageBoxIcon.Hand
			);

			e.Cancel = true;
		}

		private void FileNameTextBox_Validated(object sender, EventArgs e)
		{
			// Skip validation if object is silent.
			if (!viewModel.MonitorSettingChanges)
			{
				return;
			}

			// The file name is added to the view model's history instead of being written to
			// FileName here.
			ViewModel.AddToHistory(fileNameTextBox.Text);
		}

		private void FileNameTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			viewModel.HandleValidKeys(e);
		}

		private void DestinationDropDownMenuItemSelected(object sender, Int32 index)
		{
			// Maps the selected display text back to its destination value, the reverse of the
			// lookup in UpdateMenuItems. Visibility is updated directly, so it changes even while
			// notifications are not being monitored.
			viewModel.FileDestination.Value = viewModel.FileDestinationPairs.Find(x => x.Item2 == destinationDropDownMenu.Text).Item1;
			UpdateDestinationControlsVisibility();
		}

		/// <summary>
		/// Worked cases: with TWAIN every control below is hidden; with a folder destination and no
		/// TWAIN all are shown; with e-mail and no TWAIN only the folder label, box and browse
		/// button are hidden.
		/// </summary>
		private void UpdateDestinationControlsVisibility()
		{
			var isTwain = viewModel.IsTwain.Value;
			var isFolder = !isTwain && (viewModel.FileDestination.Value == FileDestinationType.FOLDER);

			folderLabel.Visible = isFolder;
			folderNameTextBox.Visible = isFolder;
			fileBrowseButton.Visible = isFolder;

			destinationLabel.Visible = !isTwain;
			destinationDropDownMenu.Visible = !isTwain;

			fileNameLabel.Visible = !isTwain;
			fileNameTextBox.Visible = !isTwain;
			saveAsTypeLabel.Visible = !isTwain;
			fileTypeDropDownMenu.Visible = !isTwain;
		}

		#endregion Control events
	}
}
