/*
 * Shows a borderless splash form with a looping progress bar on its own STA thread while the
 * calling thread polls for a physical scanner about once a second. The two threads share state
 * through static fields: the Cancel button sets cancelPressed for the search loop, and forceClose
 * or a negated opacityIncrement tells the form's timer to close it. On the embedded edition each
 * pass may swap network adapters, and after 13 minutes without a scanner the calling thread's
 * message loop is ended. Closing the form raises ScanParameterChanged so listeners refresh scanner
 * settings.
 */
namespace Galretia.SetupPanel.Dialogs
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Threading;
	using System.Windows.Forms;

	using IxroRo;
	using IxroRo.Progress;
	using IxnoRel.Settings.Item;
	using IxnoRel.StateMachine;

	using TELSALIA.Logic.OS;
	using TELSALIA.Logic.OS.Setup;

	using global::GalretiaLog;

	using Log = GalretiaLog.Log;
	using Galretia.SetupPanel.Properties;

	/// <summary>
	/// Splash screen form
	/// </summary>
	public class RefreshScannerDialog : Form
	{
		#region Delegates

		public delegate void ScanParamChangedDelegate(object sender, EventArgsSetting settingEventArgs);

		#endregion

		#region private fields

		/// <summary>
		/// Assigned on the splash thread and cleared in FormClosed, so a non-null value means a
		/// form still exists and CreateDialogInstance reuses it.
		/// </summary>
		private static RefreshScannerDialog dialogInstance;
		private static Thread dialogInstanceThread;
		private static string info;
		private static bool cancelPressed;
		private static bool forceClose;
		private static int searchCount;
		private static bool isAdapterSwapped;
		private IContainer components;
		private Button ButtonCancel;
		private Label LabelText;
		/// <summary>
		/// The sign selects the fade direction: positive fades in by 0.25 per tick, and
		/// CloseRefreshform negates it so the form fades out and closes.
		/// </summary>
		private double opacityIncrement = 0.25;
		private System.Windows.Forms.Timer updateTimer;
		private SplashProgressPanel splashProgressPanel;
		private LogoControl logoControl;

		#endregion private fields

		#region Construction

		private RefreshScannerDialog()
		{
			InitializeComponent();

			this.LabelText.Text = info;

			// Each 150 ms tick advances both the progress bar and the fade.
			this.updateTimer.Interval = 150;
			this.updateTimer.Tick += this.UpdateTimer_Tick;
		}

		#endregion Construction

		#region Events

		public static event ScanParamChangedDelegate ScanParameterChanged;

		#endregion Events

		#region properties

		/// <summary>
		/// Gets the text shown for preview
		/// </summary>
		public static string NoScannerFoundText { get { return Galretia.SetupPanel.Properties.Resources.LoadingScannerNotFound; } }

		/// <summary>
		/// Gets the title for preview
		/// </summary>
		public static string NoScannerFoundTitle { get { return Galretia.SetupPanel.Properties.Resources.LoadingScannerTitle; } }

		#endregion properties

		#region public methods

		public static void SearchScanner(Form parent, bool runOnce)
		{
			parent.Enabled = false;
			DoSearchScanner(parent, runOnce);
			parent.Enabled = true;
		}

		private static void DoSearchScanner(IWin32Window parent, bool runOnce)
		{
			var galretiaScanOperations = BusinessEngine.Instance.ScanOperations;
			var time = new TimeSpan(DateTime.Now.Ticks);
			isAdapterSwapped = false;
			searchCount = 0;
			cancelPressed = false;
			CreateDialogInstance();

			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// With runOnce the first pass runs even if a scanner is already known; after that
				// the loop stops once a scanner is found, Cancel is pressed or the splash thread
				// has ended.
				while (runOnce || (!galretiaScanOperations.ScannerSettings.PhysicalScannerFound && !cancelPressed && dialogInstanceThread.IsAlive))
				{
					if (!runOnce)
					{
						// Only a runOnce first pass skips the one-second pause before searching.
						Thread.Sleep(1000);
					}

					runOnce = false;

					// cancel search and exit the application on the embedded edition if no scanner is found in time
					if (SystemOptions.IsEmbeddedEdition)
					{
						var offset = new TimeSpan(DateTime.Now.Ticks) - time;
						if (offset > new TimeSpan(0, 13, 0))
						{
							// forceClose makes the splash form's timer close it, since that form
							// lives on another thread.
							forceClose = true;
							AppMode.TouchMode = false;
							Environment.ExitCode = 1;
							Application.ExitThread();
							return;
						}
					}

					// Swap adapters
					SwapAdapters();

					// do full search
					galretiaScanOperations.ScannerSettings.UpdateScanners(true);
				}

				// SwapAdapters still applies its own edition, recommendation and counter checks
				// here.
				if (cancelPressed && !galretiaScanOperations.ScannerSettings.PhysicalScannerFound && isAdapterSwapped)
				{
					// on cancel change network settings back to default.
					SwapAdapters();
				}

				// scanner not founnd
				if (!galretiaScanOperations.ScannerSettings.PhysicalScannerFound)
				{
					// The parent form is the owner here because it belongs to the calling thread,
					// while the dialog instance runs on its own thread.
					IxroRo.MessageBox.MessageBox.ShowDialog(parent as Form, NoScannerFoundText, NoScannerFoundTitle, MessageBoxButtons.OK, MessageBoxIcon.None);
				}
			}
			finally
			{
				// Runs on every exit path, including the timeout return, so the splash form is
				// always asked to fade out or close.
				CloseRefreshform();
			}
		}

		public static void SwapAdapters()
		{
			// Skip if embedded is not running
			if (!SystemOptions.IsEmbeddedEdition)
			{
				Log.WriteLine(Log.Level.DEBUG, "Not embedded edition");
				return;
			}

			// Skip if swapping not needed
			if (!NetworkSetup.IsSwapRecommended)
			{
				Log.WriteLine(Log.Level.DEBUG, "Swap not recommended");
				return;
			}

			// Swap adapters after 3 attempts
			searchCount++;
			Log.WriteLine(Log.Level.DEBUG, "SearchCount: " + searchCount);
			// Example: the first two recommended calls only count; the third makes searchCount 3,
			// resets it to 0, toggles isAdapterSwapped and swaps.
			if (searchCount > 2)
			{
				searchCount = 0;
				isAdapterSwapped = !isAdapterSwapped;

				NetworkSetup.Swap();
				NetworkSetup.LogAdapterSettings(Log.Level.DEBUG, false);
			}
		}

		private static void CreateDialogInstance()
		{
			// Reset first so a close request left over from an earlier search does not close the
			// new form.
			forceClose = false;
			if (dialogInstance != null)
			{
				return;
			}

			// A live thread whose form is already gone is aborted before a replacement starts.
			if (dialogInstanceThread != null && dialogInstanceThread.IsAlive)
			{
				dialogInstanceThread.Abort();
			}

			info = Galretia.SetupPanel.Properties.Resources.LoadingScannerSearch;

			dialogInstanceThread = new Thread(DialogInstanceThreadStartMethod);
			dialogInstanceThread.CurrentUICulture = Culture.UICulture;
			dialogInstanceThread.Name = "SplashThread";
			dialogInstanceThread.IsBackground = true;
			// Windows Forms needs a single-threaded apartment for the message loop on this thread.
			dialogInstanceThread.SetApartmentState(ApartmentState.STA);
			dialogInstanceThread.Start();
		}

		private static void DialogInstanceThreadStartMethod()
		{
			if (dialogInstance != null)
			{
				return;
			}

			dialogInstance = new RefreshScannerDialog();

			// Scale fonts
			IxroRo.ControlHelper.ScaleFont(dialogInstance, null);

			dialogInstance.updateTimer.Start();
			// Blocks until the form closes, so dialogInstanceThread.IsAlive tracks the form's
			// lifetime for the search loop.
			Application.Run(dialogInstance);
		}

		private static void CloseRefreshform()
		{
			if (dialogInstance != null && !dialogInstance.IsDisposed)
			{
				dialogInstance.opacityIncrement = -dialogInstance.opacityIncrement;
			}
			else
			{
				// With no live form, the flag makes a form that is still being created close on
				// its first tick.
				forceClose = true;
			}
		}

		private static void OnScanParameterChanged()
		{
			if (ScanParameterChanged != null)
			{
				// always refresh barcode width and number of scans parameter
				ScanParameterChanged(null, new EventArgsSetting(
						PARAMETER_ID.SCAN_SCANNER, true));
				// Both events are raised with a null sender, one after the other, on the splash
				// thread.
				ScanParameterChanged(null, new EventArgsSetting(
					PARAMETER_ID.SCAN_EXPOSURES_PER_LINE, true));
			}
		}

		#endregion public methods

		#region overrided methods

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			var graphics = e.Graphics;
			using (var framePen = new Pen(Color.Black, 1f))
			{
				// Width and height are reduced by one so the right and bottom edges of the frame
				// fall inside the client area.
				var borderRect = new Rectangle(
					this.ClientRectangle.Left,
					this.ClientRectangle.Top,
					this.ClientRectangle.Width - 1,
					this.ClientRectangle.Height - 1);

				graphics.DrawRectangle(framePen, borderRect);
			}
		}

		#endregion overrided methods

		#region private methods

		private void UpdateTimer_Tick(object sender, EventArgs e)
		{
			if (forceClose)
			{
				this.updateTimer.Stop();
				Close();
			}

			// The bar wraps back to 0 and grows by 0.05 per tick, so one sweep takes about 20
			// ticks, roughly three seconds.
			if (this.splashProgressPanel.Progress >= 1)
			{
				this.splashProgressPanel.Progress = 0;
			}

			this.splashProgressPanel.Progress += 0.05;

			if (this.opacityIncrement > 0)
			{
				if (this.Opacity >= 1)
				{
					return;
				}

				this.Opacity += this.opacityIncrement;
			}
			else
			{
				// After a full fade-in, fading out steps the opacity 1, 0.75, 0.5, 0.25, 0, and
				// the next tick closes the form.
				if (this.Opacity > 0)
				{
					this.Opacity += this.opacityIncrement;
				}
				else
				{
					this.updateTimer.Stop();
					Close();
				}
			}
		}

		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			// The search loop reads this flag after its current sleep and search finish; disabling
			// the button keeps it to a single click.
			cancelPressed = true;
			this.ButtonCancel.Enabled = false;
		}

		/// <summary>
		/// Add event when RefreshScannerDialog is closed
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">FormClosedEventArgs</param>
		private void RefreshScannerDialog_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Call zone settings parameteres changed when refresh dialog is closed
			OnScanParameterChanged();

			Application.DoEvents();
			Cursor.Current = Cursors.Default;

			this.updateTimer.Stop();

			// Clearing the static field lets the next CreateDialogInstance build a fresh form.
			dialogInstance.Owner = null;
			dialogInstance = null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RefreshScannerDialog));
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.LabelText = new System.Windows.Forms.Label();
			this.updateTimer = new System.Windows.Forms.Timer(this.components);
			this.splashProgressPanel = new IxroRo.Progress.SplashProgressPanel();
			this.logoControl = new Galretia.SetupPanel.LogoControl();
			this.SuspendLayout();
			// 
			// ButtonCancel
			// 
			resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
			this.ButtonCancel.Name = "ButtonCancel";
			this.ButtonCancel.UseVisualStyleBackColor = true;
			this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
			// 
			// LabelText
			// 
			this.LabelText.AutoEllipsis = true;
			this.LabelText.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.LabelText, "LabelText");
			this.LabelText.Name = "LabelText";
			// 
			// splashProgressPanel
			// 
			this.splashProgressPanel.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.splashProgressPanel, "splashProgressPanel");
			this.splashProgressPanel.Name = "splashProgressPanel";
			this.splashProgressPanel.Progress = 0D;
			// 
			// logoControl
			// 
			this.logoControl.BackColor = System.Drawing.Color.White;
			this.logoControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.logoControl, "logoControl");
			this.logoControl.Image = global::Galretia.SetupPanel.Properties.Resources.Logo;
			this.logoControl.Name = "logoControl";
			// 
			// RefreshScannerDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.ButtonCancel);
			this.Controls.Add(this.LabelText);
			this.Controls.Add(this.splashProgressPanel);
			this.Controls.Add(this.logoControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "RefreshScannerDialog";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.RefreshScannerDialog_FormClosed);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion private methods
	}
}
