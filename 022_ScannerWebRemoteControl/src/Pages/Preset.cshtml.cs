/*
 * Page model for the preset setting: the choices come through the GetPresetList ListCommand, and a
 * pick is stored unchanged in Settings.Preset and returned as a RemoteSetPreset command that
 * carries the same text.
 */
using INextimage.Pipes;
using ScannerWebRemoteControl.CustomModels;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Pages
{
	public class PresetModel : SettingChoicePageModel
	{
		protected override SettingType Setting => SettingType.Preset;
		protected override CommandType ListCommand => CommandType.GetPresetList;

		public PresetModel( PipeCommandFactory factory, SettingsContext db ) : base( factory, db )
		{
		}

		protected override PipeCommand Store( Settings settings, string choice )
		{
			settings.Preset = choice;
			return factory.CreateCommand( CommandType.RemoteSetPreset, choice );
		}
	}
}
