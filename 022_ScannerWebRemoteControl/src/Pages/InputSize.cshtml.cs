using INextimage.Pipes;
using ScannerWebRemoteControl.CustomModels;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Pages
{
	/// <summary>
	/// The program has no command for the input size: the choice is only stored.
	/// </summary>
	public class InputSizeModel : SettingChoicePageModel
	{
		protected override SettingType Setting => SettingType.InputSize;

		public InputSizeModel( PipeCommandFactory factory, SettingsContext db ) : base( factory, db )
		{
		}

		protected override PipeCommand Store( Settings settings, string choice )
		{
			settings.InputSize = choice;
			return null;
		}
	}
}
