/*
 * Page for the CLC setting: it offers two fixed choices instead of asking the program for a list,
 * stores the pick as a flag and sends it together with the settings row.
 */
using System.Collections.Generic;
using ScannerWebRemoteControl.Properties;
using INextimage.Pipes;
using ScannerWebRemoteControl.CustomModels;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Pages
{
	public class CLCModel : SettingChoicePageModel
	{
		protected override SettingType Setting => SettingType.CLC;

		public CLCModel( PipeCommandFactory factory, SettingsContext db ) : base( factory, db )
		{
		}

		protected override List<string> GetChoices( SettingOptions options )
		{
			return new List<string> { Resource.ClcNone, Resource.ClcUse };
		}

		protected override PipeCommand Store( Settings settings, string choice )
		{
			// Only the exact "use" text turns CLC on; any other choice turns it off.
			settings.CLC = choice == Resource.ClcUse;
			// The flag is sent as "True" or "False".
			return factory.CreateCommand( CommandType.SetInputOutputCLCMode, settings.CLC.ToString( ), settings );
		}
	}
}
