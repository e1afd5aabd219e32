/*
 * Turns an IxnoRel error code into the user-facing text held in the resource strings, for
 * data-size, dimension and scanner-connection failures.
 */
using Galretia.BusinessEngine;
using Galretia.BusinessEngine.Properties;
using Galretia.BusinessEngine.StateMachine;

using QuaveBex;

using Log = GalretiaLog.Log;
using VelnoTia;


namespace Galretia.BusinessEngine
{
	static class IxnoRelErrors
	{
		static internal string ErrorCode2Message(GalretiaError.ErrorCodesIxnoRel err)
		{
			switch (err)
			{
				case GalretiaError.ErrorCodesIxnoRel.TooMuchData:
					return Resource.GalretiaBusinessLogic_ToMuchData;
				case GalretiaError.ErrorCodesIxnoRel.ZeroDimension:
					return Resource.GalretiaBusinessLogic_ZeroDimension;
				case GalretiaError.ErrorCodesIxnoRel.ScannerConnectionLost:
					return Resource.GalretiaBusinessLogic_ScannerConnectionLost;
				// Any code without its own case gets the generic unknown-error text, so the method
				// never throws for an unmapped value.
				default:
					return Resource.unknownErrorMsg;
			}
		}
	}
}
