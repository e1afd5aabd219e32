/*
 * Defines the destination, function and result codes used with the One-LINK for Desktops
 * executable. It also provides extension methods that turn a destination or a function into the
 * upper-case keyword that Command puts after type= and function= on the command line. The mapping
 * lives in switch statements, so each new enum member needs a matching case, or it falls to the
 * default branch, which logs an error and yields a placeholder.
 */
using GalretiaLog;

namespace TELSALIA.Logic.IO.Cloud.BelmetorCloud
{
	/// <summary>
	/// Destinations for the functions in the One-LINK for Desktops application.
	/// </summary>
	public enum OneDestinationType
	{
		/// <summary>
		/// Each member is sent as the keyword from ToOneText below, not as its numeric value.
		/// </summary>
		Dropbox           = 0,
		GoogleDrive       = 1,
		MicrosoftOneDrive = 2,
		Box               = 3,
		AutodeskPlm360    = 4
	};

	/// <summary>
	/// Functions for the command line version of One-LINK for Desktops.
	/// </summary>
	public enum OneFunctionType
	{
		/// <summary>
		/// LoginIfNecessary has its own keyword here, while Command.LoginIfNecessary builds the
		/// same step from CheckLogin followed by Login.
		/// </summary>
		CheckLogin           = 0,
		Login                = 1,
		Logout               = 2,
		GetPlmWorkspaces     = 3,
		GetPlmItems          = 4,
		Upload               = 5,
		LoginIfNecessary     = 6
	};

	/// <summary>
	/// One-LINK for Desktop return codes.
	/// </summary>
	public enum OneResultType
	{
		/// <summary>
		/// Command returns members with these two names itself when the process times out or
		/// throws, apart from any exit code of the executable.
		/// </summary>
		TimeoutWhileRunningProcess               = -2,
		ExceptionWhileRunningProcess             = -1,

		NothingHasBeenDone                       = 0,
		/// <summary>
		/// Success is 7 and 0 is NothingHasBeenDone, so a success check must compare against the
		/// named member, never against zero.
		/// </summary>
		Success                                  = 7,

		NotEnoughArguments                       = 101,
		CannotRetrieveAuthenticationToken        = 102,
		TypeArgumentNotValid                     = 103,
		FunctionArgumentNotValid                 = 104,
		CannotRetrieveMacAddress                 = 105,
		CouldNotSuccessfullyAuthenticate         = 106,
		TenantDoesNotMatch                       = 107,
		FunctionNotAvailableForThisType          = 108,
		CannotRetrieveItemsWithoutSpecifyingWorkspace = 109,
		CannotUploadToPlmWithoutSpecifyingWorkspace = 110,
		CannotUploadToPlmWithoutSpecifyingItem      = 111,
		NoUploadFileSpecified                       = 112,
		NoTenantSpecified                           = 113,
		CouldNotRemoveAuthentication                = 114,

		CannotRefreshAccessToken                 = 701,
		CannotRetrieveRootFolder                 = 702,
		CannotRetrieveOneFolder                  = 703,

		CannotOpenUploadFile                     = 801,
		CannotUploadFile                         = 802,

		NetworkError                             = 1000,
		EmptyReplyFromCloudServer                = 1001,
		InvalidFormatOfReply                     = 1002,
		EmptyJsonObjectInReply                   = 1003,
		InvalidStatusInReply                     = 1004,
		InvalidUrlParms                          = 1005,
		PageDropSqlServerError                   = 1006,
		TokenNotValid                            = 1007,
		TokenExpired                             = 1008,
		InvalidApiRequest                        = 1009,
		NoWorkspaceAvailable                     = 1010,

		CouldNotOpenResultFileForWriting         = 1011,

		CannotUploadToThatPlmWorkspace           = 10000
	};

	public static class Enums
	{
		/// <summary>
		/// Converts a One-LINK function value to English text.
		/// </summary>
		public static string ToOneText(this OneFunctionType function)
		{
			switch (function)
			{
				// Several keywords differ from the member names, such as Login becoming
				// AUTHENTICATE and LoginIfNecessary becoming CHECK.
				case OneFunctionType.Upload:            return "UPLOAD";
				case OneFunctionType.LoginIfNecessary:  return "CHECK";
				case OneFunctionType.Login:             return "AUTHENTICATE";
				case OneFunctionType.GetPlmWorkspaces:  return "PLMWORKSPACES";
				case OneFunctionType.GetPlmItems:       return "PLMITEMS";
				case OneFunctionType.Logout:            return "REMOVEAUTHENTICATION";
				case OneFunctionType.CheckLogin:        return "CHECKAUTHENTICATION";

				// An unmapped value, for example one cast from an out-of-range integer, is logged
				// and sent as the placeholder instead of throwing.
				default:
					Log.WriteLine(Log.Level.Error, string.Format("Unknown function ({0})", function));
					return "---";
			}
		}

		/// <summary>
		/// Converts a One-LINK destination value to English text.
		/// </summary>
		public static string ToOneText(this OneDestinationType destination)
		{
			switch (destination)
			{
				case OneDestinationType.Dropbox:           return "DROPBOX";
				case OneDestinationType.GoogleDrive:       return "GOOGLE";
				case OneDestinationType.MicrosoftOneDrive: return "MICROSOFT";
				case OneDestinationType.Box:               return "BOX";
				case OneDestinationType.AutodeskPlm360:    return "PLM";

				default:
					Log.WriteLine(Log.Level.Error, string.Format("Unknown destination ({0})", destination));
					return "---";
			}
		}
	}
}
