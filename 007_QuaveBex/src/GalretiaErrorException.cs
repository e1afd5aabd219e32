using System;

namespace QuaveBex
{
    /// <summary>
    /// Used to handle exceptions in the application programming interface level. 
    /// </summary>
    public class GalretiaErrorException : Exception
    {
        int galretiaErrorCode;
        /// <summary>
        /// Carries the packed code built by GalretiaError.MakeCTXRESULT, stored as int so error
        /// codes are negative.
        /// </summary>
        public int GalretiaErrorCode // read-only property
        {
            get
            {
                return galretiaErrorCode;
            }
        }

        public GalretiaErrorException(string message, int galretiaErrorCode) : base(message)
        {
            this.galretiaErrorCode = galretiaErrorCode;
        }
    }
}
