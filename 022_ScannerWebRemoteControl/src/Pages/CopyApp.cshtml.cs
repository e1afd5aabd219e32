/*
 * Drives the copy app's main page. It shows Original and Destination plus any pinned settings,
 * arranged into a wide grid and a narrow list, and handles Scan, Stop, print preview, Refresh and
 * unpin actions by sending pipe commands to the program. OnGet first fills in a default printer
 * when none is stored, then builds the setting list, fills each item, and splits the items into
 * input and output groups for the two layouts. Scanning clears old preview files and, when
 * bidirectional communication and CLC are both on, asks the program whether calibration is needed,
 * which can detour to the CLC wizard.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using INextimage.Pipes;
using Microsoft.AspNetCore.Mvc;
using ScannerWebRemoteControl.CustomModels;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.ExtensionMethods;
using ScannerWebRemoteControl.Pages.Partial;
using ScannerWebRemoteControl.Properties;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.Pages
{
	public class CopyAppModel : MultiSettingPageModel
	{
		protected override IList<SettingType> ShownSettings
		{
			// Recomputed from the database on each read, so pinning changes show up at once.
			get { return GetSettingTypes( Db.CurrentSettings( ) ); }
		}

		public string Controller = SettingType.CopyApp.GetController( );
		internal DirectoryInfo PreviewFolder { get; set; } = new DirectoryInfo( Defines.AppDataPath );

		public _SettingListModel SettingsNormalScreen { get; set; } = new _SettingListModel( ) { UseModelCommon = false };
		public _SettingListModel SettingsSmallScreen { get; set; } = new _SettingListModel( ) { IsNarrowScreenList = true, UseModelCommon = false };

		public CopyAppModel( PipeCommandFactory factory, SettingsContext db ) : base( factory, db )
		{
			ShownActions.Add( ActionType.Scan );
			ShownActions.Add( ActionType.Stop );
			ShownActions.Add( ActionType.PrintPreview );
			ShownActions.Add( ActionType.Refresh );
			DisabledActions.Add( ActionType.Stop );

			// The Print preview button is drawn as active according to the stored flag.
			bool printPreviewChecked = db.CurrentSettings( ).PrintPreview;
			if ( printPreviewChecked )
				ActiveActions.Add( ActionType.PrintPreview );
			else
				ActiveActions.Remove( ActionType.PrintPreview );
		}
		private void CreateModel( )
		{
			var settings = Db.CurrentSettings( );
			var shownSettingTypes = GetSettingTypes( settings );
			var settingsModel = _SettingListModel.Create( Controller, shownSettingTypes );

			foreach ( var setting in settingsModel.Items )
			{
				// Each item is filled from the program and the stored settings for its own setting
				// type.
				setting.Setting.Fill( factory, settings, setting.Setting.SettingType );
			}
			OrganizeSettings( settingsModel );
		}
		internal void OrganizeSettings( _SettingListModel settingsModel )
		{
			var normalInputItems = new List<_SettingModel>( );
			var normalOutputItems = new List<_SettingModel>( );

			var smallInputItems = new List<_SettingModel>( );
			var smallOutputItems = new List<_SettingModel>( );

			// Each item goes into the normal lists as is, and a model built from it goes into the
			// small lists, with IsInput choosing the input or output side.
			foreach ( var item in settingsModel.Items )
			{
				var smallItem = new _SettingModel( item );
				if ( item.IsInput )
				{
					normalInputItems.Add( item );
					smallInputItems.Add( smallItem );
				}
				else
				{
					normalOutputItems.Add( item );
					smallOutputItems.Add( smallItem );
				}
			}

			// A lone output gets a dummy partner, so the first wide row receives the dummy as the
			// second output; the small list gets no dummy.
			if ( normalOutputItems.Count == 1 )
			{
				normalOutputItems.Add( new _SettingModel( ) { IsDummy = true } );
			}

			OrganizeNormalScreen( normalInputItems, normalOutputItems );
			OrganizeSmallScreen( smallInputItems, smallOutputItems );
		}
		private void OrganizeSmallScreen( List<_SettingModel> inputItems, List<_SettingModel> outputItems )
		{
			// Inputs come first, then outputs, each in their original order.
			SettingsSmallScreen.Items = new List<_SettingModel>( );
			foreach ( var item in inputItems )
			{
				SettingsSmallScreen.Items.Add( item );
			}

			foreach ( var item in outputItems )
			{
				SettingsSmallScreen.Items.Add( item );
			}
		}

		private void OrganizeNormalScreen( List<_SettingModel> inputItems, List<_SettingModel> outputItems )
		{
			OrganizeNormalTopRow( inputItems, outputItems );
			OrganizeNormalFirstRow( inputItems, outputItems );
			OrganizeNormalSecondRow( inputItems, outputItems );
		}

		/// <summary>
		/// Starts a new list with the first input and the first output; both lists need at least
		/// one item here, or the indexer throws.
		/// </summary>
		internal void OrganizeNormalTopRow( List<_SettingModel> input, List<_SettingModel> output )
		{
			SettingsNormalScreen.Items = new List<_SettingModel>( ) { input[ 0 ], output[ 0 ] };
		}

		/// <summary>
		/// Counts of 2 to 4 put one item per side on this row; a count of 5 puts two, each with
		/// width 3. Example: 5 inputs put input[1] and input[2] here at width 3.
		/// </summary>
		internal void OrganizeNormalFirstRow( List<_SettingModel> input, List<_SettingModel> output )
		{
			switch ( input.Count )
			{
				case 2:
				case 3:
				case 4:
					SettingsNormalScreen.Items.Add( input[ 1 ] );
					break;
				case 5:
					SettingsNormalScreen.Items.Add( input[ 1 ] );
					SettingsNormalScreen.Items.Add( input[ 2 ] );
					input[ 1 ].ItemWidth = 3;
					input[ 2 ].ItemWidth = 3;
					break;
			}

			switch ( output.Count )
			{
				case 2:
				case 3:
				case 4:
					SettingsNormalScreen.Items.Add( output[ 1 ] );
					// With a single input this row has no input item, so the output is shifted by
					// an offset of 6.
					if ( input.Count == 1 )
						output[ 1 ].ItemOffset = 6;
					break;
				case 5:
					SettingsNormalScreen.Items.Add( output[ 1 ] );
					if ( input.Count == 1 )
						output[ 1 ].ItemOffset = 6;
					SettingsNormalScreen.Items.Add( output[ 2 ] );
					output[ 1 ].ItemWidth = 3;
					output[ 2 ].ItemWidth = 3;
					break;
			}
		}

		/// <summary>
		/// Places what the first row left over, giving paired items width 3. Example: 4 outputs add
		/// output[2] and output[3], while 5 outputs skip output[2], already placed, and add
		/// output[3] and output[4]. Items past the fifth on either side are not placed in the wide
		/// grid.
		/// </summary>
		internal void OrganizeNormalSecondRow( List<_SettingModel> input, List<_SettingModel> output )
		{
			switch ( input.Count )
			{
				case 3:
					SettingsNormalScreen.Items.Add( input[ 2 ] );
					break;
				case 4:
					SettingsNormalScreen.Items.Add( input[ 2 ] );
					SettingsNormalScreen.Items.Add( input[ 3 ] );
					input[ 2 ].ItemWidth = 3;
					input[ 3 ].ItemWidth = 3;
					break;
				case 5:
					SettingsNormalScreen.Items.Add( input[ 3 ] );
					SettingsNormalScreen.Items.Add( input[ 4 ] );
					input[ 3 ].ItemWidth = 3;
					input[ 4 ].ItemWidth = 3;
					break;
			}

			switch ( output.Count )
			{
				case 3:
					SettingsNormalScreen.Items.Add( output[ 2 ] );
					// With two or fewer inputs this row has no input item, hence the offset.
					if ( input.Count <= 2 )
						output[ 2 ].ItemOffset = 6;
					break;
				case 4:
					SettingsNormalScreen.Items.Add( output[ 2 ] );
					SettingsNormalScreen.Items.Add( output[ 3 ] );

					if ( input.Count <= 2 )
						output[ 2 ].ItemOffset = 6;

					output[ 2 ].ItemWidth = 3;
					output[ 3 ].ItemWidth = 3;
					break;
				case 5:
					SettingsNormalScreen.Items.Add( output[ 3 ] );
					SettingsNormalScreen.Items.Add( output[ 4 ] );

					if ( input.Count <= 2 )
						output[ 3 ].ItemOffset = 6;

					output[ 3 ].ItemWidth = 3;
					output[ 4 ].ItemWidth = 3;
					break;
			}
		}
		private List<SettingType> GetSettingTypes( Settings settings )
		{
			// The two fixed types always come first, which is why OnGetPinClicked shifts pin
			// indices by 2.
			var pinnedSettings = settings.PinnedAsList;
			var fixedSettings = new List<SettingType>( ) { SettingType.Original, SettingType.Destination };
			return fixedSettings.Concat( pinnedSettings ).ToList( );
		}
		public void OnGet( )
		{
			CheckPrinter( );
			CreateModel( );
		}
		internal void CheckPrinter( )
		{
			var settings = Db.CurrentSettings( );
			// A stored printer is kept; the program is asked only when none is set.
			if ( !string.IsNullOrEmpty( settings.Printer ) )
			{
				return;
			}

			var cmd = factory.CreateAndExecuteCommand( CommandType.GetDefaultPrinter );
			if ( !cmd.IsOk )
			{
				return;
			}

			// The save is reached only after the colour query also succeeds; an unparsable reply
			// counts as not colourful.
			settings.Printer = cmd.Result;
			cmd = factory.CreateAndExecuteCommand( CommandType.IsDefaultPrinterColorful );
			if ( !cmd.IsOk )
			{
				return;
			}
			bool colorful;
			bool.TryParse( cmd.Result, out colorful );
			settings.IsPrinterColor = colorful;
			Db.SaveChanges( );
		}

		[HttpPost]
		public IActionResult OnGetAction2Clicked( string value )
		{
			return OnScanClicked( );
		}

		public override IActionResult OnGetActionClicked( ActionType actionType )
		{
			switch ( actionType )
			{
				case ActionType.Scan:
					return OnScanClicked( );
				case ActionType.Stop:
					return OnStopClicked( );
				case ActionType.PrintPreview:
					return OnPrintPreviewClicked( );
				case ActionType.Refresh:
					return OnRefreshClicked( );
				default:
					return base.OnGetActionClicked( actionType );
			}
		}

		private IActionResult OnRefreshClicked( )
		{
			var settings = Db.CurrentSettings( );
			var command = factory.CreateAndExecuteCommand( CommandType.RefreshApplication, "", settings );
			// The program answers its own values of the settings it takes from the copy app.
			if ( command.IsOk )
				Newtonsoft.Json.JsonConvert.PopulateObject( command.Result, settings );
			// Saved even when the refresh command failed.
			Db.SaveChanges( );
			return RedirectToPage( PageNames.CopyApp );
		}

		public IActionResult OnScanClicked( )
		{
			DeleteTemporaryFiles( PreviewFolder );
			var settings = Db.CurrentSettings( );

			// Calibration is checked only when both flags are set.
			if ( settings.BiDirCom && settings.CLC )
			{
				var clcCommand = factory.CreateAndExecuteCommand( CommandType.ApplyCLC, "", settings );
				if ( !clcCommand.IsOk )
				{
					return RedirectToPage( PageNames.CopyApp );
				}

				// Takes the text after the first comma; with no comma, IndexOf gives -1 and the
				// whole reply is parsed. Example: "a,True" yields "True" and leads to the CLC
				// wizard, while unparsable text counts as false and scanning continues.
				string clcRequiredText = clcCommand.Result.Substring( clcCommand.Result.IndexOf( ',' ) + 1 );
				bool clcRequired;
				bool.TryParse( clcRequiredText, out clcRequired );
				if ( clcRequired )
				{
					return RedirectToPage( PageNames.ClcWizard );
				}
			}

			// Success goes to the scanning page; failure stays on the copy app.
			var command = factory.CreateAndExecuteCommand( CommandType.RemoteScan, "", Db.CurrentSettings( ) );
			return RedirectToPage( command.IsOk ? PageNames.Scanning : PageNames.CopyApp );
		}

		public IActionResult OnStopClicked( )
		{
			factory.CreateAndExecuteCommand( CommandType.RemoteCancel );
			return RedirectToPage( PageNames.CopyApp );
		}

		public IActionResult OnPrintPreviewClicked( )
		{
			var settings = Db.CurrentSettings( );
			// Flips the flag locally, then lets the program answer the resulting state; only a
			// successful reply is stored and saved, and an unparsable reply reads as false.
			settings.PrintPreview = !settings.PrintPreview;
			PipeCommand command = factory.CreateCommand( CommandType.ShowPreview, "", settings );
			command.DoExecute( );

			if ( command.IsOk )
			{
				bool checkboxChecked;
				bool.TryParse( command.Result, out checkboxChecked );
				Db.CurrentSettings( ).PrintPreview = checkboxChecked;
				Db.SaveChanges( );
			}

			if ( settings.PrintPreview )
				ActiveActions.Add( ActionType.PrintPreview );
			else
				ActiveActions.Remove( ActionType.PrintPreview );

			return RedirectToPage( PageNames.CopyApp );
		}

		public override IActionResult OnGetPinClicked( int setting )
		{
			setting -= 2; // because copyapp has two settings that cannot be pinned.
			// Indices 0 and 1 are Original and Destination, and clicking them leaves through
			// OnBackClicked. Example: setting 3 removes PinnedAsList[1]; an index past the pinned
			// list changes nothing.
			if ( setting < 0 )
			{
				return OnBackClicked( );
			}
			var settings = Db.CurrentSettings( );

			if ( settings.PinnedAsList.Count > setting )
			{
				settings.RemovePinning( settings.PinnedAsList[ setting ] );
			}

			Db.SaveChanges( );
			return RedirectToSetting( SettingType.CopyApp );
		}

		private void DeleteTemporaryFiles( DirectoryInfo dirInfo )
		{
			if ( !dirInfo.Exists )
				return;
			// Deletes files named PreviewCopy with any extension from the app data folder; a
			// read-only file logs a warning and ends the loop, which leaves the remaining files in
			// place.
			foreach ( FileInfo file in dirInfo.GetFiles( "PreviewCopy.*" ) )
			{
				if ( file.IsReadOnly )
				{
					PipeCommand command = factory.CreateCommand( CommandType.LogWarning, Resource.PreviewFileReadOnly );
					command.DoExecute( );
					RedirectToPage( PageNames.CopyApp );
					return;
				}

				file.Delete( );
			}
		}

		/// <summary>
		/// Back from the copy app always goes to the Index page.
		/// </summary>
		public override IActionResult OnBackClicked( )
		{
			return RedirectToPage( PageNames.Index );
		}
	}
}
