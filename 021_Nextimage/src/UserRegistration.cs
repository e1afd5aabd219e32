/*
 * Reads the locally stored user registration through the native CobraUr.dll and turns it into
 * display strings. It does this when the object is built and again after the registration dialog
 * closes. When the read fails or a field is blank, FullName and Email fall back to the resource
 * text. The upload methods send one labelled value each to the native library. They log unexpected
 * results and swallow exceptions.
 */
using CtxLog;
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace Nextimage
{
    public class UserRegistration
    {
        #region Enums

        /// <summary>
        /// The native functions return these as integers, so each value's position must match the
        /// library's codes and the order must not change.
        /// </summary>
        enum CobraUrErrorType
        {
            Validated,
            NotValidated,
            Offline,
            SendEmailFailed,
            UndefinedError
        }

        /// <summary>
        /// Same rule: the declaration order gives the numeric codes returned by ReadLocalInfo.
        /// </summary>
        enum LocalUrStorageErrorType
        {
            OK,
            UnknownException,
            EncryptionFailed,
            DecryptionFailed,
            OpenStorageFailed,
            WriteStorageFailed,
            ReadStorageFailed,
            InfoConsistencyFailed
        }
        #endregion

        #region Structs

        /// <summary>
        /// The layout must match the native struct. It has four inline 128-character Unicode
        /// buffers followed by a one-byte bool, and longer strings do not fit their buffers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct UrInfo
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string Email;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string FirstName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string LastName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string Company;
            [MarshalAs(UnmanagedType.I1)]
            public bool IsEmailValidated;

            /// <summary>
            /// The string fields start out null; only the flag is set explicitly.
            /// </summary>
            public static UrInfo Default { get { return new UrInfo() { IsEmailValidated = false }; } }
        }

        #endregion

        public UserRegistration()
        {
            Initialize();
        }

        /// <summary>
        /// Shows the native registration dialog owned by the given window handle, and its result
        /// code tells whether the email ended up validated.
        /// </summary>
        [DllImport("CobraUr.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern CobraUrErrorType RegisterEmailWithGUI(IntPtr parent, int sendEmail,
            [MarshalAs(UnmanagedType.LPWStr)] string infoType, [MarshalAs(UnmanagedType.LPWStr)] string info,
            int locale, int oem, [MarshalAs(UnmanagedType.LPWStr)] string logFile);

        [DllImport("CobraUr.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern CobraUrErrorType SubmitInfo(
            [MarshalAs(UnmanagedType.LPWStr)] string infoType,
            [MarshalAs(UnmanagedType.LPWStr)] string info,
            [MarshalAs(UnmanagedType.I1)] bool noDuplicate);

        [DllImport("CobraUr.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern LocalUrStorageErrorType ReadLocalInfo(ref UrInfo info);


        public string FullName { get; internal set; }
        public string Email { get; internal set; }
        public string RegisteredUserLabelText { get; internal set; }

        /// <summary>
        /// Every output starts as the no-registration text and is replaced only when the read
        /// succeeds and first name, last name and email are all non-blank. For example, first "F",
        /// last "L" and email "E" give FullName "F L" and label argument "F L (E)".
        /// </summary>
        private void Initialize()
        {
            var firstname = Nextimage.Properties.Resources.UserRegistration_NoUserRegistration;
            var lastname = Nextimage.Properties.Resources.UserRegistration_NoUserRegistration;
            var mailFullname = Nextimage.Properties.Resources.UserRegistration_NoUserRegistration;
            FullName = Nextimage.Properties.Resources.UserRegistration_NoUserRegistration;
            Email = Nextimage.Properties.Resources.UserRegistration_NoUserRegistration;
            // Any exception from the native call, such as the DLL failing to load, is logged and
            // the fallback values stay in place.
            try
            {
                var info = UrInfo.Default;
                var errorType = ReadLocalInfo(ref info);
                if (errorType == LocalUrStorageErrorType.OK)
                {
                    if (string.IsNullOrWhiteSpace(info.FirstName) || string.IsNullOrWhiteSpace(info.LastName)
                        || string.IsNullOrWhiteSpace(info.Email))
                    {
                        Log.WriteLine(Log.Level.WARN, "'FirstName, LastName and/or Email is empty.");
                    }
                    else
                    {
                        firstname = info.FirstName;
                        lastname = info.LastName;
                        Email = info.Email;
                        FullName = firstname + " " + lastname;
                        mailFullname = string.Format("{0} ({1})", FullName, Email);
                    }
                }
                else
                    Log.WriteLine(Log.Level.WARN, "Unable to read local info: " + errorType.ToString());
            }
            catch (Exception ex)
            {
                Log.LogException(ex);
            }

            // This runs on every path, so the label always has either the registered name or the
            // fallback text.
            RegisteredUserLabelText = string.Format(Nextimage.Properties.Resources.UserRegistration_LabelText, mailFullname);
        }


        /// <summary>
        /// Any exception from the native call reaches the caller because nothing here catches it.
        /// Re-reading afterwards makes the properties show what the dialog stored, even when this
        /// returns false.
        /// </summary>
        public bool Register(IWin32Window parent, CultureInfo culture)
        {
            // The arguments are 1 for sendEmail, the culture's LCID as the locale, 0 for oem and
            // an empty log file path.
            var result = RegisterEmailWithGUI(parent.Handle, 1, "User Change", "Nextimage", culture.LCID,
                0, "");
            Initialize();
            return result == CobraUrErrorType.Validated;
        }

        public void UploadProductKey(string productKey)
        {
            Upload("Nextimage Product Key", productKey);
        }

        public void UploadScannerSerial(string serial)
        {
            Upload("Scanner Serial", serial);
        }

        /// <summary>
        /// SubmitInfo is called with noDuplicate set to true. Validated, NotValidated and Offline
        /// all count as acceptable outcomes, so only SendEmailFailed or UndefinedError produce a
        /// warning.
        /// </summary>
        private void Upload(string infoType, string info)
        {
            try
            {
                CobraUrErrorType res = SubmitInfo(infoType, info, true);
                if (res != CobraUrErrorType.Validated && res != CobraUrErrorType.NotValidated
                    && res != CobraUrErrorType.Offline)
                    Log.WriteLine(Log.Level.WARN,
                        string.Format("Upload failed. infoType={0}, result={1}", infoType, res));
            }
            catch (Exception ex)
            {
                Log.LogException(ex);
            }
        }
    }
}
