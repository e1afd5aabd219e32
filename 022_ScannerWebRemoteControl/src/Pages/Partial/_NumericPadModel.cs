/*
 * Carries the state a numeric entry pad is drawn with and the receiver its input is sent to. The
 * value is held as a string beside an integer maximum. The clear, accept, plus and minus icon
 * links are rebuilt from ImagePath on each read.
 */
using Microsoft.AspNetCore.Mvc.RazorPages;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.Pages.Partial;
using ScannerWebRemoteControl.Properties;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Pages.Partial
{
    public class _NumericPadModel : PageModel
    {
        public string Text { get; set; }
        public EventReceiverOptions Receiver { get; set; } = new EventReceiverOptions();
        public string Value { get; set; }
        public int MaxValue { get; set; }
        public string Clear => ImagePath.IconLink("Clear.svg");
        public string Accept => ImagePath.IconLink("Accept.svg");
        public string Up => ImagePath.IconLink("ButtonPlus.svg");
        public string Down => ImagePath.IconLink("ButtonMinus.svg");
    }
}
