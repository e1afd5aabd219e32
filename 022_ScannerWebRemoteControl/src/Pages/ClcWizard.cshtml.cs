/*
 * Runs a three-step colour calibration wizard: print a calibration sheet, scan it, then accept the
 * values, with Stop and Back as extra actions. The wizard buttons and the Stop flag live in static
 * properties, so they persist across requests and page-model instances, and the constructor
 * rebuilds the buttons only when the list is null. Printing unlocks Stop, a successful scan
 * enables Accept, and a successful cancel disables Accept again. Accept and Back reset both
 * statics so the next visit starts fresh; Accept goes to the copy app, Back defers to the base
 * page model, and the other handlers reload this page.
 */
using Microsoft.AspNetCore.Mvc;
using ScannerWebRemoteControl.CustomModels;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.ExtensionMethods;
using ScannerWebRemoteControl.Utilities;
using ScannerWebRemoteControl.Properties;
using System.Collections.Generic;
using INextimage.Pipes;

namespace ScannerWebRemoteControl.Pages
{
	public class ClcWizardModel : BasePageModel
	{
		/// <summary>
		/// Shared by every instance in the process; null means the wizard has not started yet, or
		/// was finished or abandoned.
		/// </summary>
		internal static IList<RemoteAction> WizardActions_static { get; set; } = null;
		public IList<RemoteAction> WizardActions
		{
			get { return ClcWizardModel.WizardActions_static; }
			set { ClcWizardModel.WizardActions_static = value; }
		}

		public string CurrentMedia { get; set; }

		/// <summary>
		/// Set once a print has been sent; the constructor reads it to decide whether Stop is shown
		/// disabled.
		/// </summary>
		internal static bool StopEnabled_static { get; set; } = false;

		public ClcWizardModel( PipeCommandFactory factory, SettingsContext db ) : base( factory, db )
		{
			ShownActions.Add( ActionType.Back2 );
			ShownActions.Add( ActionType.Stop );
			if ( !StopEnabled_static )
				DisabledActions.Add( ActionType.Stop );

			// Keeps the enabled states earned in earlier requests instead of resetting them on
			// each new page model.
			if ( WizardActions != null )
				return;
			InitializeActions( );
		}

		internal void InitializeActions( )
		{
			// Positions matter: handlers use index 1 for Scan and index 2 for Accept. Accept
			// starts disabled until a scan succeeds.
			WizardActions = new List<RemoteAction>
			{
				new RemoteAction
				{
					Title = Resource.CLCPrintTitle,
					Enabled = true,
					Action = ActionType.Print,
					ImageName = "PrintColorSheet"
				},
				new RemoteAction
				{
					Title = Resource.CLCScanTitle,
					Enabled = true,
					Action = ActionType.Scan,
					ImageName = "Scan"
				},
				new RemoteAction
				{
					Title = Resource.CLCAcceptTitle,
					Enabled = false,
					Action = ActionType.Accept,
					ImageName = "Accept"
				},
			};
		}

		public void OnGet( )
		{
			CurrentMedia = Db.CurrentSettings( ).Media;
		}

		public override IActionResult OnGetActionClicked( ActionType actionType )
		{
			switch ( actionType )
			{
				case ActionType.Back:
				case ActionType.Back2:
					return OnBackClicked( );
				case ActionType.Print:
					return PrintCLCPage( );
				case ActionType.Scan:
					return ScanCLCPage( );
				case ActionType.Accept:
					return ApproveCLCValues( );
				case ActionType.Stop:
					return StopCLC( );
				default:
					return base.OnGetActionClicked( actionType );
			}
		}

		internal IActionResult PrintCLCPage( )
		{
			DisabledActions.Remove( ActionType.Stop );
			StopEnabled_static = true;

			PipeCommand command = factory.CreateCommand( CommandType.PrintCLCPage, "CLColor", null );
			command.DoExecute( );
			return RedirectToPage( PageNames.ClcWizard );
		}

		internal IActionResult ScanCLCPage( )
		{
			// A request for a disabled step only reloads the page.
			if ( !WizardActions[ 1 ].Enabled )
				return RedirectToPage( PageNames.ClcWizard );

			PipeCommand command = factory.CreateCommand( CommandType.ScanCLCPage, "", Db.CurrentSettings( ) );

			command.DoExecute( );
			if ( command.IsOk )
			{
				WizardActions[ 2 ].Enabled = true;
			}
			return RedirectToPage( PageNames.ClcWizard );
		}

		internal IActionResult ApproveCLCValues( )
		{
			if ( !WizardActions[ 2 ].Enabled )
				return RedirectToPage( PageNames.ClcWizard );

			// Clearing the static list makes the next constructed model call InitializeActions
			// again.
			WizardActions_static = null;
			StopEnabled_static = false;
			return RedirectToPage( PageNames.CopyApp );
		}

		internal IActionResult StopCLC( )
		{
			PipeCommand command = factory.CreateCommand( CommandType.RemoteCancel );
			command.DoExecute( );

			// Only a confirmed cancel revokes Accept, so a new scan is needed before values can be
			// accepted; a failed cancel leaves Accept as it was.
			if ( command.IsOk )
			{
				if ( WizardActions[ 2 ] != null )
				{
					WizardActions[ 2 ].Enabled = false;
				}
			}

			return RedirectToPage( PageNames.ClcWizard );
		}

		public override IActionResult OnBackClicked( )
		{
			string media = Db.CurrentSettings( ).Media;
			// Tells the program to cancel calibration for the stored media, then clears the wizard
			// statics and turns the stored CLC flag off before the base back navigation.
			PipeCommand command = factory.CreateCommand( CommandType.CancelCLC, media );
			command.DoExecute( );

			WizardActions_static = null;
			StopEnabled_static = false;
			Db.CurrentSettings( ).CLC = false;
			Db.SaveChanges( );
			return base.OnBackClicked( );
		}
	}

	public class RemoteAction
	{
		public string Title { get; set; }
		public string Text { get; set; }
		public ActionType Action { get; set; }
		public string ImageName { get; set; }
		public string ImageUrl
		{
			// Example: ImageName "Scan" with Enabled true gives
			// "/images/ActionButtons/ScanEnabled.svg" followed by ImagePath.UpdateString.
			get { return System.IO.Path.Combine( "/images/ActionButtons/", ImageName + ImageState + ".svg" + Utilities.ImagePath.UpdateString ); }
		}
		public bool Enabled { get; set; }

		private string ImageState { get { return Enabled ? "Enabled" : "Disabled"; } }
		public string PanelColor { get { return Enabled ? "color_panel_input" : "color_panel"; } }
		public string TitleColor { get { return Enabled ? "large_text_light" : "large_text_disabled"; } }
		public override string ToString( ) { return Title; }
	}
}
