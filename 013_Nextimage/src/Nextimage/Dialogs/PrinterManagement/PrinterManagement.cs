/*
 * Static AddPrinter entry point whose body is empty, so calling it has no effect.
 */
using System.Windows.Forms;
using IxroRo;
using IxnoRel.StateMachine;
using NEXTImage.Dialogs.SetupDialogs;
using NEXTImage.Properties;

namespace NEXTImage.Dialogs.PrinterManagement
{
    public class PrinterManagement
    {
        public static void AddPrinter()
        {
        }
    }
}
