/*
 * Page model for the quality setting: the choices come through the GetQualityList ListCommand, and
 * a pick is stored as text in Settings.Quality and returned as a SetQuality command carrying the
 * same string.
 */
using INextimage.Pipes;
using ScannerWebRemoteControl.CustomModels;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Pages
{
	public class QualityModel : SettingChoicePageModel
	{
		protected override SettingType Setting => SettingType.Quality;
		protected override CommandType ListCommand => CommandType.GetQualityList;

		public QualityModel( PipeCommandFactory factory, SettingsContext db ) : base( factory, db )
		{
		}

		protected override PipeCommand Store( Settings settings, string choice )
		{
			settings.Quality = choice;
			return factory.CreateCommand( CommandType.SetQuality, choice );
		}
	}
}
