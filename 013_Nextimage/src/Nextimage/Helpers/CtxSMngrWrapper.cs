using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Security;
using System.Runtime.InteropServices;
using CtxLog;
using Galretia.WinErrorsWrapper;

namespace Nextimage.Helpers
{
    /// <summary>
    /// Class CtxSMngrWrapper
    /// Reads all registry information connected to license
    /// </summary>
    internal static class CtxSMngrWrapper
    {
        /// <summary>
        /// Passed to every per-product native call. Constants cannot be passed by ref, so the
        /// wrappers copy it into a local first.
        /// </summary>
        const int _productId = 2;
        /// <summary>
        /// The package whose running days are counted for the trial period.
        /// </summary>
        const string DemoPackageCode = "NTR4";
        const int DaysOfDemo = 30;
        /// <summary>
        /// Int32.MinValue means the value has not been read yet. DaysLeft replaces it with -1 or
        /// with a value from 0 to 30, and keeps that value for the life of the process.
        /// </summary>
        private static int daysLeft = Int32.MinValue;
        /// <summary>
        /// Errors when product key is validated
        /// </summary>
        public enum KeyValidationResult
        {
            /// <summary>
            /// Everything ok, no Errors
            /// </summary>
            NoErrors = 0,
            /// <summary>
            /// The 4 lettered product key already exists
            /// </summary>
            IdeticalProductKey = 1,
            /// <summary>
            /// Product key is not valid
            /// </summary>
            InvalidProductKey = 2,
            /// <summary>
            /// User name is missing
            /// </summary>
            MissingUserName = 3,
            /// <summary>
            /// User tries to upgrade to NextImage MFP (CtxSMngrRegisterProduct)
            /// </summary>
            MFPMissing = 4,
            /// <summary>
            /// Upgrade from Scan Archive requested without having Scan Archive license
            /// this is not allowed by current setup
            /// </summary>
            Scan_ArcMissing = 5,
            /// <summary>
            /// Everything else
            /// </summary>
            Unknown = 6
        }
        /// <summary>
        /// The edition is decided in CtxProductVersion. Trial applies only when no edition code is
        /// registered.
        /// </summary>
        public enum Version
        {
            None,
            Trial,
            ScanArchive,
            Repro,
            ScanArchive2ReproUpgrade,
            Embedded
        }
        #region uTwain
        #region WINAPI
        /// <summary>
        /// The CtxSMngrReadRegisteredName function reads the user name stored in the identification file.
        /// </summary>
        [DllImport("CtxSMngr.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int CtxSMngrReadRegisteredName([MarshalAs(UnmanagedType.LPStr)] StringBuilder buffer, ref UIntPtr length, int id);
        /// <summary>
        /// The CtxSMngrReadRegisteredCompany function reads a company name stored in the identification file. 
        /// The identification file must have been prepared using the license name management service. 
        /// </summary>
        [DllImport("CtxSMngr.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int CtxSMngrReadRegisteredCompany([MarshalAs(UnmanagedType.LPStr)] StringBuilder buffer, ref UIntPtr length, int id);
        /// <summary>
        /// The CtxSMngrReadRegisteredSerialNumber function retrieves the serialnumber from the registration file of the specified product.
        /// </summary>
        [DllImport("CtxSMngr.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int CtxSMngrReadRegisteredSerialNumber([MarshalAs(UnmanagedType.LPStr)] StringBuilder buffer, ref UIntPtr length, int id);
        [DllImport("CtxSMngr.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int CtxSMngrReadRegisteredProduct([MarshalAs(UnmanagedType.LPStr)] StringBuilder buffer, ref UIntPtr length, int id);
        /// <summary>
        /// The CtxSMngrIsCheck function checks whether the serial number entered by the user is a valid format and unique. 
        /// </summary>
        [DllImport("CtxSMngr.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int CtxSMngrIsCheck(int hwnd, ref int id, [MarshalAs(UnmanagedType.LPStr)]string serial);
        /// <summary>
        /// The CtxSMngrCheck function verifies the presence of a product in the identification file.
        /// </summary>
        [DllImport("CtxSMngr.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int CtxSMngrCheck([MarshalAs(UnmanagedType.LPStr)] string sProduct);
        /// <summary>
        /// The CtxSMngrRegisterName function registers the user name.
        /// </summary>
        [DllImport("CtxSMngr.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int CtxSMngrRegisterName(int hwnd, ref int id, [MarshalAs(UnmanagedType.LPStr)]string name);
        /// <summary>
        /// The CtxSMngrRegisterCompany function registers the company name.
        /// </summary>
        [DllImport("CtxSMngr.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int CtxSMngrRegisterCompany(int hwnd, ref int id, [MarshalAs(UnmanagedType.LPStr)]string company);
        /// <summary>
        /// The CtxSMngrRegisterSerialNumber function registers the product serial number.
        /// </summary>
        [DllImport("CtxSMngr.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int CtxSMngrRegisterSerialNumber(int hwnd, ref int id, [MarshalAs(UnmanagedType.LPStr)]string serial);
        /// <summary>
        /// The CtxSMngrRegisterProduct function registers a product.
        /// </summary>
        [DllImport("CtxSMngr.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int CtxSMngrRegisterProduct(int hwnd, ref int id, [MarshalAs(UnmanagedType.LPStr)]string product);
        [DllImport("CtxSMngr.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int AddAccessRights(int hwnd, ref int id, [MarshalAs(UnmanagedType.LPStr)]string filename);
        /// <summary>
        /// The CtxSMngrDaysRunning function retrieves the number of days the product has been installed.
        /// </summary>
        [DllImport("CtxSMngr.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int CtxSMngrDaysRunning(int hwnd, ref int id, [MarshalAs(UnmanagedType.LPStr)]string product);

        #endregion

        #region public methods and properties

        /// <summary>
        /// Product Version property
        /// </summary>
        public static Version CtxProductVersion
        {
            get
            {
                try
                {
                    // This is read before the edition checks. So the first native call, and any
                    // DllNotFoundException it throws, happens here.
                    int daysLeft = CtxSMngrWrapper.DaysLeft;
                    // The order is a precedence. If several codes are registered, the first match
                    // in this chain decides the edition.
                    if (IsVersionRegistered("N4SA"))
                    {
                        return Version.ScanArchive;
                    }
                    else if (IsVersionRegistered("N4RE"))
                    {
                        return Version.Repro;
                    }
                    else if (IsVersionRegistered("N4UP"))
                    {
                        return Version.ScanArchive2ReproUpgrade;
                    }
                    else if (IsVersionRegistered("NU2G"))
                    {
                        return Version.Embedded;
                    }
                    else if (daysLeft >= 0)
                    {
                        // Zero days left still counts as Trial. Only the -1 from DaysLeft gives
                        // None.
                        return Version.Trial;
                    }
                    else
                    {
                        return Version.None;
                    }
                }
                catch (DllNotFoundException ex)
                {
                    // Native failures give Version.None instead of throwing, so callers see the
                    // same result as an unlicensed install.
                    Log.WriteLine(Log.Level.Messages, "System.DllNotFoundException: " + ex.Message);   
                    return Version.None;
                }
                catch (Exception ex)
                {
                    Log.WriteLine(Log.Level.Messages, ex.Message);
                    return Version.None;
                }
                
            }
        }
        /// <summary>
        /// Retrieves registered username, empty string or null if non present
        /// </summary>
        internal static string UserName
        {
            // Returns null when the native read reports failure. It may return an empty string
            // when the read succeeds with nothing stored.
            get
            {
                string name;
                bool found = ReadRegisteredName(out name);
                if (!found)
                {
                    return null;
                }
                return name;
            }
        }
        /// <summary>
        /// Retrieves registered company, empty string or null if non present
        /// </summary>
        internal static string Company
        {
            get
            {
                string company;
                bool found = ReadRegisteredCompany(out company);
                if (!found)
                {
                    return null;
                }
                return company;
            }
        }
        /// <summary>
        /// Retrieves registered serialnumber, empty string or null if non present
        /// </summary>
        internal static string SerialNumber
        {
            get
            {
                string serialnumber;
                bool found = ReadRegisteredSerialNumber(out serialnumber);
                if (!found)
                {
                    return null;
                }
                return serialnumber;
            }
        }
        /// <summary>
        /// Retrieves registered product, empty string or null if non present
        /// </summary>
        internal static string Product
        {
            get
            {
                string product;
                bool found = ReadRegisteredProduct(out product);
                if (!found)
                {
                    return null;
                }
                return product;
            }
        }
        /// <summary>
        /// Display name of the current edition
        /// </summary>
        internal static string CurrentEditionName
        {
            get
            {
                // Version.Trial has no case of its own and falls through to the default text.
                switch (CtxProductVersion)
                {
                    case CtxSMngrWrapper.Version.None:
                        return Properties.Resources.EditionNone;
                    case CtxSMngrWrapper.Version.ScanArchive:
                        return Properties.Resources.EditionScanArchive;
                    case CtxSMngrWrapper.Version.Repro:
                        return Properties.Resources.EditionRepro;
                    case CtxSMngrWrapper.Version.ScanArchive2ReproUpgrade:
                        return Properties.Resources.EditionRepro_Upg;
                    case CtxSMngrWrapper.Version.Embedded:
                        return Properties.Resources.EditionEmbedded;
                    default:
                        return Properties.Resources.EditionUnknown;
                }
            }
        }
        #endregion
        /// <summary>
        /// Checks whether incoming serialnumber already exists or it cannot be upgraded to the incoming serial number
        /// </summary>
        /// <param name="serialnumber">Serialnumber to check</param>
        /// <returns>Errorcode of the validation</returns>
        private static KeyValidationResult Validate_Key(string serialnumber)
        {
            // Precondition: serialnumber is not null and has at least four characters. Register
            // checks both before calling.
            string curprd = ""; ;
            // Compares the first four characters of the key as entered with the stored product
            // code.
            if (ReadRegisteredProduct(out curprd) && serialnumber.Substring(0, 4) == curprd)
            {
                // the same product key incoming as already exists
                return KeyValidationResult.IdeticalProductKey;
            }
            else if (serialnumber.ToUpper().Contains("N4UP") && CtxProductVersion != CtxSMngrWrapper.Version.ScanArchive)
            {
                // upgrade to Repro from Scan Archive is only allowed
                return KeyValidationResult.Scan_ArcMissing;
            }
            // Only these two cases are rejected here. Format and uniqueness are left to
            // IsSerialNumberValid.
            return KeyValidationResult.NoErrors;
        }
        /// <summary>
        /// Tries to register incoming user to this instance of application
        /// </summary>
        /// <param name="serialnumber">Incoming serialnumber</param>
        /// <param name="username">Username [OBLIGATORY]</param>
        /// <param name="company">Compnay [OPTIONAL], empty or null string allowed</param>
        /// <returns>Error code of the registration, NoErrors, when no errors happened</returns>
        internal static KeyValidationResult Register(string serialnumber, string username, string company)
        {
            // Invalid keys are rejected before the length check and before any registration data
            // is written.
            if (!IsSerialNumberValid(serialnumber))
            {
                return KeyValidationResult.InvalidProductKey;
            }

            // Guards the Substring(0, 4) calls in Validate_Key and below.
            if (serialnumber.Length < 4)
            {
                return KeyValidationResult.InvalidProductKey;
            }

            KeyValidationResult result = Validate_Key(serialnumber);
            if (result != KeyValidationResult.NoErrors)
            {
                return result;
            }

            // The key is stored in upper case, and its first four characters become the product
            // code. For example, "n4sa1234" is registered with product code "N4SA".
            serialnumber = serialnumber.ToUpper();
            string prodcode = serialnumber.Substring(0, 4);
           
            // The user name is checked only after the key passes. An invalid key is therefore
            // reported ahead of a missing name.
            if (String.IsNullOrEmpty(username))
            {
                return KeyValidationResult.MissingUserName;
            }
            // The fields are written one after another. If a later step fails, the earlier ones
            // stay registered and the result is Unknown.
            if (!RegisterUserName(username))
            {
                return KeyValidationResult.Unknown;
            }
            // A null company skips this step. An empty string is still sent for registration.
            if (company != null && !RegisterCompany(company))
            {
                return KeyValidationResult.Unknown;
            }
            if (!RegisterSerialNumber(serialnumber))
            {
                return KeyValidationResult.Unknown;
            }
            if (!RegisterProduct(prodcode))
            {
                return KeyValidationResult.Unknown;
            }
            return KeyValidationResult.NoErrors;
        }


        /// <summary>
        /// Sends request to read registered username to CtxSMngr
        /// </summary>
        /// <param name="name">Output param name</param>
        /// <returns>if name is present, true. otherwise, == false</returns>
        private static bool ReadRegisteredName(out string name)
        {
            // A 1024-character buffer, with its capacity passed as the length. Any length the
            // native call writes back is not used. The buffer is read even when the call fails.
            StringBuilder sbuilder = new StringBuilder(1024);
            UIntPtr sLength = new UIntPtr((uint)sbuilder.Capacity);
            int iRC = CtxSMngrReadRegisteredName(sbuilder, ref sLength, _productId);
            name = sbuilder.ToString();
            // The native call returns nonzero on success.
            return iRC != 0;
        }
        /// <summary>
        /// Sends request to read registered company to CtxSMngr
        /// </summary>
        /// <param name="company">Output param company</param>
        /// <returns>if company is present, true. otherwise, == false</returns>
        private static bool ReadRegisteredCompany(out string company)
        {
            StringBuilder sbuilder = new StringBuilder(1024);
            UIntPtr sLength = new UIntPtr((uint)sbuilder.Capacity);
            int iRC = CtxSMngrReadRegisteredCompany(sbuilder, ref sLength, _productId);
            company = sbuilder.ToString();
            return iRC != 0;
        }
        /// <summary>
        /// Sends request to read registered serial number to CtxSMngr
        /// </summary>
        /// <param name="serialnumber">Output param serialnumber</param>
        /// <returns>if serial number is present, true. otherwise, == false</returns>
        private static bool ReadRegisteredSerialNumber(out string serialnumber)
        {
            StringBuilder sbuilder = new StringBuilder(1024);
            UIntPtr sLength = new UIntPtr((uint)sbuilder.Capacity);
            int iRC = CtxSMngrReadRegisteredSerialNumber(sbuilder, ref sLength, _productId);
            serialnumber = sbuilder.ToString();
            return iRC != 0;
        }
        /// <summary>
        /// Sends request to read registered product to CtxSMngr
        /// </summary>
        /// <param name="product">Output param product</param>
        /// <returns>if product is present, true. otherwise, == false</returns>
        private static bool ReadRegisteredProduct(out string product)
        {
            StringBuilder sbuilder = new StringBuilder(1024);
            UIntPtr sLength = new UIntPtr((uint)sbuilder.Capacity);
            int iRC = CtxSMngrReadRegisteredProduct(sbuilder, ref sLength, _productId);
            product = sbuilder.ToString();
            return iRC != 0;
        }
        /// <summary>
        /// Sends request to validate serialnumber to CtxSMngr
        /// </summary>
        /// <param name="serial">incoming serialnumber</param>
        /// <returns>based on CtxSMngr response, true or false</returns>
        private static bool IsSerialNumberValid(string serial)
        {
            // The 0 window handle passes no owner window to the native call.
            int ident = _productId;
            int resp = CtxSMngrIsCheck(0, ref ident, serial);
            return resp != 0;
        }
        /// <summary>
        /// Checks CtxSMngr that is a such product installed
        /// </summary>
        /// <param name="sProduct">Product code 4 characters</param>
        /// <returns>true, when product exists, false otherwise</returns>
        private static bool IsVersionRegistered(string sProduct)
        {
            // This check takes only the product code, not _productId.
            int resp = CtxSMngrCheck(sProduct);
            return resp != 0;
        }
        /// <summary>
        /// Shouts to CtxSMngr that here is a new user name to be registered
        /// </summary>
        /// <param name="name">Username</param>
        /// <returns>true, if registered, false otherwise</returns>
        private static bool RegisterUserName(string name)
        {
            int ident = _productId;
            int resp = CtxSMngrRegisterName(0, ref ident, name);
            return resp != 0;
        }
        /// <summary>
        /// Shouts to CtxSMngr that here is a new company to be registered
        /// </summary>
        /// <param name="company">Company name</param>
        /// <returns>true, if registered, false otherwise</returns>
        private static bool RegisterCompany(string company)
        {
            int ident = _productId;
            int resp = CtxSMngrRegisterCompany(0, ref ident, company);
            return resp != 0;
        }
        /// <summary>
        /// Shouts to CtxSMngr that here is a new serial number to be registered
        /// </summary>
        /// <param name="serial">Serial number</param>
        /// <returns>true, if registered, false otherwise</returns>
        private static bool RegisterSerialNumber(string serial)
        {
            int ident = _productId;
            int resp = CtxSMngrRegisterSerialNumber(0, ref ident, serial);
            return resp != 0;
        }
        /// <summary>
        /// Shouts to CtxSMngr that here is a new product to be registered
        /// </summary>
        /// <param name="product">Product code</param>
        /// <returns>true, if registered, false otherwise</returns>
        private static bool RegisterProduct(string product)
        {
            int ident = _productId;
            int resp = CtxSMngrRegisterProduct(0, ref ident, product);
            return resp != 0;
        }
        /// <summary>
        /// Shouts to CtxSMngr that here is a file which access rights need to be verified
        /// </summary>
        /// <param name="filename"></param>
        /// <returns>true, if ok, false otherwise, can't be changed</returns>
        private static bool AddAccessRights(string filename)
        {
            int ident = _productId;
            // Overload resolution picks the three-argument native import, not this wrapper.
            int resp = AddAccessRights(0, ref ident, filename);
            return resp != 0;
        }
        #endregion
        /// <summary>
        /// Free days left, upper limit is 30
        /// </summary>
        internal static int DaysLeft
        {
            get
            {
                // The test is < -1 rather than != -1. So an expired trial (-1) is cached too and
                // not queried again.
                if (daysLeft < -1)
                {
                    int ident = CtxSMngrWrapper._productId;
                    int days = CtxSMngrDaysRunning(0, ref ident, DemoPackageCode);
                    // Counts outside 0..30 become -1, which callers treat as "no trial left". For
                    // example, 12 days running gives 30 - 12 = 18, 30 gives 0, and 31 gives -1.
                    if (days < 0 || days > DaysOfDemo)
                    {
                        daysLeft = -1;
                    }
                    else
                    {
                        // calculate days left
                        daysLeft = DaysOfDemo - days;
                    }
                }
                return daysLeft;
            }
        }
    }
}
