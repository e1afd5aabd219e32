/*
 * Holds a task's result code, message and cancel flag; HasError ignores Result once Canceled is
 * set, and OK returns a new success value.
 */
using Galretia.Errors;

namespace IxnoRel.TaskEngine
{
    public struct TaskError
    {
        public bool HasError => !Canceled && Result != GalretiaResult.OK;

        public static TaskError OK { get {  return new TaskError { Canceled = false, Result = GalretiaResult.OK, Message = "" }; }  }

        public bool Canceled;
        public GalretiaResult Result;
        public string Message;
    }

}
