/*
 * Outcome codes for cloud operations, grouped by numeric range: negative values for failures of
 * the running process, zero when no work was done, 7 for success, 101 to 114 for argument, tenant
 * and authentication problems, 701 to 802 for token, folder and upload failures, 1000 onward for
 * network and reply errors, and 10000 for a refused workspace upload.
 */
using System.Xml.Serialization;

namespace TELSALIA.Logic.IO.Cloud.BelmetorCloud {
    public enum ResultType {
        TimeoutWhileRunningProcess = -2,
        ExceptionWhileRunningProcess = -1,

        NothingHasBeenDone = 0,
        /// <summary>
        /// Success is 7 rather than 0, so a success check must compare against Success, since zero
        /// means NothingHasBeenDone.
        /// </summary>
        Success = 7,
        NotEnoughArguments = 101,
        CannotRetrieveAuthenticationToken = 102,
        TypeArgumentNotValid = 103,
        FunctionArgumentNotValid = 104,
        CannotRetrieveMacAddress = 105,
        CouldNotSuccessfullyAuthenticate = 106,
        TenantDoesNotMatch = 107,
        FunctionNotAvailableForThisType = 108,
        CannotRetrieveItemsWithoutSpecifyingWorkspace = 109,
        CannotUploadToPlmWithoutSpecifyingWorkspace = 110,
        CannotUploadToPlmWithoutSpecifyingItem = 111,
        NoUploadFileSpecified = 112,
        NoTenantSpecified = 113,
        CouldNotRemoveAuthentication = 114,

        CannotRefreshAccessToken = 701,
        CannotRetrieveRootFolder = 702,
        CannotRetrieveBelmetorCloudFolder = 703,
        CannotOpenUploadFile = 801,
        CannotUploadFile = 802,
        

        NetworkError = 1000,
        /// <summary>
        /// Members without explicit values count up from NetworkError, so EmptyReplyFromCloudServer
        /// is 1001 and CouldNotOpenResultFileForWriting is 1011.
        /// </summary>
        EmptyReplyFromCloudServer,
        InvalidFormatOfReply,
        EmptyJsonObjectInReply,
        InvalidStatusInReply,
        InvalidUrlParms,
        PageDropSqlServerError,
        TokenNotValid,
        TokenExpired,
        InvalidApiRequest,
        NoWorkspaceAvailable,
        CouldNotOpenResultFileForWriting,

        CannotUploadToThatPlmWorkspace = 10000,
    }
}
