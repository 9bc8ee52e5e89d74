/*
 * Derives a string from a password with a keyed XOR stream. Encrypt changes the key after every
 * character, EncryptToHex prints the result as hexadecimal, and EncryptSQLPassword wraps the text,
 * hex-encrypts it and keeps at most 30 characters. GetChangedPassWord adds the wrapper and turns
 * any failure into an empty string.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Web;
using System;


namespace BraroTra.Security
{
    class SecurityUtil
    {
        #region More Variable
        private string cUserPasswordPrefix = "Data";    // Added for fixing the encryption.
        private string cUserPasswordSufix = "Lab";      // Added for fixing the encryption.

        /// <summary>
        /// Both constants feed the key update after each character, so changing either alters every
        /// output.
        /// </summary>
        private int nEncrypt1 = 20867;                  //Do not change!
        private int nEncrypt2 = 20795;                  //Do not change!
        #endregion More Variable

        #region DelphiShr

        /// <summary>
        /// A logical right shift: bits move toward the low end and the top fills with zeros,
        /// whereas C# &gt;&gt; on an int copies the sign bit. For example, -1 shifted by 8 gives
        /// 16777215.
        /// </summary>
        internal static int DelphiShr(int value, int offset)
        {
            BitArray bits = new BitArray(new int[] { value });

            offset %= bits.Count; // make the offset loop around so it's always less than x bits
            for (int i = 0; i < bits.Count; ++i)
            {
                bits[i] = i < bits.Count - offset ? bits[i + offset] : false;
            }
            int[] array = new int[1];
            bits.CopyTo(array, 0);
            return array[0];
        }

        #endregion End of DelphiShr

        #region Encript
        public string Encrypt(string cStr, int nKey)
        {
            byte nOption;
            int nAsciiC;

            char[] cTemp = cStr.ToCharArray();

            for (int i = 0; i < cStr.Length; i++)
            {
                byte nAsciiSign = (byte)cStr[i];
                // The byte casts keep only the low 8 bits of each character and bits 8 to 15 of
                // the key, so each output character lies in 0 to 255.
                nOption = (byte)DelphiShr(nKey, 8);
                nAsciiC = nAsciiSign ^ nOption;
                cTemp[i] = (char)nAsciiC;
                // The next key depends on the output character just written, so each result
                // depends on all earlier characters. The int arithmetic wraps on overflow in an
                // unchecked context.
                nKey = (((byte)cTemp[i] + nKey) * nEncrypt1 + nEncrypt2);
            }
            return new string(cTemp);
        }

        #endregion End of Encrypt

        #region EncryptToHex
        public string EncryptToHex(string cStr, int nKey)
        {
            string sToReturn = "";
            string sEncrypted = Encrypt(cStr, nKey);

            for (int i = 0; i < sEncrypted.Length; i++)
            {
                // Since each character is at most 255, X2 always gives two digits, so the output
                // is twice the input length.
                sToReturn += ((int)sEncrypted[i]).ToString("X2");
            }

            return sToReturn;
        }

        #endregion End of EncryptToHex

        #region EncryptSQLPassword
        public string EncryptSQLPassword(string cPassword)
        {
            string cToReturn = "";

            if (cPassword.Substring(0, cUserPasswordPrefix.Length) == cUserPasswordPrefix)
            {
                cPassword = cPassword.Substring(cUserPasswordPrefix.Length, cPassword.Length - cUserPasswordPrefix.Length);
                cPassword = cPassword.Substring(0, cPassword.Length - cUserPasswordSufix.Length);

                string cSubstring = "";
                if (cPassword.Length < 20)
                {
                    cSubstring = cPassword.Substring(0, cPassword.Length);
                }
                else
                {
                    cSubstring = cPassword.Substring(0, 19);
                }

                cPassword = EncryptToHex(cUserPasswordPrefix + cPassword + cUserPasswordSufix, 16371) + cSubstring;

                int nDo = 29;
                if (cPassword.Length < 29)
                {
                    nDo = cPassword.Length;
                }

                // A trace of GetChangedPassWord("abc"): the text becomes "DataabcLab", its 10
                // characters hex-encrypt to 20 digits, and appending "abc" makes 23, so the result
                // is "a" plus all 23. A 10-character password gives 34 digits plus 10 characters,
                // and only the last 29 are kept.
                cPassword = "a" + cPassword.Substring(cPassword.Length - nDo, nDo);

                cToReturn = cPassword;
            }
            else
            {
                cToReturn = cPassword;
            }

            return cToReturn;
        }

        internal string GetChangedPassWord(string pass)
        {
            string sString = "";

            if (pass == "")
                return "";

            try
            {
                // The wrapper added here is stripped inside EncryptSQLPassword, so the prefix test
                // there always passes.
                sString = EncryptSQLPassword(cUserPasswordPrefix + pass + cUserPasswordSufix);
            }
            catch (Exception)
            {
                return "";
            }
            return sString;
        }

        #endregion End of EncryptSQLPassword     
    }
}
