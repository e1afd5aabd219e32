/*
 * Gives managed callers a list view of the native print queue and sends it job commands. Each
 * Queue read asks the component afresh and converts every entry that is a string array into a
 * GalretiaPrintQueueItem; the command methods pass a command code and, where no job is targeted,
 * an empty job id.
 */
using System;
using System.Collections.Generic;

using CTXIMAGEIOCOMPLib;
using CTXTASKENGINECOMPLib;
using CTXPROPERTYINTERFACESCOMPLib;

namespace Galretia.BusinessEngine
{
// Class to interface with the native galretiaPrintQueue Component
// Klasse for die Koppelung mit der Kompenente galretiaPrintQueue

    public class GalretiaPrintQueue
    {
        private IGalretiaPrintQueue queue;

        [CLSCompliant(false)]
        public GalretiaPrintQueue(IGalretiaPrintQueue queue)
        {
            this.queue = queue;
        }

        public List<GalretiaPrintQueueItem> Queue
        {
            get
            {
                List<GalretiaPrintQueueItem> list = new List<GalretiaPrintQueueItem>();

                // A null or non-array result gives an empty list rather than an exception.
                object[] value = queue.PrintQueue as object[];

                if (value != null)
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        string[] itemArr = value[i] as string[];
                        // Entries that are not string arrays are skipped instead of failing the
                        // whole read.
                        if (itemArr != null)
                            list.Add(new GalretiaPrintQueueItem(itemArr));
                    }
                }

                return list;
            }
        }
        /// <summary>
        /// The job id is passed through unchecked, as taken from a GalretiaPrintQueueItem.JobId.
        /// </summary>
        public void Cancel(string jobId)
        {
            queue.Command(GalretiaPrintJobCmdType.enmCancelPrinting, jobId);
        }

        public void CancelAll()
        {
            queue.Command(GalretiaPrintJobCmdType.enmCancelAll, "");
        }

        public void CancelLastSubmitted()
        {
            queue.Command(GalretiaPrintJobCmdType.enmCancelLast, "");
        }

        public void CalibratePrinter()
        {
            queue.Command(GalretiaPrintJobCmdType.enmCalibrate, "");
        }

// struct used to wrap an array
        public struct GalretiaPrintQueueItem
        {
            private String jobId;
            private String user;
            private String documentName;
            private String status;
            private String submitTime;

            /// <summary>
            /// The array must have at least five elements in the order job id, user, document name,
            /// status, submit time; a shorter array throws IndexOutOfRangeException.
            /// </summary>
            public GalretiaPrintQueueItem(String[] arr)
            {
                jobId = arr[0];
                user = arr[1];
                documentName = arr[2];
                status = arr[3];
                submitTime = arr[4];
            }

            public String JobId
            {
                get { return jobId; }
            }

            public String User
            {
                get { return user; }
            }

            public String DocumentName
            {
                get { return documentName; }
            }

            public String Status
            {
                get { return status; }
            }

            public String SubmitTime
            {
                get { return submitTime; }
            }
        }

    }

}
