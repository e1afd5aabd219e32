/*
 * Holds one network path with its user name and password kept only as DPAPI-encrypted bytes. XML
 * serialization therefore writes the ciphertext, while the decrypted properties, marked XmlIgnore,
 * convert to and from UTF-16 text on each access.
 */
using GalretiaLog;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace TELSALIA.Logic.IO.FileSystem
{
    public class ConnectionInfo
    {
        public string Path;
        public byte[] User;
        public byte[] Password;

        /// <summary>
        /// Each read decrypts anew and each write replaces User with fresh ciphertext, so no
        /// plaintext is cached in the object.
        /// </summary>
        [XmlIgnore]
        public string DecryptedUser
        {
            get { return Decrypt(User); }
            set { User = Encrypt(value); }
        }

        [XmlIgnore]
        public string DecryptedPassword
        {
            get { return Decrypt(Password); }
            set { Password = Encrypt(value); }
        }

        /// <summary>
        /// Encrypts with the user scope, so only the current account on this computer can decrypt the
        /// stored bytes, and another computer cannot. Null stays null.
        /// </summary>
        private static byte[] Encrypt(string value)
        {
            if (value == null) { return null; }
            UnicodeEncoding encoding = new UnicodeEncoding();
            return ProtectedData.Protect(encoding.GetBytes(value), null, DataProtectionScope.CurrentUser);
        }

        /// <summary>
        /// Tries the current-user scope first and falls back to machine scope, so bytes protected
        /// either way can be read. If both fail, the error is logged and null is returned, the same
        /// result as for a missing value.
        /// </summary>
        private static string Decrypt(byte[] value)
        {
            if (value == null) { return null; }
            try
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                byte[] plain;
                try { plain = ProtectedData.Unprotect(value, null, DataProtectionScope.CurrentUser); }
                catch (CryptographicException) { plain = ProtectedData.Unprotect(value, null, DataProtectionScope.LocalMachine); }
                return encoding.GetString(plain);
            }
            catch (CryptographicException e)
            {
                Log.WriteLine(Log.Level.Error, e.Message);
                return null;
            }
        }
    }
}
