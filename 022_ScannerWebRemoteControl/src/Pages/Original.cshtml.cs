using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using ScannerWebRemoteControl.CustomModels;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.ExtensionMethods;
using ScannerWebRemoteControl.Pages.Partial;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Pages
{
	/// <summary>
	/// The input settings, listed as Destination lists the output ones (the lines of FillOriginal).
	/// </summary>
	public class OriginalModel : MultiSettingPageModel
	{
		/// <summary>
		/// Pin indices map onto this list by position.
		/// </summary>
		protected override IList<SettingType> ShownSettings { get; } = new List<SettingType>( )
		{
			SettingType.Preset,
			SettingType.InputSize,
			SettingType.Resolution,
			SettingType.SoftHandling,
			SettingType.PositionAfterScan,
		};
		public _SettingListModel SettingsNormalScreen { get; set; }

		public OriginalModel( PipeCommandFactory factory, SettingsContext db ) : base( factory, db )
		{
			ShownActions.Add( ActionType.Back );
		}

		public void OnGet( )
		{
			var settings = Db.CurrentSettings( );
			SettingsNormalScreen = _SettingListModel.Create( SettingType.Original.GetController( ), ShownSettings );
			foreach ( var setting in SettingsNormalScreen.Items )
			{
				// A pinned setting shows the unpin image, any other the pin image.
				setting.Setting.Fill( factory, settings, setting.Setting.SettingType, !setting.Setting.SettingType.IsItemPinned( settings ) );
			}
		}

		public override IActionResult OnGetPinClicked( int setting )
		{
			// As on Destination: unpinning stays here, pinning returns to the copy app.
			var settings = Db.CurrentSettings( );
			bool isPinned = settings.RemovePinning( ShownSettings[ setting ] );
			if ( !isPinned )
			{
				settings.AddPinning( ShownSettings[ setting ] );
			}
			Db.SaveChanges( );
			return isPinned ? RedirectToSetting( SettingType.Original ) : RedirectToSetting( SettingType.CopyApp );
		}
	}
}
