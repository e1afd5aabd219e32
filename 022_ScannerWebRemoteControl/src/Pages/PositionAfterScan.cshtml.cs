/*
 * Page model for the position-after-scan setting. It overrides GetChoices with two fixed resource
 * strings instead of naming a ListCommand. Store turns the chosen text into an OriginalMoveType,
 * saves it in the settings and returns a SetPositionAfterScan command.
 */
using System.Collections.Generic;
using LanneVan;
using ScannerWebRemoteControl.Properties;
using INextimage.Pipes;
using ScannerWebRemoteControl.CustomModels;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Pages
{
	public class PositionAfterScanModel : SettingChoicePageModel
	{
		protected override SettingType Setting => SettingType.PositionAfterScan;

		public PositionAfterScanModel( PipeCommandFactory factory, SettingsContext db ) : base( factory, db )
		{
		}

		protected override List<string> GetChoices( SettingOptions options )
		{
			return new List<string> { Resource.PositionAfterScanEjectBack, Resource.PositionAfterScanEjectFront };
		}

		protected override PipeCommand Store( Settings settings, string choice )
		{
			// Only the exact eject-front text gives EJECTFRONT; any other text, including one from
			// a different resource language, is stored as EJECTBACK.
			settings.PositionAfterScan = choice == Resource.PositionAfterScanEjectFront ? OriginalMoveType.EJECTFRONT : OriginalMoveType.EJECTBACK;
			// The argument is the enum member's name, e.g. "EJECTFRONT", not the display text.
			return factory.CreateCommand( CommandType.SetPositionAfterScan, settings.PositionAfterScan.ToString() );
		}
	}
}
