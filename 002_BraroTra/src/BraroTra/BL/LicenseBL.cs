/*
 * Turns a license activation code into license fields and checks it against a registered user. The
 * constructor stores both objects and runs DecryptAcCode at once, so a bad code or a serial
 * mismatch makes construction throw. DecryptAcCode reads acCode as hex pairs, unscrambles the
 * characters with Decrypt, then reads fixed byte positions for the serial number, license name,
 * quantity and expiry, and writes them back into the same License object. IsDemoLicense sets the
 * demo flag from the install-platform byte.
 */
using Model;
using static Model.LicenseData;
using System;
using System.Collections.Generic;
using System.Linq;
using VetWebApi.Models;

namespace BraroTra.BL
{
    public class LicenseBL
    {
        /// <summary>
        /// Multiplier and increment of the key update in Decrypt; each step keeps only the low 16
        /// bits of the result.
        /// </summary>
        private const int nEncrypt1 = 20867;
        private const int nEncrypt2 = 20795;
                 
        private static LicenseType[] _validLicenses = { 
            LicenseType.System, 
            LicenseType.Farm 
        };

        /// <summary>
        /// Compared in IsDemoLicense with installPlatform, the two-digit zero-padded string made
        /// from decrypted byte 2.
        /// </summary>
        private static string[] _demoLicenseTypes = { "-1", "99" };
        private RegUser regUser;

        /// <summary>
        /// The same instance passed to the constructor; DecryptAcCode fills its decrypted fields in
        /// place rather than building a new License.
        /// </summary>
        public License license { get; private set; }

        private Dictionary<String, String> ConnectionStrings = new Dictionary<string, string>();



        /// <summary>
        /// DecryptAcCode runs here, so the constructor throws when the code is too short, the
        /// registered user is empty or the serial numbers differ.
        /// </summary>
        public LicenseBL(License license, Model.RegUser regUser)
        {
            this.regUser = regUser;
            this.license = license;
            DecryptAcCode();
        }

        /// <summary>
        /// Every result is written onto license; nothing is returned.
        /// </summary>
        public void DecryptAcCode()
        {
            var acCode = license.acCode;
            char[] acCodeBuffer = acCode.PadRight((int)Math.Round(acCode.Length / 2f), ' ').ToCharArray();
            String tempStr = "";

            // Convert hexadecimal pairs to characters
            for (int i = 0; i <= acCodeBuffer.Length - 1; i += 2)
            {
                // Two hex digits form one character, e.g. "4A" gives 74; a blank pair gives
                // character 0 instead, because Convert.ToInt32 would reject spaces.
                String tempHex = acCodeBuffer[i] + acCodeBuffer[i + 1].ToString();
                if (tempHex.Trim() != "")
                {
                    tempHex = ((Char)Convert.ToInt32(tempHex, 16)).ToString();
                }
                else
                {
                    tempHex = ((Char)0).ToString();
                }
                tempStr = tempStr + tempHex;
            }

            //check license and user registration
            if ((license.acCode == null) | (license.acCode.Length <= 12) || (regUser.acRegUser == null) || (regUser.acRegUser.Length == 0))
            {
                throw new Exception("No code or registered user");
            }

            //unpack license data
            license.acDecryptedCode = Decrypt(tempStr, 16371);
            // Byte values are written as at least two decimal digits, e.g. 3 becomes "03", so they
            // can be compared with the string lists in IsDemoLicense and GetLicenseLicalization.
            String installPlatform = ((int)license.acDecryptedCode[2]).ToString().PadLeft(2, '0');
            int id1 = license.acDecryptedCode[1];
            // Serial number is bytes 4, 6 and 8 joined, e.g. 1, 23 and 5 give "012305"; it must
            // equal acSerialNo below.
            String serialNo = ((int)license.acDecryptedCode[4]).ToString().PadLeft(2, '0') + ((int)license.acDecryptedCode[6]).ToString().PadLeft(2, '0') + ((int)license.acDecryptedCode[8]).ToString().PadLeft(2, '0');
            String serialNoTemp = ((int)license.acDecryptedCode[3]).ToString().PadLeft(2, '0');
            String id2 = ((int)license.acDecryptedCode[5]).ToString().PadLeft(2, '0');
            String id3 = ((int)license.acDecryptedCode[7]).ToString().PadLeft(2, '0');
            String id4 = ((int)license.acDecryptedCode[9]).ToString().PadLeft(2, '0');
            // Bytes 3, 5, 7 and 9 are each taken as a character code, e.g. 65 gives 'A', forming a
            // four-character name that is later parsed as LicenseTypeFarmer.
            string licenseName = System.Convert.ToChar(System.Convert.ToInt16(serialNoTemp)) + Convert.ToString(System.Convert.ToChar(System.Convert.ToInt16(id2))) + Convert.ToString(System.Convert.ToChar(System.Convert.ToInt16(id3))) + Convert.ToString(System.Convert.ToChar(System.Convert.ToInt16(id4)));
            int quantity = license.acDecryptedCode[10];
            var year = license.acDecryptedCode[12];

            
            // When byte 1 is 255 and the code is longer than 25 characters, the month count is
            // shifted by byte 12, e.g. byte 12 of 30 gives 255 + 30 - 27 = 258.
            if (id1 == 255 & license.acCode.Length > 25) { id1 = (id1 + year - 27); }
            // id1 counts months; Math.Round uses banker's rounding, so 18 / 12 = 1.5 gives 2 and
            // 30 / 12 = 2.5 also gives 2, and the year is that plus 1995.
            DateTime expirationDate = new DateTime((int)Math.Round(id1 / 12f) + 1995, 7, 1);
            expirationDate = expirationDate.AddMonths(1);
            // Adding a month to July 1 and subtracting 3 ms makes the license end at 23:59:59.997
            // on July 31 of the computed year.
            expirationDate = expirationDate.AddMilliseconds(-3);

            license.licenseName = licenseName;
            // Only trailing whitespace of the stored serial is ignored; any other difference
            // throws.
            if (serialNo != regUser.acSerialNo.TrimEnd())
            {
                throw new Exception("LicenseErrorInvalidSerialNumber");
            }

            // check demo license
            license.isDemo = IsDemoLicense(installPlatform);

            license.quantity = quantity;
            // Longer codes carry higher-order quantity bytes: with byte 10 = 10 and byte 13 = 2, a
            // 28-character code gives 10 + 2 * 256 = 522.
            if (license.acCode.Length >= 28) { license.quantity = quantity + license.acDecryptedCode[13] * 256; };
            if (license.acCode.Length >= 30) { license.quantity = license.quantity + (license.acDecryptedCode[14] * 65536); };

            //define license status - expired, no license, valid
            license.expirationDate = expirationDate;

            // Expiry is checked first, so an expired code reports Expired even with zero quantity;
            // the quantity test uses the low byte in quantity, not license.quantity.
            if (license.expirationDate < DateTime.Now)
            { 
                license.licenseStatus = LicenseStatus.Expired.ToString(); 
            }
            else if (quantity < 1)
            { 
                license.licenseStatus = LicenseStatus.NoLicense.ToString(); 
            }
            else
            { 
                license.licenseStatus = LicenseStatus.Valid.ToString(); 
            }

            // licenseType is set only for demo codes; otherwise it keeps whatever the License
            // already held.
            if (license.isDemo)
            {
                license.licenseType = LicenseType.Demo.ToString();
            }

            var licenseType = LicenseTypeFarmer.Unknown;
            // The parse result is not checked; the switch sets a description only for the listed
            // names and leaves licenseDescription unchanged for any other value.
            Enum.TryParse(license.licenseName, out licenseType);

            switch (licenseType)
            {
                case LicenseTypeFarmer.Unknown:
                    license.licenseDescription = "Unknown";
                    break;
                case LicenseTypeFarmer.Wine:
                    license.licenseDescription = "Wine (HL)";
                    break;
                case LicenseTypeFarmer.Wineyard:
                    license.licenseDescription = "Wineyard (Ha)";
                    break;
                case LicenseTypeFarmer.Vegetables:
                    license.licenseDescription = "Vegetables (KG)";
                    break;
                case LicenseTypeFarmer.Pigs:
                    license.licenseDescription = "Pigs";
                    break;
                case LicenseTypeFarmer.CattleAndHoofed:
                    license.licenseDescription = "Cattle and hoofed";
                    break;
                case LicenseTypeFarmer.Orchard:
                    license.licenseDescription = "Orchard (HA)";
                    break;
                case LicenseTypeFarmer.Chickens:
                    license.licenseDescription = "Chickens";
                    break;
                case LicenseTypeFarmer.GoatsAndSheeps:
                    license.licenseDescription = "Goats and sheeps";
                    break;
                case LicenseTypeFarmer.Agriculture:
                    license.licenseDescription = "Agriculture (HA)";
                    break;
                case LicenseTypeFarmer.PantheonMF:
                    license.licenseDescription = "Pantheon MF license";
                    break;
                case LicenseTypeFarmer.PantheonVetClient:
                    license.licenseDescription = "Pantheon Vet - client";
                    break;
                case LicenseTypeFarmer.PantheonVetMaster:
                    license.licenseDescription = "Pantheon Vet - master";
                    break;
                case LicenseTypeFarmer.PantheonConnector:
                    license.licenseDescription = "Pantheon connector";
                    break;
                case LicenseTypeFarmer.MeteoBlue:
                    license.licenseDescription = "Meteo Blue";
                    break;
                case LicenseTypeFarmer.Sentinel:
                    license.licenseDescription = "Sentinel";
                    break;
            }
        }

        /// <summary>
        /// Each output character is the input's low byte XORed with the key's high byte (&gt;&gt;
        /// binds tighter than ^); the key then becomes (byte + key) * nEncrypt1 + nEncrypt2 cut to
        /// 16 bits, so every character depends on all earlier ones.
        /// </summary>
        private String Decrypt(string cStr, ushort nKey)
        {
            String cDecrypt = "";
            for (int i = 0; i <= cStr.Length - 1; i++)
            {


                Char TempChar = (Char)((byte)cStr[i]^nKey >> 8);

                cDecrypt = cDecrypt + TempChar.ToString();
                nKey = (ushort)(((byte)cStr[i] + nKey) * nEncrypt1 + nEncrypt2);
            }
            return cDecrypt;
        }

        private Boolean IsDemoLicense(String installType) 
        {
            if (_demoLicenseTypes.Contains(installType)) 
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps install types "11" and "13" to L and every other value, including "01" and "03", to
        /// W.
        /// </summary>
        private LicenseLocalization GetLicenseLicalization(String installType) 
        {
           switch (installType) 
           {
              case "01": return LicenseLocalization.W;
              case "03": return LicenseLocalization.W;
              case "11": return LicenseLocalization.L;
              case "13": return LicenseLocalization.L;
              default: return LicenseLocalization.W;
           }
           
        }


    }

}
