using INextimage.Pipes;
using ScannerWebRemoteControl.CustomModels;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Pages
{
	/// <summary>
	/// The program has no command for the quality: the choice is only stored.
	/// </summary>
	public class QualityModel : SettingChoicePageModel
	{
		protected override SettingType Setting => SettingType.Quality;

		public QualityModel( PipeCommandFactory factory, SettingsContext db ) : base( factory, db )
		{
		}

		protected override PipeCommand Store( Settings settings, string choice )
		{
			settings.Quality = choice;
			return null;
		}
	}
}
