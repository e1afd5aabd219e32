/*
 * Wraps a COM print queue: reading Queue converts the queue's current jobs into
 * GalretiaPrintQueueItem values, and the other methods each send one command. Cancel passes a job
 * id; the other commands pass an empty string.
 */
using System.Collections.Generic;
using Galretia.Errors;
using CTXIMAGEIOCOMPLib;
using GalretiaLog;
using IxnoRel.Primitives;

namespace IxnoRel.TaskEngine.PropertyInterface
{
    public class PrintQueue
    {
        IGalretiaPrintQueue queue;

        public PrintQueue(IGalretiaPrintQueue queue)
        {
            this.queue = queue;
        }

        /// <summary>
        /// Builds a new list on every read. A value that is not an object array gives an empty
        /// list, and entries that are not string arrays are skipped.
        /// </summary>
        public List<GalretiaPrintQueueItem> Queue
        {
            get
            {
                List<GalretiaPrintQueueItem> retVal = new List<GalretiaPrintQueueItem>();
                object[] queueArray = queue.PrintQueue as object[];
                if (queueArray != null)
                {
                    for (int i = 0; i <= queueArray.GetUpperBound(0); i++)
                    {
                        string[] queueJob = queueArray[i] as string[];
                        if (queueJob != null)
                        {
                            retVal.Add(new GalretiaPrintQueueItem(queueJob));
                        }
                    }
                }
                return retVal;
            }
        }

        public void Cancel(string jobId)
        {
            queue.Command(GalretiaPrintJobCmdType.CancelJob, jobId);
        }

        public void CancelAll()
        {
            queue.Command(GalretiaPrintJobCmdType.CancelPrint, "");
        }

        public void CancelLastSubmitted()
        {
            queue.Command(GalretiaPrintJobCmdType.CancelLast, "");
        }

        public void CalibratePrinter()
        {
            queue.Command(GalretiaPrintJobCmdType.Calibrate, "");
        }

        /// <summary>
        /// The fields come from fixed positions 0 to 4 of a job's array, so an array with fewer
        /// than five entries throws IndexOutOfRangeException.
        /// </summary>
        public struct GalretiaPrintQueueItem
        {
            public GalretiaPrintQueueItem(string[] arr) : this()
            {
                this.JobId = arr[0];
                this.User = arr[1];
                this.DocumentName = arr[2];
                this.Status = arr[3];
                this.SubmitTime = arr[4];
            }

            public string JobId { get; private set; }
            public string User { get; private set; }
            public string DocumentName { get; private set; }
            public string Status { get; private set; }
            public string SubmitTime { get; private set; }
        }
    }
}
