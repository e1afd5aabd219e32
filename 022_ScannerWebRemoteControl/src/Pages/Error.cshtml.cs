/*
 * Backs the error page, which shows only Back and sends a RemoteCancel command to the program on
 * every GET; it is built without a settings database.
 */
using INextimage.Pipes;
using Microsoft.AspNetCore.Mvc;
using ScannerWebRemoteControl.CustomModels;
using ScannerWebRemoteControl.Utilities;
using ScannerWebRemoteControl.Pages.Partial;

namespace ScannerWebRemoteControl.Pages
{
	public class ErrorModel : BasePageModel
	{
		public string Controller
		{
			get { return "Error"; }
		}
		public ErrorModel(PipeCommandFactory factory ) : base( factory, null )
		{
			ShownActions.Add( ActionType.Back2 );
		}

		public void OnGet( )
		{
			factory.CreateAndExecuteCommand( CommandType.RemoteCancel );
		}
	}
}
