/*
 * Page for the media source setting: the choices come from the program's media source names, and
 * the pick is stored in MediaSource and sent as SetInputRoll with the settings row.
 */
using INextimage.Pipes;
using ScannerWebRemoteControl.CustomModels;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Pages
{
	public class MediaSourceModel : SettingChoicePageModel
	{
		protected override SettingType Setting => SettingType.MediaSource;
		protected override CommandType ListCommand => CommandType.GetMediaSourceNames;

		public MediaSourceModel( PipeCommandFactory factory, SettingsContext db ) : base( factory, db )
		{
		}

		protected override PipeCommand Store( Settings settings, string choice )
		{
			settings.MediaSource = choice;
			return factory.CreateCommand( CommandType.SetInputRoll, choice, settings );
		}
	}
}
