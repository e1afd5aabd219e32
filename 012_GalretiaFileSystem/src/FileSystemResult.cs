/*
 * Value type carrying the outcome of a file system or network call: an error category plus, for
 * failures, the exception behind it. Win32 status codes and caught exceptions are both reduced
 * through the low 16 bits of their code to AccessDenied or the generic Exception category.
 * Equality compares categories, except that two Exception results compare by message.
 */
using GalretiaLog;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;
using TELSALIA.Logic.IO.FileSystem.PInvoke;

namespace TELSALIA.Logic.IO.FileSystem
{
    public struct FileSystemResult : IEquatable<FileSystemResult>
    {
        internal FileSystemResult(FileSystemErrorType error)
            : this()
        {
            this.ErrorCode = error;
            this.InnerException = null;
        }

        /// <summary>
        /// The caller names which status means success. Any other status is wrapped in a
        /// Win32Exception, and its code is then mapped to a category.
        /// </summary>
        internal FileSystemResult(int windowsError, int okValue)
            : this()
        {
            if (windowsError == okValue)
            {
                this.InnerException = null;
                this.ErrorCode = FileSystemErrorType.OK;
                return;
            }
            this.InnerException = new Win32Exception(windowsError);
            DetermineErrorCode(windowsError);
        }

        /// <summary>
        /// Security and unauthorized-access exceptions map straight to AccessDenied. Other
        /// exceptions are mapped through the HRESULT the runtime assigns to them.
        /// </summary>
        internal FileSystemResult(Exception exception)
            : this()
        {
            this.InnerException = exception;
            if (exception is SecurityException || exception is UnauthorizedAccessException)
            {
                this.ErrorCode = FileSystemErrorType.AccessDenied;
                return;
            }
            int hr = Marshal.GetHRForException(exception);
            DetermineErrorCode(hr);
        }

        private void DetermineErrorCode(int HResult)
        {
            Log.WriteLine(Log.Level.Normal, "HResult=" + HResult);
            
            // Windows error code can be found in low word
            switch (HResult & 0xffff)
            {
                // An HRESULT that wraps a Win32 error keeps that code in its low word, and a plain
                // Win32 code below 0x10000 passes the mask unchanged, so both forms reach the same
                // cases.
                case Win32Errors.ERROR_ACCESS_DENIED: case Win32Errors.ERROR_INVALID_PASSWORD: case Win32Errors.ERROR_LOGON_FAILURE: case Win32Errors.ERROR_LOGON_TYPE_NOT_GRANTED:
                    this.ErrorCode = FileSystemErrorType.AccessDenied;
                    break;
                default:
                    this.ErrorCode = FileSystemErrorType.Exception;
                    break;
            }
        }

        /// <summary>
        /// default(FileSystemResult) also has ErrorCode OK, the first enum member, and a null
        /// InnerException, so it equals this value.
        /// </summary>
        private static FileSystemResult ok = new FileSystemResult(FileSystemErrorType.OK);
        public static FileSystemResult OK { get { return ok; } }

        public FileSystemErrorType ErrorCode { get; private set; }

        /// <summary>
        /// If an exception happened, this member indicates the exception.
        /// </summary>
        public Exception InnerException { get; private set; }

        public override string ToString()
        {
            if (this.InnerException != null)
            {
                return this.InnerException.Message;
            }
            return this.ErrorCode.ToString();
        }

        /// <summary>
        /// Because other categories compare by code alone, any AccessDenied equals any other
        /// whatever its Win32 code. This is what makes tests such as result == FileSystemResult.OK
        /// work for every source.
        /// </summary>
        public bool Equals(FileSystemResult other)
        {
            if (this.ErrorCode == FileSystemErrorType.Exception && other.ErrorCode == FileSystemErrorType.Exception)
            {
                return this.InnerException.Message == other.InnerException.Message;
            }
            else
            {
                return this.ErrorCode == other.ErrorCode;
            }
        }

        public override bool Equals(object obj)
        {
            return this.Equals((FileSystemResult)obj);
        }

        public static bool operator ==(FileSystemResult left, FileSystemResult right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(FileSystemResult left, FileSystemResult right)
        {
            return !(left.Equals(right));
        }

        /// <summary>
        /// Hashes the same parts that Equals compares, so equal results hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.ErrorCode == FileSystemErrorType.Exception)
            {
                return this.InnerException.Message.GetHashCode();
            }
            return this.ErrorCode.GetHashCode();
        }
    }
}
