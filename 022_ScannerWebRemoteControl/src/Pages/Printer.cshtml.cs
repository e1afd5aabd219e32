/*
 * Page model for choosing the printer: the choices come through the GetPrinterList ListCommand,
 * and a pick is kept as the printer name in Settings.Printer and returned as a PrinterSelect
 * command with that name.
 */
using INextimage.Pipes;
using ScannerWebRemoteControl.CustomModels;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Pages
{
	public class PrinterModel : SettingChoicePageModel
	{
		protected override SettingType Setting => SettingType.Printer;
		protected override CommandType ListCommand => CommandType.GetPrinterList;

		public PrinterModel( PipeCommandFactory factory, SettingsContext db ) : base( factory, db )
		{
		}

		protected override PipeCommand Store( Settings settings, string choice )
		{
			settings.Printer = choice;
			return factory.CreateCommand( CommandType.PrinterSelect, choice );
		}
	}
}
