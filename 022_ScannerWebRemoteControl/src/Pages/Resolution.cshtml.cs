using INextimage.Pipes;
using ScannerWebRemoteControl.CustomModels;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Pages
{
	/// <summary>
	/// The program has no command for the resolution: the choice is only stored. A choice reads
	/// as the tile shows it, e.g. "300 dpi".
	/// </summary>
	public class ResolutionModel : SettingChoicePageModel
	{
		protected override SettingType Setting => SettingType.Resolution;

		public ResolutionModel( PipeCommandFactory factory, SettingsContext db ) : base( factory, db )
		{
		}

		protected override PipeCommand Store( Settings settings, string choice )
		{
			settings.Resolution = int.Parse( choice.Split( ' ' )[ 0 ] );
			return null;
		}
	}
}
