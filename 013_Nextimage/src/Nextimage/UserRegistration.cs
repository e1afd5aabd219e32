/*
 * Reads and submits user registration data through a native library. On construction, and again
 * after each registration dialog, Initialize reads the locally stored record and fills in the
 * name, email and label text. It falls back to a resource placeholder when the read fails or
 * throws, or when first name, last name or email is blank. Register shows the library's dialog.
 * The upload methods submit a typed value and log only results other than validated, not validated
 * or offline.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Nextimage.Properties;

namespace Nextimage
{
    public class UserRegistration
    {
        #region Enums

        /// <summary>
        /// Both enums take implicit values from 0 upward, so reordering their members changes how
        /// native return codes are interpreted.
        /// </summary>
        private enum CobraUrErrorType
        {
            Validated,
            NotValidated,
            Offline,
            SendEmailFailed,
            UndefinedError
        }

        private enum LocalUrStorageErrorType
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
        /// The sequential Unicode layout has four fixed 128-character buffers and a one-byte flag,
        /// and it must match the record that ReadLocalInfo fills.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct UrInfo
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
            /// The default leaves all four strings null and the flag false.
            /// </summary>
            public static UrInfo Default => new UrInfo {IsEmailValidated = false};
        }
        #endregion

        #region DllImport Functions

        [DllImport("CobraUr.dll", EntryPoint = "RegisterEmailWithGUI", CallingConvention = CallingConvention.Cdecl)]
        private static extern CobraUrErrorType RegisterEmailWithGUI(IntPtr parent, int sendEmail,
            [MarshalAs(UnmanagedType.LPWStr)] string infoType, [MarshalAs(UnmanagedType.LPWStr)] string info,
            int locale, int oem, [MarshalAs(UnmanagedType.LPWStr)] string logFile);

        [DllImport("CobraUr.dll", EntryPoint = "SubmitInfo", CallingConvention = CallingConvention.Cdecl)]
        private static extern CobraUrErrorType SubmitInfo([MarshalAs(UnmanagedType.LPWStr)] string infoType,
            [MarshalAs(UnmanagedType.LPWStr)] string info, [MarshalAs(UnmanagedType.I1)] bool noDuplicate);

        [DllImport("CobraUr.dll", EntryPoint = "ReadLocalInfo", CallingConvention = CallingConvention.Cdecl)]
        private static extern LocalUrStorageErrorType ReadLocalInfo(ref UrInfo info);

        #endregion

        public UserRegistration()
        {
            this.Initialize();
        }
        public string FullName { get; private set; }

        public string Email { get; private set; }

        public string RegisteredUserLabelText { get; private set; }

        private void Initialize()
        {
            // Every value starts as the placeholder, so the properties are never null even when
            // the read fails or throws.
            var firstName = Nextimage.Properties.Resources.UserRegistration_NoUserRegistration;
            var lastName = Nextimage.Properties.Resources.UserRegistration_NoUserRegistration;
            var registeredUser = Nextimage.Properties.Resources.UserRegistration_NoUserRegistration;
            this.FullName = Nextimage.Properties.Resources.UserRegistration_NoUserRegistration;
            this.Email = Nextimage.Properties.Resources.UserRegistration_NoUserRegistration;
            try
            {
                var info = UrInfo.Default;
                var result = ReadLocalInfo(ref info);
                if (result == LocalUrStorageErrorType.OK)
                {
                    // All three fields must be non-blank. If any of them is blank, nothing from
                    // the record is used, not even a present email.
                    if (string.IsNullOrWhiteSpace(info.FirstName) || string.IsNullOrWhiteSpace(info.LastName) || string.IsNullOrWhiteSpace(info.Email))
                    {
                        CtxLog.Log.WriteLine(CtxLog.Log.Level.Error, @"'FirstName, LastName and/or Email is empty.");
                    }
                    else
                    {
                        firstName = info.FirstName;
                        lastName = info.LastName;
                        this.Email = info.Email;
                        this.FullName = firstName + " " + lastName;
                        // Builds the user part as the full name followed by the email in
                        // parentheses. The resource label format below then wraps it.
                        registeredUser = string.Format("{0} ({1})", this.FullName, this.Email);
                    }
                }
                else
                {
                    CtxLog.Log.WriteLine(CtxLog.Log.Level.Error, @"Unable to read local info: " + result);
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including a missing native library, are logged and not rethrown, so
                // construction continues and the placeholders remain.
                CtxLog.Log.LogException(ex);
            }

            // This runs on every path, so after a failed read the label shows the placeholder
            // inside the same format.
            this.RegisteredUserLabelText = string.Format(Nextimage.Properties.Resources.UserRegistration_LabelText, registeredUser);
        }

        public bool Register(IWin32Window parent, CultureInfo culture)
        {
            // Passes 1 to request sending email, the culture's LCID as the locale (1033 for
            // en-US), 0 as the OEM value and an empty log path. The parent must be non-null.
            var result = RegisterEmailWithGUI(parent.Handle, 1, "User Change", "Nextimage", culture.LCID, 0, "");
            // Re-reads the record whatever the dialog returned, so the properties reflect any
            // change. Only a Validated result counts as success.
            this.Initialize();
            return result == CobraUrErrorType.Validated;
        }

        public void UploadProductKey(string productKey)
        {
            this.Upload("Nextimage Product Key", productKey);
        }

        public void UploadScannerSerial(string serial)
        {
            this.Upload("Scanner Serial", serial);
        }

        private void Upload(string infoType, string info)
        {
            try
            {
                // Submits with duplicate suppression requested. Unlike Register, this catches and
                // logs every exception, so callers receive no failure signal.
                var result = SubmitInfo(infoType, info, true);
                switch (result)
                {
                    // These three results count as acceptable. A send-email failure, an undefined
                    // error or any unrecognised code is logged together with the info type.
                    case CobraUrErrorType.Validated:
                    case CobraUrErrorType.NotValidated:
                    case CobraUrErrorType.Offline:
                        break;
                    default:
                        CtxLog.Log.WriteLine(CtxLog.Log.Level.Error, $"Upload failed. infoType={infoType}, result={result}");
                        break;
                }
            }
            catch (Exception e)
            {
                CtxLog.Log.LogException(e);
            }
        }
    }
}
