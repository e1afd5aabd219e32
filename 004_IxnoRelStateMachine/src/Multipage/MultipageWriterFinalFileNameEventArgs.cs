/*
 * Carries the file name the user chose and the name the writer used, which differ when output goes
 * to a temporary file.
 */
using System;

namespace IxnoRel.StateMachine.Multipage
{
    internal class MultipageWriterFinalFileNameEventArgs : EventArgs
    {
        public string FinalFileNameByUser { get; private set; }

        public string FinalFileNameByWriter { get; private set; }

        internal MultipageWriterFinalFileNameEventArgs(string finalByUser, string finalByWriter)
        {
            this.FinalFileNameByUser = finalByUser;
            this.FinalFileNameByWriter = finalByWriter;
        }
    }
}
