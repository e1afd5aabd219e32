/*
 * Edits where and how output is saved through a destination header, a folder and file name section
 * that switches to e-mail recipient fields, a file format panel, and an options panel for existing
 * files, color space, ICC profile and rendering intent. Edits flow into OutputFileViewModel,
 * either directly or as history entries on its DestinationSettings followed by
 * HistoryActionManager.SubmitHistoryActions. The view model's PropertyChanged events flow back to
 * refresh the controls. EngineInitialized has to run before those events are handled, and
 * InitializeControls then loads the current values. Validate is called before a save or open; it
 * runs the text box Validating handlers, then the path, multipage and e-mail checks, any of which
 * may show dialogs. Folder and file text may hold tags in angle brackets, which the tag insert
 * button, the key filters and the tag-stripping helpers all treat specially.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.Features;
using IxnoRel.Features.Mail;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.ExtensionMethods;
using Galretia.SetupPanel.Dialogs;
using Galretia.SetupPanel.DropDownLists;
using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.IO.FileSystem.Browse;
using TELSALIA.Logic.OS;
using MessageBox = IxroRo.MessageBox.MessageBox;

namespace Galretia.SetupPanel
{
  public class OutputFileControl : UserControl
  {
    /// <summary>
    /// Result of either browse dialog: the chosen path, which is empty when the dialog is
    /// cancelled, and whether that path names a file rather than only a folder.
    /// </summary>
    private struct BrowserResult
    {
      public string selectedPath;
      public bool isSelectedFile;
    }

    /// <summary>
    /// Which of the two tag-capable text boxes last got focus. It is set in their GotFocus handlers
    /// and is never reset to None here, so TagInsertButton_Click and SetTagInsertButtonEnabled keep
    /// acting on the last one.
    /// </summary>
    private enum TextBoxSelected
    {
      None,
      Folder,
      File
    }

    /// <summary>
    /// Kind of check Validate performs: Open skips every check and returns true, while Save runs
    /// them all.
    /// </summary>
    public enum ValidateOperation
    {
      Save,
      Open
    }

    /// <summary>
    /// Set in EngineInitialized. ValidateMultipageSaveSettings reads its file reader, so validating
    /// in file mode requires the engine to be initialized first.
    /// </summary>
    private GalretiaFileOperations fileOperations;

    /// <summary>
    /// Holds every output setting shown here. The control writes to it on edits and mirrors its
    /// changes back in viewModel_PropertyChanged.
    /// </summary>
    internal readonly OutputFileViewModel viewModel = new OutputFileViewModel();
    private TextBoxSelected textBoxSelected;

    /// <summary>
    /// True only while Validate runs ValidateChildren, so the Validating handlers can tell a full
    /// validation apart from an ordinary focus change.
    /// </summary>
    private bool validateChildren;
    /// <summary>
    /// Last operation passed to Validate. ValidateSavePath and the Validating handlers also read
    /// it.
    /// </summary>
    private ValidateOperation validateOperation;

    public bool FileChangedSinceLoaded { get; set; }

    /// <summary>
    /// Records a press on the tag insert button, so MouseLeave can tell a press dragged off the
    /// button from a plain hover.
    /// </summary>
    private bool tagInsertButtonMouseDown;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ToolTip ToolTip;
    private IxroRo.TextBoxSimple FolderTextBox;
    private System.Windows.Forms.Label IfFileExistLabel;
    private IxroRo.ComboBox IfFileExistComboBox;
    private IxroRo.ComboBox ICCProfileComboBox;
    private System.Windows.Forms.Label ICCProfileLabel;
    private IxroRo.TextBoxSimple FileNameHeaderTextBox;
    private IxroRo.TextBoxSimple FileNameTextBox;
    private IxroRo.ComboBox FileNameDropDownMenu;
    private IxroRo.TableLayoutPanelSimple SaveAsButtonPanel;
    private IxroRo.TableLayoutPanelSimple SaveAsTableLayoutPanel;
    private System.Windows.Forms.Label FileLabel;
    private System.Windows.Forms.Label FolderLabel;
    private IxroRo.TableLayoutPanelSimple OptionsPanel;
    private IxroRo.WrapPanel flowPanel1;
    private IxroRo.FlowPanelAppearance flowPanelAppearance1;
    private IxroRo.FlowPanelAppearance flowPanelAppearance2;
    internal IxroRo.FlowHeaderPanel FileAndFolderFlowPanel;
    private IxroRo.TableLayoutPanelSimple SaveAsHeaderLayoutPanel;
    private IxroRo.FlowHeaderPanel FileFormatFlowPanel;
    private IxroRo.FlowHeaderPanel OptionsFlowPanel;
    private IxroRo.FlowHeaderPanel DestinationHeaderPanel;
    private IxroRo.ComboBox FileDestinationDropDownMenu;
    private Galretia.SetupPanel.OutputFileFormatOptionsPanel outputFileFormatOptionsPanel;
    private IxroRo.ComboBox ColorSpaceComboBox;
    private System.Windows.Forms.Label ColorSpaceLabel;
    private IxroRo.HorizontalLine horizontalLineColorSpace;
    private IxroRo.TextBoxSimple AddressTextBox;
    private IxroRo.LabelSimple AddressLabel;
    private IxroRo.LabelSimple SubjectLabel;
    private IxroRo.TextBoxSimple SubjectTextBox;
    private IxroRo.LabelSimple MessageLabel;
    private IxroRo.TextBoxSimple MessageTextBox;
    private IxroRo.DropDownButton EmailToDropDownButton;
    private IxroRo.LabelSimple NameLabel;
    private IxroRo.TextBoxSimple RecipientNameTextBox;
    private Galretia.SetupPanel.DropDownLists.FolderDropDownButton FolderDropDownButton;
    private IxroRo.HorizontalLine horizontalLine1;
    private IxroRo.CheckBoxSimple SaveToOriginalCheckBox;
    private IxroRo.ButtonSimple BrowseButton;
    private IxroRo.ButtonSimple TagInsertButton;
    private IxroRo.ComboBox FileFormatMenu;
    private IxroRo.ComboBox comboBoxRenderingIntent;
    private System.Windows.Forms.Label labelRenderingIntent;

    /// <summary>
    /// The designer controls must exist before the styles, handlers and destination entries are
    /// applied. Double buffering and redraw on resize reduce flicker.
    /// </summary>
    public OutputFileControl()
    {
      InitializeComponent();

      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      SetStyle(ControlStyles.ResizeRedraw, true);

      Localize();

      AddEventHandlers();
      // The destination list is filled once here. The other menus are refilled by OnDropDown each
      // time they open.
      Helpers.FillMenuEntries(FileDestinationDropDownMenu, viewModel.FileDestination);
    }

    /// <summary>
    /// Detaches the handlers added by AddEventHandlers before the base class disposes the child
    /// controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        RemoveEventHandlers();
        components?.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Enables or disables the editing controls from the view model. While a multipage file is
    /// open, every field, the three section panels and the save-to-original box are disabled.
    /// Browse additionally needs the engine enabled and a folder destination. Does nothing until
    /// BusinessEngine.IsInstanceReady is true.
    /// </summary>
    public void UpdateEnabled()
    {
      if (!BusinessEngine.IsInstanceReady)
        return;

      // Layout is suspended so the many Enabled changes cause only one layout pass, at
      // ResumeLayout.
      SuspendLayout();

      bool multipage = viewModel.IsMultipageFileOpen;
      SaveToOriginalCheckBox.Enabled = !multipage;
      NameLabel.Enabled = !multipage;
      RecipientNameTextBox.Enabled = !multipage;
      AddressLabel.Enabled = !multipage;
      AddressTextBox.Enabled = !multipage;
      SubjectLabel.Enabled = !multipage;
      SubjectTextBox.Enabled = !multipage;
      MessageLabel.Enabled = !multipage;
      MessageTextBox.Enabled = !multipage;
      FolderLabel.Enabled = !multipage;
      FolderTextBox.Enabled = !multipage;
      FileLabel.Enabled = !multipage;
      FileNameTextBox.Enabled = !multipage;
      BrowseButton.Enabled = !multipage && viewModel.IsEngineEnabled && viewModel.DestinationSettings.FileDestination.Value == FileDestinationType.FOLDER;

      // Re-evaluated after the multipage state changes, because SetTagInsertButtonEnabled checks
      // that state first.
      SetTagInsertButtonEnabled();

      DestinationHeaderPanel.Enabled = !multipage;
      FileFormatFlowPanel.Enabled = !multipage;
      OptionsFlowPanel.Enabled = !multipage;

      ResumeLayout();

      // The two drop-down buttons become 26 pixel squares in touch mode and 24 otherwise. Each
      // call also moves them 5 pixels right and 4 down from wherever they currently are.
      int buttonSize = AppMode.TouchMode ? 26 : 24;
      FolderDropDownButton.Location = new Point(FolderDropDownButton.Location.X + 5, FolderDropDownButton.Location.Y + 4);
      FolderDropDownButton.Size = new Size(buttonSize, buttonSize);
      EmailToDropDownButton.Location = new Point(EmailToDropDownButton.Location.X + 5, EmailToDropDownButton.Location.Y + 4);
      EmailToDropDownButton.Size = new Size(buttonSize, buttonSize);
    }

    private void Localize()
    {}

    /// <summary>
    /// While the message box has focus it is multiline, with a vertical scroll bar and the caret at
    /// the end. Both focus handlers are detached during the change so any focus events raised by
    /// the property changes do not re-enter them, then they are reattached.
    /// </summary>
    private void MessageTextBox_GotFocus(object sender, EventArgs e)
    {
      MessageTextBox.GotFocus -= MessageTextBox_GotFocus;
      MessageTextBox.LostFocus -= MessageTextBox_LostFocus;
      this.MessageTextBox.Multiline = true;
      this.MessageTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.MessageTextBox.SelectionStart = this.MessageTextBox.TextLength;
      MessageTextBox.GotFocus += MessageTextBox_GotFocus;
      MessageTextBox.LostFocus += MessageTextBox_LostFocus;
    }

    /// <summary>
    /// Reverses MessageTextBox_GotFocus with the same detach and reattach, so the unfocused box
    /// shows one line from its start.
    /// </summary>
    private void MessageTextBox_LostFocus(object sender, EventArgs e)
    {
      MessageTextBox.GotFocus -= MessageTextBox_GotFocus;
      MessageTextBox.LostFocus -= MessageTextBox_LostFocus;
      this.MessageTextBox.Multiline = false;
      this.MessageTextBox.ScrollBars = System.Windows.Forms.ScrollBars.None;
      this.MessageTextBox.SelectionStart = 0;
      MessageTextBox.GotFocus += MessageTextBox_GotFocus;
      MessageTextBox.LostFocus += MessageTextBox_LostFocus;
    }

    /// <summary>
    /// Starts the message box in single-line mode; it becomes multiline only while it has focus.
    /// </summary>
    private void OutputFileControl_Load(object sender, EventArgs e)
    {
      this.MessageTextBox.Multiline = false;
    }

    /// <summary>
    /// Puts the tag insert button beside Browse in normal mode and below it in touch mode, then
    /// sizes both buttons. Each button is a third of this control's width and 60 pixels high, with
    /// a 2 pixel margin. For a control 300 pixels wide, both buttons are 100 by 60, Browse sits at
    /// (2, 2) and the tag button at (104, 2).
    /// </summary>
    private void SaveAsButtonPanel_Resize(object sender, EventArgs e)
    {
      TableLayoutControlCollection saveAsButtonPanelCollection = SaveAsButtonPanel.Controls;

      if (AppMode.TouchMode == true)
      {
        // The button is removed before it is added again so it can move to a different cell of the
        // table layout.
        saveAsButtonPanelCollection.Remove(TagInsertButton);
        saveAsButtonPanelCollection.Add(TagInsertButton, 0, 1); // Two rows
      }
      else
      {
        saveAsButtonPanelCollection.Remove(TagInsertButton);
        saveAsButtonPanelCollection.Add(TagInsertButton, 1, 0); // Two columns
      }

      int controlsMargin = 2;
      int controlWidth = this.Width / 3;
      int controlHeight = 60;
      int controlX = controlsMargin;
      int controlY = controlsMargin;

      BrowseButton.Location = new Point(controlX, controlY);
      BrowseButton.Size = new Size(controlWidth, controlHeight);

      controlX += controlWidth + controlsMargin;

      TagInsertButton.Location = new Point(controlX, controlY);
      TagInsertButton.Size = new Size(controlWidth, controlHeight);
    }

    /// <summary>
    /// Setting it updates the view model and shows the save-to-original check box only in file
    /// mode. InitializeDestinationControls also hides the destination header in file mode.
    /// </summary>
    public bool FileMode
    {
      get { return viewModel.FileMode; }
      set
      {
        viewModel.FileMode = value;
        SaveToOriginalCheckBox.Visible = value;
      }
    }

    /// <summary>
    /// Connects the control to the engine. The PropertyChanged handler and the format options view
    /// model are attached before InitializeEngine, so any changes raised during engine
    /// initialization already reach the controls.
    /// </summary>
    public void EngineInitialized(GalretiaFileOperations fileOp, GalretiaScanOperations scanOp, Events events)
    {
      fileOperations = fileOp;
      viewModel.PropertyChanged += viewModel_PropertyChanged;
      viewModel.OutputFileFormatOptionsViewModel = outputFileFormatOptionsPanel.ViewModel;
      viewModel.InitializeEngine(fileOp, scanOp, events);
    }

    /// <summary>
    /// Each handler attached here is detached in RemoveEventHandlers, so keep the two lists in
    /// step. All the combo boxes share OnDropDown and OnItemSelected, which branch on the sender.
    /// </summary>
    private void AddEventHandlers()
    {
      FileAndFolderFlowPanel.Expanded += FileAndFolderFlowPanel_Expanded;
      FileAndFolderFlowPanel.Collapsed += FileAndFolderFlowPanel_Collapsed;
      FileAndFolderFlowPanel.SizeChanged += FileAndFolderFlowPanel_SizeChanged;

      // The destination menu also has DestinationDropDownMenu_MenuItemSelected wired in
      // InitializeComponent, so one selection runs both handlers.
      FileDestinationDropDownMenu.DroppingDown += OnDropDown;
      FileDestinationDropDownMenu.MenuItemSelected += OnItemSelected;
      FileNameDropDownMenu.DroppingDown += OnDropDown;
      FileNameDropDownMenu.MenuItemSelected += OnItemSelected;
      FileFormatMenu.DroppingDown += OnDropDown;
      FileFormatMenu.MenuItemSelected += OnItemSelected;

      FolderTextBox.Validating += FolderTextBox_Validating;
      FolderTextBox.Validated += FolderTextBox_Validated;
      FolderTextBox.KeyUp += FolderTextBox_KeyUp;
      FolderTextBox.KeyPress += FolderTextBox_KeyPress;
      FolderTextBox.MouseClick += FolderTextBox_MouseClick;
      FolderTextBox.GotFocus += FolderTextBox_GotFocus;
      FolderTextBox.LostFocus += FolderTextBox_LostFocus;
      FolderTextBox.Click += FolderTextBox_Click;
      FileNameTextBox.Validating += FileNameTextBox_Validating;
      FileNameTextBox.Validated += FileNameTextBox_Validated;
      FileNameTextBox.KeyUp += FileNameTextBox_KeyUp;
      FileNameTextBox.KeyPress += FileNameTextBox_KeyPress;
      FileNameTextBox.MouseClick += FileNameTextBox_MouseClick;
      FileNameTextBox.GotFocus += FileNameTextBox_GotFocus;
      FileNameTextBox.LostFocus += FileNameTextBox_LostFocus;
      FileNameTextBox.Click += FileNameTextBox_Click;
      FileNameHeaderTextBox.Click += FileNameHeaderTextBox_Click;
      TagInsertButton.MouseDown += TagInsertButton_MouseDown;
      TagInsertButton.MouseUp += TagInsertButton_MouseUp;
      TagInsertButton.MouseLeave += TagInsertButton_MouseLeave;

      RecipientNameTextBox.TextChanged += RecipientNameTextBoxOnTextChanged;
      AddressTextBox.TextChanged += AddressTextBoxTextChanged;
      SubjectTextBox.TextChanged += SubjectTextBox_TextChanged;
      MessageTextBox.TextChanged += MessageTextBox_TextChanged;
      MessageTextBox.GotFocus += MessageTextBox_GotFocus;
      MessageTextBox.LostFocus += MessageTextBox_LostFocus;
      EmailToDropDownButton.DroppingDown += OnEmailToDropDown;
      EmailToDropDownButton.MenuItemSelected += OnEmailSelected;
      FolderDropDownButton.RetrieveCurrentFolder += FolderDropDownButton_RetrieveCurrentFolder;
      FolderDropDownButton.FolderSelected += FolderDropDownButton_FolderSelected;

      IfFileExistComboBox.DroppingDown += OnDropDown;
      IfFileExistComboBox.MenuItemSelected += OnItemSelected;
      ColorSpaceComboBox.DroppingDown += OnDropDown;
      ColorSpaceComboBox.MenuItemSelected += OnItemSelected;
      ICCProfileComboBox.DroppingDown += OnDropDown;
      ICCProfileComboBox.MenuItemSelected += OnItemSelected;
      comboBoxRenderingIntent.DroppingDown += OnDropDown;
      comboBoxRenderingIntent.MenuItemSelected += OnItemSelected;
    }

    /// <summary>
    /// Mirror of AddEventHandlers, called from Dispose.
    /// </summary>
    private void RemoveEventHandlers()
    {
      FileAndFolderFlowPanel.Expanded -= FileAndFolderFlowPanel_Expanded;
      FileAndFolderFlowPanel.Collapsed -= FileAndFolderFlowPanel_Collapsed;
      FileAndFolderFlowPanel.SizeChanged -= FileAndFolderFlowPanel_SizeChanged;

      FileDestinationDropDownMenu.DroppingDown -= OnDropDown;
      FileDestinationDropDownMenu.MenuItemSelected -= OnItemSelected;
      FileNameDropDownMenu.DroppingDown -= OnDropDown;
      FileNameDropDownMenu.MenuItemSelected -= OnItemSelected;
      FileFormatMenu.DroppingDown -= OnDropDown;
      FileFormatMenu.MenuItemSelected -= OnItemSelected;

      FolderTextBox.Validating -= FolderTextBox_Validating;
      FolderTextBox.Validated -= FolderTextBox_Validated;
      FolderTextBox.KeyUp -= FolderTextBox_KeyUp;
      FolderTextBox.KeyPress -= FolderTextBox_KeyPress;
      FolderTextBox.MouseClick -= FolderTextBox_MouseClick;
      FolderTextBox.GotFocus -= FolderTextBox_GotFocus;
      FolderTextBox.LostFocus -= FolderTextBox_LostFocus;
      FolderTextBox.Click -= FolderTextBox_Click;
      FileNameTextBox.Validating -= FileNameTextBox_Validating;
      FileNameTextBox.Validated -= FileNameTextBox_Validated;
      FileNameTextBox.KeyUp -= FileNameTextBox_KeyUp;
      FileNameTextBox.KeyPress -= FileNameTextBox_KeyPress;
      FileNameTextBox.MouseClick -= FileNameTextBox_MouseClick;
      FileNameTextBox.GotFocus -= FileNameTextBox_GotFocus;
      FileNameTextBox.LostFocus -= FileNameTextBox_LostFocus;
      FileNameTextBox.Click -= FileNameTextBox_Click;
      FileNameHeaderTextBox.Click -= FileNameHeaderTextBox_Click;
      TagInsertButton.MouseDown -= TagInsertButton_MouseDown;
      TagInsertButton.MouseUp -= TagInsertButton_MouseUp;
      TagInsertButton.MouseLeave -= TagInsertButton_MouseLeave;

      RecipientNameTextBox.TextChanged -= RecipientNameTextBoxOnTextChanged;
      AddressTextBox.TextChanged -= AddressTextBoxTextChanged;
      SubjectTextBox.TextChanged -= SubjectTextBox_TextChanged;
      MessageTextBox.TextChanged -= MessageTextBox_TextChanged;
      MessageTextBox.GotFocus -= MessageTextBox_GotFocus;
      MessageTextBox.LostFocus -= MessageTextBox_LostFocus;
      EmailToDropDownButton.DroppingDown -= OnEmailToDropDown;
      EmailToDropDownButton.MenuItemSelected -= OnEmailSelected;
      FolderDropDownButton.RetrieveCurrentFolder -= FolderDropDownButton_RetrieveCurrentFolder;
      FolderDropDownButton.FolderSelected -= FolderDropDownButton_FolderSelected;

      IfFileExistComboBox.DroppingDown -= OnDropDown;
      IfFileExistComboBox.MenuItemSelected -= OnItemSelected;
      ColorSpaceComboBox.DroppingDown -= OnDropDown;
      ColorSpaceComboBox.MenuItemSelected -= OnItemSelected;
      ICCProfileComboBox.DroppingDown -= OnDropDown;
      ICCProfileComboBox.MenuItemSelected -= OnItemSelected;
      comboBoxRenderingIntent.DroppingDown -= OnDropDown;
      comboBoxRenderingIntent.MenuItemSelected -= OnItemSelected;
    }

    /// <summary>
    /// Applies a combo box selection to the matching view model option by comparing the sender with
    /// each control in turn. Every branch is tested rather than stopping at the first match.
    /// </summary>
    private void OnItemSelected(object sender, int index)
    {
      if((sender == FileDestinationDropDownMenu) && (sender == FileNameDropDownMenu) && (index == 0))
      {
        BrowseForFileAndFolder();
      }
      // Choosing a format records filename inheritance as off in history and clears the pending
      // save-to-original flag, then sets the new format.
      if(sender == FileFormatMenu)
      {
        viewModel.DestinationSettings.InheritFilename.AddValueToHistory(false);
        viewModel.ClearSaveToOriginal = false;
        viewModel.FileFormat.Selected = FileFormatMenu.SelectedString;
      }
      if (sender == IfFileExistComboBox)
      {
        viewModel.IfFileExist.Selected = IfFileExistComboBox.SelectedString;
      }
      if (sender == ColorSpaceComboBox)
      {
        SetColorSpace();
      }
      if (sender == ICCProfileComboBox)
      {
        viewModel.ICCProfile.Selected = ICCProfileComboBox.SelectedString;
      }
      if (sender == comboBoxRenderingIntent)
      {
        SetRenderingIntent();
      }
      // The file name drop-down holds only the Browse entry added in OnDropDown, so any selection
      // opens the browser.
      if (sender == FileNameDropDownMenu)
      {
        BrowseForFileAndFolder();
      }
    }

    private void SetColorSpace()
    {
      viewModel.ColorSpace.Selected = ColorSpaceComboBox.SelectedString;
    }

    private void SetRenderingIntent()
    {
      viewModel.RenderingIntent.Selected = comboBoxRenderingIntent.SelectedString;
    }

    /// <summary>
    /// Refills a menu from its view model option each time it opens, so the list reflects values
    /// that may have changed since it was last shown.
    /// </summary>
    private void OnDropDown(object sender, EventArgs eventArgs)
    {
      if (sender == FileFormatMenu)
      {
        Helpers.FillMenuEntries(FileFormatMenu, viewModel.FileFormat);
      }
      if (sender == FileNameDropDownMenu)
      {
        // The file name menu is rebuilt with a single localized Browse entry.
        FileNameDropDownMenu.MenuItemsClear();
        FileNameDropDownMenu.MenuItemsAdd(Properties.Resources.Browse + "...");
      }
      if (sender == IfFileExistComboBox)
      {
        Helpers.FillMenuEntries(IfFileExistComboBox, viewModel.IfFileExist);
      }
      if (sender == ColorSpaceComboBox)
      {
        Helpers.FillMenuEntries(ColorSpaceComboBox, viewModel.ColorSpace);
      }
      if (sender == ICCProfileComboBox)
      {
        Helpers.FillMenuEntries(ICCProfileComboBox, viewModel.ICCProfile);
      }
      if (sender == comboBoxRenderingIntent)
      {
        Helpers.FillMenuEntries(comboBoxRenderingIntent, viewModel.RenderingIntent);
      }
    }

    /// <summary>
    /// Rebuilds the recipient menu each time it opens: saved recipients first, a separator only if
    /// there are any, then the save, delete and global address list actions. OnRecipientChanged
    /// then sets which actions are enabled.
    /// </summary>
    private void OnEmailToDropDown(object sender, EventArgs eventArgs)
    {
      EmailToDropDownButton.DropDownItems.Clear();
      foreach (Recipient recipient in RecipientDropDownMenu.Instance.Recipients)
        EmailToDropDownButton.MenuItemsAdd(recipient.DisplayAs, true);
      if (RecipientDropDownMenu.Instance.Recipients.Any())
        EmailToDropDownButton.MenuItemsAddSeparator();
      EmailToDropDownButton.MenuItemsAdd(RecipientDropDownMenu.SaveDisplayText);
      EmailToDropDownButton.MenuItemsAdd(RecipientDropDownMenu.DeleteDisplayText);
      EmailToDropDownButton.MenuItemsAdd(RecipientDropDownMenu.GlobalAddressListText);
      OnRecipientChanged();
    }

    /// <summary>
    /// Passes three things to RecipientDropDownMenu, which decides the action: the clicked item's
    /// text, the currently selected item's text or null, and a recipient built from the name and
    /// address boxes. A non-null result is copied into the text boxes and the menu state is
    /// refreshed. A null result leaves the fields unchanged.
    /// </summary>
    private void OnEmailSelected(object sender, int index)
    {
      MenuItemAdapter selectedRecipientItem = EmailToDropDownButton.DropDownItems?[index];
      var selectedRecipientText = EmailToDropDownButton.SelectedIndex >= 0 ? EmailToDropDownButton.DropDownItems?[EmailToDropDownButton.SelectedIndex]?.Text : null;
      var floatingRecipient = new Recipient { Name = RecipientNameTextBox.Text, Address = AddressTextBox.Text };
      Recipient recipient = RecipientDropDownMenu.Instance.MenuItemClicked(selectedRecipientItem.Text, selectedRecipientText, floatingRecipient);
      if(recipient != null)
      {
        RecipientNameTextBox.Text = recipient.Name;
        AddressTextBox.Text = recipient.Address;
        OnRecipientChanged();
      }
    }

    /// <summary>
    /// Mirrors view model changes into the controls, keyed by the property path in PropertyName;
    /// names that are not listed are ignored. Writing Text on the recipient, address, subject and
    /// message boxes raises their TextChanged handlers, which write the same value back to the view
    /// model.
    /// </summary>
    private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case "Enabled": 
          Enabled = viewModel.Enabled.Value; 
          break;

        // A destination change also swaps the e-mail fields and the folder fields through
        // SetVisibleControls.
        case "FileDestination.Selected":
          FileDestinationDropDownMenu.SelectedString = viewModel.FileDestination.Selected;
          FileDestinationDropDownMenu.Text = viewModel.FileDestination.Selected;
          SetVisibleControls();
          break;

        case "IfFileExist.Selected":
          IfFileExistComboBox.SelectedString = viewModel.IfFileExist.Selected;
          IfFileExistComboBox.Text = viewModel.IfFileExist.Selected;
          break;

        case "ColorSpace.Visible":
          // The divider above the color options is shown when either color space or ICC profile is
          // visible.
          horizontalLineColorSpace.Visible = viewModel.ColorSpace.IsVisible || viewModel.ICCProfile.IsVisible;
          ColorSpaceComboBox.Visible = viewModel.ColorSpace.IsVisible;
          ColorSpaceLabel.Visible = viewModel.ColorSpace.IsVisible;
          break;

        case "ColorSpace.Enabled":
          ColorSpaceComboBox.Enabled = viewModel.ColorSpace.IsEnabled;
          ColorSpaceLabel.Enabled = viewModel.ColorSpace.IsEnabled;
          break;

        case "ColorSpace.Selected":
          ColorSpaceComboBox.SelectedString = viewModel.ColorSpace.Selected;
          ColorSpaceComboBox.Text = viewModel.ColorSpace.Selected;
          break;

        case "ICCProfile.Visible":
          horizontalLineColorSpace.Visible = viewModel.ICCProfile.IsVisible;
          ICCProfileComboBox.Visible = viewModel.ICCProfile.IsVisible;
          ICCProfileLabel.Visible = viewModel.ICCProfile.IsVisible;
          break;

        case "ICCProfile.Enabled":
          ICCProfileComboBox.Enabled = viewModel.ICCProfile.IsEnabled;
          ICCProfileLabel.Enabled = viewModel.ICCProfile.IsEnabled;
          break;

        case "ICCProfile.Selected":
          ICCProfileComboBox.SelectedString = viewModel.ICCProfile.Selected;
          ICCProfileComboBox.Text = viewModel.ICCProfile.Selected;
          break;

        case "RenderingIntent.Visible":
          comboBoxRenderingIntent.Visible = viewModel.RenderingIntent.IsVisible;
          labelRenderingIntent.Visible = viewModel.RenderingIntent.IsVisible;
          break;

        case "RenderingIntent.Enabled":
          comboBoxRenderingIntent.Enabled = viewModel.RenderingIntent.IsEnabled;
          labelRenderingIntent.Enabled = viewModel.RenderingIntent.IsEnabled;
          break;

        case "RenderingIntent.Selected":
          comboBoxRenderingIntent.SelectedString = viewModel.RenderingIntent.Selected;
          comboBoxRenderingIntent.Text = viewModel.RenderingIntent.Selected;
          break;

        case "SaveToOriginal":
          SaveToOriginalCheckBox.Checked = viewModel.SaveToOriginal.Value;
          break;

        case "MailName":
          RecipientNameTextBox.Text = viewModel.MailName.Value;
          OnRecipientChanged();
          break;

        case "MailAddress":
          AddressTextBox.Text = viewModel.MailAddress.Value;
          break;

        case "MailSubject":
          SubjectTextBox.Text = viewModel.MailSubject.Value;
          break;

        case "MailMessage":
          MessageTextBox.Text = viewModel.MailMessage.Value;
          break;

        // A new folder also refreshes the folder drop-down's selection and the collapsed header
        // summary.
        case "FolderPath":
          FolderTextBox.Text = viewModel.FolderPath.Value;
          FolderDropDownButton.UpdateSelected();
          SetHeaderTextBox();
          break;

        case "FileName":
          FileNameTextBox.Text = viewModel.FileName.Value;
          SetHeaderTextBox();
          break;

        // A format change updates the format menu, the extension shown in the header and the
        // option menus.
        case "FileFormat.Selected":
          UpdateOutputFileFormatComboBox();
          SetHeaderTextBox();
          UpdateOptionsPanel();
          break;
      }
    }

    /// <summary>
    /// Each keystroke in the name box updates the view model at once. The folder and file boxes, by
    /// contrast, commit only when validated.
    /// </summary>
    private void RecipientNameTextBoxOnTextChanged(object sender, EventArgs eventArgs)
    {
      viewModel.MailName.Value = RecipientNameTextBox.Text;
    }

    /// <summary>
    /// Updates the recipient menu after the name or address changes. If the typed recipient passes
    /// ValidateRecipient, it becomes the displayed selection. Save is enabled only when an address
    /// is entered and no menu item already shows the same display text. Delete is enabled only when
    /// an item is selected.
    /// </summary>
    private void OnRecipientChanged()
    {
      Recipient floatingRecipient = new Recipient { Address = AddressTextBox.Text, Name = RecipientNameTextBox.Text };
      if (RecipientDropDownMenu.ValidateRecipient(floatingRecipient, true))
      {
        EmailToDropDownButton.SelectedText = floatingRecipient.DisplayAs;
      }

      MenuItemAdapter saveToDropDownTextBoxItem = EmailToDropDownButton.DropDownItems.FirstOrDefault(x => x.Text == RecipientDropDownMenu.SaveDisplayText);
      if (saveToDropDownTextBoxItem != null)
        saveToDropDownTextBoxItem.Enabled = !string.IsNullOrEmpty(AddressTextBox.Text) && EmailToDropDownButton.DropDownItems.All(x => x.Text != floatingRecipient.DisplayAs);

      MenuItemAdapter deleteMenuItem = EmailToDropDownButton.DropDownItems.FirstOrDefault(x => x.Text == RecipientDropDownMenu.DeleteDisplayText);
      if (deleteMenuItem != null)
        deleteMenuItem.Enabled = EmailToDropDownButton.SelectedIndex >= 0;
    }

    /// <summary>
    /// The folder drop-down reads and writes the folder only through these two callbacks, which
    /// keeps it in step with the view model.
    /// </summary>
    private void FolderDropDownButton_FolderSelected(string folder)
    {
      viewModel.FolderPath.Value = folder;
    }

    private string FolderDropDownButton_RetrieveCurrentFolder()
    {
      return viewModel.FolderPath.Value;
    }

    /// <summary>
    /// Loads the current values into the controls once the engine is ready: the format menu first,
    /// then destination and recipients, then the format options panel, and finally the option
    /// menus.
    /// </summary>
    public void InitializeControls()
    {
      UpdateOutputFileFormatComboBox();
      InitializeDestinationControls();
      outputFileFormatOptionsPanel.InitializeControls();
      UpdateOptionsPanel();
    }

    /// <summary>
    /// Shows the current option values as text without refilling the lists; the lists are filled
    /// only when they drop down.
    /// </summary>
    private void UpdateOptionMenues()
    {
      IfFileExistComboBox.Text = viewModel.IfFileExist.Selected;
      ColorSpaceComboBox.Text = viewModel.ColorSpace.Selected;
      ICCProfileComboBox.Text = viewModel.ICCProfile.Selected;
      comboBoxRenderingIntent.Text = viewModel.RenderingIntent.Selected;
    }

    private void UpdateOptionsPanel()
    {
      UpdateOptionMenues();
      SetTagInsertButtonEnabled();
    }

    /// <summary>
    /// Hides the destination header in file mode. The recipient list is loaded from the user's
    /// recipients path here, before OnEmailToDropDown reads it.
    /// </summary>
    private void InitializeDestinationControls()
    {
      DestinationHeaderPanel.Visible = !viewModel.FileMode;
      FileDestinationDropDownMenu.SelectedString = viewModel.FileDestination.Selected;

      RecipientDropDownMenu.Initialize(LogicPaths.EmailRecipients.User);
    }

    /// <summary>
    /// Collapses the format panel when the view model disables it but never expands it here. The
    /// menu text follows the selected format either way.
    /// </summary>
    private void UpdateOutputFileFormatComboBox()
    {
      if (!viewModel.FileFormatPanelEnabled)
      {
        FileFormatFlowPanel.Collapse();
      }
      FileFormatMenu.SelectedString = viewModel.FileFormat.Selected;
      FileFormatMenu.Text = viewModel.FileFormat.Selected;
    }

    /// <summary>
    /// Returns true without any checks when the control is hidden or the operation is Open. For
    /// Save, the text box Validating handlers run first under the validateChildren flag. Then come
    /// the path, multipage and e-mail checks, stopping at the first one that fails. These can show
    /// dialogs and change settings, so the call must run on the UI thread.
    /// </summary>
    public bool Validate(ValidateOperation operation)
    {
      if (!Visible)
        return true;

      validateOperation = operation;
      if (validateOperation == ValidateOperation.Open)
        return true;

      // The flag is cleared right after ValidateChildren so that later focus-driven validation
      // behaves normally.
      validateChildren = true;
      bool isValid = this.ValidateChildren();
      validateChildren = false;
      if (!isValid) return false;

      if (!ValidateSavePath()) return false;
      if (!ValidateMultipageSaveSettings()) return false;
      if (!ValidateEmailSettings()) return false;
      return true;
    }

    /// <summary>
    /// Checks the save location only for a Save to a destination that is neither TWAIN nor e-mail.
    /// A missing file name or folder shows a message and opens the browser. The method then calls
    /// itself, so this repeats until both are set; cancelling the browser returns false.
    /// </summary>
    private bool ValidateSavePath()
    {
      if (validateOperation != ValidateOperation.Save) return true;
      if (viewModel.DestinationSettings.Destination.IsTwain()) return true;
      if (viewModel.IsDestinationEmail) return true;

      if ((viewModel.FileName.Value.Length == 0) || (!viewModel.IsDestinationEmail && viewModel.FolderPath.Value.Length == 0))
      {
        MessageBox.ShowDialog(this, Properties.Resources.InvalidFolderOrFilename,
            Properties.Resources.OutputFileControl_GenerelMissingInformationCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);

        return BrowseForFileAndFolder() && ValidateSavePath();
      }

      // Paths that start with two backslashes are network shares, which may need a temporary
      // login. Every other path goes through the local drive check.
      string path = viewModel.FolderPath.Value;

      if (path.StartsWith(@"\\"))
      {
        if (UseridPasswordDialog.ShowTemporaryLoginIfNecessary(this, path) != DialogResult.OK)
          return false;
      }
      else
      {
        return ValidateLocalPath(path);
      }
      return true;
    }
    /// <summary>
    /// The part of the path before the first tag is reduced to its root, so D:\Scans\&lt;Date&gt;
    /// gives D:\. A path that starts with a tag, or a relative one such as Scans\out, has an empty
    /// root and is rejected with a message. Otherwise the drive must be one DriveNode accepts.
    /// </summary>
    private bool ValidateLocalPath(string path)
    {
      //// This check is not needed in standard edition
      if (SystemOptions.IsEmbeddedEdition == false)
        return true;

      // This line is reached only in the embedded edition, so internal drives are excluded and
      // external drives allowed when DriveNode checks the drive.
      BrowseSetup setup = new BrowseSetup { ShowInternalDrives = !SystemOptions.IsEmbeddedEdition, ShowExternalDrives = true };

      string root = path.Split('<')[0];
      if (root.Length > 0)
        root = Path.GetPathRoot(root);
      if (string.IsNullOrEmpty(root))
      {
        MessageBox.ShowDialog(this, Properties.Resources.OutputFileControl_LocalNotAllowedText, Properties.Resources.OutputFileControl_LocalNotAllowedTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return false;
      }
      DriveInfo info = new DriveInfo(root);

      if (DriveNode.IsValidDrive(info, setup) == true)
        return true;

      // Workaround for a bug: The folder could be on a Remote desktop drive 
      if (info.ToString() == @"E:\")
        MessageBox.ShowDialog(this, "\"" + info + "\" : " + Properties.Resources.Browse_AccessError, Properties.Resources.Browse_AccessError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      else
        MessageBox.ShowDialog(this, Properties.Resources.OutputFileControl_LocalNotAllowedText, Properties.Resources.OutputFileControl_LocalNotAllowedTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);

      return false;
    }
    /// <summary>
    /// Asks for confirmation only in file mode, when the open file has several pages and the chosen
    /// format lacks multipage support. Answering No stops validation.
    /// </summary>
    private bool ValidateMultipageSaveSettings()
    {
      if (!viewModel.FileMode)
        return true;

      if (!fileOperations.FileReaderInterface.IsMultipageFile)
        return true;

      if (viewModel.DestinationSettings.FileFormat.Value.SupportsMultipage())
        return true;

      DialogResult result = MessageBox.ShowDialog(this, Properties.Resources.OutputFileControl_Validate_Warning_for_saving_multipage_into_singlepage,
          Properties.Resources.OutputFileControl_Validate_Saving_to_single_file, MessageBoxButtons.YesNo, MessageBoxIcon.None);

      return result == DialogResult.Yes;
    }
    /// <summary>
    /// Applies to an e-mail destination with SMTP allowed. An empty address opens EmailInputForm
    /// prefilled with the current values, and the form is shown again until an address is entered;
    /// cancelling fails validation. Accepted values are written back, and an empty subject or
    /// message is reset to its default from DestinationSettings.
    /// </summary>
    private bool ValidateEmailSettings()
    {
      if (!viewModel.IsDestinationEmail)
        return true;

      if (!ProductInformation.AllowSmtp())
        return true;

      if (string.IsNullOrEmpty(viewModel.MailAddress.Value))
      {
        using (EmailInputForm emailInputForm = new EmailInputForm())
        {
          emailInputForm.RecipientName = viewModel.MailName.Value;
          emailInputForm.Address = viewModel.MailAddress.Value;
          emailInputForm.Subject = viewModel.MailSubject.Value;
          emailInputForm.Message = viewModel.MailMessage.Value;

          while (string.IsNullOrEmpty(emailInputForm.Address))
          {
            DialogResult result = emailInputForm.ShowDialog();
            if (result == DialogResult.Cancel)
            {
              return false;
            }
          }
          viewModel.MailName.Value = emailInputForm.RecipientName;
          viewModel.MailAddress.Value = emailInputForm.Address;
          viewModel.MailSubject.Value = emailInputForm.Subject;
          viewModel.MailMessage.Value = emailInputForm.Message;
        }
      }

      // Reset restores the setting's default, which is then copied into the view model so it holds
      // the default instead of an empty subject.
      if (string.IsNullOrEmpty(viewModel.MailSubject.Value))
      {
        viewModel.DestinationSettings.Subject.Reset();
        viewModel.MailSubject.Value = viewModel.DestinationSettings.Subject.Value;
      }

      if (string.IsNullOrEmpty(viewModel.MailMessage.Value))
      {
        viewModel.DestinationSettings.Message.Reset();
        viewModel.MailMessage.Value = viewModel.DestinationSettings.Message.Value;
      }

      return true;
    }

    /// <summary>
    /// Rejects bad tag syntax in the folder by cancelling, which keeps focus in the box. The check
    /// is skipped while the control is hidden or when e-mail is the destination.
    /// </summary>
    private void FolderTextBox_Validating(object sender, CancelEventArgs e)
    {
      if (!Visible) return;
      if (validateChildren && (validateOperation != ValidateOperation.Save)) return;
      if (viewModel.IsDestinationEmail) return;

      if (PathTags.IsFormatValid(FolderTextBox.Text))
        return;

      MessageBox.ShowDialog(this, Properties.Resources.InvalidSyntaxInFolder,
          Properties.Resources.InvalidSyntaxInFolderTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      e.Cancel = true;
    }
    /// <summary>
    /// Commits the folder once it passes validation, unless the section is collapsed or e-mail is
    /// chosen. Outside file mode the view model is set directly. In file mode the path goes through
    /// history, after first recording inheritance as off if a keystroke unchecked save-to-original.
    /// </summary>
    private void FolderTextBox_Validated(object sender, EventArgs e)
    {
      if (FileAndFolderFlowPanel.IsCollapsed)
        return;

      if (viewModel.IsDestinationEmail) return;

      if (!viewModel.FileMode)
      {
        viewModel.FolderPath.Value = FolderTextBox.Text;
        return;
      }

      if (viewModel.ClearSaveToOriginal)
      {
        viewModel.DestinationSettings.InheritFilename.AddValueToHistory(false);
        viewModel.ClearSaveToOriginal = false;
      }

      // commit to business parameters by setting path
      viewModel.DestinationSettings.FilePath.AddValueToHistory(FolderTextBox.Text);

      HistoryActionManager.Instance.SubmitHistoryActions(HistoryActionManager.Instance.HistoryEnabled);
    }

    /// <summary>
    /// Unlike the folder check, an invalid file name does not cancel. The box is reset to the view
    /// model's file name instead, so focus can still leave. The check is skipped while the section
    /// is collapsed.
    /// </summary>
    private void FileNameTextBox_Validating(object sender, CancelEventArgs e)
    {
      if (!Visible) return;
      if (validateChildren && (validateOperation != ValidateOperation.Save)) return;

      if (FileAndFolderFlowPanel.IsCollapsed) return;


      if (PathTags.IsFormatValid(FileNameTextBox.Text))
        return;

      MessageBox.ShowDialog(this, Properties.Resources.OutputFileControlFileNameSyntaxInvalidText,
          Properties.Resources.OutputFileControlFileNameSyntaxInvalidTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      FileNameTextBox.Text = viewModel.FileName.Value;
    }
    /// <summary>
    /// Records this box as the target for tags. In touch mode the caret is moved to the end of the
    /// text.
    /// </summary>
    private void FolderTextBox_GotFocus(Object sender, EventArgs e)
    {
      textBoxSelected = TextBoxSelected.Folder;

      if (AppMode.TouchMode)
        FolderTextBox.SelectionStart = FolderTextBox.Text.Length;

      SetTagInsertButtonEnabled();
    }
    /// <summary>
    /// Focus changes, clicks and key releases all re-evaluate the tag button, because its state
    /// depends on focus and caret position.
    /// </summary>
    private void FolderTextBox_LostFocus(object sender, EventArgs e)
    {
      SetTagInsertButtonEnabled();
    }
    private void FolderTextBox_Click(object sender, EventArgs e)
    {
      if (AppMode.TouchMode)
        FolderTextBox.SelectionStart = FolderTextBox.Text.Length;
    }
    private void FolderTextBox_MouseClick(object sender, MouseEventArgs e)
    {
      SetTagInsertButtonEnabled();
    }
    /// <summary>
    /// Filters typed characters. Enter and Ctrl+Z are swallowed, and characters invalid in a path
    /// are blocked, except the angle brackets that delimit tags. Any accepted key unchecks
    /// save-to-original. ClearSaveToOriginal is set first so that
    /// SaveToOriginalCheckBox_CheckedChanged leaves the view model untouched;
    /// FolderTextBox_Validated commits the change later.
    /// </summary>
    private void FolderTextBox_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (e.KeyChar == '\r')
      {
        e.Handled = true;
        return;
      }

      if ((e.KeyChar == 0x1a) && ((Control.ModifierKeys & Keys.Control) != 0)) // Ctrl + Z
      {
        e.Handled = true;
        return;
      }

      if (!char.IsControl(e.KeyChar))
      {
        // Check if char is valid
        char[] invalidPathChars = Path.GetInvalidPathChars();
        foreach (var invalidPathChar in invalidPathChars)
          if (e.KeyChar == invalidPathChar && e.KeyChar != '<' && e.KeyChar != '>')
            e.Handled = true;
      }

      if (!e.Handled && SaveToOriginalCheckBox.Checked)
      {
        viewModel.ClearSaveToOriginal = true;
        SaveToOriginalCheckBox.Checked = false;
      }
    }
    private void FolderTextBox_KeyUp(object sender, KeyEventArgs e)
    {
      SetTagInsertButtonEnabled();
    }
    /// <summary>
    /// Commits the file name while the section is expanded and refreshes the collapsed header
    /// summary.
    /// </summary>
    private void FileNameTextBox_Validated(object sender, EventArgs e)
    {
      if (FileAndFolderFlowPanel.IsCollapsed)
        return;

      CheckAndSetFileNameAndExtension(ref FileNameTextBox);
      SetHeaderTextBox();
    }
    /// <summary>
    /// Writes the file name and the format shown in the menu to the view model, records the name in
    /// history and submits it. In file mode, a pending save-to-original clear is first recorded as
    /// inheritance off. The box is passed by reference, but only its Text is read.
    /// </summary>
    public void CheckAndSetFileNameAndExtension(ref TextBoxSimple box)
    {

      if (viewModel.FileMode && viewModel.ClearSaveToOriginal)
      {
        viewModel.DestinationSettings.InheritFilename.AddValueToHistory(false);
        viewModel.ClearSaveToOriginal = false;
      }

      viewModel.FileName.Value = box.Text;
      viewModel.FileFormat.Selected = FileFormatMenu.Text;

      // commit to business parameters by setting file name. extension is cut off
      viewModel.DestinationSettings.FileNameWithoutExtension.AddValueToHistory(box.Text);

      HistoryActionManager.Instance.SubmitHistoryActions(HistoryActionManager.Instance.HistoryEnabled);
    }

    /// <summary>
    /// Same as the folder box handlers, except that tags target the file name box.
    /// </summary>
    private void FileNameTextBox_GotFocus(Object sender, EventArgs e)
    {
      textBoxSelected = TextBoxSelected.File;
      if (AppMode.TouchMode)
        FileNameTextBox.SelectionStart = FileNameTextBox.Text.Length;

      SetTagInsertButtonEnabled();
    }
    private void FileNameTextBox_LostFocus(object sender, EventArgs e)
    {
      SetTagInsertButtonEnabled();
    }
    private void FileNameTextBox_Click(object sender, EventArgs e)
    {
      if (AppMode.TouchMode)
        FileNameTextBox.SelectionStart = FileNameTextBox.Text.Length;
    }
    private void FileNameTextBox_MouseClick(object sender, MouseEventArgs e)
    {
      SetTagInsertButtonEnabled();
    }
    /// <summary>
    /// Toggles the file and folder section. When the section opens, focus goes to the part of the
    /// header text that was clicked. The header ends with the file name, so a caret before the last
    /// FileNameTextBox length characters picks the folder box. For the header C:\Out\scan.pdf (15
    /// characters) and the file name scan (4), positions below 11 pick the folder and positions
    /// from 11 pick the file name.
    /// </summary>
    private void FileNameHeaderTextBox_Click(object sender, EventArgs e)
    {
      FileAndFolderFlowPanel.PanelStateSwap();

      if (!FileAndFolderFlowPanel.IsExpanded && !FileAndFolderFlowPanel.IsExpanding)
        return;

      if ((FileNameHeaderTextBox.Text.Length == 0) || (FileNameHeaderTextBox.SelectionStart < (FileNameHeaderTextBox.Text.Length - FileNameTextBox.Text.Length)))
      {
        FolderTextBox.Focus();
        FolderTextBox.SelectionStart = FolderTextBox.Text.Length;
        FolderTextBox.SelectionLength = 0;
      }
      else
      {
        FileNameTextBox.Focus();
        FileNameTextBox.SelectionStart = FileNameTextBox.Text.Length;
        FileNameTextBox.SelectionLength = 0;
      }

      SetTagInsertButtonEnabled();
    }
    /// <summary>
    /// Same filter as FolderTextBox_KeyPress, but it uses the invalid file name set, which also
    /// contains the path separators.
    /// </summary>
    private void FileNameTextBox_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (e.KeyChar == '\r')
      {
        e.Handled = true;
        return;
      }

      if ((e.KeyChar == 0x1a) && ((Control.ModifierKeys & Keys.Control) != 0)) // Ctrl + Z
      {
        e.Handled = true;
        return;
      }

      if (!char.IsControl(e.KeyChar))
      {
        // Check if char is valid
        char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
        for (int n = 0; n < invalidFileNameChars.Length; n++)
          if (e.KeyChar == invalidFileNameChars[n] && e.KeyChar != '<' && e.KeyChar != '>')
            e.Handled = true;
      }

      if (!e.Handled && SaveToOriginalCheckBox.Checked)
      {
        viewModel.ClearSaveToOriginal = true;
        SaveToOriginalCheckBox.Checked = false;
      }
    }
    private void FileNameTextBox_KeyUp(object sender, KeyEventArgs e)
    {
      SetTagInsertButtonEnabled();
    }

    /// <summary>
    /// Clicking the header background also toggles the section.
    /// </summary>
    private void SaveAsHeaderLayoutPanel_Click(object sender, System.EventArgs e)
    {
      FileAndFolderFlowPanel.PanelStateSwap();
    }

    private void MessageTextBox_TextChanged(object sender, EventArgs e)
    {
      viewModel.MailMessage.Value = MessageTextBox.Text;
    }
    private void SubjectTextBox_TextChanged(object sender, EventArgs e)
    {
      viewModel.MailSubject.Value = SubjectTextBox.Text;
    }
    /// <summary>
    /// The address goes both to the view model and directly to the destination's ToAddress setting.
    /// It then refreshes the header, which shows the address for e-mail, and the recipient menu
    /// state.
    /// </summary>
    private void AddressTextBoxTextChanged(object sender, EventArgs eventArgs)
    {
      viewModel.MailAddress.Value = AddressTextBox.Text;
      viewModel.DestinationSettings.ToAddress.Value = AddressTextBox.Text;
      SetHeaderTextBox();
      OnRecipientChanged();
    }

    /// <summary>
    /// Runs alongside OnItemSelected for the destination menu. It stores the choice, disables the
    /// file name drop-down for e-mail, and refreshes the enabled states and the header.
    /// </summary>
    private void DestinationDropDownMenu_MenuItemSelected(object sender, int index)
    {
      viewModel.FileDestination.Selected = FileDestinationDropDownMenu.SelectedString;

      FileNameDropDownMenu.DropDownEnable = !viewModel.IsDestinationEmail;
      FileNameDropDownMenu.Refresh();

      UpdateEnabled();
      SetHeaderTextBox();
    }

    private void BrowseButton_Click(object sender, EventArgs e)
    {
      BrowseForFileAndFolder();
    }

    /// <summary>
    /// Opens the touch browser or the standard save dialog, starting in the current folder up to
    /// its first tag, and applies the choice. The filter lists each distinct extension of the
    /// allowed formats, so formats with extensions pdf, tif and tif give *.pdf;*.tif. Returns false
    /// when nothing was chosen.
    /// </summary>
    private bool BrowseForFileAndFolder()
    {
      string validExtensions = string.Join(";", viewModel.DestinationSettings.FileFormat.ValidEnums.Select(x => "*." + x.GetExtension()).Distinct());
      string initialDirectory = GetFolderNameWithoutDynamicTags(viewModel.FolderPath.Value);

      BrowserResult browserResult;

      if (AppMode.TouchMode)
        browserResult = ShowTouchBrowser(validExtensions, initialDirectory);
      else
        browserResult = ShowWindowsBrowser(validExtensions, initialDirectory);

      bool result = SelectNewFileAndFolder(browserResult);
      return result;
    }
    /// <summary>
    /// A folder choice sets the view model folder directly. A file choice is split: C:\Out\scan.PDF
    /// gives folder C:\Out, name scan and extension PDF. The name is recorded as history, and the
    /// folder too unless e-mail is chosen. In file mode inheritance is turned off, and the folder
    /// and upper-cased extension also go to the view model only while save-to-original is on.
    /// History is submitted for both kinds of choice.
    /// </summary>
    private bool SelectNewFileAndFolder(BrowserResult browserResult)
    {
      string newPath = browserResult.selectedPath;
      if (string.IsNullOrEmpty(newPath))
        return false;

      if (!browserResult.isSelectedFile)
      {
        viewModel.FolderPath.Value = newPath;
      }
      else
      {
        string folder = Path.GetDirectoryName(newPath);
        string fileName = Path.GetFileNameWithoutExtension(newPath);
        //// Change to upper case. Business parameters does not handle this correct.
        string extension = Path.GetExtension(newPath).TrimStart('.');

        //// Save to history
        viewModel.DestinationSettings.FileNameWithoutExtension.AddValueToHistory(fileName);
        if (!viewModel.IsDestinationEmail)
          viewModel.DestinationSettings.FilePath.AddValueToHistory(folder);

        if (viewModel.FileMode)
        {
          viewModel.DestinationSettings.InheritFilename.AddValueToHistory(false);
          viewModel.ClearSaveToOriginal = false;
          if (viewModel.SaveToOriginal.Value)
          {
            viewModel.FolderPath.Value = folder;
            viewModel.FileFormat.Selected = extension.ToUpper();
          }
        }
      }

      HistoryActionManager.Instance.SubmitHistoryActions(HistoryActionManager.Instance.HistoryEnabled);

      return true;
    }
    /// <summary>
    /// The touch browser allows both files and folders. Cancelling returns an empty path, which
    /// SelectNewFileAndFolder treats as no choice.
    /// </summary>
    private OutputFileControl.BrowserResult ShowTouchBrowser(string validExtensions, string initialDirectory)
    {
      using (FolderBrowser folderBrowser = new FolderBrowser(true, true, !SystemOptions.IsEmbeddedEdition))
      {
        folderBrowser.SelectionMode = FolderBrowser.SelectionModeType.Both;
        folderBrowser.Filter = validExtensions;
        folderBrowser.InitialDirectory = initialDirectory;
        if (folderBrowser.ShowDialog() == DialogResult.OK)
          return new BrowserResult { selectedPath = folderBrowser.SelectedPath, isSelectedFile = folderBrowser.IsSelectedFile };
        else
          return new BrowserResult { selectedPath = "" };
      }
    }
    /// <summary>
    /// On OK the save dialog reports a file. It suggests the file name with tags removed plus the
    /// current extension. It neither prompts on overwrite nor appends an extension, so
    /// SelectNewFileAndFolder gets the extension exactly as typed.
    /// </summary>
    private OutputFileControl.BrowserResult ShowWindowsBrowser(string validExtensions, string initialDirectory)
    {
      using (SaveFileDialog saveFileDialog = new SaveFileDialog())
      {
        saveFileDialog.FileName = GetFileNameWithoutTags(viewModel.FileName.Value) + "." + GetExtensionFromBusinessParameters();
        saveFileDialog.Filter = Properties.Resources.AllImageFiles + "|" + validExtensions + "|" + Properties.Resources.AllFiles + "|*.*";
        saveFileDialog.FilterIndex = 0;
        saveFileDialog.InitialDirectory = initialDirectory;
        saveFileDialog.OverwritePrompt = false;
        saveFileDialog.AddExtension = false;

        if (saveFileDialog.ShowDialog() == DialogResult.OK)
          return new BrowserResult { selectedPath = saveFileDialog.FileName, isSelectedFile = true };
        else
          return new BrowserResult { selectedPath = "" };
      }
    }
    /// <summary>
    /// Inserts a tag from FileTagsDialog into the last focused text box, replacing any selection,
    /// and does nothing if neither box has had focus. The caret position is captured before the
    /// dialog opens. After OK the caret moves past the tag: the text scan_ with caret 5 and the tag
    /// &lt;Date&gt; becomes scan_&lt;Date&gt; with caret 11. In file mode, inserting a tag also
    /// unchecks save-to-original.
    /// </summary>
    private void TagInsertButton_Click(object sender, EventArgs e)
    {
      if (textBoxSelected == TextBoxSelected.None)
        return;

      TextBox selectedTextBox = textBoxSelected == TextBoxSelected.File ? FileNameTextBox : FolderTextBox;

      using (FileTagsDialog fileTagsDialog = new FileTagsDialog(textBoxSelected == TextBoxSelected.Folder))
      {
        fileTagsDialog.Filename = viewModel.DestinationSettings.FileNameWithoutExtension.Value;
        fileTagsDialog.Folder = viewModel.DestinationSettings.FilePath.Value;
        fileTagsDialog.Extension = GetExtensionFromBusinessParameters();

        fileTagsDialog.SelectionStart = selectedTextBox.SelectionStart;
        fileTagsDialog.SelectionLength = selectedTextBox.SelectionLength;
        int startPosition = selectedTextBox.SelectionStart;

        fileTagsDialog.ScaleFont();
        if (fileTagsDialog.ShowDialog() == DialogResult.OK)
        {
          if (viewModel.FileMode)
          {
            viewModel.ClearSaveToOriginal = true;
            SaveToOriginalCheckBox.Checked = false;
          }

          if (selectedTextBox.SelectionLength > 0)
          {
            selectedTextBox.Text = selectedTextBox.Text.Remove(startPosition, selectedTextBox.SelectionLength);
            selectedTextBox.Text = selectedTextBox.Text.Insert(startPosition, fileTagsDialog.FileTag);
          }
          else
          {
            selectedTextBox.Text = selectedTextBox.Text.Insert(startPosition, fileTagsDialog.FileTag);
          }

          startPosition += fileTagsDialog.FileTag.Length;
        }

        // Focus and caret are restored only when the box no longer has focus; otherwise its caret
        // is left as it is.
        if (!selectedTextBox.Focused)
        {
          selectedTextBox.Focus();
          selectedTextBox.SelectionStart = startPosition;
          selectedTextBox.SelectionLength = 0;
          selectedTextBox.SelectedText = string.Empty;
        }
      }

      SetHeaderTextBox();
      SetTagInsertButtonEnabled();
    }
    private void TagInsertButton_MouseDown(object sender, MouseEventArgs e)
    {
      tagInsertButtonMouseDown = true;
    }
    private void TagInsertButton_MouseUp(object sender, MouseEventArgs e)
    {
      tagInsertButtonMouseDown = false;
    }
    /// <summary>
    /// A press that leaves the button moves focus to Browse and re-evaluates the tag button. The
    /// flag is cleared either way.
    /// </summary>
    private void TagInsertButton_MouseLeave(object sender, System.EventArgs e)
    {
      if (tagInsertButtonMouseDown)
      {
        BrowseButton.Focus();
        SetTagInsertButtonEnabled();
      }

      tagInsertButtonMouseDown = false;
    }

    /// <summary>
    /// When the section is collapsed, the header box shows a summary of folder and file, so it is
    /// made visible and refreshed. Expanding hides it again.
    /// </summary>
    private void FileAndFolderFlowPanel_Collapsed(object sender, EventArgs e)
    {
      FileNameHeaderTextBox.Visible = true;
      SetHeaderTextBox();
    }
    private void FileAndFolderFlowPanel_Expanded(object sender, EventArgs e)
    {
      FileNameHeaderTextBox.Visible = false;
      SetVisibleControls();
    }
    /// <summary>
    /// Resizing recomputes the summary, which is fitted to the header box.
    /// </summary>
    private void FileAndFolderFlowPanel_SizeChanged(object sender, EventArgs e)
    {
      SetHeaderTextBox();
    }

    /// <summary>
    /// Writes the check state to the view model only in file mode. It skips the write while a
    /// keystroke or tag insertion is clearing the box under ClearSaveToOriginal.
    /// </summary>
    private void SaveToOriginalCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      if (viewModel.FileMode && !viewModel.ClearSaveToOriginal)
        viewModel.SaveToOriginal.Value = SaveToOriginalCheckBox.Checked;
    }

    /// <summary>
    /// For an e-mail destination, shows the recipient, subject and message fields. Otherwise it
    /// shows the folder fields, Browse and the file name drop-down. The file name box keeps its
    /// visibility in both cases.
    /// </summary>
    private void SetVisibleControls()
    {
      bool isDestinationEmail = viewModel.IsDestinationEmail;

      NameLabel.Visible = isDestinationEmail;
      RecipientNameTextBox.Visible = isDestinationEmail;
      AddressLabel.Visible = isDestinationEmail;
      AddressTextBox.Visible = isDestinationEmail;
      EmailToDropDownButton.Visible = isDestinationEmail;
      SubjectLabel.Visible = isDestinationEmail;
      SubjectTextBox.Visible = isDestinationEmail;
      MessageLabel.Visible = isDestinationEmail;
      MessageTextBox.Visible = isDestinationEmail;
      FolderLabel.Visible = !isDestinationEmail;
      FolderTextBox.Visible = !isDestinationEmail;
      FolderDropDownButton.Visible = !isDestinationEmail;
      BrowseButton.Visible = !isDestinationEmail;

      SetFileAndFolderFlowPanelName();

      FileNameDropDownMenu.DropDownEnable = !isDestinationEmail;
      FileNameDropDownMenu.Visible = !isDestinationEmail;
    }

    /// <summary>
    /// The section title is the destination name for e-mail and the Save As text otherwise.
    /// </summary>
    internal void SetFileAndFolderFlowPanelName()
    {
      FileAndFolderFlowPanel.Text = viewModel.IsDestinationEmail ? viewModel.FileDestination.Selected : Properties.Resources.DropDownMenuItemSaveAs;
    }

    // Check if we are at a tag position for a single position
    private bool IsFileNamePositionTagReady(TextBox textBox, int position)
    {
      // For a file name there is no drive prefix, so only the tag check applies.
      if (IsCharPostionAtTag(textBox, position))
        return false;

      return true;
    }
    // Check if we are at a tag position for a single position
    private bool IsFolderPositionTagReady(TextBox textBox, int position)
    {
      //not at start where the drive should be
      if (IsCharPositionAtFolderDrivePosition(textBox, position))
        return false;

      //not inside another tag bracket
      if (IsCharPostionAtTag(textBox, position))
        return false;

      return true;
    }

    /// <summary>
    /// Reports whether a position falls within the drive or share prefix. For C:\Scans the :\ sits
    /// at index 1, so positions 0 to 2 count. For \\server\share\dir the prefix runs to the
    /// backslash after the share at index 14, so positions up to 14 count. Other forms have no
    /// prefix.
    /// </summary>
    private bool IsCharPositionAtFolderDrivePosition(TextBox textBox, int position)
    {
      int index = textBox.Text.IndexOf(@":\", StringComparison.Ordinal);
      int uncindex = textBox.Text.IndexOf(@"\\", StringComparison.Ordinal);

      if (index == 1)
      {
        if (position <= (index + 1))
          return true;
      }
      else if (uncindex == 0)
      {
        uncindex = textBox.Text.IndexOf(@"\", 2, StringComparison.Ordinal);
        if (uncindex > 0)
        {
          uncindex = textBox.Text.IndexOf(@"\", uncindex + 1, StringComparison.Ordinal);
          if (uncindex > 0)
          {
            if (position <= uncindex)
              return true;
          }
        }
      }

      return false;
    }
    /// <summary>
    /// Reports whether a position lies inside a tag, or before a closing bracket with no opening
    /// bracket ahead of it. In a&lt;Date&gt;b, position 3 has a &lt; at 1 and no &gt; before it, so
    /// it is inside. Position 7 has a &gt; at 6 after the &lt; and no &gt; after it, so it is
    /// outside.
    /// </summary>
    private bool IsCharPostionAtTag(TextBox textBox, int position)
    {
      int tagStartForward = -1, tagStartBackward = -1;
      if (position > 0)
      {
        tagStartForward = textBox.Text.LastIndexOf('<', position - 1);
        tagStartBackward = textBox.Text.LastIndexOf('>', position - 1);
      }
      int tagStopForward = textBox.Text.IndexOf('<', position);
      int tagStopBackward = textBox.Text.IndexOf('>', position);

      //we are not inside an open tag
      if (tagStartBackward >= tagStartForward)
      {
        //and no tag end follows before the next tag start
        if (tagStopBackward == -1 || (tagStopForward > -1 && tagStopForward < tagStopBackward))
          return false;
      }

      return true;
    }

    /// <summary>
    /// Decides the tag button state in priority order. It is disabled while a multipage file is
    /// open. It stays enabled while the button itself has focus, so moving focus onto it does not
    /// disable it. Otherwise it is enabled only when the last chosen box still has focus and its
    /// caret is at a valid tag position.
    /// </summary>
    private void SetTagInsertButtonEnabled()
    {
      if (BusinessEngine.IsInstanceReady && viewModel.IsMultipageFileOpen)
      {
        TagInsertButton.Enabled = false;
      }
      else if (TagInsertButton.Focused)
      {
        TagInsertButton.Enabled = true;
      }
      else if (textBoxSelected == TextBoxSelected.Folder)
      {
        TagInsertButton.Enabled = FolderTextBox.Focused && IsFolderPositionTagReady(FolderTextBox, FolderTextBox.SelectionStart);
      }
      else if (textBoxSelected == TextBoxSelected.File)
      {
        TagInsertButton.Enabled = FileNameTextBox.Focused && IsFileNamePositionTagReady(FileNameTextBox, FileNameTextBox.SelectionStart);
      }
      else
      {
        TagInsertButton.Enabled = false;
      }
    }

    private string GetExtensionFromBusinessParameters()
    {
      return viewModel.FileFormat.Value.GetExtension();
    }

    /// <summary>
    /// Refreshes the section title and, while the header box is visible, its summary. The current
    /// extension is appended unless the name already ends with it in any case, so scan with pdf
    /// shows scan.pdf and scan.PDF stays as it is. For e-mail the address is shown instead. Does
    /// nothing until the engine is enabled.
    /// </summary>
    private void SetHeaderTextBox()
    {
      if (!viewModel.IsEngineEnabled)
        return;

      SetFileAndFolderFlowPanelName();

      if (!FileNameHeaderTextBox.Visible)
        return;

      string fileName = FileNameTextBox.Text;
      string extension = "." + GetExtensionFromBusinessParameters();
      if (!fileName.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
        fileName += extension;

      FileNameHeaderTextBox.ScaleFont();

      FileNameHeaderTextBox.Text = viewModel.IsDestinationEmail
          ? AddressTextBox.Text
          : Helpers.CompressedFileNameString(FolderTextBox.Text, fileName, FileNameHeaderTextBox);
    }
    /// <summary>
    /// Gives the folder in which browsing starts. After PathTags.FormatStaticInfoTag, everything
    /// after the last separator before the first remaining tag is cut. If &lt;User&gt; remains a
    /// tag, C:\Scans\&lt;User&gt;\out becomes C:\Scans\. Any exception yields an empty string.
    /// </summary>
    private string GetFolderNameWithoutDynamicTags(string folder)
    {
      try
      {
        string currentFolder = PathTags.FormatStaticInfoTag(folder);
        int tagPos = currentFolder.IndexOf('<');
        if (tagPos >= 0)
        {
          int backslashPos = currentFolder.LastIndexOfAny("/\\".ToCharArray(), tagPos);
          if (backslashPos >= 0)
            currentFolder = currentFolder.Substring(0, backslashPos + 1);
        }
        return currentFolder;
      }
      catch (Exception)
      {
        return string.Empty;
      }
    }
    /// <summary>
    /// Removes complete tags, so scan_&lt;Date&gt;_&lt;Counter&gt; becomes scan__. An unclosed tag
    /// cuts the name there, so scan&lt;Da gives scan. Any exception yields an empty string.
    /// </summary>
    private string GetFileNameWithoutTags(string fileName)
    {
      try
      {
        //search to level 100.. no path should be more than 100 tags
        for (int i = 0; fileName.IndexOf('<') >= 0 && i < 100; ++i)
        {
          int startIndex = fileName.IndexOf('<');
          int endIndex = fileName.IndexOf('>', startIndex);
          if (endIndex > 0)
            fileName = fileName.Remove(startIndex, endIndex - startIndex + 1);
          else
            return fileName.Substring(0, startIndex);
        }
        return fileName;
      }
      catch (Exception)
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// Builds the destination header, the file and folder section with the format panel nested
    /// inside it, and the options table, all within one top-down wrap panel. It also wires several
    /// handlers that AddEventHandlers does not cover.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputFileControl));
      this.DestinationHeaderPanel = new IxroRo.FlowHeaderPanel();
      this.flowPanelAppearance1 = new IxroRo.FlowPanelAppearance(this.components);
      this.FileDestinationDropDownMenu = new IxroRo.ComboBox();
      this.FileAndFolderFlowPanel = new IxroRo.FlowHeaderPanel();
      this.SaveAsHeaderLayoutPanel = new IxroRo.TableLayoutPanelSimple();
      this.FileNameDropDownMenu = new IxroRo.ComboBox();
      this.FileNameHeaderTextBox = new IxroRo.TextBoxSimple();
      this.SaveAsTableLayoutPanel = new IxroRo.TableLayoutPanelSimple();
      this.FolderDropDownButton = new Galretia.SetupPanel.DropDownLists.FolderDropDownButton();
      this.SaveAsButtonPanel = new IxroRo.TableLayoutPanelSimple();
      this.BrowseButton = new IxroRo.ButtonSimple();
      this.TagInsertButton = new IxroRo.ButtonSimple();
      this.horizontalLine1 = new IxroRo.HorizontalLine();
      this.FolderTextBox = new IxroRo.TextBoxSimple();
      this.FileLabel = new System.Windows.Forms.Label();
      this.FolderLabel = new System.Windows.Forms.Label();
      this.FileNameTextBox = new IxroRo.TextBoxSimple();
      this.SaveToOriginalCheckBox = new IxroRo.CheckBoxSimple();
      this.AddressTextBox = new IxroRo.TextBoxSimple();
      this.AddressLabel = new IxroRo.LabelSimple();
      this.SubjectLabel = new IxroRo.LabelSimple();
      this.SubjectTextBox = new IxroRo.TextBoxSimple();
      this.MessageLabel = new IxroRo.LabelSimple();
      this.MessageTextBox = new IxroRo.TextBoxSimple();
      this.NameLabel = new IxroRo.LabelSimple();
      this.RecipientNameTextBox = new IxroRo.TextBoxSimple();
      this.EmailToDropDownButton = new IxroRo.DropDownButton();
      this.FileFormatFlowPanel = new IxroRo.FlowHeaderPanel();
      this.flowPanelAppearance2 = new IxroRo.FlowPanelAppearance(this.components);
      this.FileFormatMenu = new IxroRo.ComboBox();
      this.outputFileFormatOptionsPanel = new Galretia.SetupPanel.OutputFileFormatOptionsPanel();
      this.OptionsFlowPanel = new IxroRo.FlowHeaderPanel();
      this.OptionsPanel = new IxroRo.TableLayoutPanelSimple();
      this.IfFileExistLabel = new System.Windows.Forms.Label();
      this.IfFileExistComboBox = new IxroRo.ComboBox();
      this.horizontalLineColorSpace = new IxroRo.HorizontalLine();
      this.ColorSpaceLabel = new System.Windows.Forms.Label();
      this.ColorSpaceComboBox = new IxroRo.ComboBox();
      this.ICCProfileLabel = new System.Windows.Forms.Label();
      this.ICCProfileComboBox = new IxroRo.ComboBox();
      this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.flowPanel1 = new IxroRo.WrapPanel();
      this.labelRenderingIntent = new System.Windows.Forms.Label();
      this.comboBoxRenderingIntent = new IxroRo.ComboBox();
      ((System.ComponentModel.ISupportInitialize)(this.DestinationHeaderPanel)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.DestinationHeaderPanel.PanelHeader)).BeginInit();
      this.DestinationHeaderPanel.PanelHeader.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.DestinationHeaderPanel.PanelMain)).BeginInit();
      this.DestinationHeaderPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.FileAndFolderFlowPanel)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.FileAndFolderFlowPanel.PanelHeader)).BeginInit();
      this.FileAndFolderFlowPanel.PanelHeader.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.FileAndFolderFlowPanel.PanelMain)).BeginInit();
      this.FileAndFolderFlowPanel.PanelMain.SuspendLayout();
      this.FileAndFolderFlowPanel.SuspendLayout();
      this.SaveAsHeaderLayoutPanel.SuspendLayout();
      this.SaveAsTableLayoutPanel.SuspendLayout();
      this.SaveAsButtonPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.FileFormatFlowPanel)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.FileFormatFlowPanel.PanelHeader)).BeginInit();
      this.FileFormatFlowPanel.PanelHeader.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.FileFormatFlowPanel.PanelMain)).BeginInit();
      this.FileFormatFlowPanel.PanelMain.SuspendLayout();
      this.FileFormatFlowPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.OptionsFlowPanel)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.OptionsFlowPanel.PanelHeader)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.OptionsFlowPanel.PanelMain)).BeginInit();
      this.OptionsFlowPanel.PanelMain.SuspendLayout();
      this.OptionsFlowPanel.SuspendLayout();
      this.OptionsPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.flowPanel1)).BeginInit();
      this.flowPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // DestinationHeaderPanel
      // 
      this.DestinationHeaderPanel.Appearance = this.flowPanelAppearance1;
      this.DestinationHeaderPanel.HeaderOnly = true;
      resources.ApplyResources(this.DestinationHeaderPanel, "DestinationHeaderPanel");
      this.DestinationHeaderPanel.Name = "DestinationHeaderPanel";
      // 
      // DestinationHeaderPanel.PanelHeader
      // 
      resources.ApplyResources(this.DestinationHeaderPanel.PanelHeader, "DestinationHeaderPanel.HeaderPanel");
      this.DestinationHeaderPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
      this.DestinationHeaderPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
      this.DestinationHeaderPanel.PanelHeader.BorderThickness = 0;
      this.DestinationHeaderPanel.PanelHeader.Controls.Add(this.FileDestinationDropDownMenu);
      this.DestinationHeaderPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.UseControlOrder;
      this.DestinationHeaderPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
      this.DestinationHeaderPanel.PanelHeader.ManualLayout = false;
      this.DestinationHeaderPanel.PanelHeader.Name = "HeaderPanel";
      this.DestinationHeaderPanel.PanelHeader.RoundedRectRadiusLower = 0;
      this.DestinationHeaderPanel.PanelHeader.RoundedRectRadiusUpper = 1;
      // 
      // DestinationHeaderPanel.PanelMain
      // 
      this.DestinationHeaderPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
      this.DestinationHeaderPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
      this.DestinationHeaderPanel.PanelMain.BorderThickness = 1;
      this.DestinationHeaderPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.UseControlOrder;
      resources.ApplyResources(this.DestinationHeaderPanel.PanelMain, "DestinationHeaderPanel.MainPanel");
      this.DestinationHeaderPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
      this.DestinationHeaderPanel.PanelMain.ManualLayout = false;
      this.DestinationHeaderPanel.PanelMain.Name = "MainPanel";
      this.DestinationHeaderPanel.PanelMain.RoundedRectRadiusLower = 1;
      this.DestinationHeaderPanel.PanelMain.RoundedRectRadiusUpper = 0;
      // 
      // flowPanelAppearance1
      // 
      this.flowPanelAppearance1.BorderColor = System.Drawing.Color.Transparent;
      this.flowPanelAppearance1.ButtonAlignment = IxroRo.Alignment.Right;
      this.flowPanelAppearance1.ButtonBorderColor = System.Drawing.Color.DarkGray;
      this.flowPanelAppearance1.ButtonMargin = new System.Windows.Forms.Padding(5, 0, 7, 0);
      this.flowPanelAppearance1.ExpandButtonBackColor = System.Drawing.Color.Gainsboro;
      this.flowPanelAppearance1.ExpandButtonBorderColor = System.Drawing.Color.DarkGray;
      this.flowPanelAppearance1.ExpandButtonForeColor = System.Drawing.Color.DimGray;
      this.flowPanelAppearance1.ExpandButtonSize = IxroRo.ExpandButtonSize.Small;
      this.flowPanelAppearance1.HeaderBackgroundImage = null;
      this.flowPanelAppearance1.HeaderColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
      this.flowPanelAppearance1.HeaderHeight = 20;
      this.flowPanelAppearance1.HeaderMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
      this.flowPanelAppearance1.LineColor = System.Drawing.Color.LightGray;
      this.flowPanelAppearance1.PanelColor = System.Drawing.Color.Transparent;
      this.flowPanelAppearance1.PanelExpandCollapseTime = 250;
      this.flowPanelAppearance1.RoundedRectRadius = 1;
      this.flowPanelAppearance1.ShowHeaderLineWhenExpanded = true;
      // 
      // FileDestinationDropDownMenu
      // 
      resources.ApplyResources(this.FileDestinationDropDownMenu, "FileDestinationDropDownMenu");
      this.FileDestinationDropDownMenu.BackColor = System.Drawing.Color.Transparent;
      this.FileDestinationDropDownMenu.DropDownEnable = true;
      this.FileDestinationDropDownMenu.ForeColor = System.Drawing.Color.Black;
      this.FileDestinationDropDownMenu.ForeColorDisabled = System.Drawing.SystemColors.GrayText;
      this.FileDestinationDropDownMenu.Name = "FileDestinationDropDownMenu";
      this.FileDestinationDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.FileDestinationDropDownMenu.MenuItemSelected += new System.EventHandler<int>(this.DestinationDropDownMenu_MenuItemSelected);
      // 
      // FileAndFolderFlowPanel
      // 
      this.FileAndFolderFlowPanel.Appearance = this.flowPanelAppearance1;
      this.FileAndFolderFlowPanel.HeaderOnly = false;
      resources.ApplyResources(this.FileAndFolderFlowPanel, "FileAndFolderFlowPanel");
      this.FileAndFolderFlowPanel.Name = "FileAndFolderFlowPanel";
      // 
      // FileAndFolderFlowPanel.PanelHeader
      // 
      resources.ApplyResources(this.FileAndFolderFlowPanel.PanelHeader, "FileAndFolderFlowPanel.HeaderPanel");
      this.FileAndFolderFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
      this.FileAndFolderFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
      this.FileAndFolderFlowPanel.PanelHeader.BorderThickness = 0;
      this.FileAndFolderFlowPanel.PanelHeader.Controls.Add(this.SaveAsHeaderLayoutPanel);
      this.FileAndFolderFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.UseControlOrder;
      this.FileAndFolderFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
      this.FileAndFolderFlowPanel.PanelHeader.ManualLayout = true;
      this.FileAndFolderFlowPanel.PanelHeader.Name = "HeaderPanel";
      this.FileAndFolderFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
      this.FileAndFolderFlowPanel.PanelHeader.RoundedRectRadiusUpper = 1;
      // 
      // FileAndFolderFlowPanel.PanelMain
      // 
      resources.ApplyResources(this.FileAndFolderFlowPanel.PanelMain, "FileAndFolderFlowPanel.MainPanel");
      this.FileAndFolderFlowPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
      this.FileAndFolderFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
      this.FileAndFolderFlowPanel.PanelMain.BorderThickness = 0;
      this.FileAndFolderFlowPanel.PanelMain.Controls.Add(this.SaveAsTableLayoutPanel);
      this.FileAndFolderFlowPanel.PanelMain.Controls.Add(this.FileFormatFlowPanel);
      this.FileAndFolderFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.UseControlOrder;
      this.FileAndFolderFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
      this.FileAndFolderFlowPanel.PanelMain.ManualLayout = false;
      this.FileAndFolderFlowPanel.PanelMain.Name = "MainPanel";
      this.FileAndFolderFlowPanel.PanelMain.RoundedRectRadiusLower = 1;
      this.FileAndFolderFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
      // 
      // SaveAsHeaderLayoutPanel
      // 
      resources.ApplyResources(this.SaveAsHeaderLayoutPanel, "SaveAsHeaderLayoutPanel");
      this.SaveAsHeaderLayoutPanel.BackColor = System.Drawing.Color.Transparent;
      this.SaveAsHeaderLayoutPanel.Controls.Add(this.FileNameDropDownMenu, 1, 0);
      this.SaveAsHeaderLayoutPanel.Controls.Add(this.FileNameHeaderTextBox, 0, 0);
      this.SaveAsHeaderLayoutPanel.ForeColor = System.Drawing.Color.Black;
      this.SaveAsHeaderLayoutPanel.Name = "SaveAsHeaderLayoutPanel";
      this.SaveAsHeaderLayoutPanel.Click += new System.EventHandler(this.SaveAsHeaderLayoutPanel_Click);
      // 
      // FileNameDropDownMenu
      // 
      resources.ApplyResources(this.FileNameDropDownMenu, "FileNameDropDownMenu");
      this.FileNameDropDownMenu.BackColor = System.Drawing.Color.Transparent;
      this.FileNameDropDownMenu.DropDownEnable = true;
      this.FileNameDropDownMenu.ForeColor = System.Drawing.Color.Black;
      this.FileNameDropDownMenu.ForeColorDisabled = System.Drawing.SystemColors.GrayText;
      this.FileNameDropDownMenu.Name = "FileNameDropDownMenu";
      this.FileNameDropDownMenu.ShowTextField = false;
      this.FileNameDropDownMenu.Tag = "1";
      this.FileNameDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // FileNameHeaderTextBox
      // 
      resources.ApplyResources(this.FileNameHeaderTextBox, "FileNameHeaderTextBox");
      this.FileNameHeaderTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
      this.FileNameHeaderTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.FileNameHeaderTextBox.ForeColor = System.Drawing.Color.Black;
      this.FileNameHeaderTextBox.Name = "FileNameHeaderTextBox";
      this.FileNameHeaderTextBox.ReadOnly = true;
      this.FileNameHeaderTextBox.TabStop = false;
      this.FileNameHeaderTextBox.Tag = "1";
      // 
      // SaveAsTableLayoutPanel
      // 
      resources.ApplyResources(this.SaveAsTableLayoutPanel, "SaveAsTableLayoutPanel");
      this.SaveAsTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
      this.SaveAsTableLayoutPanel.Controls.Add(this.FolderDropDownButton, 2, 5);
      this.SaveAsTableLayoutPanel.Controls.Add(this.SaveAsButtonPanel, 0, 7);
      this.SaveAsTableLayoutPanel.Controls.Add(this.horizontalLine1, 0, 8);
      this.SaveAsTableLayoutPanel.Controls.Add(this.FolderTextBox, 1, 5);
      this.SaveAsTableLayoutPanel.Controls.Add(this.FileLabel, 0, 6);
      this.SaveAsTableLayoutPanel.Controls.Add(this.FolderLabel, 0, 5);
      this.SaveAsTableLayoutPanel.Controls.Add(this.FileNameTextBox, 1, 6);
      this.SaveAsTableLayoutPanel.Controls.Add(this.SaveToOriginalCheckBox, 0, 0);
      this.SaveAsTableLayoutPanel.Controls.Add(this.AddressTextBox, 1, 2);
      this.SaveAsTableLayoutPanel.Controls.Add(this.AddressLabel, 0, 2);
      this.SaveAsTableLayoutPanel.Controls.Add(this.SubjectLabel, 0, 3);
      this.SaveAsTableLayoutPanel.Controls.Add(this.SubjectTextBox, 1, 3);
      this.SaveAsTableLayoutPanel.Controls.Add(this.MessageLabel, 0, 4);
      this.SaveAsTableLayoutPanel.Controls.Add(this.MessageTextBox, 1, 4);
      this.SaveAsTableLayoutPanel.Controls.Add(this.NameLabel, 0, 1);
      this.SaveAsTableLayoutPanel.Controls.Add(this.RecipientNameTextBox, 1, 1);
      this.SaveAsTableLayoutPanel.Controls.Add(this.EmailToDropDownButton, 2, 1);
      this.SaveAsTableLayoutPanel.ForeColor = System.Drawing.Color.Black;
      this.SaveAsTableLayoutPanel.Name = "SaveAsTableLayoutPanel";
      // 
      // FolderDropDownButton
      // 
      resources.ApplyResources(this.FolderDropDownButton, "FolderDropDownButton");
      this.FolderDropDownButton.DropDownEnable = true;
      this.FolderDropDownButton.ForeColor = System.Drawing.Color.White;
      this.FolderDropDownButton.Name = "FolderDropDownButton";
      // 
      // SaveAsButtonPanel
      // 
      resources.ApplyResources(this.SaveAsButtonPanel, "SaveAsButtonPanel");
      this.SaveAsButtonPanel.BackColor = System.Drawing.Color.Transparent;
      this.SaveAsTableLayoutPanel.SetColumnSpan(this.SaveAsButtonPanel, 3);
      this.SaveAsButtonPanel.Controls.Add(this.BrowseButton, 0, 0);
      this.SaveAsButtonPanel.Controls.Add(this.TagInsertButton, 1, 0);
      this.SaveAsButtonPanel.ForeColor = System.Drawing.Color.Black;
      this.SaveAsButtonPanel.Name = "SaveAsButtonPanel";
      this.SaveAsButtonPanel.Resize += new System.EventHandler(this.SaveAsButtonPanel_Resize);
      // 
      // BrowseButton
      // 
      resources.ApplyResources(this.BrowseButton, "BrowseButton");
      this.BrowseButton.BackColor = System.Drawing.Color.DimGray;
      this.BrowseButton.FlatAppearance.BorderSize = 0;
      this.BrowseButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
      this.BrowseButton.ForeColor = System.Drawing.Color.White;
      this.BrowseButton.Header = false;
      this.BrowseButton.IgnoreSwipe = false;
      this.BrowseButton.Name = "BrowseButton";
      this.BrowseButton.UseVisualStyleBackColor = false;
      this.BrowseButton.Click += new System.EventHandler(this.BrowseButton_Click);
      // 
      // TagInsertButton
      // 
      resources.ApplyResources(this.TagInsertButton, "TagInsertButton");
      this.TagInsertButton.BackColor = System.Drawing.Color.DimGray;
      this.TagInsertButton.FlatAppearance.BorderSize = 0;
      this.TagInsertButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
      this.TagInsertButton.ForeColor = System.Drawing.Color.White;
      this.TagInsertButton.Header = false;
      this.TagInsertButton.IgnoreSwipe = false;
      this.TagInsertButton.Name = "TagInsertButton";
      this.TagInsertButton.UseVisualStyleBackColor = false;
      this.TagInsertButton.Click += new System.EventHandler(this.TagInsertButton_Click);
      // 
      // horizontalLine1
      // 
      resources.ApplyResources(this.horizontalLine1, "horizontalLine1");
      this.horizontalLine1.BackColor = System.Drawing.Color.Transparent;
      this.SaveAsTableLayoutPanel.SetColumnSpan(this.horizontalLine1, 3);
      this.horizontalLine1.DoubleLine = false;
      this.horizontalLine1.ForeColor = System.Drawing.Color.Black;
      this.horizontalLine1.LineColor = System.Drawing.Color.Silver;
      this.horizontalLine1.LineMargin = new System.Windows.Forms.Padding(0);
      this.horizontalLine1.Name = "horizontalLine1";
      this.horizontalLine1.TabStop = false;
      // 
      // FolderTextBox
      // 
      resources.ApplyResources(this.FolderTextBox, "FolderTextBox");
      this.FolderTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
      this.FolderTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.FolderTextBox.ForeColor = System.Drawing.Color.White;
      this.FolderTextBox.Name = "FolderTextBox";
      // 
      // FileLabel
      // 
      resources.ApplyResources(this.FileLabel, "FileLabel");
      this.FileLabel.BackColor = System.Drawing.Color.Transparent;
      this.FileLabel.ForeColor = System.Drawing.Color.White;
      this.FileLabel.Name = "FileLabel";
      // 
      // FolderLabel
      // 
      resources.ApplyResources(this.FolderLabel, "FolderLabel");
      this.FolderLabel.BackColor = System.Drawing.Color.Transparent;
      this.FolderLabel.ForeColor = System.Drawing.Color.White;
      this.FolderLabel.Name = "FolderLabel";
      // 
      // FileNameTextBox
      // 
      resources.ApplyResources(this.FileNameTextBox, "FileNameTextBox");
      this.FileNameTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
      this.FileNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.SaveAsTableLayoutPanel.SetColumnSpan(this.FileNameTextBox, 2);
      this.FileNameTextBox.ForeColor = System.Drawing.Color.White;
      this.FileNameTextBox.Name = "FileNameTextBox";
      // 
      // SaveToOriginalCheckBox
      // 
      resources.ApplyResources(this.SaveToOriginalCheckBox, "SaveToOriginalCheckBox");
      this.SaveToOriginalCheckBox.BackColor = System.Drawing.Color.Transparent;
      this.SaveAsTableLayoutPanel.SetColumnSpan(this.SaveToOriginalCheckBox, 3);
      this.SaveToOriginalCheckBox.ForeColor = System.Drawing.Color.White;
      this.SaveToOriginalCheckBox.Name = "SaveToOriginalCheckBox";
      this.SaveToOriginalCheckBox.UseVisualStyleBackColor = false;
      this.SaveToOriginalCheckBox.CheckedChanged += new System.EventHandler(this.SaveToOriginalCheckBox_CheckedChanged);
      // 
      // AddressTextBox
      // 
      resources.ApplyResources(this.AddressTextBox, "AddressTextBox");
      this.AddressTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
      this.AddressTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.SaveAsTableLayoutPanel.SetColumnSpan(this.AddressTextBox, 2);
      this.AddressTextBox.ForeColor = System.Drawing.Color.White;
      this.AddressTextBox.Name = "AddressTextBox";
      // 
      // AddressLabel
      // 
      resources.ApplyResources(this.AddressLabel, "AddressLabel");
      this.AddressLabel.ForeColor = System.Drawing.Color.White;
      this.AddressLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
      this.AddressLabel.Name = "AddressLabel";
      // 
      // SubjectLabel
      // 
      resources.ApplyResources(this.SubjectLabel, "SubjectLabel");
      this.SubjectLabel.ForeColor = System.Drawing.Color.White;
      this.SubjectLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
      this.SubjectLabel.Name = "SubjectLabel";
      // 
      // SubjectTextBox
      // 
      resources.ApplyResources(this.SubjectTextBox, "SubjectTextBox");
      this.SubjectTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
      this.SubjectTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.SaveAsTableLayoutPanel.SetColumnSpan(this.SubjectTextBox, 2);
      this.SubjectTextBox.ForeColor = System.Drawing.Color.White;
      this.SubjectTextBox.Name = "SubjectTextBox";
      // 
      // MessageLabel
      // 
      resources.ApplyResources(this.MessageLabel, "MessageLabel");
      this.MessageLabel.ForeColor = System.Drawing.Color.White;
      this.MessageLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
      this.MessageLabel.Name = "MessageLabel";
      // 
      // MessageTextBox
      // 
      resources.ApplyResources(this.MessageTextBox, "MessageTextBox");
      this.MessageTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
      this.MessageTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.SaveAsTableLayoutPanel.SetColumnSpan(this.MessageTextBox, 2);
      this.MessageTextBox.ForeColor = System.Drawing.Color.White;
      this.MessageTextBox.Name = "MessageTextBox";
      // 
      // NameLabel
      // 
      resources.ApplyResources(this.NameLabel, "NameLabel");
      this.NameLabel.ForeColor = System.Drawing.Color.White;
      this.NameLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
      this.NameLabel.Name = "NameLabel";
      // 
      // RecipientNameTextBox
      // 
      resources.ApplyResources(this.RecipientNameTextBox, "RecipientNameTextBox");
      this.RecipientNameTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
      this.RecipientNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.RecipientNameTextBox.ForeColor = System.Drawing.Color.White;
      this.RecipientNameTextBox.Name = "RecipientNameTextBox";
      // 
      // EmailToDropDownButton
      // 
      resources.ApplyResources(this.EmailToDropDownButton, "EmailToDropDownButton");
      this.EmailToDropDownButton.DropDownEnable = true;
      this.EmailToDropDownButton.ForeColor = System.Drawing.Color.White;
      this.EmailToDropDownButton.Name = "EmailToDropDownButton";
      // 
      // FileFormatFlowPanel
      // 
      this.FileFormatFlowPanel.Appearance = this.flowPanelAppearance2;
      this.FileFormatFlowPanel.BackColor = System.Drawing.Color.Transparent;
      this.FileFormatFlowPanel.ForeColor = System.Drawing.Color.Black;
      this.FileFormatFlowPanel.HeaderOnly = false;
      resources.ApplyResources(this.FileFormatFlowPanel, "FileFormatFlowPanel");
      this.FileFormatFlowPanel.Name = "FileFormatFlowPanel";
      // 
      // FileFormatFlowPanel.PanelHeader
      // 
      resources.ApplyResources(this.FileFormatFlowPanel.PanelHeader, "FileFormatFlowPanel.HeaderPanel");
      this.FileFormatFlowPanel.PanelHeader.BackColor = System.Drawing.Color.Transparent;
      this.FileFormatFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
      this.FileFormatFlowPanel.PanelHeader.BorderThickness = 1;
      this.FileFormatFlowPanel.PanelHeader.Controls.Add(this.FileFormatMenu);
      this.FileFormatFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.UseControlOrder;
      this.FileFormatFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
      this.FileFormatFlowPanel.PanelHeader.ForeColor = System.Drawing.Color.White;
      this.FileFormatFlowPanel.PanelHeader.ManualLayout = false;
      this.FileFormatFlowPanel.PanelHeader.Name = "HeaderPanel";
      this.FileFormatFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
      this.FileFormatFlowPanel.PanelHeader.RoundedRectRadiusUpper = 1;
      // 
      // FileFormatFlowPanel.PanelMain
      // 
      resources.ApplyResources(this.FileFormatFlowPanel.PanelMain, "FileFormatFlowPanel.MainPanel");
      this.FileFormatFlowPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
      this.FileFormatFlowPanel.PanelMain.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
      this.FileFormatFlowPanel.PanelMain.BorderThickness = 1;
      this.FileFormatFlowPanel.PanelMain.Controls.Add(this.outputFileFormatOptionsPanel);
      this.FileFormatFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.UseControlOrder;
      this.FileFormatFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
      this.FileFormatFlowPanel.PanelMain.ManualLayout = false;
      this.FileFormatFlowPanel.PanelMain.Name = "MainPanel";
      this.FileFormatFlowPanel.PanelMain.RoundedRectRadiusLower = 1;
      this.FileFormatFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
      // 
      // flowPanelAppearance2
      // 
      this.flowPanelAppearance2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
      this.flowPanelAppearance2.ButtonAlignment = IxroRo.Alignment.Left;
      this.flowPanelAppearance2.ButtonBorderColor = System.Drawing.Color.DarkGray;
      this.flowPanelAppearance2.ButtonMargin = new System.Windows.Forms.Padding(7, 0, 5, 0);
      this.flowPanelAppearance2.ExpandButtonBackColor = System.Drawing.Color.Gainsboro;
      this.flowPanelAppearance2.ExpandButtonBorderColor = System.Drawing.Color.DarkGray;
      this.flowPanelAppearance2.ExpandButtonForeColor = System.Drawing.Color.DimGray;
      this.flowPanelAppearance2.ExpandButtonSize = IxroRo.ExpandButtonSize.Small;
      this.flowPanelAppearance2.HeaderBackgroundImage = null;
      this.flowPanelAppearance2.HeaderColor = System.Drawing.Color.Transparent;
      this.flowPanelAppearance2.HeaderHeight = 24;
      this.flowPanelAppearance2.HeaderMargin = new System.Windows.Forms.Padding(1, 0, 0, 0);
      this.flowPanelAppearance2.LineColor = System.Drawing.Color.LightGray;
      this.flowPanelAppearance2.PanelColor = System.Drawing.Color.Transparent;
      this.flowPanelAppearance2.PanelExpandCollapseTime = 250;
      this.flowPanelAppearance2.RoundedRectRadius = 1;
      this.flowPanelAppearance2.ShowHeaderLineWhenExpanded = true;
      // 
      // FileFormatMenu
      // 
      resources.ApplyResources(this.FileFormatMenu, "FileFormatMenu");
      this.FileFormatMenu.DropDownEnable = true;
      this.FileFormatMenu.ForeColorDisabled = System.Drawing.Color.White;
      this.FileFormatMenu.Name = "FileFormatMenu";
      this.FileFormatMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // outputFileFormatOptionsPanel
      // 
      resources.ApplyResources(this.outputFileFormatOptionsPanel, "outputFileFormatOptionsPanel");
      this.outputFileFormatOptionsPanel.BackColor = System.Drawing.Color.Transparent;
      this.outputFileFormatOptionsPanel.Name = "outputFileFormatOptionsPanel";
      // 
      // OptionsFlowPanel
      // 
      this.OptionsFlowPanel.Appearance = this.flowPanelAppearance1;
      this.OptionsFlowPanel.HeaderOnly = false;
      resources.ApplyResources(this.OptionsFlowPanel, "OptionsFlowPanel");
      this.OptionsFlowPanel.Name = "OptionsFlowPanel";
      // 
      // OptionsFlowPanel.PanelHeader
      // 
      resources.ApplyResources(this.OptionsFlowPanel.PanelHeader, "OptionsFlowPanel.HeaderPanel");
      this.OptionsFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
      this.OptionsFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
      this.OptionsFlowPanel.PanelHeader.BorderThickness = 0;
      this.OptionsFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.UseControlOrder;
      this.OptionsFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
      this.OptionsFlowPanel.PanelHeader.ManualLayout = false;
      this.OptionsFlowPanel.PanelHeader.Name = "HeaderPanel";
      this.OptionsFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
      this.OptionsFlowPanel.PanelHeader.RoundedRectRadiusUpper = 1;
      // 
      // OptionsFlowPanel.PanelMain
      // 
      resources.ApplyResources(this.OptionsFlowPanel.PanelMain, "OptionsFlowPanel.MainPanel");
      this.OptionsFlowPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
      this.OptionsFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
      this.OptionsFlowPanel.PanelMain.BorderThickness = 0;
      this.OptionsFlowPanel.PanelMain.Controls.Add(this.OptionsPanel);
      this.OptionsFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.UseControlOrder;
      this.OptionsFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
      this.OptionsFlowPanel.PanelMain.ManualLayout = false;
      this.OptionsFlowPanel.PanelMain.Name = "MainPanel";
      this.OptionsFlowPanel.PanelMain.RoundedRectRadiusLower = 1;
      this.OptionsFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
      // 
      // OptionsPanel
      // 
      resources.ApplyResources(this.OptionsPanel, "OptionsPanel");
      this.OptionsPanel.BackColor = System.Drawing.Color.Transparent;
      this.OptionsPanel.Controls.Add(this.comboBoxRenderingIntent, 1, 4);
      this.OptionsPanel.Controls.Add(this.labelRenderingIntent, 0, 4);
      this.OptionsPanel.Controls.Add(this.IfFileExistLabel, 0, 0);
      this.OptionsPanel.Controls.Add(this.IfFileExistComboBox, 1, 0);
      this.OptionsPanel.Controls.Add(this.horizontalLineColorSpace, 0, 1);
      this.OptionsPanel.Controls.Add(this.ColorSpaceLabel, 0, 2);
      this.OptionsPanel.Controls.Add(this.ColorSpaceComboBox, 1, 2);
      this.OptionsPanel.Controls.Add(this.ICCProfileLabel, 0, 3);
      this.OptionsPanel.Controls.Add(this.ICCProfileComboBox, 1, 3);
      this.OptionsPanel.ForeColor = System.Drawing.Color.Black;
      this.OptionsPanel.Name = "OptionsPanel";
      // 
      // IfFileExistLabel
      // 
      resources.ApplyResources(this.IfFileExistLabel, "IfFileExistLabel");
      this.IfFileExistLabel.BackColor = System.Drawing.Color.Transparent;
      this.IfFileExistLabel.ForeColor = System.Drawing.Color.White;
      this.IfFileExistLabel.Name = "IfFileExistLabel";
      // 
      // IfFileExistComboBox
      // 
      resources.ApplyResources(this.IfFileExistComboBox, "IfFileExistComboBox");
      this.IfFileExistComboBox.BackColor = System.Drawing.Color.Transparent;
      this.IfFileExistComboBox.DropDownEnable = true;
      this.IfFileExistComboBox.ForeColor = System.Drawing.Color.White;
      this.IfFileExistComboBox.ForeColorDisabled = System.Drawing.Color.DimGray;
      this.IfFileExistComboBox.Name = "IfFileExistComboBox";
      this.IfFileExistComboBox.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // horizontalLineColorSpace
      // 
      resources.ApplyResources(this.horizontalLineColorSpace, "horizontalLineColorSpace");
      this.horizontalLineColorSpace.BackColor = System.Drawing.Color.Transparent;
      this.OptionsPanel.SetColumnSpan(this.horizontalLineColorSpace, 2);
      this.horizontalLineColorSpace.DoubleLine = false;
      this.horizontalLineColorSpace.ForeColor = System.Drawing.Color.Black;
      this.horizontalLineColorSpace.LineColor = System.Drawing.Color.Silver;
      this.horizontalLineColorSpace.LineMargin = new System.Windows.Forms.Padding(0);
      this.horizontalLineColorSpace.Name = "horizontalLineColorSpace";
      this.horizontalLineColorSpace.TabStop = false;
      // 
      // ColorSpaceLabel
      // 
      resources.ApplyResources(this.ColorSpaceLabel, "ColorSpaceLabel");
      this.ColorSpaceLabel.BackColor = System.Drawing.Color.Transparent;
      this.ColorSpaceLabel.ForeColor = System.Drawing.Color.White;
      this.ColorSpaceLabel.Name = "ColorSpaceLabel";
      // 
      // ColorSpaceComboBox
      // 
      resources.ApplyResources(this.ColorSpaceComboBox, "ColorSpaceComboBox");
      this.ColorSpaceComboBox.BackColor = System.Drawing.Color.Transparent;
      this.ColorSpaceComboBox.DropDownEnable = true;
      this.ColorSpaceComboBox.ForeColor = System.Drawing.Color.White;
      this.ColorSpaceComboBox.ForeColorDisabled = System.Drawing.Color.DimGray;
      this.ColorSpaceComboBox.Name = "ColorSpaceComboBox";
      this.ColorSpaceComboBox.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // ICCProfileLabel
      // 
      resources.ApplyResources(this.ICCProfileLabel, "ICCProfileLabel");
      this.ICCProfileLabel.BackColor = System.Drawing.Color.Transparent;
      this.ICCProfileLabel.ForeColor = System.Drawing.Color.White;
      this.ICCProfileLabel.Name = "ICCProfileLabel";
      // 
      // ICCProfileComboBox
      // 
      resources.ApplyResources(this.ICCProfileComboBox, "ICCProfileComboBox");
      this.ICCProfileComboBox.BackColor = System.Drawing.Color.Transparent;
      this.ICCProfileComboBox.DropDownEnable = true;
      this.ICCProfileComboBox.ForeColor = System.Drawing.Color.White;
      this.ICCProfileComboBox.ForeColorDisabled = System.Drawing.Color.DimGray;
      this.ICCProfileComboBox.Name = "ICCProfileComboBox";
      this.ICCProfileComboBox.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // flowPanel1
      // 
      resources.ApplyResources(this.flowPanel1, "flowPanel1");
      this.flowPanel1.BackColor = System.Drawing.Color.Transparent;
      this.flowPanel1.BorderColor = System.Drawing.Color.Transparent;
      this.flowPanel1.BorderThickness = 0;
      this.flowPanel1.Controls.Add(this.DestinationHeaderPanel);
      this.flowPanel1.Controls.Add(this.FileAndFolderFlowPanel);
      this.flowPanel1.Controls.Add(this.OptionsFlowPanel);
      this.flowPanel1.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.UseControlOrder;
      this.flowPanel1.Flow = System.Windows.Forms.FlowDirection.TopDown;
      this.flowPanel1.ManualLayout = false;
      this.flowPanel1.Name = "flowPanel1";
      this.flowPanel1.RoundedRectRadiusLower = 0;
      this.flowPanel1.RoundedRectRadiusUpper = 0;
      // 
      // labelRenderingIntent
      // 
      resources.ApplyResources(this.labelRenderingIntent, "labelRenderingIntent");
      this.labelRenderingIntent.BackColor = System.Drawing.Color.Transparent;
      this.labelRenderingIntent.ForeColor = System.Drawing.Color.White;
      this.labelRenderingIntent.Name = "labelRenderingIntent";
      // 
      // comboBoxRenderingIntent
      // 
      resources.ApplyResources(this.comboBoxRenderingIntent, "comboBoxRenderingIntent");
      this.comboBoxRenderingIntent.BackColor = System.Drawing.Color.Transparent;
      this.comboBoxRenderingIntent.DropDownEnable = true;
      this.comboBoxRenderingIntent.ForeColor = System.Drawing.Color.White;
      this.comboBoxRenderingIntent.ForeColorDisabled = System.Drawing.Color.DimGray;
      this.comboBoxRenderingIntent.Name = "comboBoxRenderingIntent";
      this.comboBoxRenderingIntent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // OutputFileControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
      this.Controls.Add(this.flowPanel1);
      this.Cursor = System.Windows.Forms.Cursors.Default;
      resources.ApplyResources(this, "$this");
      this.Name = "OutputFileControl";
      this.Load += new System.EventHandler(this.OutputFileControl_Load);
      ((System.ComponentModel.ISupportInitialize)(this.DestinationHeaderPanel.PanelHeader)).EndInit();
      this.DestinationHeaderPanel.PanelHeader.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.DestinationHeaderPanel.PanelMain)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.DestinationHeaderPanel)).EndInit();
      this.DestinationHeaderPanel.ResumeLayout(false);
      this.DestinationHeaderPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.FileAndFolderFlowPanel.PanelHeader)).EndInit();
      this.FileAndFolderFlowPanel.PanelHeader.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.FileAndFolderFlowPanel.PanelMain)).EndInit();
      this.FileAndFolderFlowPanel.PanelMain.ResumeLayout(false);
      this.FileAndFolderFlowPanel.PanelMain.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.FileAndFolderFlowPanel)).EndInit();
      this.FileAndFolderFlowPanel.ResumeLayout(false);
      this.FileAndFolderFlowPanel.PerformLayout();
      this.SaveAsHeaderLayoutPanel.ResumeLayout(false);
      this.SaveAsHeaderLayoutPanel.PerformLayout();
      this.SaveAsTableLayoutPanel.ResumeLayout(false);
      this.SaveAsTableLayoutPanel.PerformLayout();
      this.SaveAsButtonPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.FileFormatFlowPanel.PanelHeader)).EndInit();
      this.FileFormatFlowPanel.PanelHeader.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.FileFormatFlowPanel.PanelMain)).EndInit();
      this.FileFormatFlowPanel.PanelMain.ResumeLayout(false);
      this.FileFormatFlowPanel.PanelMain.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.FileFormatFlowPanel)).EndInit();
      this.FileFormatFlowPanel.ResumeLayout(false);
      this.FileFormatFlowPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.OptionsFlowPanel.PanelHeader)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.OptionsFlowPanel.PanelMain)).EndInit();
      this.OptionsFlowPanel.PanelMain.ResumeLayout(false);
      this.OptionsFlowPanel.PanelMain.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.OptionsFlowPanel)).EndInit();
      this.OptionsFlowPanel.ResumeLayout(false);
      this.OptionsFlowPanel.PerformLayout();
      this.OptionsPanel.ResumeLayout(false);
      this.OptionsPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.flowPanel1)).EndInit();
      this.flowPanel1.ResumeLayout(false);
      this.flowPanel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
