using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.Unicode;

namespace Swiss
{
    public class SaltAndKeys
    {
        //The Key is the starting salt, each character is XOR with the upper bits of the current salt
        private int CryptKey_v;
        public int CryptKey
        {
            get { return CryptKey_v; }
            set { CryptKey_v = value; }
        }
        //Use the Salt and the keys to strenghten the encryption process, use diferent values after the character was encrypted as well
        private int C1_v;
        public int C1
        {
            get { return C1_v; }
            set { C1_v = value; }
        }
        private int C2_v;
        public int C2
        {
            get { return C2_v; }
            set { C2_v = value; }
        }
        public SaltAndKeys()
        {
            //Default values, they should be changed to non zero values
            CryptKey = 0;
            C1 = 0;
            C2 = 0;
        }
        public SaltAndKeys(int CryptKey, int C1, int C2)
            : this()
        {
            this.CryptKey = CryptKey;
            this.C1 = C1;
            this.C2 = C2;
        }
    }
    public class EncryptIt : IDisposable
    {
        //Salt and Keys properties
        public SaltAndKeys SandKs = new SaltAndKeys();
        //The classic Contructor
        public EncryptIt(SaltAndKeys SandKs)
        {
            // The values are copied, so later changes to the passed object do not reach this
            // instance.
            this.SandKs.CryptKey = SandKs.CryptKey;
            this.SandKs.C1 = SandKs.C1;
            this.SandKs.C2 = SandKs.C2;
        }
        public EncryptIt(int CryptKey, int C1, int C2)
        {
            SandKs.CryptKey = CryptKey;
            SandKs.C1 = C1;
            SandKs.C2 = C2;
        }
        /// <summary>
        /// This method creates asserts in case the C1 and C2 and the CryptKey was not set by the Developer
        /// in case it was not set then a message will appear to the developer in order to avoid leaving values to be zero.
        /// </summary>
        internal void CheckSaltAndKeys()
        {
            Debug.Assert(SandKs.CryptKey != 0, "CryptKey cannot be zero, please change this default value!");
            Debug.Assert(SandKs.C1 != 0, "C1 cannot be zero, please change this default value!");
            Debug.Assert(SandKs.C2 != 0, "C2 cannot be zero, please change this default value!");
        }
        /// <summary>
        /// Encrypt method
        /// </summary>
        /// <param name="ch">It is each character byte</param>
        /// <param name="salt">After encryption it changes the salt in order to avoid Patterns</param>
        /// <returns>string of hexadecimal values</returns>
        private string EncryptChar(byte ch, ref Int64 salt)
        {
            // Debug.Assert only runs in DEBUG builds, so zero values pass silently in release.
            CheckSaltAndKeys();
            //XOR the character with the upper bits of the salt
            Byte c = (byte)(ch ^ (salt >> 8));
            // Computed in Int64, so a full 32-bit starting salt times C1 cannot overflow. The
            // modulo keeps later salts in 16 bits. Example: c 0x53, salt 0x1234, C1 3, C2 5 gives
            // (83 + 4660) * 3 + 5 = 14234.
            salt = ((c + salt) * SandKs.C1 + SandKs.C2) % 65536;
            // Always two uppercase hex digits per byte, which Decrypt relies on when it reads
            // pairs.
            return c.ToString("X2");
        }
        /// <summary>
        /// This method use the Overload Encrypt, using all the private CryptKey
        /// </summary>
        /// <param name="aValue"></param>
        /// <returns>string of hexadecimal values</returns>
        public string Encrypt(string aValue)
        {
            return Encrypt(aValue, SandKs.CryptKey);
        }
        /// <summary>
        /// Encrypt method, it expects a CryptKey
        /// </summary>
        /// <param name="aValue">string value expected to be encrypted</param>
        /// <param name="aKey">Crypt key used for the encription</param>
        /// <returns>string of hexadecimal values</returns>
        public string Encrypt(string aValue, Int32 aKey)
        {
            string cryptValues = "";
            // The salt starts with the key, it will be changed after each character was encrypted
            Int64 curSalt = aKey;
            // Characters outside ASCII become several bytes, so each adds several hex pairs. Empty
            // input gives an empty string.
            foreach (byte c in Encoding.UTF8.GetBytes(aValue))
            {
                //UTF-8 gives every character as bytes, so characters above 255 keep their upper bits
                cryptValues += EncryptChar(c, ref curSalt);
            }
            return cryptValues;
        }
        /// <summary>
        /// Decrypt method, this method uses the configured CryptKey.
        /// </summary>
        /// <param name="aValue">Hex string bytes that will be convert to a string.</param>
        /// <returns>plain text string, depends on the aKey</returns>
        public string Decrypt(string aValue)
        {
            return Decrypt(aValue, SandKs.CryptKey);
        }
        /// <summary>
        /// It decrypt the characters one by one going thru the salt
        /// </summary>
        /// <param name="ch">encrypted byte value</param>
        /// <param name="salt">latest salt value utilized, by referece as well, the salt is changed for each each character to avoid patters</param>
        /// <returns>plain text value, not encrypted</returns>
        private char DecryptChar(byte ch, ref Int64 salt)
        {
            CheckSaltAndKeys();
            //Revert to the original value, the crypt key remains intact
            Char c = (Char)(byte)(ch ^ (salt >> 8)); //Revert the original value XOR, keeping the low byte as EncryptChar does
            // The salt must advance with the encrypted byte, as EncryptChar does with its output,
            // or every byte after the first decrypts wrong.
            salt = ((ch + salt) * SandKs.C1 + SandKs.C2) % 65536; //Continue the salt
            return c;
        }
        /// <summary>
        /// Decrypt method, it expects a specific CryptKey
        /// </summary>
        /// <param name="aValue">Hex string bytes that will be convert to a string.</param>
        /// <param name="aKey">Crypt key used for the decription, it accepts Key overrides depending upon the developer needs.</param>
        /// <returns>plain text string, depends on the aKey</returns>
        public string Decrypt(string aValue, Int32 aKey)
        {
            // An odd trailing hex digit is ignored. A pair that is not hex makes Convert.ToByte
            // throw.
            Byte[] arrayOfValueBytes = new byte[aValue.Length / 2];
            for (int i = 0; i < aValue.Length / 2; i++)
            {
                //Convert every 2 characters from Hex to Byte
                arrayOfValueBytes[i] = Convert.ToByte(aValue.Substring(i * 2, 2), 16);
            }
            string decrypted = "";
            // Must start from the same key Encrypt used for this text, or the salt sequence
            // differs from the first byte on.
            long curSalt = aKey;
            foreach (byte charByte in arrayOfValueBytes)
            {
                decrypted += DecryptChar(charByte, ref curSalt);
            }
            //Encrypt gives the text as UTF-8 bytes; hex that is not UTF-8 was made one byte a character and reads as it was
            byte[] plainBytes = Encoding.Latin1.GetBytes(decrypted);
            // Bytes that are not valid UTF-8 come back as one char per byte.
            return Utf8.IsValid(plainBytes) ? Encoding.UTF8.GetString(plainBytes) : decrypted;
        }
        #region IDisposable Members
        public void Dispose()
        {
        }
        #endregion
    }
}
