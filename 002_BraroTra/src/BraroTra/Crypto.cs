/*
 * Encrypts strings with Rijndael in CBC mode under a 256-bit key, and Decrypt reverses it. Both
 * methods derive the key from the two static strings, so text only decrypts with the same
 * constants that encrypted it. The output is Base64 of a random 16-byte IV followed by the
 * ciphertext.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace BraroTra
{
    public class Crypto
    {
        private static readonly string PasswordHash = "PASSWORD_PLACEHOLDER";
        private static readonly string SaltKey = "SALT_PLACEHOLDER";

        public static string Encrypt(string plainText)
        {
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            // Rfc2898DeriveBytes (PBKDF2) with the library's default hash and iteration count; 256
            // / 8 = 32 bytes make the 256-bit key, and Decrypt derives it the same way.
            var keyBytes = new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256 / 8);
            // Zero padding fills the last 16-byte block: "abc" (3 bytes) becomes one block, so the
            // output is 16 IV bytes + 16 = 32 bytes, or 44 Base64 characters.
            var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.Zeros };
            // A fresh random IV per message, written in front of the ciphertext for Decrypt.
            symmetricKey.GenerateIV();
            var encryptor = symmetricKey.CreateEncryptor(keyBytes, symmetricKey.IV);

            byte[] cipherTextBytes;

            using (var memoryStream = new MemoryStream())
            {
                memoryStream.Write(symmetricKey.IV, 0, symmetricKey.IV.Length);
                using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                    cryptoStream.FlushFinalBlock();
                    cipherTextBytes = memoryStream.ToArray();
                    cryptoStream.Close();
                }
                memoryStream.Close();
            }
            return Convert.ToBase64String(cipherTextBytes);
        }

        public static string Decrypt(string encryptedText)
        {
            var cipherTextBytes = Convert.FromBase64String(encryptedText);
            var keyBytes = new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256 / 8);
            // Padding None, because zero padding records no length; the zeros are stripped as
            // trailing NULs at the end instead.
            using var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.None };
            // The first block is the IV that Encrypt wrote in front of the ciphertext.
            using var decryptor = symmetricKey.CreateDecryptor(keyBytes, cipherTextBytes.Take(16).ToArray());
            using var memoryStream = new MemoryStream(cipherTextBytes, 16, cipherTextBytes.Length - 16);
            using var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
            // Sized to the whole input, which exceeds the plaintext by at least the 16 IV bytes,
            // so the read loop cannot run out of room.
            var plainTextBytes = new byte[cipherTextBytes.Length];

            int decryptedByteCount = 0, readCount;
            while ((readCount = cryptoStream.Read(plainTextBytes, decryptedByteCount, plainTextBytes.Length - decryptedByteCount)) > 0)
                decryptedByteCount += readCount;
            memoryStream.Close();
            cryptoStream.Close();
            // Trims the padding zeros, along with any '\0' characters the original text ended
            // with.
            return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount).TrimEnd("\0".ToCharArray()); ;
        }
    }
}
