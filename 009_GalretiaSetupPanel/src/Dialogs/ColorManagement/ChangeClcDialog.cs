/*
 * A modal dialog edits a color-management profile's title and red, green and blue gray-balance
 * values, and can print a gray-balance sheet through the CLC wizard. The constructor copies the
 * profile into the controls. OK writes the control values back into that same profile object,
 * while Cancel leaves it untouched.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.StateMachine.ColorManagement;
using IxnoRel.StateMachine.XmlProfile;
using Galretia.SetupPanel.WizardCLC;

namespace Galretia.SetupPanel.Dialogs.ColorManagement;

public class ChangeClcDialog : Form
{
	private readonly XmlProfileColorManagement _profile;

	private readonly GalretiaWizardCLC _galretiaWizardClc;

	private IContainer components;

	private Label labelTitle;

	private TextBoxSimple textBoxTitle;

	private IxroRo.NumericUpDown numericUpDownBalanceBlue;

	private Label labelBalanceGreen;

	private IxroRo.NumericUpDown numericUpDownBalanceGreen;

	private TableLayoutPanel tableLayoutPanelGrayBalance;

	private IxroRo.NumericUpDown numericUpDownBalanceRed;

	private Label labelBalanceRed;

	private Label labelBalanceBlue;

	private Button buttonPrintBalanceSheet;

	private Button buttonOK;

	private Button buttonCancel;

	/// <summary>
	/// The profile is kept as a reference, so OK changes the caller's object itself, not a copy.
	/// </summary>
	public ChangeClcDialog(ref XmlProfileColorManagement profile, GalretiaWizardCLC galretiaWizardClc)
	{
		InitializeComponent();
		_profile = profile;
		_galretiaWizardClc = galretiaWizardClc;
		Initialize();
	}

	private void Initialize()
	{
		textBoxTitle.Text = _profile.Title;
		// When the wizard supports a media list, the title stays locked.
		textBoxTitle.ReadOnly = _galretiaWizardClc.SupportsMediaList;
		// The double values are cast to decimal for controls whose designer range is 0.5 to 2.0,
		// with steps of 0.1.
		numericUpDownBalanceRed.Value = (decimal)_profile.BalanceRed;
		numericUpDownBalanceGreen.Value = (decimal)_profile.BalanceGreen;
		numericUpDownBalanceBlue.Value = (decimal)_profile.BalanceBlue;
	}

	/// <summary>
	/// The controls' decimal values are cast back to double and stored before the dialog closes
	/// with OK.
	/// </summary>
	private void buttonOK_Click(object sender, EventArgs e)
	{
		_profile.Title = textBoxTitle.Text;
		_profile.BalanceRed = (double)numericUpDownBalanceRed.Value;
		_profile.BalanceGreen = (double)numericUpDownBalanceGreen.Value;
		_profile.BalanceBlue = (double)numericUpDownBalanceBlue.Value;
		base.DialogResult = DialogResult.OK;
		Close();
	}

	private void buttonCancel_Click(object sender, EventArgs e)
	{
		base.DialogResult = DialogResult.Cancel;
		Close();
	}

	/// <summary>
	/// The wizard is pointed at this profile's ink level, file and color space, and then runs the
	/// print-gray-balance task in a modal processing form.
	/// </summary>
	private void buttonPrintBalanceSheet_Click(object sender, EventArgs e)
	{
		IxnoRel.TaskEngine.PrinterColorSpaceType printerColorSpace = _galretiaWizardClc.PrinterColorSpace;
		_galretiaWizardClc.InkLevel = _profile.InkLevel;
		_galretiaWizardClc.FileInputCLC = _profile.FilePath;
		_galretiaWizardClc.PrinterColorSpace = _profile.PrinterColorSpace;
		try
		{
			using FormWizardProcessing formWizardProcessing = new FormWizardProcessing(_galretiaWizardClc, FormWizardProcessing.TaskType.PrintGrayBalance);
			ControlHelper.ScaleFont(formWizardProcessing, null);
			formWizardProcessing.ShowDialog();
		}
		finally
		{
			// Only the color space is restored, even if the print task throws; the ink level and
			// input file keep this profile's values.
			_galretiaWizardClc.PrinterColorSpace = printerColorSpace;
		}
	}

	private async void ChangeClcDialog_HelpButtonClicked(object sender, CancelEventArgs e)
	{
		await WebsiteHelper.OpenHelp(this);
	}

	private async void ChangeClcDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
	{
		// Handled is checked so that help opens only once per request.
		if (!hlpevent.Handled)
		{
			await WebsiteHelper.OpenHelp(this);
			hlpevent.Handled = true;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Galretia.SetupPanel.Dialogs.ColorManagement.ChangeClcDialog));
		this.labelTitle = new System.Windows.Forms.Label();
		this.textBoxTitle = new IxroRo.TextBoxSimple();
		this.numericUpDownBalanceBlue = new IxroRo.NumericUpDown();
		this.labelBalanceGreen = new System.Windows.Forms.Label();
		this.numericUpDownBalanceGreen = new IxroRo.NumericUpDown();
		this.tableLayoutPanelGrayBalance = new System.Windows.Forms.TableLayoutPanel();
		this.numericUpDownBalanceRed = new IxroRo.NumericUpDown();
		this.labelBalanceRed = new System.Windows.Forms.Label();
		this.labelBalanceBlue = new System.Windows.Forms.Label();
		this.buttonPrintBalanceSheet = new System.Windows.Forms.Button();
		this.buttonOK = new System.Windows.Forms.Button();
		this.buttonCancel = new System.Windows.Forms.Button();
		((System.ComponentModel.ISupportInitialize)this.numericUpDownBalanceBlue).BeginInit();
		((System.ComponentModel.ISupportInitialize)this.numericUpDownBalanceGreen).BeginInit();
		this.tableLayoutPanelGrayBalance.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)this.numericUpDownBalanceRed).BeginInit();
		base.SuspendLayout();
		resources.ApplyResources(this.labelTitle, "labelTitle");
		this.labelTitle.Name = "labelTitle";
		resources.ApplyResources(this.textBoxTitle, "textBoxTitle");
		this.textBoxTitle.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
		this.textBoxTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.textBoxTitle.ForeColor = System.Drawing.Color.White;
		this.textBoxTitle.Name = "textBoxTitle";
		this.numericUpDownBalanceBlue.AutoValidation = true;
		this.numericUpDownBalanceBlue.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
		this.numericUpDownBalanceBlue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.numericUpDownBalanceBlue.DecimalPlaces = 2;
		resources.ApplyResources(this.numericUpDownBalanceBlue, "numericUpDownBalanceBlue");
		this.numericUpDownBalanceBlue.ForeColor = System.Drawing.Color.White;
		this.numericUpDownBalanceBlue.Increment = new decimal(new int[4] { 1, 0, 0, 65536 });
		this.numericUpDownBalanceBlue.Maximum = new decimal(new int[4] { 2, 0, 0, 0 });
		this.numericUpDownBalanceBlue.Minimum = new decimal(new int[4] { 5, 0, 0, 65536 });
		this.numericUpDownBalanceBlue.Name = "numericUpDownBalanceBlue";
		this.numericUpDownBalanceBlue.ReadOnly = true;
		this.numericUpDownBalanceBlue.ValidationDelay = 1500;
		this.numericUpDownBalanceBlue.Value = new decimal(new int[4] { 1, 0, 0, 0 });
		resources.ApplyResources(this.labelBalanceGreen, "labelBalanceGreen");
		this.labelBalanceGreen.Name = "labelBalanceGreen";
		this.numericUpDownBalanceGreen.AutoValidation = true;
		this.numericUpDownBalanceGreen.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
		this.numericUpDownBalanceGreen.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.numericUpDownBalanceGreen.DecimalPlaces = 2;
		this.numericUpDownBalanceGreen.ForeColor = System.Drawing.Color.White;
		this.numericUpDownBalanceGreen.Increment = new decimal(new int[4] { 1, 0, 0, 65536 });
		resources.ApplyResources(this.numericUpDownBalanceGreen, "numericUpDownBalanceGreen");
		this.numericUpDownBalanceGreen.Maximum = new decimal(new int[4] { 20, 0, 0, 65536 });
		this.numericUpDownBalanceGreen.Minimum = new decimal(new int[4] { 5, 0, 0, 65536 });
		this.numericUpDownBalanceGreen.Name = "numericUpDownBalanceGreen";
		this.numericUpDownBalanceGreen.ValidationDelay = 1500;
		this.numericUpDownBalanceGreen.Value = new decimal(new int[4] { 1, 0, 0, 0 });
		resources.ApplyResources(this.tableLayoutPanelGrayBalance, "tableLayoutPanelGrayBalance");
		this.tableLayoutPanelGrayBalance.Controls.Add(this.numericUpDownBalanceBlue, 5, 0);
		this.tableLayoutPanelGrayBalance.Controls.Add(this.numericUpDownBalanceGreen, 3, 0);
		this.tableLayoutPanelGrayBalance.Controls.Add(this.numericUpDownBalanceRed, 1, 0);
		this.tableLayoutPanelGrayBalance.Controls.Add(this.labelBalanceRed, 0, 0);
		this.tableLayoutPanelGrayBalance.Controls.Add(this.labelBalanceBlue, 4, 0);
		this.tableLayoutPanelGrayBalance.Controls.Add(this.labelBalanceGreen, 2, 0);
		this.tableLayoutPanelGrayBalance.Name = "tableLayoutPanelGrayBalance";
		this.numericUpDownBalanceRed.AutoValidation = true;
		this.numericUpDownBalanceRed.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
		this.numericUpDownBalanceRed.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.numericUpDownBalanceRed.DecimalPlaces = 2;
		this.numericUpDownBalanceRed.ForeColor = System.Drawing.Color.White;
		this.numericUpDownBalanceRed.Increment = new decimal(new int[4] { 1, 0, 0, 65536 });
		resources.ApplyResources(this.numericUpDownBalanceRed, "numericUpDownBalanceRed");
		this.numericUpDownBalanceRed.Maximum = new decimal(new int[4] { 20, 0, 0, 65536 });
		this.numericUpDownBalanceRed.Minimum = new decimal(new int[4] { 5, 0, 0, 65536 });
		this.numericUpDownBalanceRed.Name = "numericUpDownBalanceRed";
		this.numericUpDownBalanceRed.ValidationDelay = 1500;
		this.numericUpDownBalanceRed.Value = new decimal(new int[4] { 10, 0, 0, 65536 });
		resources.ApplyResources(this.labelBalanceRed, "labelBalanceRed");
		this.labelBalanceRed.Name = "labelBalanceRed";
		resources.ApplyResources(this.labelBalanceBlue, "labelBalanceBlue");
		this.labelBalanceBlue.Name = "labelBalanceBlue";
		this.buttonPrintBalanceSheet.BackColor = System.Drawing.Color.DimGray;
		this.buttonPrintBalanceSheet.FlatAppearance.BorderSize = 0;
		this.buttonPrintBalanceSheet.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
		this.buttonPrintBalanceSheet.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
		resources.ApplyResources(this.buttonPrintBalanceSheet, "buttonPrintBalanceSheet");
		this.buttonPrintBalanceSheet.Name = "buttonPrintBalanceSheet";
		this.buttonPrintBalanceSheet.UseVisualStyleBackColor = false;
		this.buttonPrintBalanceSheet.Click += new System.EventHandler(buttonPrintBalanceSheet_Click);
		resources.ApplyResources(this.buttonOK, "buttonOK");
		this.buttonOK.BackColor = System.Drawing.Color.DimGray;
		this.buttonOK.FlatAppearance.BorderSize = 0;
		this.buttonOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
		this.buttonOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
		this.buttonOK.Name = "buttonOK";
		this.buttonOK.UseVisualStyleBackColor = false;
		this.buttonOK.Click += new System.EventHandler(buttonOK_Click);
		resources.ApplyResources(this.buttonCancel, "buttonCancel");
		this.buttonCancel.BackColor = System.Drawing.Color.DimGray;
		this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.buttonCancel.FlatAppearance.BorderSize = 0;
		this.buttonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
		this.buttonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
		this.buttonCancel.Name = "buttonCancel";
		this.buttonCancel.UseVisualStyleBackColor = false;
		this.buttonCancel.Click += new System.EventHandler(buttonCancel_Click);
		base.AcceptButton = this.buttonOK;
		resources.ApplyResources(this, "$this");
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
		base.CancelButton = this.buttonCancel;
		base.Controls.Add(this.buttonCancel);
		base.Controls.Add(this.buttonOK);
		base.Controls.Add(this.buttonPrintBalanceSheet);
		base.Controls.Add(this.tableLayoutPanelGrayBalance);
		base.Controls.Add(this.textBoxTitle);
		base.Controls.Add(this.labelTitle);
		this.ForeColor = System.Drawing.Color.White;
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		base.HelpButton = true;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "ChangeClcDialog";
		base.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(ChangeClcDialog_HelpButtonClicked);
		base.HelpRequested += new System.Windows.Forms.HelpEventHandler(ChangeClcDialog_HelpRequested);
		((System.ComponentModel.ISupportInitialize)this.numericUpDownBalanceBlue).EndInit();
		((System.ComponentModel.ISupportInitialize)this.numericUpDownBalanceGreen).EndInit();
		this.tableLayoutPanelGrayBalance.ResumeLayout(false);
		this.tableLayoutPanelGrayBalance.PerformLayout();
		((System.ComponentModel.ISupportInitialize)this.numericUpDownBalanceRed).EndInit();
		base.ResumeLayout(false);
		base.PerformLayout();
	}
}
