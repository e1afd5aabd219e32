/*
 * Shows the six destination settings in one fixed order in both a wide and a narrow layout, each
 * with a pin toggle that decides whether the setting also appears on the copy app page. OnGet
 * builds and fills the lists first, then UpdatePinnedImages picks each item's pin icon, so the
 * lists must exist before the icons are set. Pin clicks index into the same fixed list that drives
 * the layout.
 */
using System.Collections.Generic;
using INextimage.Pipes;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using ScannerWebRemoteControl.CustomModels;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.ExtensionMethods;
using ScannerWebRemoteControl.Pages.Partial;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Pages
{
	public class DestinationModel : MultiSettingPageModel
	{
		/// <summary>
		/// Order matters: OnGetPinClicked treats the clicked number as an index into this list.
		/// </summary>
		protected override IList<SettingType> ShownSettings { get; } = new List<SettingType>( )
		{
			SettingType.Printer,
			SettingType.Quality,
			SettingType.MediaSource,
			SettingType.Media,
			SettingType.Copies,
			SettingType.CLC,
		};
		public _SettingListModel SettingsNormalScreen { get; set; } = new _SettingListModel( ) { UseModelCommon = false };
		public _SettingListModel SettingsSmallScreen { get; set; } = new _SettingListModel( ) { IsNarrowScreenList = true, UseModelCommon = false };

		public DestinationModel(PipeCommandFactory factory, SettingsContext db ) : base( factory, db)
		{
			ShownActions.Add( ActionType.Back );
		}

		internal void CreateModel( )
		{
			var settings = Db.CurrentSettings( );
			var settingsModel = _SettingListModel.Create( SettingType.Destination.GetController( ), ShownSettings );

			foreach ( var setting in settingsModel.Items )
			{
				setting.Setting.Fill( factory, settings, setting.Setting.SettingType );
				bool isPinned = setting.Setting.SettingType.IsItemPinned( settings );
				setting.Setting.FillPin( setting.Setting.SettingType, isPinned );
			}
			OrganizeNormalScreen( settingsModel );
			OrganizeSmallScreen( settingsModel );
		}

		internal void OrganizeSmallScreen( _SettingListModel settingsModel )
		{
			SettingsSmallScreen.Items = new List<_SettingModel>( );
			foreach ( var item in settingsModel.Items )
			{
				SettingsSmallScreen.Items.Add( item );
			}
		}

		private void OrganizeNormalScreen( _SettingListModel settingsModel )
		{
			SettingsNormalScreen.Items = new List<_SettingModel>( );
			foreach ( var item in settingsModel.Items )
			{
				SettingsNormalScreen.Items.Add( item );
			}
		}

		public void OnGet( )
		{
			CreateModel( );
			UpdatePinnedImages( );
		}

		public override IActionResult OnGetPinClicked( int setting )
		{
			var settings = Db.CurrentSettings( );
			// An index outside 0 to 5 throws from the list indexer.
			SettingType settingType = ShownSettings[ setting ];
			bool isPinned = settingType.IsItemPinned( settings );

			if ( isPinned )
			{
				settings.RemovePinning( settingType );
			}
			else
			{
				settings.AddPinning( settingType );
			}
			Db.SaveChanges( );

			// Unpinning stays on this page; pinning goes to the copy app, where the newly pinned
			// setting now appears.
			return isPinned ? RedirectToSetting( SettingType.Destination ) : RedirectToSetting( SettingType.CopyApp );
		}

		internal void UpdatePinnedImages( )
		{
			var settings = Db.CurrentSettings( );
			// Counts pins among this page's settings only.
			int pinnedSettings = 0;
			foreach ( var settingType in ShownSettings )
			{
				if ( settingType.IsItemPinned( settings ) )
				{
					pinnedSettings += 1;
				}
			}
			foreach ( var settingType in ShownSettings )
			{
				var normalSetting = SettingsNormalScreen.Items.Find( m => m.Setting.SettingType == settingType );
				var mobileSetting = SettingsSmallScreen.Items.Find( m => m.Setting.SettingType == settingType );
				var image = settingType.IsItemPinned( settings ) ? "Images/Icons/UnPin.svg" : "Images/Icons/Pin.svg";
				// With four or more pins no further pin is offered: unpinned items get no icon,
				// while pinned ones keep the unpin icon. Example: with 4 pinned, the other 2 show
				// no icon.
				if ( pinnedSettings >= 4 && image == "Images/Icons/Pin.svg" )
				{
					image = null;
				}
				normalSetting.Setting.PinImage = image;
				mobileSetting.Setting.PinImage = image;
			}
		}
	}
}
