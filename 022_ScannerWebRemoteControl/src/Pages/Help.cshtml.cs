/*
 * Backs the help page, which shows only a Back action; OnGet creates the event receiver options
 * the view uses, pointing at the help controller with ID -1.
 */
using Microsoft.AspNetCore.Mvc;
using ScannerWebRemoteControl.CustomModels;
using ScannerWebRemoteControl.Properties;
using ScannerWebRemoteControl.Pages.Partial;
using ScannerWebRemoteControl.Database;
using ScannerWebRemoteControl.Utilities;
using ScannerWebRemoteControl.ExtensionMethods;

namespace ScannerWebRemoteControl.Pages
{
	public class HelpModel : BasePageModel
	{
		public EventReceiverOptions Receiver { get; set; }

		public HelpModel( PipeCommandFactory factory, SettingsContext db ) : base( factory, db )
		{
			ShownActions.Add( ActionType.Back );
		}

		public void OnGet( )
		{
			Receiver = new EventReceiverOptions
			{
				Controller = SettingType.Help.GetController( ),
				ID = -1,
			};
		}
	}
}
