/*
 * Page for the input size setting: the choices come from the program's input size list, falling
 * back to the tile's value if that command fails, and the pick is stored as text.
 */
using INextimage.Pipes;
using ScannerWebRemoteControl.CustomModels;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Pages
{
	public class InputSizeModel : SettingChoicePageModel
	{
		protected override SettingType Setting => SettingType.InputSize;
		protected override CommandType ListCommand => CommandType.GetInputSizeList;

		public InputSizeModel( PipeCommandFactory factory, SettingsContext db ) : base( factory, db )
		{
		}

		protected override PipeCommand Store( Settings settings, string choice )
		{
			settings.InputSize = choice;
			// Unlike the other setting pages, only the choice is sent, without the settings row.
			return factory.CreateCommand( CommandType.SetInputSize, choice );
		}
	}
}
