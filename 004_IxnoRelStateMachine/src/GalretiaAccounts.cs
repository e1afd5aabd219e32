/*
 * Keeps a list of named accounts with salted HMAC-SHA256 password hashes, stored as an XML list in
 * Accounts.xml under the accounts folder. It also keeps an admin password whose salt and hash live
 * in the accounting settings. Load reads the file once and then applies a one-shot admin reset
 * file. AddAccount and DeleteAccount change the in-memory list and call Save, which copies the old
 * file to a .bck before overwriting it. Every password check re-encodes the clear text with the
 * stored salt and compares the Base64 strings.
 */
namespace IxnoRel.StateMachine
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Xml.Serialization;
    using IxnoRel.Settings.Group;
    using IxnoRel.Primitives;
    using GalretiaLog;
    using TELSALIA.Logic.IO.FileSystem;

    public class GalretiaAccounts
    {
        /// <summary>
        /// Settings group holding the admin salt and hash, the last used account name and a
        /// comment; admin password changes are written here, not into Accounts.xml.
        /// </summary>
        private readonly AccountingSettings m_theAccountParams;

        /// <summary>
        /// Set at the start of Load, before any check, so later calls return at once even when the
        /// first call found no folder or no file, or failed to parse.
        /// </summary>
        private bool m_loaded = false;

        /// <summary>
        /// Reset at the start of each Save and set only in its catch block; AddAccount reads it
        /// right after Save to decide whether to undo the add.
        /// </summary>
        private bool m_saveFailed = false;

        /// <summary>
        /// In-memory copy of the accounts; Load replaces the whole list, and it starts empty so all
        /// queries work before a load or without one.
        /// </summary>
        private System.Collections.Generic.List<AccountInfo> m_accounts = new System.Collections.Generic.List<AccountInfo>();

        public GalretiaAccounts(AccountingSettings theAccountParams)
        {
            m_theAccountParams = theAccountParams;

            // Whenever the last account name changes, the comment setting is cleared.
            m_theAccountParams.LastAccountName.ParamChanged += (s, e) => m_theAccountParams.Comment.Value = string.Empty;
        }

        /// <summary>
        /// A password.txt in the program settings folder sets a new admin password from its text,
        /// then the file is deleted so the reset happens once; a failure in the delete step comes
        /// after the password is already set, and any failure is only logged as a warning.
        /// </summary>
        private void LoadAdminFile()
        {
            try
            {
                var resetPassword = Path.Combine(LogicPaths.ProgramSettings, "password.txt");
                if (File.Exists(resetPassword))
                {
                    // ReadAllText keeps the whole content, including any trailing newline, as the
                    // password.
                    var password = File.ReadAllText(resetPassword);
                    this.SetAdminPassword(password);
                    File.Delete(resetPassword);
                }
            }
            catch (Exception e)
            {
                Log.LogException(e);
                Log.WriteLine(Log.Level.Warning, "Failed to correctly load the admin reset file");
            }
        }

        public void Load()
        {
            var filePath = string.Empty;
            try
            {
                if (m_loaded)
                {
                    return;
                }

                m_loaded = true;

                // With no accounts folder configured nothing is read and the list stays empty.
                if (LogicPaths.Accounts == null)
                {
                    return;
                }

                filePath = Path.Combine(LogicPaths.Accounts, "Accounts.xml");
                if (!File.Exists(filePath))
                {
                    // user probably hasn't setup accounting stuff yet
                    return;
                }

                var serializer = new XmlSerializer(typeof(System.Collections.Generic.List<AccountInfo>));
                using (var fs = new FileStream(filePath, FileMode.Open))
                {
                    var loaded = serializer.Deserialize(fs);
                    // A file that deserializes to anything else leaves the current list untouched,
                    // and the return also skips the admin reset file.
                    if (!(loaded is System.Collections.Generic.List<AccountInfo> accounts))
                    {
                        Log.WriteLine(Log.Level.Warning, $"The accounts file {filePath} did not contain the expected data");
                        return;
                    }

                    m_accounts = accounts;
                }

                // Runs only after a successful read of Accounts.xml, so without that file the
                // reset file is not checked.
                LoadAdminFile();
            }
            catch (Exception e)
            {
                Log.LogException(e);
                Log.WriteLine(Log.Level.Error, "Failed to read accounts file from: " + filePath);
            }
        }

        /// <summary>
        /// Serializes into a memory stream first, so an exception during serialization happens
        /// before the file on disk is touched.
        /// </summary>
        protected void Save()
        {
            var filePath = string.Empty;
            m_saveFailed = false;
            try
            {
                filePath = Path.Combine(LogicPaths.Accounts, "Accounts.xml");

                // A failed backup is logged but does not stop the save.
                try
                {
                    if (File.Exists(filePath))
                    {
                        FileUtility.CopyFile(filePath, filePath + ".bck", true);
                    }
                }
                catch (Exception e)
                {
                    Log.LogException(e);
                    Log.WriteLine(Log.Level.Error, "Failed to create backup for accounts file : " + filePath);
                }

                var serializer = new XmlSerializer(typeof (System.Collections.Generic.List<AccountInfo>));
                using (var ms = new MemoryStream())
                {
                    serializer.Serialize(ms, m_accounts);
                    File.WriteAllBytes(filePath, ms.ToArray());
                }
            }
            catch (Exception e)
            {
                m_saveFailed = true;
                Log.LogException(e);
                Log.WriteLine(Log.Level.Error, "Failed to save accounts file : " + filePath);
            }
        }

        public int NumberOfAccounts
        {
            get { return m_accounts.Count; }
        }

        public System.Collections.Generic.IEnumerable<string> AllAccounts
        {
            get
            {
                // ToList hands out a snapshot of the names, so later adds or deletes do not affect
                // an enumeration already in progress.
                return m_accounts.Select(x => x.AccountName).ToList();
            }
        }

        /// <summary>
        /// Returns false for a name already present (ordinal, case-sensitive compare) or when
        /// saving fails; in the second case the new entry is removed again so the list matches the
        /// file that was not updated.
        /// </summary>
        public bool AddAccount(string accountName, string pwd)
        {
            if (m_accounts.Any(x => x.AccountName == accountName))
            {
                return false;
            }

            var salt = GalretiaAccounts.GenerateSalt();
            var hashedPassword = EncodePassword(pwd, salt);
            var info = new AccountInfo { AccountName = accountName, Salt = salt, HashedPassword = hashedPassword };
            m_accounts.Add(info);

            Save();

            if (m_saveFailed)
            {
                m_accounts.Remove(info);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 16 random bytes from the cryptographic RNG, Base64-encoded into a 24-character string.
        /// </summary>
        private static string GenerateSalt()
        {
            var saltBytes = new byte[16];

            var rng = new RNGCryptoServiceProvider();
            rng.GetBytes(saltBytes);

            return Convert.ToBase64String(saltBytes);
        }

        /// <summary>
        /// Returns an empty string when the salt is null or empty; otherwise hashes the UTF-16
        /// bytes of the password with an HMAC keyed from the decoded salt and returns the 32-byte
        /// result as 44 Base64 characters.
        /// </summary>
        private static string EncodePassword(string password, string salt)
        {
            if (string.IsNullOrEmpty(salt))
            {
                return string.Empty;
            }

            var passwordBytes = System.Text.Encoding.Unicode.GetBytes(password);
            var saltBytes = Convert.FromBase64String(salt);
            return Convert.ToBase64String(GalretiaAccounts.HashInput(saltBytes, passwordBytes));
        }

        /// <summary>
        /// Fits src to the length of the random key a new HMACSHA256 starts with (64 bytes): equal
        /// length is used as is, a longer src is cut, a shorter one is repeated until the key is
        /// full. For a 16-byte salt the loop copies it at offsets 0, 16, 32 and 48.
        /// </summary>
        private static byte[] HashInput(byte[] src, byte[] bytes)
        {
            var hmac = new HMACSHA256();
            if (hmac.Key.Length == src.Length)
            {
                hmac.Key = src;
            }
            else if (hmac.Key.Length < src.Length)
            {
                var key = new byte[hmac.Key.Length];
                Buffer.BlockCopy(src, 0, key, 0, key.Length);
                hmac.Key = key;
            }
            else
            {
                var key = new byte[hmac.Key.Length];
                int i = 0;
                while (i < key.Length)
                {
                    // The last copy is shortened when the key length is not a multiple of the src
                    // length, e.g. a 24-byte src fills offsets 0 and 24, then only 16 bytes at 48.
                    var copyLength = Math.Min(src.Length, key.Length - i);
                    Buffer.BlockCopy(src, 0, key, i, copyLength);
                    i += copyLength;
                }
                hmac.Key = key;
            }

            return hmac.ComputeHash(bytes);
        }

        /// <summary>
        /// Remove an account.
        /// </summary>
        /// <param name="account">Account ID to remove</param>
        /// <returns>true if found and removed, else false</returns>
        public bool DeleteAccount(string account)
        {
            // RemoveAll drops every entry with that name, so duplicates in a loaded file all go at
            // once.
            var removedCount = m_accounts.RemoveAll(x => x.AccountName == account);
            if (removedCount > 0)
            {
                // Clearing the last account name also clears the comment through the handler set
                // up in the constructor.
                if (m_theAccountParams.LastAccountName.Value == account)
                {
                    m_theAccountParams.LastAccountName.Value = string.Empty;
                }

                // The return value reflects only the in-memory removal; a save failure here is
                // only logged.
                Save();
            }

            return removedCount > 0;
        }

        /// <summary>
        /// Validate that a user has supplied the correct account password
        /// </summary>
        /// <param name="accountName">account name</param>
        /// <param name="inputPassword">clear text password</param>
        /// <returns>true for valid, else false</returns>
        public bool ValidateUserPassword(string accountName, string inputPassword)
        {
            var acc = m_accounts.FirstOrDefault(x => x.AccountName == accountName);
            // An unknown name gives false without hashing; a known one is checked by re-encoding
            // the input with that account's own salt.
            return acc != null && GalretiaAccounts.EncodePassword(inputPassword, acc.Salt) == acc.HashedPassword;
        }

        /// <summary>
        /// Validate that a user has supplied the correct accounting master password
        /// </summary>
        /// <param name="inputPassword">clear text password</param>
        /// <returns>true for valid, else false</returns>
        public bool ValidateAdminPassword(string inputPassword)
        {
            return GalretiaAccounts.EncodePassword(inputPassword, m_theAccountParams.AdminSalt.Value) == m_theAccountParams.AdminHashedPassword.Value;
        }

        /// <summary>
        /// Test whether an account exists.
        /// </summary>
        /// <param name="account">Account name to check for</param>
        /// <returns>true when found, false otherwise</returns>
        public bool HasAccount(string account)
        {
            return m_accounts.Any(x => x.AccountName == account);
        }

        /// <summary>
        /// Only updates the settings values and does not call Save, since these values are not part
        /// of Accounts.xml.
        /// </summary>
        public void SetAdminPassword(string pwd)
        {
            var salt = GenerateSalt();
            var hashedPassword = EncodePassword(pwd, salt);
            m_theAccountParams.AdminSalt.Value = salt;
            m_theAccountParams.AdminHashedPassword.Value = hashedPassword;
        }

        /// <summary>
        /// XmlSerializer reads and writes this type through its public properties, so they need
        /// public getters and setters.
        /// </summary>
        public class AccountInfo
        {
            public string AccountName { get; set; }
            public string HashedPassword { get; set; }
            public string Salt { get; set; }
        }
    }
}
