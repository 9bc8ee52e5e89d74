/*
 * Stores and loads SQL Server connection settings as encrypted string values under the local
 * machine's Software\Telbevia\VetWebApi registry key. Saving passes each field through
 * SecurityHelper.Encrypt and writes it under a name taken from the constants below. Loading takes
 * one of two readers, chosen by the isAspNetUser flag. The writable reader creates any missing
 * keys and values, while the read-only reader throws KeyNotFoundException and also searches
 * Wow6432Node. Every non-empty value is decrypted, so a value is readable only if it was written
 * by SecurityHelper.Encrypt.
 */
using Microsoft.Win32;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Common
{
    public class RegistryUtil
    {
        /// <summary>
        /// Path segments and value names shared by the readers and the writer; changing one moves
        /// where settings are both stored and looked up.
        /// </summary>
        static readonly string BaseSubKeyPath = "Software";
        static readonly string DeveloperKeyPath = "Telbevia";
        static readonly string AppKeyPath = "VetWebApi";
        static readonly string Password = "Password";
        static readonly string InitialCatalog = "InitialCatalog";
        static readonly string DataSource = @"DataSource";
        static readonly string Username = "Username";
        static readonly string Wow6432NodeKeyPath = "Wow6432Node";


        /// <summary>
        /// Opens Software with write access and creates the developer and app subkeys when they are
        /// absent. A missing or empty value is written back as an empty string and returned as ""
        /// without decryption. Any other value is treated as Base64 ciphertext and passed to
        /// Decrypt.
        /// </summary>
        private static string ReadPathValueKey(string key)
        {
            using RegistryKey softwareKey = Registry.LocalMachine.OpenSubKey(BaseSubKeyPath, true);
            using RegistryKey devKey = softwareKey.CreateSubKey(DeveloperKeyPath);
            using RegistryKey vetRegKey = devKey.CreateSubKey(AppKeyPath);
            if (string.IsNullOrEmpty((string)vetRegKey.GetValue(key)))
            {
                vetRegKey.SetValue(key, "");
                return "";
            }

            return SecurityHelper.Decrypt((string)vetRegKey.GetValue(key));
        }


        /// <summary>
        /// Builds the same key chain as ReadPathValueKey and stores the Base64 output of Encrypt,
        /// which the readers later hand back to Decrypt.
        /// </summary>
        private static void SetKeyValue(string key, string value = "")
        {
            using RegistryKey softwareKey = Registry.LocalMachine.OpenSubKey(BaseSubKeyPath, true);
            using RegistryKey devKey = softwareKey.CreateSubKey(DeveloperKeyPath);
            using RegistryKey vetRegKey = devKey.CreateSubKey(AppKeyPath);
            vetRegKey.SetValue(key, SecurityHelper.Encrypt(value));
        }


        /// <summary>
        /// Writes the user, server and database fields, each encrypted separately under its
        /// matching value name.
        /// </summary>
        public static void SaveConnectionStringBuilderIntoRegistry(SqlConnectionStringBuilder sqlConnBuilder)
        {
            SetKeyValue(Username, sqlConnBuilder.UserID);
            SetKeyValue(DataSource, sqlConnBuilder.DataSource);
            SetKeyValue(InitialCatalog, sqlConnBuilder.InitialCatalog);
        }

        /// <summary>
        /// When isAspNetUser is true, OnlyReadPathValueKey opens keys read-only and throws if a key
        /// is missing. Otherwise ReadPathValueKey runs and creates missing keys and values as a
        /// side effect. On both paths an absent value comes back as "".
        /// </summary>
        public static SqlConnectionStringBuilder GetConnectionStringBuilderFromRegistry(bool isAspNetUser = false)
        {
            SqlConnectionStringBuilder sqlConnBuilder = new SqlConnectionStringBuilder();
            if (isAspNetUser)
            {
                sqlConnBuilder.UserID = OnlyReadPathValueKey(Username);
                sqlConnBuilder.DataSource = OnlyReadPathValueKey(DataSource);
                sqlConnBuilder.InitialCatalog = OnlyReadPathValueKey(InitialCatalog);
                if (sqlConnBuilder.DataSource == null) { throw new KeyNotFoundException($"DataSource not found in registry"); }
                if (sqlConnBuilder.UserID == null) { throw new KeyNotFoundException($"Username not found in registry"); }
                if (sqlConnBuilder.Password == null) { throw new KeyNotFoundException($"Password not found in registry"); }
            }
            else
            {
                sqlConnBuilder.UserID = ReadPathValueKey(Username);
                sqlConnBuilder.DataSource = ReadPathValueKey(DataSource);
                sqlConnBuilder.InitialCatalog = ReadPathValueKey(InitialCatalog);

                if (sqlConnBuilder.DataSource == null) { throw new KeyNotFoundException($"DataSource not found in registry"); }
                if (sqlConnBuilder.UserID == null) { throw new KeyNotFoundException($"Username not found in registry"); }
                if (sqlConnBuilder.Password == null) { throw new KeyNotFoundException($"Password not found in registry"); }
            }
            return sqlConnBuilder;
        }

        /// <summary>
        /// Opens every key read-only and never writes. If Software\Telbevia is absent, it retries
        /// under Software\Wow6432Node\Telbevia, the 32-bit registry view, and throws at the first
        /// level it cannot find.
        /// </summary>
        private static string OnlyReadPathValueKey(string key)
        {
            using RegistryKey softwareKey = Registry.LocalMachine.OpenSubKey(BaseSubKeyPath, false);
            if (softwareKey == null)
            {
                throw new KeyNotFoundException("Can't find key path (Software), open control panel and write credentials for DB local connection.");
            }
            RegistryKey devKey = softwareKey.OpenSubKey(DeveloperKeyPath);
            if (devKey == null)
            {
                using RegistryKey wow6432NodeKey = softwareKey.OpenSubKey(Wow6432NodeKeyPath);
                if (wow6432NodeKey == null)
                {
                    throw new KeyNotFoundException("Can't find key path (Developer in Software), open control panel and write credentials for DB local connection.");
                }
                devKey = wow6432NodeKey.OpenSubKey(DeveloperKeyPath);
                if (devKey == null)
                {
                    throw new KeyNotFoundException("Can't find key path (Developer in Wow6432NodeKeyPath), open control panel and write credentials for DB local connection.");
                }
            }
            using RegistryKey developerKey = devKey;
            using RegistryKey appNameKey = devKey.OpenSubKey(AppKeyPath);
            if (appNameKey == null)
            {
                throw new KeyNotFoundException("Can't find key path (AppName), open control panel and write credentials for DB local connection.");
            }
            string tmp = (string)appNameKey.GetValue(key);
            // An absent or empty value returns "" without writing anything back, unlike
            // ReadPathValueKey.
            if (string.IsNullOrEmpty(tmp))
            {
                return "";
            }
            return SecurityHelper.Decrypt(tmp);
        }


    }
}
