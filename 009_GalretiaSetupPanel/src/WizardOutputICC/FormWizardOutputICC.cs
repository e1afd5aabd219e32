/*
 * Runs a multi-step wizard that collects the settings for building an output ICC profile for one
 * printer and passes them to the GalretiaWizardOutputICC object given to the constructor. Nine
 * page controls are hosted together in panelTop, all sized to the largest of them, and only one is
 * visible at a time. _ePageCurrent records the logical step on screen, and the INTRO,
 * SELECT_TITLE_OR_MEDIA and SELECT_OR_BROWSE_ICM steps each show one of two pages, chosen by
 * driver type or media-list support. Next and Back walk the ePAGE order through NextPage and
 * BackPage, skipping steps that PageValid rejects; Next validates the title or media step and
 * creates the profile on the ICM step. Page events for refreshing lists and printing sheets come
 * back to this form, and SetWizardVariables copies the page values into the wizard object before
 * printing or profile creation.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.ColorManagement;
using IxnoRel.TaskEngine.ExtensionMethods;
using Galretia.SetupPanel.Dialogs;
using Galretia.SetupPanel.Properties;
using Galretia.SetupPanel.WizardCLC.Pages;
using Galretia.SetupPanel.WizardOutputICC.Pages;
using GalretiaLog;
using Galretia.SetupPanel.Annotations;
using MessageBox = IxroRo.MessageBox.MessageBox;

namespace Galretia.SetupPanel.WizardOutputICC
{
    public partial class FormWizardOutputICC : Form
    {
        /// <summary>
        /// Logical wizard steps in forward order; NextPage and BackPage hard-code this sequence, so
        /// a new step needs a case in both, in PageValid if it is optional, and in SelectPage.
        /// </summary>
        private enum ePAGE
        {
            INTRO,
            SELECT_TITLE_OR_MEDIA,
            INK_LEVEL,
            PRINT_SHEET,
            SELECT_OR_BROWSE_ICM,
            FINISH,
        }

        /// <summary>
        /// Every page control, built once in the constructor; it is used to size the pages and to
        /// add them to panelTop, not to choose the visible page.
        /// </summary>
        [NotNull]
        private readonly Control[] pageList;

        /// <summary>
        /// Step currently on screen, written only by SelectPage; until Shown fires it holds INTRO,
        /// the first enum member.
        /// </summary>
        private ePAGE _ePageCurrent;

        /// <summary>
        /// Pages are created as field initializers, so they already exist when the constructor
        /// builds pageList and subscribes to their events.
        /// </summary>
        private readonly PageIntroBelmetor introBelmetorPage = new PageIntroBelmetor();
        private readonly PageIntroWindows introWindowsPage = new PageIntroWindows();
        private readonly PageInkLevel inkLevelPage = new PageInkLevel();
        private readonly PagePrintSheet printSheetPage = new PagePrintSheet();
        private readonly PageSelectIcm selectIcmPage = new PageSelectIcm();
        private readonly PageFinish finishPage = new PageFinish();
        private readonly PageSelectMedia selectMediaPage = new PageSelectMedia();
        private readonly PageSelectTitle selectTitlePage = new PageSelectTitle();
        private readonly PageBrowseIcm browseIcmPage = new PageBrowseIcm();

        [NotNull]
        private readonly GalretiaWizardOutputICC _galretiaWizardOutputICC;

        /// <summary>
        /// Reads the media list page when the wizard supports a media list and the free-text title
        /// page otherwise, matching the page that the SELECT_TITLE_OR_MEDIA step showed.
        /// </summary>
        public string MediaProfileName
        {
            get
            {
                if (_galretiaWizardOutputICC.SupportsMediaList)
                {
                    return selectMediaPage?.SelectedMedia;
                }

                return selectTitlePage?.Title;
            }
        }

        /// <summary>
        /// Returns the browsed file for the Belmetor driver and the file picked from the registered
        /// list otherwise.
        /// </summary>
        public string IcmFile
        {
            get
            {
                return _galretiaWizardOutputICC.IsBelmetorDriver ? browseIcmPage.SelectedIcmFile : selectIcmPage.SelectedIcmFile;
            }
        }

        /// <summary>
        /// InitializeComponent must run first because Initialize reads Text and panelTop, and the
        /// wizard object must be stored before Initialize because UsePrinterName reads its
        /// PrinterName.
        /// </summary>
        public FormWizardOutputICC([NotNull] GalretiaWizardOutputICC galretiaWizardOutputICC)
        {
            InitializeComponent();

            pageList = new Control[]
                {
                    introBelmetorPage, introWindowsPage, selectTitlePage, selectMediaPage, inkLevelPage, printSheetPage, selectIcmPage, browseIcmPage, finishPage,
                };

            _galretiaWizardOutputICC = galretiaWizardOutputICC;
            Initialize();
        }

        /// <summary>
        /// Besides the designer components, each page is disposed explicitly when disposing is
        /// true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();

                introBelmetorPage?.Dispose();
                introWindowsPage?.Dispose();
                selectTitlePage?.Dispose();
                selectMediaPage?.Dispose();
                inkLevelPage?.Dispose();
                printSheetPage?.Dispose();
                selectIcmPage?.Dispose();
                browseIcmPage?.Dispose();
                finishPage?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Only prepares the form; no page is selected here, which happens in the Shown handler.
        /// </summary>
        private void Initialize()
        {
            UsePrinterName();
            AutoSizeWizard();
            AddControlsToPanel();
            SubscribeToDelegates();
        }

        /// <summary>
        /// The first step is chosen only when the form is displayed; every later page change goes
        /// through SelectPage from the Next and Back handlers.
        /// </summary>
        private void FormWizardOutputICC_Shown(object sender, EventArgs e)
        {
            SelectPage(ePAGE.INTRO);
        }

        /// <summary>
        /// The designer or resource Text is used as a format string with the printer name as {0};
        /// for example "Output ICC - {0}" with printer "P1" becomes "Output ICC - P1". A
        /// placeholder above {0} makes string.Format throw.
        /// </summary>
        private void UsePrinterName()
        {
            string title = Text;
            Text = string.Format(title, _galretiaWizardOutputICC.PrinterName);

            finishPage.PrinterName = _galretiaWizardOutputICC.PrinterName;
        }

        /// <summary>
        /// Starts from the panel size and grows it to the largest width and largest height among
        /// all pages, then gives every page that size; panel 400x300 with pages 450x280 and 380x320
        /// gives 450x320 for every page.
        /// </summary>
        private void AutoSizeWizard()
        {
            Size size = panelTop.Size;

            foreach (var control in pageList)
            {
                Size controlSize = control.Size;
                size.Height = Math.Max(size.Height, controlSize.Height);
                size.Width = Math.Max(size.Width, controlSize.Width);
            }

            foreach (var control in pageList)
            {
                control.Size = size;
            }

            // Allow resizing to adapt automatically to the set size of pages
            var borderStyle = FormBorderStyle;
            FormBorderStyle = FormBorderStyle.Sizable;
            // The form grows by exactly the difference between the page size and the panel size;
            // in the example above that is 50 wide and 20 high.
            Size += size - panelTop.Size;
            // Puts back the border style set by the designer, which is FixedDialog.
            FormBorderStyle = borderStyle;
        }

        /// <summary>
        /// All pages share the one panel; SelectPage decides visibility, so adding order does not
        /// decide which page shows.
        /// </summary>
        private void AddControlsToPanel()
        {
            foreach (var page in pageList)
            {
                panelTop.Controls.Add(page);
            }
        }

        /// <summary>
        /// MediaSelected is wired to buttonNext_Click, so choosing a media advances exactly as
        /// pressing Next would, including the media validation.
        /// </summary>
        private void SubscribeToDelegates()
        {
            selectMediaPage.RefreshValidMedias += selectMediaPage_RefreshValidMedias;
            selectMediaPage.MediaSelected += buttonNext_Click;
            inkLevelPage.PrintInkLevelSheet += inkLevelPage_PrintInkLevelSheet;
            printSheetPage.PrintSheet += printSheetPage_PrintSheet;
            selectIcmPage.RefreshRegisteredIcm += selectIcmPage_RefreshRegisteredIcm;
        }

        /// <summary>
        /// bBack enables Back; bNext shows Next, and when false the Close button takes its place,
        /// as on the finish step. Cancel is always visible but its enabled state follows bNext.
        /// AcceptButton follows whichever of Next or Close is visible so Enter triggers it, and if
        /// the button changes moved the focus, focus goes to that same button.
        /// </summary>
        private void SetButtons(bool bBack, bool bNext)
        {
            var activeControl = ActiveControl;

            buttonBack.Visible = true;
            buttonBack.Enabled = bBack;

            buttonCancel.Visible = true;
            buttonCancel.Enabled = bNext;

            buttonNext.Visible = bNext;
            buttonNext.Enabled = bNext;

            buttonClose.Visible = !bNext;
            buttonClose.Enabled = !bNext;

            AcceptButton = buttonNext.Visible ? buttonNext : (IButtonControl) buttonClose;

            if (activeControl != ActiveControl)
            {
                ActiveControl = buttonNext.Visible ? buttonNext : (Control) buttonClose;
            }
        }

        /// <summary>
        /// Resolves the step to its page, sets the buttons, shows the page, records the step and
        /// then hides every other control in panelTop. List pages are refreshed each time their
        /// step is entered, including after Back.
        /// </summary>
        private void SelectPage(ePAGE ePageSelect)
        {
            Control pageToDisplay = null;

            switch (ePageSelect)
            {
                case ePAGE.INTRO:
                    if (_galretiaWizardOutputICC.IsBelmetorDriver)
                    {
                        pageToDisplay = introBelmetorPage;
                    }
                    else
                    {
                        pageToDisplay = introWindowsPage;
                    }

                    SetButtons(false, true);

                    pageToDisplay.Visible = true;
                    buttonNext.Focus();
                    break;
                case ePAGE.SELECT_TITLE_OR_MEDIA:
                    if (_galretiaWizardOutputICC.SupportsMediaList)
                    {
                        // Called directly with null event args because the handler does not read
                        // its arguments.
                        selectMediaPage_RefreshValidMedias(this, null);
                        pageToDisplay = selectMediaPage;
                    }
                    else
                    {
                        pageToDisplay = selectTitlePage;
                    }

                    pageToDisplay.Visible = true;
                    pageToDisplay.Focus();
                    SetButtons(true, true);
                    break;
                case ePAGE.INK_LEVEL:
                    pageToDisplay = inkLevelPage;

                    SetButtons(true, true);

                    pageToDisplay.Visible = true;
                    pageToDisplay.Focus();
                    break;
                case ePAGE.PRINT_SHEET:
                    // Gives the page the extensions of every format the business engine file
                    // reader can read, recomputed each time this step is entered.
                    printSheetPage.ValidExtensions = BusinessEngine.Instance.FileOperations.FileReaderInterface.ValidFormats.Select(x => x.GetExtension()).ToList();
                    pageToDisplay = printSheetPage;

                    SetButtons(true, true);

                    pageToDisplay.Visible = true;
                    buttonNext.Focus();
                    break;
                case ePAGE.SELECT_OR_BROWSE_ICM:
                    if (_galretiaWizardOutputICC.IsBelmetorDriver)
                    {
                        pageToDisplay = browseIcmPage;
                    }
                    else
                    {
                        selectIcmPage_RefreshRegisteredIcm(this, null);
                        pageToDisplay = selectIcmPage;
                    }

                    pageToDisplay.Visible = true;
                    pageToDisplay.Focus();
                    SetButtons(true, true);
                    break;
                case ePAGE.FINISH:
                    // The finish page shows the name taken from whichever of the title or media
                    // pages was used.
                    finishPage.MediaProfileName = MediaProfileName;

                    pageToDisplay = finishPage;

                    SetButtons(true, false);

                    pageToDisplay.Visible = true;
                    buttonNext.Focus();
                    break;
                // Reached only for a value outside the enum; it logs and falls back to the finish
                // page without changing the buttons.
                default:
                    GalretiaLog.Log.WriteLine(Log.Level.ERROR, "Invalid page");

                    pageToDisplay = finishPage;
                    pageToDisplay.Visible = true;
                    buttonNext.Focus();
                    break;
            }

            // Recorded after the switch, so the default case also stores the unknown value.
            _ePageCurrent = ePageSelect;

            foreach (Control page in panelTop.Controls)
            {
                if (page != pageToDisplay)
                {
                    page.Visible = false;
                }
            }
        }

        /// <summary>
        /// Maps the step to the following one; if PageValid rejects that step, recursion continues
        /// from it until a valid one is found. For example, with a non-Belmetor driver and no ink
        /// level support, SELECT_TITLE_OR_MEDIA goes to INK_LEVEL (rejected), PRINT_SHEET
        /// (rejected), then SELECT_OR_BROWSE_ICM (accepted). The recursion ends because FINISH is
        /// always valid, and FINISH itself returns false.
        /// </summary>
        private bool NextPage(ePAGE ePageCurrent, out ePAGE ePageNext)
        {
            ePageNext = ePageCurrent;

            switch (ePageCurrent)
            {
                case ePAGE.INTRO:
                    ePageNext = ePAGE.SELECT_TITLE_OR_MEDIA;
                    break;
                case ePAGE.SELECT_TITLE_OR_MEDIA:
                    ePageNext = ePAGE.INK_LEVEL;
                    break;
                case ePAGE.INK_LEVEL:
                    ePageNext = ePAGE.PRINT_SHEET;
                    break;
                case ePAGE.PRINT_SHEET:
                    ePageNext = ePAGE.SELECT_OR_BROWSE_ICM;
                    break;
                case ePAGE.SELECT_OR_BROWSE_ICM:
                    ePageNext = ePAGE.FINISH;
                    break;
                case ePAGE.FINISH:
                default:
                    ePageNext = ePAGE.FINISH;
                    return false;
            }

            return PageValid(ePageNext) || NextPage(ePageNext, out ePageNext);
        }

        /// <summary>
        /// Mirror of NextPage walking backwards; recursion ends at INTRO, which PageValid always
        /// accepts and which itself returns false.
        /// </summary>
        private bool BackPage(ePAGE ePageCurrent, out ePAGE ePageBack)
        {
            switch (ePageCurrent)
            {
                case ePAGE.SELECT_TITLE_OR_MEDIA:
                    ePageBack = ePAGE.INTRO;
                    break;
                case ePAGE.INK_LEVEL:
                    ePageBack = ePAGE.SELECT_TITLE_OR_MEDIA;
                    break;
                case ePAGE.PRINT_SHEET:
                    ePageBack = ePAGE.INK_LEVEL;
                    break;
                case ePAGE.SELECT_OR_BROWSE_ICM:
                    ePageBack = ePAGE.PRINT_SHEET;
                    break;
                case ePAGE.FINISH:
                    ePageBack = ePAGE.SELECT_OR_BROWSE_ICM;
                    break;
                case ePAGE.INTRO:
                default:
                    ePageBack = ePAGE.INTRO;
                    return false;
            }

            return PageValid(ePageBack) || BackPage(ePageBack, out ePageBack);
        }

        /// <summary>
        /// INK_LEVEL is shown only when ink level is supported, and PRINT_SHEET only for the
        /// Belmetor driver; every other page is always shown.
        /// </summary>
        private bool PageValid(ePAGE ePage)
        {
            switch (ePage)
            {
                case ePAGE.INK_LEVEL:
                    return _galretiaWizardOutputICC.SupportsInkLevel;

                case ePAGE.PRINT_SHEET:
                    return _galretiaWizardOutputICC.IsBelmetorDriver;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Runs when leaving the title or media step; returning false keeps the user on it after
        /// showing the error.
        /// </summary>
        private bool DoSelectTitleOrMedia()
        {
            if (_galretiaWizardOutputICC.SupportsMediaList)
            {
                string mediaName = selectMediaPage.SelectedMedia;

                if (string.IsNullOrEmpty(mediaName))
                {
                    MessageBox.ShowDialog(this, Resources.ErrorNoMediaSelected, Resources.ErrorNoMediaSelectedTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            else
            {
                string titleName = selectTitlePage.Title;

                if (string.IsNullOrEmpty(titleName))
                {
                    MessageBox.ShowDialog(this, Resources.ErrorTitleEmpty, Resources.ErrorTitleEmptyTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

                // Any character from Path.GetInvalidFileNameChars is rejected, and the first one
                // found is reported; "A/B" reports '/'.
                char[] invalidCharArray = Path.GetInvalidFileNameChars();

                int iIndex = titleName.IndexOfAny(invalidCharArray);

                if (iIndex != -1)
                {
                    string sMsgInvalid = string.Format(Resources.ErrorTitleInvalidCharacter, titleName[iIndex]);
                    MessageBox.ShowDialog(this, sMsgInvalid, Resources.ErrorTitleInvalidCharacterTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs when leaving the ICM step; the wizard moves to FINISH only when a profile was
        /// really created, since the return value is CreateProfile's result.
        /// </summary>
        private bool DoSelectIcm()
        {
            string icmFile = IcmFile;

            if (string.IsNullOrEmpty(icmFile))
            {
                MessageBox.ShowDialog(this, Resources.ErrorICMFileEmpty, Resources.ErrorICMFileEmptyTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            // Existence and output-profile checks apply only to the browsed file of the Belmetor
            // driver; the other driver picks from registered ICM files.
            if (_galretiaWizardOutputICC.IsBelmetorDriver)
            {
                if (!File.Exists(icmFile))
                {
                    MessageBox.ShowDialog(this, Resources.ErrorICMFileNotExisting, Resources.ErrorICMFileNotExistingTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

                // The file must also be an output ICC profile, checked by
                // PageBrowseIcm.IsOutputProfile.
                if (!PageBrowseIcm.IsOutputProfile(icmFile))
                {
                    MessageBox.ShowDialog(this, Resources.FormWizardOutputIcc_ErrorNotAnOutputIcc, Resources.FormWizardOutputIcc_ErrorNotAnOutputIccHeader, MessageBoxButtons.OK, MessageBoxIcon.None);
                    return false;
                }
            }

            // HasAccess can show a login prompt for each file's folder; a refused login ends here
            // without a further message.
            if (!HasAccess(printSheetPage.UserSheet) || !HasAccess(IcmFile))
            {
                return false;
            }

            // Page values must be copied into the wizard object before CreateProfile reads them.
            SetWizardVariables();

            bool result = _galretiaWizardOutputICC.CreateProfile();

            if (!result)
            {
                MessageBox.ShowDialog(this, Resources.ErrorCreatingICCProfile, Resources.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            return result;
        }

        /// <summary>
        /// Asks the wizard object for the valid new media names and loads them into the media page;
        /// raised by the page and also called when the step is entered.
        /// </summary>
        private void selectMediaPage_RefreshValidMedias(object sender, EventArgs e)
        {
            var validMedias = _galretiaWizardOutputICC.GetValidNewMediaNames();

            selectMediaPage.SetValidMedias(validMedias);
        }

        /// <summary>
        /// Page values are copied first so the printed sheet uses the current ink level and names;
        /// the processing dialog runs modally and is disposed on return.
        /// </summary>
        private void inkLevelPage_PrintInkLevelSheet(object sender, EventArgs e)
        {
            SetWizardVariables();
            using (var dialog = new DialogWizardProcessing(_galretiaWizardOutputICC, DialogWizardProcessing.Task.PRINT_INK_LEVEL))
            {
                ControlHelper.ScaleFont(dialog);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Folder access is checked before anything is copied or printed; a refusal returns with no
        /// dialog.
        /// </summary>
        private void printSheetPage_PrintSheet(object sender, EventArgs e)
        {
            if (!HasAccess(printSheetPage.UserSheet) || !HasAccess(IcmFile))
            {
                return;
            }

            SetWizardVariables();
            using (var dialog = new DialogWizardProcessing(_galretiaWizardOutputICC, DialogWizardProcessing.Task.PRINT_SHEET))
            {
                ControlHelper.ScaleFont(dialog);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// The wizard object fills two parallel lists of names and paths, which the page receives
        /// together.
        /// </summary>
        private void selectIcmPage_RefreshRegisteredIcm(object sender, EventArgs e)
        {
            _galretiaWizardOutputICC.GetRegisteredIcm(out var icmFileNameList, out var icmFilePathList);

            selectIcmPage.SetRegisteredIcm(icmFileNameList, icmFilePathList);
        }

        /// <summary>
        /// Returns without copying anything if either access check fails, leaving the wizard object
        /// with its previous values. The ink level is copied even when the ink level step was
        /// skipped.
        /// </summary>
        private void SetWizardVariables()
        {
            if (!HasAccess(printSheetPage.UserSheet))
            {
                return;
            }

            if (!HasAccess(IcmFile))
            {
                return;
            }

            _galretiaWizardOutputICC.InkLevel = inkLevelPage.InkLevel;
            _galretiaWizardOutputICC.MediaProfileName = MediaProfileName;
            _galretiaWizardOutputICC.UserSheet = printSheetPage.UserSheet;
            _galretiaWizardOutputICC.IccFilePath = IcmFile;
        }

        /// <summary>
        /// An empty path needs no access and returns true. Otherwise the login prompt is shown for
        /// the file's folder if needed, and only OK counts as access; any exception, such as from
        /// an invalid path, gives false.
        /// </summary>
        private bool HasAccess(string file)
        {
            if(string.IsNullOrEmpty(file)) return true;
            try
            {
                var directory = Path.GetDirectoryName(file);

                return UseridPasswordDialog.ShowTemporaryLoginIfNecessary(this, directory) == DialogResult.OK;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// BackPage fails only from INTRO, where SetButtons has disabled Back, so the error log is
        /// the only effect.
        /// </summary>
        private void buttonBack_Click(object sender, EventArgs e)
        {
            ePAGE ePageBack;
            if (BackPage(_ePageCurrent, out ePageBack))
            {
                SelectPage(ePageBack);
            }
            else
            {
                GalretiaLog.Log.WriteLine(Log.Level.ERROR, "Unable to go back");
            }
        }

        /// <summary>
        /// Only the title or media step and the ICM step validate; INK_LEVEL and PRINT_SHEET match
        /// no case and stay valid. From FINISH, NextPage returns false and an error is logged.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            bool isValid = true;

            switch (_ePageCurrent)
            {
                case ePAGE.SELECT_TITLE_OR_MEDIA:
                    isValid = DoSelectTitleOrMedia();
                    break;
                case ePAGE.SELECT_OR_BROWSE_ICM:
                    isValid = DoSelectIcm();
                    break;
                case ePAGE.INTRO:
                    break;
                case ePAGE.FINISH:
                    break;
            }

            if (!isValid)
            {
                return;
            }

            ePAGE ePageNext;
            if (NextPage(_ePageCurrent, out ePageNext))
            {
                SelectPage(ePageNext);
            }
            else
            {
                GalretiaLog.Log.WriteLine(Log.Level.ERROR, "Unable to go forward");
            }
        }

        /// <summary>
        /// Close ends the wizard with OK; Cancel, also the form's CancelButton, ends it with
        /// Cancel.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The title-bar help button opens the help through WebsiteHelper.
        /// </summary>
        private async void FormWizardOutputICC_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            await WebsiteHelper.OpenHelp(this);
        }

        /// <summary>
        /// F1 help opens the same help, unless another handler has already marked the event
        /// handled.
        /// </summary>
        private async void FormWizardOutputICC_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (!hlpevent.Handled)
            {
                await WebsiteHelper.OpenHelp(this);
                hlpevent.Handled = true;
            }
        }
    }
}
