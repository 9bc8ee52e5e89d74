/*
 * Encrypts and decrypts strings with Rijndael in CBC mode. It uses a 256-bit key derived by
 * Rfc2898DeriveBytes from fixed password and salt strings, plus a fixed IV, so the same text
 * always gives the same Base64 output. Encrypt pads with zeros, and Decrypt removes that padding
 * by trimming trailing NUL characters.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Common
{
    public class SecurityHelper
    {
        private static readonly string PasswordHash = "PLACEHOLDER_PASSWORD_HASH";
        private static readonly string SaltKey = "PLACEHOLDER_SALT";
        private static readonly string VIKey = "PLACEHOLDER_IV16";


        public static string Encrypt(string plainText)
        {
            
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            var keyBytes = new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256 / 8);
            var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.Zeros };
            // The IV must match the 128-bit default block size, so VIKey has to encode to 16 ASCII
            // bytes.
            var encryptor = symmetricKey.CreateEncryptor(keyBytes, Encoding.ASCII.GetBytes(VIKey));

            byte[] cipherTextBytes = null;

            using (var memoryStream = new MemoryStream())
            {
                using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                    cryptoStream.FlushFinalBlock();
                    // Taken only after FlushFinalBlock has written the last zero-padded block; for
                    // example, 5 UTF-8 bytes become 16 cipher bytes and then 24 Base64 characters.
                    cipherTextBytes = memoryStream.ToArray();
                    cryptoStream.Close();
                }
                memoryStream.Close();
            }
            return Convert.ToBase64String(cipherTextBytes);
        }

        public static string Decrypt(string encryptedText)
        {
            byte[] cipherTextBytes = Convert.FromBase64String(encryptedText);
            var keyBytes = new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256 / 8);
            var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.None };
            var decryptor = symmetricKey.CreateDecryptor(keyBytes, Encoding.ASCII.GetBytes(VIKey));
            var memoryStream = new MemoryStream(cipherTextBytes);
            var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
            // With PaddingMode.None nothing is stripped during decryption, so a buffer the size of
            // the ciphertext holds the text plus its zero padding.
            byte[] plainTextBytes = new byte[cipherTextBytes.Length];
            int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
            memoryStream.Close();
            cryptoStream.Close();
            // Trimming NULs strips the padding, but it also drops any NUL characters that really
            // ended the original text.
            return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount).TrimEnd("\0".ToCharArray());
        }
    }
}
