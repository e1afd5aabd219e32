/*
 * Lets the user create or edit a printer preset. The constructor loads the named preset into the
 * printer specs object and builds one grid row per property from it. Each grid edit flows through
 * ChangePropertyValue into the specs object, and then the grid is rebuilt from the specs object.
 * When the dialog is shown, the current writable values are captured so that Cancel can write them
 * back. OK checks the name, then saves the preset under it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.PropertyInterface;
using IxnoRel.Settings;
using TELSALIA.Logic.TaskWrapper.Property;
using IxroRo.PropertyGridEx;
using Galretia.EmbeddedSetup;
using Nextimage.Properties;
using PropertyType = TELSALIA.Logic.TaskWrapper.Property.PropertyType;
using MessageBox = IxroRo.MessageBox;

namespace Nextimage
{
  public partial class PrinterPresetsDialog : Form
  {
    #region Class attributes

    /// <summary>
    /// Holds the values being edited; the grid is only a view of this object and is rebuilt from it
    /// after every change.
    /// </summary>
    private IPrinterPropertyInterface _printerSpecs;

    /// <summary>
    /// Parallel lists filled in PrinterPresetsDialog_Shown: undoNames[i] is a property id and
    /// undoValues[i] is its value before editing, in the same form SetValue takes.
    /// </summary>
    private List<string> undoNames = new List<string>();
    private List<string> undoValues = new List<string>();

    class Box
    {
      public ComboBox box = new ComboBox();
    }
    /// <summary>
    /// New asks for a fresh name and refuses names that already exist; Edit keeps the name
    /// read-only and lets SavePrinterPreset overwrite the preset.
    /// </summary>
    public enum DialogState
    {
      New,
      Edit
    }

    /// <summary>
    /// Sequential layout so the struct can be passed by ref as the third argument of OpenPrinter.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PRINTER_DEFAULTS
    {
      public int pDatatype;

      public int pDevMode;

      public int DesiredAccess;
    }
    #endregion Class attributes

    #region DllImports
    //http://www.pinvoke.net/default.aspx/winspool/OpenPrinter.html
    [DllImport("winspool.Drv", EntryPoint = "OpenPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, ref PRINTER_DEFAULTS pd);

    [DllImport("winspool.Drv", EntryPoint = "ClosePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    static extern bool ClosePrinter(IntPtr hPrinter);

    [DllImport("winspool.Drv", EntryPoint = "DocumentPropertiesA", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    static extern int DocumentProperties(IntPtr hwnd, IntPtr hPrinter, [MarshalAs(UnmanagedType.LPStr)] string pDeviceNameg, IntPtr pDevModeOutput, IntPtr pDevModeInput, int fMode);
    #endregion DllImports

    #region Dll Wrapper methods

    /// <summary>
    /// Property to get Selected preset
    /// </summary>
    public string SelectedPreset
    {
      // Backed by the text box, so setting it also changes the name the user sees; in the New
      // state the Shown handler empties it.
      get { return textBoxPrinterDisplayName.Text; }
      set { textBoxPrinterDisplayName.Text = value; }
    }


    /// <summary>
    /// Set this before showing the dialog: only PrinterPresetsDialog_Shown and SavePrinterPreset
    /// read it, and the constructor does not.
    /// </summary>
    public DialogState State
    {
      get { return state; }
      set { state = value; }
    }
    private DialogState state = DialogState.New;
    #endregion Dll Wrapper methods


    /// <summary>
    /// Class constructor
    /// </summary>
    /// <param name="printerSpecs">Printer specs</param>
    /// <param name="printer">Printer info</param>
    public PrinterPresetsDialog(IPrinterPropertyInterface printerSpecs, string printer)
    {
      // Must run first, because SelectedPreset writes into the text box and the grid must exist
      // before its handler is attached and the preset is loaded.
      InitializeComponent();
      // init name
      SelectedPreset = printer;

      // Store string
      _printerSpecs = printerSpecs;
      // Property value changed event
      propertyGridEx1.PropertyValueChanged += propertyGridEx1_PropertyValueChanged;

      // load preset
      LoadPrinterPreset(SelectedPreset);
    }

    void PrinterPresetsDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      // The check keeps the help from opening a second time if another handler has already handled
      // the request.
      if (!hlpevent.Handled)
      {
        // pass along the HelpRequested event to the help provider
        CtxHelpProvider.ShowHelp(this, "Main.htm", "PrintPrinter");
        hlpevent.Handled = true;
      }
    }

    void PrinterPresetsDialog_HelpButtonClicked(object sender, CancelEventArgs e)
    {
      CtxHelpProvider.ShowHelp(this, "Main.htm", "PrintPrinter");
    }

    private void propertyGridEx1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
    {
      // Only the row's label is passed on; ChangePropertyValue looks the row up again by name, so
      // rows with duplicate labels resolve to the first one.
      GridItem g = e.ChangedItem;
      ChangePropertyValue(g.Label.ToString());
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
      // Check for an empty preset name
      if (String.IsNullOrEmpty(textBoxPrinterDisplayName.Text))
      {
        // Checks run in order: empty name, invalid file-name character, then save. Any failure
        // returns with the dialog still open and DialogResult left unset.
        MessageBox.Show(this, Resources.PrinterPresetsDialogMissingPrinterNameText, Resources.PrinterPresetsDialogMissingPrinterNameTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        return;
      }

      // Check for invalid chars for filename
      var invalidChars = Path.GetInvalidFileNameChars();
      var search = textBoxPrinterDisplayName.Text.IndexOfAny(invalidChars);
      if (search != -1)
      {
        // Example: for the name "a/b", IndexOfAny returns 1, so the message names '/'.
        string errorMsg = string.Format(Resources.ErrorPrinterPresetInvalidCharacter, textBoxPrinterDisplayName.Text[search]);
        MessageBox.Show(this, errorMsg, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return;
      }

      // The first grid row's value is passed as the preset type. This relies on the row order
      // built by UpdatePrinterProperties, and it throws if the grid has no rows.
      if (SavePrinterPreset(textBoxPrinterDisplayName.Text, this.propertyGridEx1.Items[0].Value.ToString()) == false)
      {
        return;
      }

      SelectedPreset = textBoxPrinterDisplayName.Text;

      DialogResult = DialogResult.OK;

      Close();
    }

    /// <summary>
    /// Event Cancel button on preset window
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonCancel_Click(object sender, EventArgs e)
    {
      // undo modification to be done
      if (buttonOK.Enabled)
      {
        // OK becomes enabled only after a grid edit or a name change since Shown, so undo runs
        // only in that case; values are restored in the order they were captured.
        for (int i = 0; i < undoValues.Count; i++)
        {
          _printerSpecs.SetValue(undoNames[i], undoValues[i]);
        }
      }
      DialogResult = DialogResult.Cancel;

      Close();
    }


    /// <summary>
    /// Convert a Label into ID
    /// </summary>
    /// <param name="sLabel">Label of property</param>
    /// <returns>ID</returns>
    private string Label2ID(string sLabel)
    {
      foreach (CustomProperty p in propertyGridEx1.Items)
      {
        if (p.Name == sLabel)
        {
          // Tag holds the property id that UpdatePrinterProperties passed to Items.Add; if no row
          // matches, the method throws.
          return p.Tag;
        }
      }
      throw new Exception(Resources.Error_PropertyNotFound);
    }


    /// <summary>
    /// Get an confiured/valid obj for a property from its label value
    /// </summary>
    /// <param name="sLabel">label</param>
    /// <param name="obj">The object to by set  if returned bool is true</param>
    /// <returns>true if obj is valid, false else</returns>
    bool GetValueObject(string sLabel, out object obj)
    {
      obj = null;
      // Loop to find ID for this label
      foreach (CustomProperty c in this.propertyGridEx1.Items)
      {
        if (c.Name == sLabel)
        {
          if (typeof(bool) == c.RealType)
          {
            // Yes/no rows hold the localized text in the grid. The choice list is built as
            // {true text, false text}, so index 0 maps to 1 (true) and index 1 to 0 (false).
            obj = ((ArrayList)c.Choice).IndexOf(c.Value) == 0 ? 1 : 0;
          }
          else
          {
            obj = c.RealTypeValue;
          }
          break;
        }
      }
      // False when no row has this label or its value is null; ChangePropertyValue then skips
      // SetValue.
      return obj != null;
    }

    /// <summary>
    /// Reset HMI specs and controls from modified HMI specs
    /// </summary>
    private void UpdatePrinterProperties()
    {
      // Clear all rows an restart
      this.propertyGridEx1.Items.Clear();

      // Declared once and passed by ref to GetAccessRights for each id.
      bool bReadable = false, bWritable = false;
      object obj;

      foreach (string id in _printerSpecs.GetNames())
      {
        _printerSpecs.GetAccessRights(id, ref bReadable, ref bWritable);
        if (bReadable)
        {
          obj = _printerSpecs.GetValue<object>(id);
        }
        else
        {
          // Unreadable properties are shown as an empty string.
          obj = "";
        }
        string label = _printerSpecs.GetLocalizedName(id);
        PropertyType t = _printerSpecs.GetType(id);
        // Only Enumeration, Double and Integer properties get rows; any other type is left out of
        // the grid.
        switch (t)
        {
          case PropertyType.Enumeration:
            var c = _printerSpecs.GetEnumeration<object>(id);
            // Get current hardcoded value
            string current_h = (string)obj;

            // The array is sized by the Localized count, but the loop walks the Hardcoded count.
            // If the current value matches no hardcoded entry, i stays 0 and the first choice is
            // shown. Example: Hardcoded {"A4","Letter"} with current "Letter" gives i = 1.
            string[] vl = new string[c.Localized.Count];
            int i = 0;
            for (int ik = 0; ik < c.Hardcoded.Count; ik++)
            {
              vl[ik] = c.Localized[ik].ToString();
              if (current_h == c.Hardcoded[ik].ToString())
              {
                i = ik;
              }
            }
            this.propertyGridEx1.Items.Add(label, vl[i], "Preset", id, id, !bWritable);
            // On the embedded edition the printer name row is read-only and gets no choice list.
            if (id == "IMG_IO_P_PrinterName" && EmbeddedOptions.IsEmbeddedEdition)
            {
              this.propertyGridEx1.Items[this.propertyGridEx1.Items.Count - 1].IsReadOnly = true;
            }
            else
            {
              this.propertyGridEx1.Items[this.propertyGridEx1.Items.Count - 1].Choice = new CustomPropertyTypeChoice(vl, true);
            }

            break;

          case PropertyType.Double:
          case PropertyType.Integer:        // no break
            object v = obj;
            // Bool values become a yes/no choice with the true text first; GetValueObject and the
            // Shown handler rely on that order to map index 0 to 1.
            if (obj is bool)
            {
              string[] v2 = new string[] { Resources.Bool_true, Resources.Bool_false };
              if ((bool)obj)
              {
                v = v2[0];
              }
              else
              {
                v = v2[1];
              }
              this.propertyGridEx1.Items.Add(label, v, true, "Preset", id, id);
              this.propertyGridEx1.Items[this.propertyGridEx1.Items.Count - 1].Choice = new CustomPropertyTypeChoice(v2, true);
            }
            else
            {
              this.propertyGridEx1.Items.Add(label, v, "Preset", id, id, !bWritable);
            }
            break;
        }
      }
      this.propertyGridEx1.Refresh();
    }

    /// <summary>
    /// Emit new value for a property
    /// </summary>
    /// <param name="sLabel">Property Label</param>
    private void ChangePropertyValue(string sLabel)
    {
      // Throws before any change is made if no row has this label.
      string id = Label2ID(sLabel);
      object obj;
      if (GetValueObject(sLabel, out obj))
      {
        string sValNew = obj.ToString();
        string sValNewHardCoded = "";
        PropertyType t = _printerSpecs.GetType(id);
        if (t == PropertyType.Enumeration)
        {
          EnumerationResult <object> c = _printerSpecs.GetEnumeration<object>(id);
          for (int i = 0; i < c.Localized.Count; i++)
          {
            // Case-insensitive match of the localized text. If several entries match, the last one
            // wins; if none matches, an empty string is written.
            if (sValNew.Equals(c.Localized[i], StringComparison.OrdinalIgnoreCase))
            {
              sValNewHardCoded = (string)c.Hardcoded[i];
            }
          }
        }
        else
        {
          sValNewHardCoded = sValNew;
        }
        _printerSpecs.SetValue(id, sValNewHardCoded);
      }
      // Rebuilds every row, so the grid shows the values as the specs object now reports them.
      UpdatePrinterProperties();
    }

    private bool SavePrinterPreset(string sPresetName, string type)
    {
      // Only New refuses an existing name; Edit saves over the existing preset.
      if (state == DialogState.New && _printerSpecs.PrinterPresetExists(sPresetName))
      {
        MessageBox.Show(this, Resources.PrinterPresetsDialogPrinterAlreadyExist, Resources.PrinterPresetsDialogNewTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return false;
      }
      _printerSpecs.SavePreset(sPresetName, type);
      SelectedPreset = sPresetName;
      return true;
    }

    public void LoadPrinterPreset(string sProfile)
    {
      _printerSpecs.LoadPreset(sProfile, false);
      UpdatePrinterProperties();
    }

    private void PrinterPresetsDialog_Shown(object sender, EventArgs e)
    {
      // Get initial parameters
      undoNames.Clear();
      // Cleared on every Shown, so the undo data always reflects the values at the moment the
      // dialog appears.
      undoValues.Clear();
      switch (state)
      {
        case DialogState.New:
          this.Text = Resources.PrinterPresetsDialogNewTitle;
          textBoxPrinterDisplayName.ReadOnly = false;
          // Cleared before the TextChanged handler below is attached, so this does not enable OK.
          textBoxPrinterDisplayName.Text = String.Empty;
          this.ActiveControl = textBoxPrinterDisplayName;
          break;

        case DialogState.Edit:
          this.Text = Resources.PrinterPresetsDialogEditTitle;
          textBoxPrinterDisplayName.ReadOnly = true;
          break;
      }

      // Store writable values to be able to undo modifications
      bool bReadable = false, bWritable = false;
      foreach (CustomProperty p in this.propertyGridEx1.Items)
      {
        string id = p.Tag;
        _printerSpecs.GetAccessRights(id, ref bReadable, ref bWritable);
        if (bWritable)
        {
          // Converts the value the same way ChangePropertyValue does, so Cancel writes back the
          // form that SetValue received.
          string sVal = p.Value.ToString();
          string sValHardCoded = "";
          PropertyType t = _printerSpecs.GetType(id);
          if (t == PropertyType.Enumeration)
          {
            EnumerationResult<object> c = _printerSpecs.GetEnumeration<object>(id);
            for (int i = 0; i < c.Localized.Count; i++)
            {
              if (sVal.Equals(c.Localized[i], StringComparison.OrdinalIgnoreCase))
              {
                sValHardCoded = (string)c.Hardcoded[i];
              }
            }
          }
          else
          {
            sValHardCoded = typeof(bool) == p.RealType ? (((ArrayList)p.Choice).IndexOf(p.Value) == 0 ? 1 : 0).ToString() : sVal;
          }
          undoNames.Add(id);
          undoValues.Add(sValHardCoded);
        }
      }
      // OK stays disabled until the first change. Both handlers are attached only after the undo
      // capture and the name reset, so the setup itself cannot enable OK.
      this.buttonOK.Enabled = false;

      // This runs in addition to propertyGridEx1_PropertyValueChanged, which the constructor
      // attached.
      this.propertyGridEx1.PropertyValueChanged += (_, __) => this.EnableOK();
      textBoxPrinterDisplayName.TextChanged += (_, __) => this.EnableOK();
    }
    private void EnableOK()
    {
      this.buttonOK.Enabled = true;
    }

        private void textBoxPrinterDisplayName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Control characters such as Backspace pass through. Printable characters that are
            // invalid in file names are swallowed. Text that arrives without a key press, such as
            // pasted text, is caught by the check in buttonOK_Click.
            if(char.IsControl(e.KeyChar)) { e.Handled = false; return; }

            e.Handled = Path.GetInvalidFileNameChars().Contains(e.KeyChar);
        }
    }
}
