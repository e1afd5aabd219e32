/*
 * Shows the settings of one printer preset as rows in a property grid and saves them under a name
 * typed by the user. The constructor loads the named preset into the shared printer property
 * interface and builds the grid from it. Each grid edit is written back into that interface at
 * once, and then the grid is rebuilt. When the dialog is shown, it records the current writable
 * values as an undo list; Cancel replays that list if anything changed. OK checks the name and
 * saves the preset. State must be set before showing, because the Shown handler reads it to choose
 * the title and whether the name can be edited.
 */
#region Includes

using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using global::IxroRo.PropertyGridEx;
using global::IxnoRel.TaskEngine.PropertyInterface;

#endregion

namespace NEXTImage
{
	public class PrinterPresetsDialog : Form
#region Variables
#endregion
	{
#region Variables
#endregion
#region Properties
		/// <summary>
		/// The preset name is kept only in the name text box. Once the dialog has been shown,
		/// assigning it fires TextChanged, which counts as an edit and enables OK.
		/// </summary>
		public string SelectedPreset
		{
			get{return this.textBoxPrinterDisplayName.Text;}
			set{this.textBoxPrinterDisplayName.Text = value;}
		}
		public enum DialogState
		{
			New,
			Edit
		}
		/// <summary>
		/// Defaults to New, the first enum member, until a caller sets State.
		/// </summary>
		private DialogState state;
		public DialogState State
		{
			get { return state; }
			set { state = value; }
		}
#endregion
		/// <summary>
		/// These two lists run in parallel: the entry at each index pairs a property identifier
		/// with its raw value as captured in the Shown handler.
		/// </summary>
		private List<string> undoNames = new List<string>();
		private List<string> undoValues = new List<string>();
		/// <summary>
		/// Grid edits change this interface immediately, so OK only saves it and Cancel has to
		/// restore it.
		/// </summary>
		private PrinterPropertyInterface _printerSpecs;
		public PrinterPresetsDialog(PrinterPropertyInterface printerSpecs, string printer)
		{
			InitializeComponent();

			// SelectedPreset must be set before LoadPrinterPreset runs, because the load reads the
			// name back from the text box.
			SelectedPreset = printer;
			_printerSpecs = printerSpecs;

			propertyGridEx1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGridEx1_PropertyValueChanged);

			LoadPrinterPreset(SelectedPreset);
		}
		#region Shown
		private void PrinterPresetsDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// The Handled check stops this from overriding help that a child control has already
			// shown.
			if (!hlpevent.Handled)
			{
				IxroRo.CtxHelpProvider.ShowHelp(this, "Main.htm", "PrintPrinter");
				hlpevent.Handled = true; // marks event as handled (recommended)
			}
		}
		private void PrinterPresetsDialog_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			IxroRo.CtxHelpProvider.ShowHelp(this, "Main.htm", "PrintPrinter");
		}
		private void propertyGridEx1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// The row is found again by its displayed label, which Label2ID and GetValueObject
			// compare with each row's Name. If two rows share a localized name, the first one
			// wins.
			GridItem item = e.ChangedItem;
			// Search by label
			ChangePropertyValue(item.Label.ToString());
		}
		private void buttonOK_Click(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(textBoxPrinterDisplayName.Text))
			{
				IxroRo.MessageBox.Show(this, Properties.Resources.PrinterPresetsDialogMissingPrinterNameText, Properties.Resources.PrinterPresetsDialogMissingPrinterNameTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			// Typing is filtered in textBoxPrinterDisplayName_KeyPress, but pasted text can still
			// contain these characters. For "a/b", IndexOfAny returns 1 and the message names '/'.
			char[] invalidFileChars = System.IO.Path.GetInvalidFileNameChars();
			int invalidCharIndex = textBoxPrinterDisplayName.Text.IndexOfAny(invalidFileChars);
			if (invalidCharIndex != -1)
			{
				string message = string.Format(Properties.Resources.ErrorPrinterPresetInvalidCharacter, textBoxPrinterDisplayName.Text[invalidCharIndex]);
				IxroRo.MessageBox.Show(this, message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			// The displayed value of the first grid row is passed as the preset's type. If saving
			// fails, the dialog stays open.
			if (!SavePrinterPreset(textBoxPrinterDisplayName.Text, this.propertyGridEx1.Items[0].Value.ToString()))
			{
				return;
			}
			this.SelectedPreset = textBoxPrinterDisplayName.Text;
			this.DialogResult = DialogResult.OK;
			Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// OK becomes enabled only after an edit made since the dialog was shown, so the undo
			// values are replayed only when something may have changed.
			if (this.buttonOK.Enabled)
			{
				for (int i = 0; i < this.undoValues.Count; i++)
				{
					this._printerSpecs.SetValue(this.undoNames[i], this.undoValues[i], true);
				}
			}
			this.DialogResult = DialogResult.Cancel;
			Close();
		}
#endregion
#region Methods
		/// <summary>
		/// A row's Tag holds the property identifier that the interface methods expect. An unknown
		/// label throws instead of returning null.
		/// </summary>
		private string Label2ID(string sLabel)
		{
			foreach (CustomProperty cp in this.propertyGridEx1.Items)
			{
				if (cp.Name == sLabel)
				{
					return cp.Tag;
				}
			}
			throw new Exception(Properties.Resources.Error_PropertyNotFound);
		}
		/// <summary>
		/// Get the value given the name in the customized list.
		/// </summary>
		/// <param name="sLabel">Custom labeling used by the GUI.</param>
		/// <returns> The value identified, if some.</returns>
		private bool GetValueObject(string sLabel, out object obj)
		{
			obj = null;
			foreach (CustomProperty cp in this.propertyGridEx1.Items)
			{
				if (cp.Name == sLabel)
				{
					if (typeof(bool) == cp.RealType)
					{
						// For a bool row, the result is 1 when the displayed text is the true label
						// (index 0 in the choice list) and 0 otherwise, not the text itself.
						obj = ((cp.Choice as System.Collections.ArrayList).IndexOf(cp.Value) == 0) ? 1 : 0;
					}
					else
					{
						// For non-bool rows the typed value is returned. A null value makes the
						// method return false, just as a missing row does.
						obj = cp.RealTypeValue;
					}
					break;
				}
			}
			return obj != null;
		}

		private void UpdatePrinterProperties()
		{
			// The grid is rebuilt from scratch on every call, so any row edit not yet written to
			// the interface is lost.
			this.propertyGridEx1.Items.Clear();

			List<string> names = _printerSpecs.GetNames();

			bool read = false, write = false;
			foreach (string Label in names)
			{
				// read and write are overwritten by each GetAccessRights call. Unreadable
				// properties are shown as an empty string.
				_printerSpecs.GetAccessRights(Label, ref read, ref write);
				object obj;
				if (read)
				{
					obj = _printerSpecs.GetValue(Label);
				}
				else
				{
					obj = "";
				}
				string name = _printerSpecs.GetLocalizedName(Label);
				CTXPROPERTYINTERFACESCOMPLib.CtxPropertyType type = _printerSpecs.GetType(Label);

				// Property types other than enumeration, int and string get no row, because the
				// switch has no default.
				switch (type)
				{
					#region CtxPropertyTypeEnumeration
					case CTXPROPERTYINTERFACESCOMPLib.CtxPropertyType.CtxPropTypeEnumeration:
						{
							// The first list holds the raw values and the second the display
							// names, matched by index. Example: raw "LTR" at index 1 of the values
							// selects display name 1. When no raw value matches, pos stays 0 and
							// the first display name is shown.
							List<object> values = _printerSpecs.GetEnumeration<object>(Label, false);
							List<object> names2 = _printerSpecs.GetEnumeration<object>(Label, true);
							string val = (string)obj;
							string[] strings = new string[names2.Count];
							int pos = 0;
							for (int i = 0; i < values.Count; i++)
							{
								strings[i] = names2[i].ToString();
								if (val == values[i].ToString()) pos = i;
							}
							this.propertyGridEx1.Items.Add(name, strings[pos], "Preset", Label, Label, !write);
							//the printer name must not be changed from Nextimage(embedded)
							if ((Label == "IMG_IO_P_PrinterName") && Galretia.EmbeddedSetup.EmbeddedOptions.IsEmbeddedEdition)
								this.propertyGridEx1.Items[this.propertyGridEx1.Items.Count - 1].IsReadOnly = true;
							else
								this.propertyGridEx1.Items[this.propertyGridEx1.Items.Count - 1].Choice = new CustomPropertyTypeChoice(strings, true);
						}
						break;
					#endregion
					#region CtxPropertyTypeInt CtxPropertyTypeString
					case CTXPROPERTYINTERFACESCOMPLib.CtxPropertyType.CtxPropTypeInt:
					case CTXPROPERTYINTERFACESCOMPLib.CtxPropertyType.CtxPropTypeString:
						{
							object typedObj = obj;
							// A bool reported for an int or string property is shown as a
							// two-choice row. The true label is at index 0, which GetValueObject
							// and the Shown handler rely on when they map the choice back to 1 or
							// 0.
							if (obj is bool)
							{
								string[] strings = new[] { Properties.Resources.Bool_true, Properties.Resources.Bool_false, };
								if ((bool)obj) typedObj = strings[0];
								else typedObj = strings[1];
								this.propertyGridEx1.Items.Add(name, typedObj, true, "Preset", Label, Label);
								this.propertyGridEx1.Items[this.propertyGridEx1.Items.Count - 1].Choice = new CustomPropertyTypeChoice(strings, true);
							}
							else
							{
								this.propertyGridEx1.Items.Add(name, typedObj, "Preset", Label, Label, !write);
							}
						}
						break;
					#endregion
				}
			}

			this.propertyGridEx1.Refresh();
		}
		private void ChangePropertyValue(string sLabel)
		{
			string id = Label2ID(sLabel);
			object obj;
			bool valueFound = GetValueObject(sLabel, out obj);

			if (valueFound)
			{
				//Set Object
				string objStr = obj.ToString();
				string val = "";
				CTXPROPERTYINTERFACESCOMPLib.CtxPropertyType type = _printerSpecs.GetType(id);
				switch (type)
				{
					// The displayed name is mapped back to its raw value by a case-insensitive
					// match; if several names match, the last one wins. If none matches, val stays
					// empty and an empty value is written.
					case CTXPROPERTYINTERFACESCOMPLib.CtxPropertyType.CtxPropTypeEnumeration:
						{
							List<object> values = _printerSpecs.GetEnumeration<object>(id, false);
							List<object> names = _printerSpecs.GetEnumeration<object>(id, true);

							for (int i = 0; i < names.Count; i++)
							{
								if (objStr.Equals((string)names[i], StringComparison.OrdinalIgnoreCase))
								{
									val = (string)values[i];
								}
							}
						}
						break;
					default:
						val = objStr;
						break;
				}
				_printerSpecs.SetValue(id, val, true);
			}
			// The grid is rebuilt even when no value was found, so it always shows the interface's
			// current values.
			UpdatePrinterProperties();
		}

		private bool SavePrinterPreset(string sPresetName, string type)
		{
			// The duplicate check applies only in New mode; in Edit mode an existing preset with
			// the same name is overwritten.
			if (this.State == DialogState.New && _printerSpecs.PrinterPresetExists(sPresetName))
			{
				IxroRo.MessageBox.Show(this, Properties.Resources.PrinterPresetsDialogPrinterAlreadyExist, Properties.Resources.PrinterPresetsDialogNewTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			_printerSpecs.SavePreset(sPresetName, type);

			this.SelectedPreset = sPresetName;

			return true;
		}
		public void LoadPrinterPreset(string sProfile)
		{
			// Loading replaces the values in the shared interface, so the grid is rebuilt
			// afterwards to match them.
			_printerSpecs.LoadPreset(sProfile, false);

			UpdatePrinterProperties();
		}

		#endregion
		#region Transcient assigment
		public struct PRINTER_DEFAULTS
		{
			public int pDatatype;
			public int pDevMode; //DevMode*
			public int DesiredAccess;
		}
		class Box
		{
			public ComboBox box = new ComboBox();
		}

		/// <summary>
		/// These bind to the ANSI entry points, with LPStr marshalling for the printer name.
		/// SetLastError lets Marshal.GetLastWin32Error report the failure code.
		/// </summary>
		[DllImport("winspool.Drv", EntryPoint = "OpenPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		private static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, ref PRINTER_DEFAULTS pd);

		[DllImport("winspool.Drv", EntryPoint = "ClosePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		private static extern bool ClosePrinter(IntPtr hPrinter);
		
		[DllImport("winspool.Drv", EntryPoint = "DocumentPropertiesA", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		private static extern int DocumentProperties(IntPtr hwnd, IntPtr hPrinter, [MarshalAs(UnmanagedType.LPStr)] string pDeviceNameg, IntPtr pDevModeOutput, IntPtr pDevModeInput, int fMode);

		#endregion

		/// <summary>
		/// The snapshot is taken from the rows built by the constructor, before any edit, and only
		/// for writable properties. Values are converted back to raw form the same way
		/// ChangePropertyValue converts them.
		/// </summary>
		private void PrinterPresetsDialog_Shown(object sender, EventArgs e)
		{
			this.undoNames.Clear();
			this.undoValues.Clear();
			bool read = false, write = false;
			switch (state)
			{
				case DialogState.New :
					this.Text = Properties.Resources.PrinterPresetsDialogNewTitle;
					this.textBoxPrinterDisplayName.ReadOnly = false;
					// The name is cleared before the TextChanged handler below is added, so
					// clearing it does not enable OK.
					this.textBoxPrinterDisplayName.Text = string.Empty;
					this.ActiveControl = textBoxPrinterDisplayName;
					break;
				case DialogState.Edit:
					this.Text = Properties.Resources.PrinterPresetsDialogEditTitle;
					this.textBoxPrinterDisplayName.ReadOnly = true;
					break;
			}
			foreach (CustomProperty cp in this.propertyGridEx1.Items)
			{
				string id = cp.Tag;
				_printerSpecs.GetAccessRights(id, ref read, ref write);
				if (write)
				{
					string strCbValue = cp.Value.ToString();
					string strData = "";
					CTXPROPERTYINTERFACESCOMPLib.CtxPropertyType type = _printerSpecs.GetType(id);
					switch (type)
					{
						case CTXPROPERTYINTERFACESCOMPLib.CtxPropertyType.CtxPropTypeEnumeration:
							List<object> values = _printerSpecs.GetEnumeration<object>(id, false);
							List<object> names = _printerSpecs.GetEnumeration<object>(id, true);
							for (int i = 0; i < names.Count; i++)
							{
								if (strCbValue.Equals((string)names[i], StringComparison.OrdinalIgnoreCase))
								{
									strData = (string)values[i];
								}
							}
							break;
						default:
							// A bool row is stored as "1" when its true label, at choice index 0,
							// is selected and as "0" otherwise. Other rows keep their displayed
							// text.
							strData = typeof(bool) == cp.RealType ? (((cp.Choice as System.Collections.ArrayList).IndexOf(cp.Value) == 0) ? "1" : "0") : strCbValue;
							break;
					}
					
					this.undoNames.Add(id);
					this.undoValues.Add(strData);
					
				}
			}
			// The handlers are added after the setup above, so only user edits made after this
			// point enable OK. The grid handler added in the constructor runs before this one.
			this.buttonOK.Enabled = false;
			this.propertyGridEx1.PropertyValueChanged += (_, __) => { this.EnableOK(); };
			this.textBoxPrinterDisplayName.TextChanged += (_, __) => { this.EnableOK(); };
		}

		private void EnableOK()
		{
			this.buttonOK.Enabled = true;
		}

		private void textBoxPrinterDisplayName_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Control characters such as backspace and paste shortcuts pass through; only
			// printable characters that are invalid in file names are blocked.
			if (char.IsControl(e.KeyChar))
			{
				e.Handled = false;
			}
			else
			{
				e.Handled = System.IO.Path.GetInvalidFileNameChars().Contains(e.KeyChar);
			}
		}

		#region Designer
		private System.ComponentModel.IContainer components = null;
		private IxroRo.PropertyGridEx.PropertyGridEx propertyGridEx1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private IxroRo.TextBoxSimple textBoxPrinterDisplayName;
		private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The name box starts read-only; the Shown handler unlocks it only in New mode.
		/// AcceptButton sends Enter through buttonOK_Click and its checks.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrinterPresetsDialog));
			this.propertyGridEx1 = new IxroRo.PropertyGridEx.PropertyGridEx();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.textBoxPrinterDisplayName = new IxroRo.TextBoxSimple();
			this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
			this.tableLayoutPanelSimple1.SuspendLayout();
			this.SuspendLayout();
			// 
			// propertyGridEx1
			// 
			resources.ApplyResources(this.propertyGridEx1, "propertyGridEx1");
			this.propertyGridEx1.AutoSizeSplitter = false;
			this.propertyGridEx1.Name = "propertyGridEx1";
			this.propertyGridEx1.PropertySort = System.Windows.Forms.PropertySort.NoSort;
			this.propertyGridEx1.ToolbarVisible = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// textBoxPrinterDisplayName
			// 
			resources.ApplyResources(this.textBoxPrinterDisplayName, "textBoxPrinterDisplayName");
			this.textBoxPrinterDisplayName.Name = "textBoxPrinterDisplayName";
			this.textBoxPrinterDisplayName.ReadOnly = true;
			this.textBoxPrinterDisplayName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxPrinterDisplayName_KeyPress);
			// 
			// tableLayoutPanelSimple1
			// 
			resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
			this.tableLayoutPanelSimple1.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanelSimple1.Controls.Add(this.textBoxPrinterDisplayName, 1, 0);
			this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
			// 
			// PrinterPresetsDialog
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanelSimple1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.propertyGridEx1);
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrinterPresetsDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.PrinterPresetsDialog_HelpButtonClicked);
			this.Shown += new System.EventHandler(this.PrinterPresetsDialog_Shown);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PrinterPresetsDialog_HelpRequested);
			this.tableLayoutPanelSimple1.ResumeLayout(false);
			this.tableLayoutPanelSimple1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
