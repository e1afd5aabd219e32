/*
 * Turns task errors into user-facing text and maps business-logic error values to localized
 * messages. Format uses the result's category to choose between the caller's message and a generic
 * one, then may prefix the module and value as an error code.
 */
using Galretia.Errors;
using IxnoRel.TaskEngine;

using LogLevel = GalretiaLog.Log.Level;
using Resource = IxnoRel.StateMachine.Properties.Resource;

namespace IxnoRel.StateMachine.ErrorHandling
{
    public class IxnoRelErrorsHandling
    {
        public static string Format(TaskError error, bool displayErrorCode)
        {
            return Format(error.Result, error.Message, displayErrorCode);
        }
  
        public static string Format(GalretiaResult galretiaResult, string message, bool displayErrorCode)
        {
            switch (galretiaResult.Category)
            {
                // UI and Internal results drop the caller's message for the generic resource text
                // and always show the code, whatever displayErrorCode was.
                case GalretiaErrorCategory.UI:
                case GalretiaErrorCategory.Internal:
                    message = Resource.ErrorGeneric;
                    displayErrorCode = true;
                    break;
                case GalretiaErrorCategory.Framework:
                case GalretiaErrorCategory.Logic:
                    break;
                // An unknown category is logged but still formatted with the caller's message.
                default:
                    GalretiaLog.Log.WriteLine(LogLevel.Error, string.Format("Invalid category ({0}).", galretiaResult.Category));
                    break;
            }

            if (displayErrorCode)
            {
                // Module, a hyphen and the value form the first line, followed by the message on
                // the next.
                return string.Format("{0}-{1}\n{2}", galretiaResult.Module, galretiaResult.Value, message);
            }
            return string.Format("{0}", message);
        }

        internal static string ErrorCode2Message(IxnoRelErrors.IxnoRelErrorValue value)
        {
            switch (value)
            {
                case IxnoRelErrors.IxnoRelErrorValue.ToMuchData:
                    return Resource.GalretiaBusinessLogic_ToMuchData;
                case IxnoRelErrors.IxnoRelErrorValue.ZeroDimension:
                    return Resource.GalretiaBusinessLogic_ZeroDimension;
                case IxnoRelErrors.IxnoRelErrorValue.ScannerConnectionLost:
                    return Resource.GalretiaBusinessLogic_ScannerConnectionLost;
                // Any value other than the three mapped ones gets the unknown-error text.
                default: return Resource.unknownErrorMsg;
            }
        }
    }
}
