using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using IxroRo.PropertyGridEx;
using IxroRo.MessageBox;
using IxroRo;

using IxnoRel.TaskEngine.Interfaces;
using IxnoRel.TaskEngine.Property;

using TELSALIA.Logic.TaskWrapper.Property;
using TELSALIA.Logic.OS;

using MessageBox = IxroRo.MessageBox.MessageBox;

namespace Nextimage
{
    public partial class PrinterPresetsDialog : Form
    {
        //Reference to the object that hold the value of the printer (in BRCP)
        readonly IPrinterPropertyInterface _printerSpecs;

        public enum DialogState
        {
            New,
            Edit
        }

        DialogState state;

        
        public string SelectedPreset
        {
            get { return textBoxPrinterDisplayName.Text; }
            set { textBoxPrinterDisplayName.Text = value; }
        }

        public DialogState State
        {
            get { return state; }
            set { state = value; }
        }

        //Used to be able to cancel the changes
        readonly List<string> undoNames = new List<string>();
        readonly List<string> undoValues = new List<string>();

        public PrinterPresetsDialog(IPrinterPropertyInterface printerSpecs, string printer)
        {
            this.InitializeComponent();

            SelectedPreset = printer;

            _printerSpecs = printerSpecs;

            //To know when the user change the value of a property
            this.propertyGridEx1.PropertyValueChanged += this.propertyGridEx1_PropertyValueChanged;

            LoadPrinterPreset(SelectedPreset);
        }

        private async void PrinterPresetsDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Marking the event handled stops it from going on to parent handlers after help
            // opens. The check keeps help from opening a second time.
            if (!hlpevent.Handled)
            {
                await WebsiteHelper.OpenHelp(this);
                hlpevent.Handled = true;
            }
        }

        private async void PrinterPresetsDialog_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The CancelEventArgs is left unset, so the default help-button behaviour still goes
            // ahead after the page opens.
            await WebsiteHelper.OpenHelp(this);
        }

        private void propertyGridEx1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            GridItem g = e.ChangedItem;

            ChangePropertyValue(g.Label.ToString());
        }

        /// <summary>
        /// Click on the Ok button: Check the prsonalized name for the printer chosen by the user then save these change
        /// to the printer presets (or modify it if it was the edit command) and apply these changes to the current
        /// printer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            //Check if the user doesn't give a name or an empty one
            if (string.IsNullOrEmpty(this.textBoxPrinterDisplayName.Text))
            {
                MessageBox.ShowDialog(this,
                    Properties.Resources.PrinterPresetsDialogMissingPrinterNameText,
                    Properties.Resources.PrinterPresetsDialogMissingPrinterNameTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            //Check if the name is a valid path and does not contains invalid character.
            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
            // The key filter below can miss pasted text, so the whole name is checked again here.
            // The message shows the first character that is not allowed.
            int firstUsedChar = this.textBoxPrinterDisplayName.Text.IndexOfAny(invalidFileNameChars);
            if (firstUsedChar != -1)
            {
                string sErrorText = string.Format(Properties.Resources.ErrorPrinterPresetInvalidCharacter, this.textBoxPrinterDisplayName.Text[firstUsedChar]);
                MessageBox.ShowDialog(this, sErrorText, string.Empty,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            
            // Items[0] is passed to SavePrinterPreset as the preset type, so the first property
            // listed by GetNames is treated as the type. This relies on UpdatePrinterProperties
            // keeping at least one item and keeping that order.
            if (!SavePrinterPreset(this.textBoxPrinterDisplayName.Text, this.propertyGridEx1.Items[0].Value.ToString()))
            {
                return;
            }
            SelectedPreset = this.textBoxPrinterDisplayName.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// When user cancell the changes he made : Reload the value he changed .
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The goal here is to reset the default content of the profil edit if the user has cancel the modifications
            // So, if the Ok button was greyed, there is no need of doing the load because no modification was done earlier
            if (this.buttonOK.Enabled)
            {
                for (int i = 0; i < this.undoValues.Count; i++)
                {
                    // undoNames and undoValues are filled in step with each other in the Shown
                    // handler, so index i gives a matching id and hardcoded value. Values go back
                    // as strings, including enumeration ids rather than their localized text.
                    _printerSpecs.SetValue<string>(this.undoNames[i], this.undoValues[i]);
                }
            }

            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Function used to link an element of the list of properties of the edit fenetre
        /// and the associate entry in the printer. Used where the Key represent the ID of the entry.
        /// </summary>
        /// <param name="sLabel">	The label of the property
        /// \return			The ID corresponding</param>
        private string Label2ID(string sLabel)
        {
            foreach (CustomProperty item in this.propertyGridEx1.Items)
            {
                if (item.Name == sLabel)
                {
                    return item.Tag;
                }
            }
            throw new Exception(Properties.Resources.Error_PropertyNotFound);
        }

        /// <summary>
        /// Used to get the value of the property with the given label
        /// </summary>
        /// <param name="sLabel"> \arg \c category Label of the requested property</param>
        /// <param name="obj"> \arg \c category Value of the property (1 for true and 0 for false for a boolean)</param>
        /// \return   \c category True if a value was found
        private bool GetValueObject(string sLabel, out object obj)
        {
            obj = null;
            foreach(CustomProperty item in this.propertyGridEx1.Items)
            {
                if (item.Name == sLabel)
                {
                    if (item.RealType == typeof(bool))
                    {
                        // For booleans the stored value is derived from the index within the choice list.
                        // UpdatePrinterProperties lists true first and false second, so true gives
                        // 1 and false gives 0.
                        obj = item.Choice.IndexOf(item.Value) == 0 ? 1 : 0;
                        break;
                    }
                    else
                    {
                        obj = item.RealTypeValue;
                        break;
                    }
                }
            }
            // A value of 0 is boxed, so it is not null and still counts as found. Only a missing
            // label or a null RealTypeValue returns false.
            return obj != null;
        }

        /// <summary>
        /// Used to update the list of properties in the property grid edit fenetre
        /// when a change has happened.
        /// </summary>
        private void UpdatePrinterProperties()
        {
            // The grid is rebuilt from scratch each time, one item per name in the order of
            // GetNames. The item Tag holds the internal name, which other methods use as the id.
            this.propertyGridEx1.Items.Clear();
            foreach (string name in _printerSpecs.GetNames())
            {
                bool read;
                bool write;
                _printerSpecs.GetAccessRights(name, out read, out write);
                // Unreadable properties are shown with an empty string. That value is not a string
                // matching any hardcoded enumeration value, so such enumerations show their first
                // localized entry.
                object value = (read) ? _printerSpecs.GetValue<object>(name) : "";

                string localizedName = _printerSpecs.GetLocalizedName(name);
                PropertyType type = _printerSpecs.GetType(name);

                switch (type)
                {
                    case PropertyType.Enumeration:
                        EnumerationResult<object> allowedValues = _printerSpecs.GetEnumeration<object>(name);
                        var stringValue = value as string;
                        // If the current value matches no hardcoded entry, the first localized
                        // entry is shown by default. When Localized is null this line gives "",
                        // but the loop below would still read its Count.
                        string localizedValue = allowedValues.Localized?[0] ?? "";
                        for (int i = 0; i < allowedValues.Localized.Count; i++)
                        {
                            if (allowedValues.Hardcoded[i].ToString().Equals(stringValue, StringComparison.OrdinalIgnoreCase))
                            {
                                localizedValue = allowedValues.Localized[i];
                            }
                        }

                        //Disable Editing if this property is a Read-only Display
                        this.propertyGridEx1.Items.Add(localizedName, localizedValue, "Preset", name, name, !write);

                        //Workaround: force readonly for IMG_IO_P_PrinterName on embedded edition
                        if (name == "IMG_IO_P_PrinterName" && SystemOptions.IsEmbeddedEdition)
                        {
                            // Embedded edition only: the printer name stays read-only and gets no
                            // choice list, so it cannot be picked from a drop-down.
                            this.propertyGridEx1.Items[this.propertyGridEx1.Items.Count - 1].IsReadOnly = true;
                        }
                        else
                        {
                            this.propertyGridEx1.Items[this.propertyGridEx1.Items.Count - 1].Choice = new CustomPropertyTypeChoice(allowedValues.Localized, true);
                        }
                        break;
                        
                    default:
                        // Only the basic types placed before Enumeration are listed
                        if (type > PropertyType.Enumeration)
                        {
                            break;
                        }

                        object displayValue = value;

                        // Handle corner case Boolean value > need to set value according to choice values
                        if (value is bool)
                        {
                            string[] choice = {Properties.Resources.Bool_true, Properties.Resources.Bool_false};
                            if ((bool)value)
                            {
                                displayValue = choice[0];
                            }
                            else
                            {
                                displayValue = choice[1];
                            }
                            // Boolean items are added through a separate overload and are given
                            // choices whatever their write access.
                            this.propertyGridEx1.Items.Add(localizedName, displayValue, true, "Preset", name, name);
                            this.propertyGridEx1.Items[this.propertyGridEx1.Items.Count - 1].Choice = new CustomPropertyTypeChoice(choice, true);
                        }
                        else
                            this.propertyGridEx1.Items.Add(localizedName, displayValue, "Preset", name, name, !write);
                        break;
                }
            }
            this.propertyGridEx1.Refresh();
        }

        /// <summary>
        /// Used to change the value of one of the properties of the edit fenetre. 
        /// </summary>
        /// <param name="sLabel"> \arg \c category Label of the current selected entry</param>
        /// \return   \c Void
        private void ChangePropertyValue(string sLabel)
        {
            // Label2ID throws if the changed grid label matches no item name. The lookup uses the
            // localized name that UpdatePrinterProperties passed as the item's first argument.
            string id = Label2ID(sLabel);
            if (GetValueObject(sLabel, out var objValue))
            {
                string newValue = objValue.ToString();
                string valueToSet = "";

                // Not done for enumeration because we need to set the Hardcoded value.
                // Not done for boolean because it is already Hardcoded
                if (_printerSpecs.GetType(id) == PropertyType.Enumeration)
                {
                    EnumerationResult<object> allowedValues = _printerSpecs.GetEnumeration<object>(id);
                    for (int i = 0; i < allowedValues.Localized.Count; i++)
                    {
                        if (newValue.Equals(allowedValues.Localized[i], StringComparison.OrdinalIgnoreCase))
                        {
                            valueToSet = (string)allowedValues.Hardcoded[i];
                        }
                    }
                }
                else
                {
                    valueToSet = newValue;
                }
                _printerSpecs.SetValue<string>(id, valueToSet);
            }

            //To update the list of parameters
            UpdatePrinterProperties();
        }

        /// <summary>
        /// Used after the user has clicked the Ok button when he created a new printer preset. In this function,
        /// the current values of the properties will be stored in the corresponding printer preset name and type.
        /// </summary>
        /// <param name="sPresetName"></param>
        /// <param name="type"></param>
        /// \return   \c True if the preset was saved
        private bool SavePrinterPreset(string sPresetName, string type)
        {
            //If we are creating a new printer preset and there is already a preset with the name given by the user
            if ((State == DialogState.New) && _printerSpecs.PrinterPresetExists(sPresetName))
            {
                //give warning
                MessageBox.ShowDialog(this,
                    Properties.Resources.PrinterPresetsDialogPrinterAlreadyExist,
                    Properties.Resources.PrinterPresetsDialogNewTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            //Save the current values of the properties in the new or modified existing printer preset
            _printerSpecs.SavePreset(sPresetName, type);

            SelectedPreset = sPresetName;

            return true;
        }

        /// <summary>
        /// Used after the selection of a profile by the user of the edit fenetre:
        /// This function load the value of the associated printer profil into the parameter of the current printer.
        /// As a result the user can see the property of the associated printer in the property grid of the edit fenetre
        /// and modify them if needed.
        /// </summary>
        /// <param name="sProfile"></param>
        /// \return   \c Void
        public void LoadPrinterPreset(string sProfile)
        {
            // Loading the preset replaces the current printer values. This is why the Shown
            // handler snapshots values only after the constructor has loaded them.
            _printerSpecs.LoadPreset(sProfile, false);
            UpdatePrinterProperties();
        }

        /// <summary>
        /// Shown event actually
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrinterPresetsDialog_Shown(object sender, EventArgs e)
        {
            //Clean the undo lists
            this.undoNames.Clear();
            this.undoValues.Clear();

            switch (this.state)
            {
                case DialogState.New:
                    this.Text = Properties.Resources.PrinterPresetsDialogNewTitle;

                    //If we are creating a new printer preset : clear the name and make the display name field writable
                    this.textBoxPrinterDisplayName.ReadOnly = false;
                    this.textBoxPrinterDisplayName.Text = string.Empty;

                    //if we are adding, the cursor start in the textbox
                    this.ActiveControl = this.textBoxPrinterDisplayName;
                    break;
                case DialogState.Edit:
                    this.Text = Properties.Resources.PrinterPresetsDialogEditTitle;

                    //else we don t want the displayname to be changed so we make it read only
                    this.textBoxPrinterDisplayName.ReadOnly = true;
                    break;
            }

            // We keep track of all data to be able to restore it if modification is canceled
            foreach (CustomProperty item in this.propertyGridEx1.Items)
            {
                string id = item.Tag;
                bool read;
                bool write;
                _printerSpecs.GetAccessRights(id, out read, out write);
                if (write)
                {
                    string value = item.Value.ToString();
                    string realValue = "";
                    if (_printerSpecs.GetType(id) == PropertyType.Enumeration)
                    {
                        EnumerationResult<object> allowedValues = _printerSpecs.GetEnumeration<object>(id);
                        for (int i = 0; i < allowedValues.Localized.Count; i++)
                        {
                            // The comparison ignores case and keeps the last match. If nothing
                            // matches, realValue stays empty and that empty value is what a cancel
                            // would restore.
                            if (value.Equals(allowedValues.Localized[i], StringComparison.OrdinalIgnoreCase))
                            {
                                realValue = (string)allowedValues.Hardcoded[i];
                            }
                        }
                    }
                    else
                    {
                        // A yes/no row is restored as the 1 or 0 that GetValueObject writes for it.
                        realValue = item.RealType == typeof(bool) ? (item.Choice.IndexOf(item.Value) == 0 ? 1 : 0).ToString() : value;
                    }
                    this.undoNames.Add(id);
                    this.undoValues.Add(realValue);
                }
            }

            // The OK button is enabled if modification has been made
            this.buttonOK.Enabled = false;

            // These handlers are added each time Shown fires. The grid already has its own handler
            // from the constructor, so one value change runs ChangePropertyValue first and then
            // EnableOK.
            this.propertyGridEx1.PropertyValueChanged += (_, __) =>
            {
                this.EnableOK();
            };

            this.textBoxPrinterDisplayName.TextChanged += (_, __) =>
            {
                this.EnableOK();
            };
        }

        private void EnableOK()
        {
            // When modifications are made the OK button is enabled
            this.buttonOK.Enabled = true;
        }

        /// <summary>
        /// Control the entry of char allowed to create a file name.
        /// Remove from the new entry char allowed to enter, char are filtered.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxPrinterDisplayName_KeyPress(object sender, KeyPressEventArgs e)
        {
            //In case we have allowed these keys at character's entry
            //This is to restore the entry field in an normal way
            if (char.IsControl(e.KeyChar))
            {
                e.Handled = false;
                return;
            }

            //Invalid path file character excluded 
            if (Path.GetInvalidFileNameChars().Contains(e.KeyChar))
            {
                e.Handled = true;
                return;
            }

            e.Handled = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
