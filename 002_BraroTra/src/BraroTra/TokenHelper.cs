using BraroTra.Security;
using System;
using System.Linq;

namespace BraroTra
{
    /// <summary>
    /// handles token challenge, token generation
    /// </summary>
    public class TokenHelper
    {
        /// <summary>
        /// gets token from current timestamp and a new GUID
        /// </summary>
        /// <returns></returns>
        private static string getToken()
        {
            // 8 bytes of timestamp plus 16 GUID bytes make 24 bytes, which is 32 Base64
            // characters.
            var timestamp = BitConverter.GetBytes(DateTime.UtcNow.ToBinary());
            Guid guid = Guid.NewGuid();
            var guidData = guid.ToByteArray();

            return Convert.ToBase64String(timestamp.Concat(guidData).ToArray());
        }
        /// <summary>
        /// gets changed Password from the security encoder
        /// </summary>
        /// <param name="pass"></param>
        /// <returns></returns>
        public static string changePass(string pass)
        {
            SecurityUtil mySecurity = new SecurityUtil();
            return mySecurity.GetChangedPassWord(pass);
        }
    }
}
