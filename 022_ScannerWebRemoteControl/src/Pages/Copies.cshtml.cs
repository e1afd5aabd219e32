/*
 * Backs the page where the number of copies is chosen on a numeric pad, and stores the count in
 * the current settings row. Plus and minus edit the stored count within limits. Clear and Back
 * take the value the program reports for SetCopies. Accept sends a print preview request and
 * returns to the copy app on success.
 */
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
	public class CopiesModel : BasePageModel
	{
		public string Controller { get; set; } = SettingType.Copies.GetController();
		public _NumericPadModel NumericPadModel { get; set; }

		public CopiesModel( PipeCommandFactory factory, SettingsContext db ) : base( factory, db )
		{
			ShownActions.Add( ActionType.Back );
		}

		internal void CreateModel( )
		{
			var settings = Db.CurrentSettings( );
			NumericPadModel = new _NumericPadModel
			{
				Text = Resource.CopiesSelectTitle,
				Value = settings.Copies.ToString( ),
				Receiver = new EventReceiverOptions
				{
					Controller = Controller
				}
			};
			// MaxValue stays unset when the query fails; int.Parse throws if the reply is not an
			// integer.
			var maxCopiesCommand = factory.CreateAndExecuteCommand( CommandType.QueryMaximumCopies );

			if ( maxCopiesCommand.IsOk )
			{
				NumericPadModel.MaxValue = int.Parse( maxCopiesCommand.Result );
			}
		}
		public void OnGet( )
		{
			CreateModel( );
		}
		public override IActionResult OnBackClicked( )
		{
			var command = factory.CreateAndExecuteCommand( CommandType.SetCopies );
			// The stored count is replaced only when the reply parses, but the save runs either
			// way.
			if ( command.IsOk && int.TryParse( command.Result, out int storedCopies ) )
			{
				Db.CurrentSettings( ).Copies = storedCopies;
			}
			Db.SaveChanges( );

			return base.OnBackClicked( );
		}
		public virtual IActionResult OnGetButtonClicked( string button )
		{
			var settings = Db.CurrentSettings( );
			int copies = settings.Copies;
			switch ( button )
			{
				case "+":
					// checked makes an increment past int.MaxValue throw OverflowException instead
					// of wrapping around.
					checked { copies += 1; }

					// Fallback limit used when the program cannot be asked. Example: with a stored
					// count of 5 and a limit of 5, the result 6 is not saved.
					int maxValue = 5;
					var command = factory.CreateAndExecuteCommand( CommandType.QueryMaximumCopies );

					if ( command.IsOk )
					{
						maxValue = int.Parse( command.Result );
					}

					if ( copies <= maxValue )
					{
						settings.Copies = copies;
						Db.SaveChanges( );
					}
					break;

				case "-":
					checked { copies -= 1; }

					// Keeps the minimum at 1: from 1 the result 0 is discarded.
					if ( copies > 0 )
					{
						settings.Copies = copies;
						Db.SaveChanges( );
					}
					break;

				case "Clear":
					var setCopiesCommand = factory.CreateAndExecuteCommand( CommandType.SetCopies );
					if ( setCopiesCommand.IsOk )
					{
						Db.CurrentSettings( ).Copies = int.Parse( setCopiesCommand.Result );
					}
					Db.SaveChanges( );
					break;

				case "Accept":
					// On failure the user stays on the copies page.
					var previewCommand = factory.CreateAndExecuteCommand( CommandType.PrintPreviewCopies, null, settings );
					if ( previewCommand.IsOk )
						return RedirectToPage( PageNames.CopyApp );
					else
						return RedirectToPage( PageNames.Copies );
			}

			return RedirectToPage( PageNames.Copies );
		}
	}
}
