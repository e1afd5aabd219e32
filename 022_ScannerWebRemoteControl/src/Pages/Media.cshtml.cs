/*
 * Page for the media setting: the choices come from the program's MediaSize command, and the pick
 * is stored as text and sent with SetInputMedia together with the settings row.
 */
using INextimage.Pipes;
using ScannerWebRemoteControl.CustomModels;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Pages
{
	public class MediaModel : SettingChoicePageModel
	{
		protected override SettingType Setting => SettingType.Media;
		protected override CommandType ListCommand => CommandType.MediaSize;

		public MediaModel( PipeCommandFactory factory, SettingsContext db ) : base( factory, db )
		{
		}

		protected override PipeCommand Store( Settings settings, string choice )
		{
			settings.Media = choice;
			return factory.CreateCommand( CommandType.SetInputMedia, choice, settings );
		}
	}
}
