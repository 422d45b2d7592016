/*
 * Encrypts and decrypts strings with a text key, with helpers that build the key and parse hex.
 * Encrypt and Decrypt both pass the key through NormalizeKey so it is 32 UTF-8 bytes, and both use
 * Rijndael in ECB mode with PKCS7 padding. Ciphertext travels as lowercase hexadecimal, which
 * StringToByteArray turns back into bytes. GetKeyWithPinCode builds a key string from a PIN and a
 * UUID.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CaldeVan
{

    public class SecurityUtility
    {
        private const string PKCS7 = "PKCS7";
        private const string ERROR_MESSAGE = "Message buffer length must be multiple of block length.";
        private const string DEFAULT_DECRYPTED_DATA = "00000000000000000000000000000000";

        /// <summary>
        /// Encryption string with a key
        /// </summary>
        /// <param name="data">data to encryption</param>
        /// <param name="key">key for encryption</param>
        /// <returns>Data after encrypted</returns>
        public static string Encrypt(string data, string key)
        {
            // Decrypt runs the same normalization; without it on both sides, the two would use
            // different keys.
            key = NormalizeKey(key);

            byte[] byteData = Encoding.UTF8.GetBytes(data);
            byte[] keyData = Encoding.UTF8.GetBytes(key);
            RijndaelManaged rijndaelManaged = new RijndaelManaged();
            rijndaelManaged.Padding = PaddingMode.PKCS7;
            rijndaelManaged.Mode = CipherMode.ECB;
            rijndaelManaged.Key = keyData;
            using (ICryptoTransform transform = rijndaelManaged.CreateEncryptor())
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(stream, transform, CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(byteData, 0, byteData.Length);
                        cryptoStream.FlushFinalBlock();
                        // Each ciphertext byte becomes two lowercase hex digits. With the default
                        // 16-byte block, a 5-byte input pads to one block and yields 32
                        // characters.
                        return BitConverter.ToString(stream.ToArray()).Replace("-", string.Empty).ToLower();
                    }
                }
            }
        }

        /// <summary>
        /// Decrypt string with key
        /// </summary>
        /// <param name="encryptData">string encoded with key</param>
        /// <param name="key">key for decrypt</param>
        /// <returns>string decrypted</returns>
        public static string Decrypt(string encryptData, string key)
        {
            try
            {
                key = NormalizeKey(key);
                
                // An odd-length or non-hex string throws here and ends in the catch below.
                byte[] byteData = StringToByteArray(encryptData);
                byte[] keyData = Encoding.UTF8.GetBytes(key);
                RijndaelManaged rijndaelManaged = new RijndaelManaged();
                rijndaelManaged.Padding = PaddingMode.PKCS7;
                rijndaelManaged.Mode = CipherMode.ECB;
                rijndaelManaged.Key = keyData;

                using (ICryptoTransform transform = rijndaelManaged.CreateDecryptor())
                {
                    using (MemoryStream stream = new MemoryStream())
                    {
                        using (CryptoStream cryptoStream = new CryptoStream(stream, transform, CryptoStreamMode.Write))
                        {
                            cryptoStream.Write(byteData, 0, byteData.Length);
                            cryptoStream.FlushFinalBlock();
                            return Encoding.UTF8.GetString(stream.ToArray());
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure yields an empty string instead of an exception, including bad hex or
                // a wrong key that makes the padding check fail.
                return String.Empty;
            }
        }

        /// <summary>
        /// Brings the key to exactly 32 UTF-8 bytes. A longer key is cut after byte 32 and a
        /// shorter one is filled with zero bytes, and the bytes are then decoded back into a string
        /// for the caller.
        /// </summary>
        private static string NormalizeKey(string key)
        {
            byte[] byteKey = Encoding.UTF8.GetBytes(key);

            if (byteKey.Length == 32)
            {
                return key;
            }

            byte[] keyData = new byte[32];

            for (int i = 0; i < Math.Min(byteKey.Length, 32); i++)
            {
                keyData[i] = byteKey[i];
            }

            for (int i = byteKey.Length; i < 32; i++)
            {
                keyData[i] = 0;
            }
            return Encoding.UTF8.GetString(keyData, 0, keyData.Length);
        }

        public static string GetKeyWithPinCode(string uuid, string pincode)
        {
            string key = pincode + uuid;
            // The PIN comes first, then the UUID, cut to 32 characters. For example, a 4-digit PIN
            // and a 36-character UUID keep the PIN and the first 28 UUID characters.
            return key.Substring(0, Math.Min(key.Length, 32));
        }

        /// <summary>
        /// Reads two hex digits per byte, so "0aff" gives {0x0A, 0xFF}. With an odd length, the
        /// last Substring throws.
        /// </summary>
        public static byte[] StringToByteArray(string hexString)
        {
            var numberChars = hexString.Length;
            var bytes = new byte[numberChars / 2];
            for (var i = 0; i < numberChars; i += 2)
                bytes[i / 2] = Convert.ToByte(hexString.Substring(i, 2), 16);
            return bytes;
        }

    }

}
