/*
 * Runs a Windows Forms wizard that walks through these pages in order: intro, title or media
 * choice, ink level, print color sheet, scan color sheet, gray balance and finish. FormWizardCLC
 * shows one page at a time inside panelTop. NextPage and BackPage fix the order of pages, and
 * PageValid skips the ink level page when it is unsupported. Before each printing, scanning or
 * profile step, SetWizardVariables copies the page values into the shared GalretiaWizardCLC
 * object. Each print and scan job runs inside a modal FormWizardProcessing dialog, which starts
 * one wizard task after a short delay, collects task engine errors through a redirect and closes
 * with OK, Cancel or Abort.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Threading.Tasks;
using Galretia.SetupPanel.WizardCLC.Pages;
using GalretiaLog;
using IxnoRel.StateMachine;
using Galretia.SetupPanel.Properties;
using TELSALIA.Logic.IO.FileSystem;
using IxroRo;
using MessageBox = IxroRo.MessageBox.MessageBox;
using IxnoRel.StateMachine.ColorManagement;
using IxnoRel.TaskEngine;
using IxroRo.Interfaces;
using IxnoRel.StateMachine.ErrorHandling;

namespace Galretia.SetupPanel.WizardCLC
{
    /// <summary>
    /// Owns every page control and the navigation state. The Back, Next, Close and Cancel buttons
    /// drive all page changes through SelectPage.
    /// </summary>
    public class FormWizardCLC : Form
    {
        /// <summary>
        /// The declaration order does not match the navigation order (GRAY_BALANCE is declared
        /// before PRINT_COLOR_SHEET but visited after SCAN_COLOR_SHEET), so page order must come
        /// from NextPage and BackPage, not from the numeric values.
        /// </summary>
        private enum ePAGE
        {
            INTRO,
            SELECT_TITLE_OR_MEDIA,
            INK_LEVEL,
            GRAY_BALANCE,
            PRINT_COLOR_SHEET,
            SCAN_COLOR_SHEET,
            FINISH
        };

        /// <summary>
        /// Holds both selection pages even though only one of them is used. The list is used to
        /// size every page alike and to add them all to panelTop; SelectPage then keeps one
        /// visible.
        /// </summary>
        private readonly Control[] PageList;
        private readonly PageIntro        introPage        = new PageIntro();
        private readonly PageInkLevel     inkLevelPage     = new PageInkLevel();
        private readonly PageGrayBalance  grayBalancePage  = new PageGrayBalance();
        private readonly PagePrintColorSheet printColorSheetPage = new PagePrintColorSheet();
        private readonly PageScanColorSheet  scanColorSheetPage  = new PageScanColorSheet();
        private readonly PageFinish       finishPage       = new PageFinish();
        private readonly PageSelectMedia  selectMediaPage  = new PageSelectMedia();
        private readonly PageSelectTitle  selectTitlePage  = new PageSelectTitle();

        /// <summary>
        /// Comes from the media page when the wizard supports a media list and from the typed title
        /// otherwise. It is read when entering the finish page and in SetWizardVariables.
        /// </summary>
        public string MediaProfileName
        {
            get {
                if (_galretiaWizardCLC.SupportsMediaList)
                    return selectMediaPage == null ? null : selectMediaPage.SelectedMedia;
                else
                    return selectTitlePage == null ? null : selectTitlePage.Title;
            }
        }

        /// <summary>
        /// Set only by SelectPage. Before the first Shown event it holds the enum default, INTRO.
        /// </summary>
        ePAGE                                             _ePageCurrent;
        readonly GalretiaWizardCLC                             _galretiaWizardCLC;
        /// <summary>
        /// Passed to the scan page so that its text can be chosen on each visit.
        /// </summary>
        readonly Boolean                                  _centerloaded;
        /// <summary>
        /// Starts as landscape, is updated by the print page's LandscapeChanged event, and is
        /// pushed back into that page on each visit and into the wizard by SetWizardVariables.
        /// </summary>
        bool                                              _bLandscape = true;
        /// <summary>
        /// Path of the CLC output recorded after a successful scan. It is passed to
        /// FileUtility.DeleteFile before a new scan and on Cancel, and it is left in place when the
        /// wizard closes through Close.
        /// </summary>
        string                                            _sFileClcCreated;

        #region Designer fields
        private IContainer components;
        private Button buttonClose;
        private Button buttonBack;
        private Button buttonNext;
        private Button buttonCancel;
        private Panel panelTop;
        #endregion Designer fields

        #region Constructor
        /// <summary>
        /// The order of steps matters: InitializeComponent creates panelTop and the buttons,
        /// PageList must exist before AutoSizeWizard iterates it, and _galretiaWizardCLC must be
        /// assigned before UsePrinterName reads it.
        /// </summary>
        public FormWizardCLC(GalretiaWizardCLC galretiaWizardClc, Boolean centerloaded)
        {
            InitializeComponent();
            PageList = new Control[]
                {
                    introPage,
                    selectTitlePage,
                    selectMediaPage,
                    inkLevelPage,
                    grayBalancePage,
                    printColorSheetPage,
                    scanColorSheetPage,
                    finishPage,
                };
            _galretiaWizardCLC = galretiaWizardClc;
            _centerloaded = centerloaded;
            Initialize();
        }
        #endregion Constructor

        #region Overrides
        /// <summary>
        /// Each page is disposed explicitly, together with the designer components, before the base
        /// Form is disposed.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                introPage?.Dispose();
                selectTitlePage?.Dispose();
                selectMediaPage?.Dispose();
                inkLevelPage?.Dispose();
                grayBalancePage?.Dispose();
                printColorSheetPage?.Dispose();
                scanColorSheetPage?.Dispose();
                finishPage?.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Overrides

        #region Private methods
        /// <summary>
        /// Pages are measured and resized before they are added to the panel, and event handlers
        /// are attached last, once every page is in place.
        /// </summary>
        private void Initialize()
        {
            UsePrinterName();
            AutoSizeWizard();
            AddControlsToPanel();
            SubscribeToDelegates();
        }

        /// <summary>
        /// The first page is selected once the form is displayed, so that its visibility, buttons
        /// and focus apply to the live window rather than during construction.
        /// </summary>
        private void FormWizardCLC_Shown(object sender, EventArgs e)
        {
            SelectPage(ePAGE.INTRO);
        }

        private void UsePrinterName()
        {
            // The caption loaded from resources is used as a format string, so any {0} placeholder
            // in it receives the printer name.
            String sText = Text;
            Text = String.Format( sText, _galretiaWizardCLC.PrinterName );
            finishPage.PrinterName = _galretiaWizardCLC.PrinterName;
        }

        /// <summary>
        /// Takes the largest width and the largest height over the panel and all pages, gives every
        /// page that size, and grows the form by the panel's shortfall. For example, a 400x300
        /// panel with pages of at most 450x280 gives a size of 450x300, so the form grows by 50x0.
        /// </summary>
        private void AutoSizeWizard()
        {
            Size sizeMax = panelTop.Size;
            foreach (Control control in PageList)
            {
                Size sizeCurrent = control.Size;
                sizeMax.Height = Math.Max(sizeMax.Height, sizeCurrent.Height);
                sizeMax.Width  = Math.Max(sizeMax.Width,  sizeCurrent.Width);
            }
            foreach (Control control in PageList)
                control.Size = sizeMax;
            // Temporarily force the form to be of type "Sizeable" which allows
            // us to change the size to any value
            FormBorderStyle formBorderStyle = FormBorderStyle;
            FormBorderStyle = FormBorderStyle.Sizable;
            // Shift the size of the form so the panel keeps the appropriate size
            Size += sizeMax - panelTop.Size;
            // Restores the border style set by the designer (FixedDialog), so the user cannot
            // resize the form afterwards.
            FormBorderStyle = formBorderStyle;
        }

        private void AddControlsToPanel()
        {
            foreach (Control control in PageList)
                panelTop.Controls.Add( control );
        }

        /// <summary>
        /// MediaSelected is routed to buttonNext_Click, so choosing a media advances exactly as
        /// Next would, including the validation in DoSelectTitleOrMedia.
        /// </summary>
        private void SubscribeToDelegates()
        {
            selectMediaPage.RefreshValidMedias += new EventHandler( selectMediaPage_RefreshValidMedias );
            selectMediaPage.MediaSelected      += new EventHandler( buttonNext_Click );
            inkLevelPage.PrintInkLevelSheet    += new EventHandler( inkLevelPage_PrintInkLevelSheet );
            printColorSheetPage.PrintColorSheet += new EventHandler(printColorSheetPage_PrintColorSheet);
            printColorSheetPage.LandscapeChanged += new EventHandler(printColorSheetPage_LandscapeChanged);
            grayBalancePage.PrintGrayBalanceSheet += new EventHandler(grayBalancePage_PrintGrayBalanceSheet);
        }

        private void printColorSheetPage_LandscapeChanged(object sender, EventArgs e)
        {
            _bLandscape = printColorSheetPage.Landscape;
        }

        /// <summary>
        /// With bNext false, the form is in its finish state: Next is hidden, Close appears and
        /// Cancel is disabled. Back stays visible on every page. AcceptButton follows whichever of
        /// Next and Close is visible, so Enter presses that button.
        /// </summary>
        void SetButtons( Boolean bBack, Boolean bNext )
        {
            // The focused control is captured before the buttons change, because hiding or
            // disabling buttons can move focus.
            var activeControl = ActiveControl;

            buttonBack.Visible   = true;
            buttonBack.Enabled   = bBack;
            buttonCancel.Visible = true;
            buttonCancel.Enabled = bNext;
            buttonNext.Visible   = bNext;
            buttonNext.Enabled   = bNext;
            buttonClose.Visible  = !bNext;
            buttonClose.Enabled  = !bNext;
            AcceptButton         = buttonNext.Visible ? (IButtonControl)buttonNext : buttonClose;

            /* solve problem with ActiveControl being swapped from the select title or media on the title page */
            if (activeControl != ActiveControl)
                ActiveControl        = buttonNext.Visible ? (Control)buttonNext : buttonClose;
        }

        /// <summary>
        /// Selects and initializes the page appropriate for the
        /// current step in the wizard.
        /// </summary>
        /// <param name="ePageSelect"></param>
        private void SelectPage( ePAGE ePageSelect )
        {
            // Each case picks the page, sets the buttons and focuses either the page or the
            // default button. The loop at the end then hides every other control in panelTop. The
            // default case sets no buttons and falls back to the finish page.
            Control controlNew = null;

            switch ( ePageSelect )
            {
            case ePAGE.INTRO:
                controlNew = introPage;
                SetButtons( false, true );
                controlNew.Visible = true;
                buttonNext.Focus();
                break;
            case ePAGE.SELECT_TITLE_OR_MEDIA:
                if (_galretiaWizardCLC.SupportsMediaList )
                {
                    // The media list is reloaded from the wizard on every visit, not only once.
                    selectMediaPage.SetValidMedias(_galretiaWizardCLC.GetValidNewMediaNames());
                    controlNew = selectMediaPage;
                    controlNew.Visible = true;
                    controlNew.Focus();
                }
                else
                {
                    controlNew = selectTitlePage;
                    controlNew.Visible = true;
                    controlNew.Focus();
                }
                SetButtons(true, true);
                break;
            case ePAGE.INK_LEVEL:
                controlNew = inkLevelPage;
                SetButtons( true, true );
                controlNew.Visible = true;
                controlNew.Focus();
                break;
            case ePAGE.PRINT_COLOR_SHEET:
                // Restores the stored orientation into the page before it is shown.
                printColorSheetPage.Landscape = _bLandscape;
                controlNew = printColorSheetPage;
                SetButtons( true, true );
                controlNew.Visible = true;
                buttonNext.Focus();
                break;
            case ePAGE.SCAN_COLOR_SHEET:
                controlNew = scanColorSheetPage;
                scanColorSheetPage.SetText(_centerloaded);
                SetButtons( true, true );
                controlNew.Visible = true;
                buttonNext.Focus();
                break;
            case ePAGE.GRAY_BALANCE:
                controlNew = grayBalancePage;
                SetButtons( true, true );
                controlNew.Visible = true;
                controlNew.Focus();
                break;
            case ePAGE.FINISH:
                // The finish page receives the profile name when it is entered, so it reflects the
                // latest selection.
                finishPage.MediaProfileName = MediaProfileName;
                controlNew = finishPage;
                SetButtons( true, false );
                controlNew.Visible = true;
                buttonClose.Focus();
                break;
            default:				// should not happen
                Log.WriteLine( Log.Level.ERR, "Invalid page" );
                controlNew = finishPage;
                controlNew.Visible = true;
                buttonClose.Focus();
                break;			   
            }
            // Stored even in the default case, so Next and Back then work from the requested
            // value.
            _ePageCurrent = ePageSelect;

            // Both selection pages sit in panelTop, so this loop also hides the one that was not
            // chosen.
            foreach ( Control control in panelTop.Controls )
            {
                control.Visible = control == controlNew;
            }
        }
			
        /// <summary>
        /// Maps each page to its fixed successor. If PageValid rejects that successor, the method
        /// recurses from it to skip the page. For example, without ink level support,
        /// SELECT_TITLE_OR_MEDIA leads to INK_LEVEL, which is rejected, so the recursion returns
        /// PRINT_COLOR_SHEET. FINISH is always valid and ends the recursion; from FINISH the method
        /// returns false.
        /// </summary>
        private Boolean NextPage( ePAGE ePageCurrent, out ePAGE ePageNext )
        {
            ePageNext = ePageCurrent;
            switch ( ePageCurrent )
            {
            case ePAGE.INTRO:
                ePageNext = ePAGE.SELECT_TITLE_OR_MEDIA;
                break;
            case ePAGE.SELECT_TITLE_OR_MEDIA:
                ePageNext = ePAGE.INK_LEVEL;
                break;
            case ePAGE.INK_LEVEL:
                ePageNext = ePAGE.PRINT_COLOR_SHEET;
                break;
            case ePAGE.PRINT_COLOR_SHEET:
                ePageNext = ePAGE.SCAN_COLOR_SHEET;
                break;
            case ePAGE.SCAN_COLOR_SHEET:
                ePageNext = ePAGE.GRAY_BALANCE;
                break;
            case ePAGE.GRAY_BALANCE:
                ePageNext = ePAGE.FINISH;
                break;
            case ePAGE.FINISH:
            default:
                ePageNext = ePAGE.FINISH;
                return false;
            }
            if ( PageValid( ePageNext ) )
                return true;
            return NextPage( ePageNext, out ePageNext );
        }

        /// <summary>
        /// Mirrors NextPage. For example, from PRINT_COLOR_SHEET without ink level support,
        /// INK_LEVEL is skipped and SELECT_TITLE_OR_MEDIA is returned. From INTRO the method
        /// returns false.
        /// </summary>
        private Boolean BackPage( ePAGE ePageCurrent, out ePAGE ePageBack )
        {
            switch ( ePageCurrent )
            {
            case ePAGE.SELECT_TITLE_OR_MEDIA:
                ePageBack = ePAGE.INTRO;
                break;
            case ePAGE.INK_LEVEL:
                ePageBack = ePAGE.SELECT_TITLE_OR_MEDIA;
                break;
            case ePAGE.PRINT_COLOR_SHEET:
                ePageBack = ePAGE.INK_LEVEL;
                break;
            case ePAGE.SCAN_COLOR_SHEET:
                ePageBack = ePAGE.PRINT_COLOR_SHEET;
                break;
            case ePAGE.GRAY_BALANCE:
                ePageBack = ePAGE.SCAN_COLOR_SHEET;
                break;
            case ePAGE.FINISH:
                ePageBack = ePAGE.GRAY_BALANCE;
                break;
            case ePAGE.INTRO:
            default:
                ePageBack = ePAGE.INTRO;
                return false;
            }
            if ( PageValid( ePageBack ) )
                return true;
            return BackPage( ePageBack, out ePageBack );
        }

        /// <summary>
        /// Only INK_LEVEL can be rejected. Any page not listed, including INTRO, stays valid.
        /// </summary>
        Boolean PageValid( ePAGE ePage )
        {
            Boolean bValid = true;

            switch ( ePage )
            {
            case ePAGE.SELECT_TITLE_OR_MEDIA:
            case ePAGE.PRINT_COLOR_SHEET:
            case ePAGE.SCAN_COLOR_SHEET:
            case ePAGE.FINISH:
                break;
            case ePAGE.INK_LEVEL:
                bValid = _galretiaWizardCLC.SupportsInkLevel;
                break;
            case ePAGE.GRAY_BALANCE:
                break;
            }
            return bValid;
        }
        #endregion Private methods

        #region Page functions

        /// <summary>
        /// This is where we validate the title and initiate the folder structure for this title
        /// </summary>
        /// <returns></returns>
        private Boolean DoSelectTitleOrMedia()
        {
            // Returning false leaves the wizard on the current page, because buttonNext_Click
            // stops before navigating. In media mode only a non-empty selection is required. In
            // title mode the title must also avoid file-name characters; for example, with
            // "Glossy:2" the ':' at index 6 is reported.
            if (_galretiaWizardCLC.SupportsMediaList)
            {
                var selectedMedia = selectMediaPage.SelectedMedia;
                if (selectedMedia == null || selectedMedia.Length <= 0)
                {
                    MessageBox.ShowDialog(this, Resources.ErrorNoMediaSelected, Resources.ErrorNoMediaSelectedTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
                    return false;
                }
            }
            else
            {
                var sTitle = selectTitlePage.Title;
                if (sTitle == null || sTitle.Length <= 0)
                {
                    MessageBox.ShowDialog(this, Resources.ErrorTitleEmpty, Resources.ErrorTitleEmptyTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
                    return false;
                }

                var invalidCharArray = Path.GetInvalidFileNameChars();
                var foundIndex = sTitle.IndexOfAny( invalidCharArray );
                if ( foundIndex != -1 )
                {
                    var sErrorMsg = string.Format( Resources.ErrorTitleInvalidCharacter, sTitle[foundIndex] );
                    MessageBox.ShowDialog( this, sErrorMsg, Resources.ErrorTitleInvalidCharacterTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Any earlier scan output is deleted first, so going back and scanning again tracks only
        /// the new file. The path is recorded only when the processing dialog returns OK. Cancel or
        /// Abort returns false with no path recorded, which keeps the user on this page.
        /// </summary>
        private Boolean DoScanColorSheet()
        {
            if (_sFileClcCreated != null)
            {
                FileUtility.DeleteFile( _sFileClcCreated );
                _sFileClcCreated = null;
            }
            SetWizardVariables();
            using (FormWizardProcessing f = new FormWizardProcessing(_galretiaWizardCLC, FormWizardProcessing.TaskType.ScanColorSheet))
            {
                ControlHelper.ScaleFont(f);

                DialogResult dialogResult = f.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {
                    _sFileClcCreated = _galretiaWizardCLC.TemporaryFileOutputClc;
                    return true;
                }
            }
            return false;
        }
 
        /// <summary>
        /// Builds the profile synchronously on the UI thread from the freshly copied values. On
        /// failure an error box is shown and the wizard stays on the gray balance page.
        /// </summary>
        private Boolean DoGrayBalance()
        {
            SetWizardVariables();
            var bSuccess = _galretiaWizardCLC.CreateProfile();
            if (!bSuccess)
            {
                MessageBox.ShowDialog(this, Resources.ErrorCreatingCLCProfile, Resources.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
            return bSuccess;
        }
        #endregion Button functions

        #region Delegates
		private void selectMediaPage_RefreshValidMedias( Object sender, EventArgs e )
		{
		    selectMediaPage.SetValidMedias(_galretiaWizardCLC.GetValidNewMediaNames());
		}

        /// <summary>
        /// The dialog result is ignored; the wizard stays on the ink level page whatever the
        /// outcome.
        /// </summary>
        private void inkLevelPage_PrintInkLevelSheet( Object sender, EventArgs e )
        {
            SetWizardVariables();
            using ( FormWizardProcessing f = new FormWizardProcessing( _galretiaWizardCLC, FormWizardProcessing.TaskType.PrintInkLevel ) )
            {
                ControlHelper.ScaleFont( f );

                f.ShowDialog();
            }
        }

        private void grayBalancePage_PrintGrayBalanceSheet( Object sender, EventArgs e )
        {
            SetWizardVariables();
            // Feeds the scan output into the gray balance print as its CLC input. This relies on
            // SCAN_COLOR_SHEET preceding GRAY_BALANCE in the page order.
            _galretiaWizardCLC.FileInputCLC = _galretiaWizardCLC.TemporaryFileOutputClc;
            using ( FormWizardProcessing f = new FormWizardProcessing( _galretiaWizardCLC, FormWizardProcessing.TaskType.PrintGrayBalance ) )
            {
                ControlHelper.ScaleFont( f );

                f.ShowDialog();
            }

        }

        /// <summary>
        /// Like the other print handlers, it copies the current settings first and ignores the
        /// dialog result.
        /// </summary>
        public void printColorSheetPage_PrintColorSheet(object sender, EventArgs e)
        {
            SetWizardVariables();
            using ( var f = new FormWizardProcessing( _galretiaWizardCLC, FormWizardProcessing.TaskType.PrintColorSheet ) )
            {
                ControlHelper.ScaleFont( f );

                f.ShowDialog();
            }
        }
        #endregion Delegates

        #region Buttons
        /// <summary>
        /// Called before every task, so the wizard object matches the current page values even
        /// after the user went back and changed them.
        /// </summary>
        void SetWizardVariables()
        {
            _galretiaWizardCLC.InkLevel  = inkLevelPage.InkLevel;
            _galretiaWizardCLC.BalanceRed    = grayBalancePage.BalanceRed;
            _galretiaWizardCLC.BalanceGreen  = grayBalancePage.BalanceGreen;
            _galretiaWizardCLC.BalanceBlue   = grayBalancePage.BalanceBlue;
            _galretiaWizardCLC.MediaProfileName             = MediaProfileName;
            _galretiaWizardCLC.Landscape     = _bLandscape;
        }

        void buttonBack_Click( Object sender, EventArgs e )
        {
            ePAGE ePage;
            if ( BackPage( _ePageCurrent, out ePage ) )
            {
                SelectPage( ePage );
            }
            else
            {
                Log.WriteLine( Log.Level.ERR, "Unable to go back" );
            }
        }

        /// <summary>
        /// Only three pages run an action on Next, and a failed action keeps the current page. For
        /// example, on SCAN_COLOR_SHEET a scan dialog that returns OK lets NextPage move on to
        /// GRAY_BALANCE.
        /// </summary>
        void buttonNext_Click( Object sender, EventArgs e )
        {
            Boolean bSuccess = true;
            switch ( _ePageCurrent )
            {
            case ePAGE.SELECT_TITLE_OR_MEDIA:
                bSuccess = DoSelectTitleOrMedia();
                break;
            case ePAGE.SCAN_COLOR_SHEET:
                bSuccess = DoScanColorSheet();
                break;
            case ePAGE.GRAY_BALANCE:
                bSuccess = DoGrayBalance();
                break;
            }


            if ( !bSuccess )
                return;

            ePAGE ePage;

            if ( NextPage( _ePageCurrent, out ePage ) )
            {
                SelectPage( ePage );
            }
            else
            {
                Log.WriteLine( Log.Level.ERR, "Unable to go forward" );
            }
        }

        /// <summary>
        /// Unlike Cancel, this keeps the scanned CLC file.
        /// </summary>
        void buttonClose_Click( Object sender, EventArgs e )
        {
            DialogResult = DialogResult.OK;

            
            Close();
        }

        /// <summary>
        /// Passes the scanned CLC file, if any, to FileUtility.DeleteFile before closing with
        /// Cancel.
        /// </summary>
        void buttonCancel_Click(Object sender, EventArgs e)
        {
            if (_sFileClcCreated != null)
            {
                FileUtility.DeleteFile( _sFileClcCreated );
                _sFileClcCreated = null;
            }
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion Buttons

        private async void FormWizardCLC_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            await WebsiteHelper.OpenHelp(this);
        }

        private async void FormWizardCLC_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Skips the request when another control has already handled it, and marks it handled
            // after opening help so it is not processed again.
            if (!hlpevent.Handled)
            {
                await WebsiteHelper.OpenHelp(this);
                hlpevent.Handled = true;
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Wires the button Click handlers and the Shown and help events, and makes buttonNext the
        /// initial AcceptButton and buttonCancel the CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormWizardCLC));
            this.buttonClose = new Button();
            this.buttonBack = new Button();
            this.buttonNext = new Button();
            this.buttonCancel = new Button();
            this.panelTop = new Panel();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.BackColor = Color.DimGray;
            this.buttonClose.FlatAppearance.BorderSize = 0;
            this.buttonClose.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.buttonClose.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = false;
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            // 
            // buttonBack
            // 
            resources.ApplyResources(this.buttonBack, "buttonBack");
            this.buttonBack.BackColor = Color.DimGray;
            this.buttonBack.FlatAppearance.BorderSize = 0;
            this.buttonBack.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.buttonBack.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.UseVisualStyleBackColor = false;
            this.buttonBack.Click += new EventHandler(this.buttonBack_Click);
            // 
            // buttonNext
            // 
            resources.ApplyResources(this.buttonNext, "buttonNext");
            this.buttonNext.BackColor = Color.DimGray;
            this.buttonNext.FlatAppearance.BorderSize = 0;
            this.buttonNext.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.buttonNext.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.UseVisualStyleBackColor = false;
            this.buttonNext.Click += new EventHandler(this.buttonNext_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackColor = Color.DimGray;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.buttonCancel.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // panelTop
            // 
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // FormWizardCLC
            // 
            this.AcceptButton = this.buttonNext;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(43, 43, 43);
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.buttonBack);
            this.Controls.Add(this.buttonClose);
            this.ForeColor = Color.White;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormWizardCLC";
            this.ShowInTaskbar = false;
            this.HelpButtonClicked += new CancelEventHandler(this.FormWizardCLC_HelpButtonClicked);
            this.Shown += new EventHandler(this.FormWizardCLC_Shown);
            this.HelpRequested += new HelpEventHandler(this.FormWizardCLC_HelpRequested);
            this.ResumeLayout(false);
        }
        #endregion Windows Form Designer generated code
    }

    /// <summary>
    /// A modal dialog that runs one wizard task with a marquee progress bar. Its DialogResult is OK
    /// when the task succeeds, Cancel when the user cancelled, and Abort when the task reported an
    /// error.
    /// </summary>
    [AvoidStatusMessage]
    public class FormWizardProcessing : Form
    {
        public enum TaskType
        {
            PrintInkLevel,
            PrintColorSheet,
            ScanColorSheet,
            PrintGrayBalance
        }

        private readonly GalretiaWizardCLC wizard;
        private readonly TaskType taskType;
        /// <summary>
        /// Assigned in Shown. FormClosing reads it to decide whether closing may proceed.
        /// </summary>
        private Task backgroundTask;
        /// <summary>
        /// Set by the Cancel button or by a close attempt while the task runs. HandleOnTaskComplete
        /// checks it before the error state.
        /// </summary>
        private bool cancel;

        private IContainer components;
        private ProgressBar progressBar1;
        private Button buttonCancel;

        /// <summary>
        /// Receives errors that the task engine redirects to this dialog. It is reset to OK each
        /// time the dialog is shown.
        /// </summary>
        private TaskError error = TaskError.OK;

        /// <summary>
        /// Switches the shared engine's error handling to Redirect for as long as this dialog is
        /// open; FormClosing switches it back to Normal.
        /// </summary>
        public FormWizardProcessing(GalretiaWizardCLC galretiaWizardCLC, TaskType task)
        {
            InitializeComponent();
            this.wizard = galretiaWizardCLC;
            this.taskType = task;

            BusinessEngine.Instance.TaskEngine.ErrorOccurredRedirect += TaskEngine_OnErrorOccured;
            BusinessEngine.Instance.TaskEngine.ErrorHandlerMode = TaskErrorHandlerModeType.Redirect;
        }

        private void FormWizardProcessing_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing completes only after HandleOnTaskComplete, when backgroundTask has been
            // assigned and completed. Task.Dispose throws on a task that has not finished, so an
            // earlier close request cancels the job and waits for its completion instead.
            if (backgroundTask != null && !backgroundTask.IsCompleted)
            {
                e.Cancel = true;
                cancel = true;
                wizard.Cancel();
                return;
            }
            backgroundTask.Dispose();

            // Reached only once the task has completed, so the engine returns to normal error
            // handling after the job is done.
            BusinessEngine.Instance.TaskEngine.ErrorHandlerMode = TaskErrorHandlerModeType.Normal;
            BusinessEngine.Instance.TaskEngine.ErrorOccurredRedirect -= TaskEngine_OnErrorOccured;
        }

        /// <summary>
        /// The task is stored rather than awaited, so FormClosing can see whether it is still
        /// running.
        /// </summary>
        private void FormWizardProcessing_Shown(object sender, EventArgs e)
        {
            error = TaskError.OK;
            backgroundTask = BeginProcesing();
        }

        /// <summary>
        /// Waits 500 ms before starting the job. The TaskError returned by Process is discarded;
        /// the outcome is read from the error field filled by the redirect event.
        /// </summary>
        private async Task BeginProcesing()
        {
            await Task.Delay(TimeSpan.FromMilliseconds(500));

            await Process(wizard, taskType);

            // Posting the handler means Close runs only after this method returns, so
            // backgroundTask has completed when FormClosing checks it.
            this.BeginInvoke(new Action(HandleOnTaskComplete));
        }
        
        private void TaskEngine_OnErrorOccured(object sender, TaskError error)
        {
            this.error = error;
        }

        /// <summary>
        /// Only requests cancellation; the dialog stays open until the task completes and
        /// HandleOnTaskComplete closes it.
        /// </summary>
        private void buttonCancel_Click(Object sender, EventArgs e)
        {
            cancel = true;
            wizard.Cancel();
        }

        /// <summary>
        /// A cancel request wins over any recorded error. An error is formatted with its error
        /// code, shown to the user, and turns the result into Abort.
        /// </summary>
        private void HandleOnTaskComplete()
        {
            if (this.cancel)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            else if (!error.HasError)
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                var text = IxnoRelErrorsHandling.Format(error.Result, error.Message, displayErrorCode: true);

                MessageBox.ShowDialog(this, text, @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            
                this.DialogResult = DialogResult.Abort;
            }
            
            this.Close();
        }

        /// <summary>
        /// Maps the task type to the matching wizard call. An unknown type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static Task<TaskError> Process(GalretiaWizardCLC wizard, TaskType task)
        {
            switch (task)
            {
                case TaskType.PrintInkLevel:
                    return wizard.PrintInkLevelSheet();
                case TaskType.PrintColorSheet:
                    return wizard.PrintColorSheet();
                case TaskType.ScanColorSheet:
                    return wizard.ScanColorSheet();
                case TaskType.PrintGrayBalance:
                    return wizard.PrintGrayBalanceSheet();
                default:
                    throw new ArgumentOutOfRangeException(string.Format(@"Unknown task: {0}", task));
            }
        }

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The marquee style shows activity only, with no progress amounts.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormWizardProcessing));
            this.progressBar1 = new ProgressBar();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Style = ProgressBarStyle.Marquee;
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = Color.DimGray;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.buttonCancel.FlatAppearance.MouseOverBackColor = Color.DimGray;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // FormWizardProcessing
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(43, 43, 43);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.progressBar1);
            this.ForeColor = Color.White;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormWizardProcessing";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.FormWizardProcessing_FormClosing);
            this.Shown += new EventHandler(this.FormWizardProcessing_Shown);
            this.ResumeLayout(false);
        }
        #endregion Windows Form Designer generated code
    }
}
