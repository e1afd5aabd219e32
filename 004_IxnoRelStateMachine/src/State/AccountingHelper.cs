/*
 * Builds the accounting record for a copy print and decides whether the user must be asked for
 * accounting information. The record is a string of tagged elements stored in a task engine
 * property. In batch mode the prompt depends on a per-batch flag.
 */
using System.Security;
using System.Text;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine.Settings;
using IxnoRel.TaskEngine.Interfaces;

namespace IxnoRel.StateMachine.State
{
    internal static class AccountingHelper
    {
        /// <summary>
        /// Text taken from settings passes through SecurityElement.Escape, while scan mode, print
        /// type and the printed width and length from the printer interface are inserted as they
        /// are, with the size units given in the attributes.
        /// </summary>
        internal static void SetAccountingPrintRecord(AdjustBaseSettings adjustments, PrinterSettings printer, IPrinterPropertyInterface printerInterface)
        {
            AccountingSettings accounting = BusinessEngine.Instance.GeneralOperations.AccountingSettings;

            StringBuilder accountingInformation = new StringBuilder();
            accountingInformation.AppendFormat("<account>{0}</account>", SecurityElement.Escape(accounting.LastAccountName.Value));
            accountingInformation.AppendFormat("<comment>{0}</comment>", SecurityElement.Escape(accounting.Comment.Value));
            accountingInformation.AppendFormat("<imageType>{0}</imageType>", adjustments.ScanMode.Value.ToString());
            accountingInformation.AppendFormat("<printType>{0}</printType>", PrintType.Copy.ToString());
            accountingInformation.AppendFormat("<printer>{0}</printer>", SecurityElement.Escape(printer.Printer.Value));
            accountingInformation.AppendFormat("<width unit='1/1200\"'>{0}</width>", printerInterface.GetValue<int>("IMG_IO_P_PrintedWidth"));
            accountingInformation.AppendFormat("<length unit='1/1200\"'>{0}</length>", printerInterface.GetValue<int>("IMG_IO_P_PrintedLength"));

            BusinessEngine.Instance.TaskEngine.PropertyInterface.SetValue<string>("galretiaScannerProp_propAccountingPrintInfo", accountingInformation.ToString());
        }

        /// <summary>
        /// Returns true when no prompt is due, otherwise the answer from the prompt event. In batch
        /// mode with only PromptBeforeEveryScan set, the first call prompts and later calls return
        /// true. With PromptBeforeEveryBatchScan also set, every later call prompts through the
        /// second branch. Outside batch mode only PromptBeforeEveryScan counts.
        /// </summary>
        internal static bool PromptUserToAcceptAccountingInformation()
        {
            var generalOperations = BusinessEngine.Instance.GeneralOperations;

            if (generalOperations.PreferenceSettings.BatchMode.Value)
            {
                if (generalOperations.AccountingSettings.PromptBeforeEveryScan.Value &&
                    !generalOperations.AccountingSettings.HasPromptedForAccountingInformationInThisBatch)
                {
                    bool result = BusinessEngine.Instance.Events.FireAskUserForAccountingInformation();
                    generalOperations.AccountingSettings.HasPromptedForAccountingInformationInThisBatch = true;
                    return result;
                }
                else if (generalOperations.AccountingSettings.PromptBeforeEveryBatchScan.Value)
                {
                    bool result = BusinessEngine.Instance.Events.FireAskUserForAccountingInformation();
                    generalOperations.AccountingSettings.HasPromptedForAccountingInformationInThisBatch = true;
                    return result;
                }
            }
            else
            {
                if (generalOperations.AccountingSettings.PromptBeforeEveryScan.Value)
                {
                    return BusinessEngine.Instance.Events.FireAskUserForAccountingInformation();
                }
            }

            return true;
        }
    }
}
