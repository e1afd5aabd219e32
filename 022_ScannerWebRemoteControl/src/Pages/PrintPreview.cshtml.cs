/*
 * Page model for the print preview switch. Its two choices are the strings "False" and "True". The
 * pick is stored as a bool, and Store returns a ShowPreview command that has an empty argument and
 * the whole settings object.
 */
using System.Collections.Generic;
using INextimage.Pipes;
using ScannerWebRemoteControl.CustomModels;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Pages
{
	public class PrintPreviewModel : SettingChoicePageModel
	{
		protected override SettingType Setting => SettingType.PrintPreview;

		public PrintPreviewModel( PipeCommandFactory factory, SettingsContext db ) : base( factory, db )
		{
		}

		protected override List<string> GetChoices( SettingOptions options )
		{
			return new List<string> { false.ToString( ), true.ToString( ) };
		}

		protected override PipeCommand Store( Settings settings, string choice )
		{
			// Only the exact text "True" turns preview on; anything else, e.g. "true" or "1",
			// gives false.
			settings.PrintPreview = choice == true.ToString( );
			return factory.CreateCommand( CommandType.ShowPreview, "", settings );
		}
	}
}
