using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace Common.Encryption
{
    public class AesEncryption
    {
        /// <summary>
        /// Empty and null inputs are rejected the same way, so an empty plaintext, key or IV throws
        /// ArgumentNullException. The text is written through a StreamWriter, which encodes it as
        /// UTF-8.
        /// </summary>
        public static byte[] Encrypt(byte[] key, byte[] iv, string plainText, CipherMode mode, PaddingMode paddingMode)
        {
            if (plainText == null || plainText.Length <= 0)
                throw new ArgumentNullException(nameof(plainText));
            if (key == null || key.Length == 0)
                throw new ArgumentNullException(nameof(key));
            if (iv == null || iv.Length == 0)
                throw new ArgumentNullException(nameof(iv));

            byte[] encrypted;

            using (var aesAlg = Aes.Create())
            {
                // You now have an initialized Aes object to use for encryption.
                aesAlg.Key = key;
                aesAlg.IV = iv;
                aesAlg.Mode = mode;
                aesAlg.Padding = paddingMode;

				ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);
				using (var memoryStream = new MemoryStream())
				{
					// The writer and crypto stream must be disposed before ToArray. Disposal
					// flushes the final padded block, so reading earlier would lose the tail.
					// ToArray still works after the crypto stream closes the memory stream.
					using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
					using (var streamWriter = new StreamWriter(cryptoStream))
					{
						streamWriter.Write(plainText);
					}

					encrypted = memoryStream.ToArray();
				}
            }

            // Return the encrypted bytes from the memory stream.
            return encrypted;
        }

        /// <summary>
        /// The key, IV, mode and padding must match those used by Encrypt, or the read fails or
        /// gives wrong text.
        /// </summary>
        public static string Decrypt(byte[] key, byte[] iv, byte[] cipherBytes, CipherMode mode, PaddingMode paddingMode)
        {
            if (cipherBytes == null || cipherBytes.Length == 0)
                throw new ArgumentNullException(nameof(cipherBytes));
            if (key == null || key.Length == 0)
                throw new ArgumentNullException(nameof(key));
            if (iv == null || iv.Length == 0)
                throw new ArgumentNullException(nameof(iv));

            // Declare the string used to hold
            // the decrypted text.
            string plaintext = null;

            // Create an Aes object
            // with the specified key and IV.
            using (var rijAlg = Aes.Create())
            {
                // You now have an initialized Aes object to use for decryption.
                rijAlg.Key = key;
                rijAlg.IV = iv;
                rijAlg.Mode = mode;
                rijAlg.Padding = paddingMode;

                // Create a decryptor to perform the stream transform.
                var decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

                // Create the streams used for decryption.
                using (var msDecrypt = new MemoryStream(cipherBytes))
                using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                using (var srDecrypt = new StreamReader(csDecrypt))
                {
                    // Read the decrypted bytes from the decrypting stream
                    // and place them in a string.
                    plaintext = srDecrypt.ReadToEnd();
                }
            }

            return plaintext;
        }

        /// <summary>
        /// Gives uppercase hex with two characters per byte, e.g. {0x0A, 0xFF} -&gt; "0AFF".
        /// </summary>
        public static string ByteArrayToString(byte[] ba)
        {
            string hex = BitConverter.ToString(ba);
            return hex.Replace("-", "");
        }

        /// <summary>
        /// Reads character pairs at even offsets, e.g. "0aFF" -&gt; {0x0A, 0xFF}. An odd length
        /// makes the last Substring throw.
        /// </summary>
        public static byte[] StringToByteArray(String hex)
        {
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }
    }
}
