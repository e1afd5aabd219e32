using INextimage.Pipes;
using ScannerWebRemoteControl.CustomModels;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Pages
{
	/// <summary>
	/// A choice reads as the program lists it, e.g. "300", or as the tile shows it, e.g. "300 dpi".
	/// </summary>
	public class ResolutionModel : SettingChoicePageModel
	{
		protected override SettingType Setting => SettingType.Resolution;
		protected override CommandType ListCommand => CommandType.GetResolutionList;

		public ResolutionModel( PipeCommandFactory factory, SettingsContext db ) : base( factory, db )
		{
		}

		protected override PipeCommand Store( Settings settings, string choice )
		{
			settings.Resolution = int.Parse( choice.Split( ' ' )[ 0 ] );
			return factory.CreateCommand( CommandType.SetResolution, settings.Resolution.ToString() );
		}
	}
}
