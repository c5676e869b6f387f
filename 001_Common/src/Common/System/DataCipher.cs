/*
 * Turns text into Base64 of its UTF-16 (Encoding.Unicode) bytes and back, with a marker string
 * written in place of null or empty input.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace Common.System
{
    public static class DataCipher
    {
        static readonly string EMPTY_STRING_REPLACEMENT = "#%@%FBDSH#%HGJ&(";
        public static String EncryptText(this String source)
        {
            if(String.IsNullOrEmpty(source))
            {
                source = EMPTY_STRING_REPLACEMENT;
            }
            // Example: "ab" gives the bytes 61 00 62 00, which encode as "YQBiAA==".
            byte[] data = Encoding.Unicode.GetBytes(source);
            string encoded = Convert.ToBase64String(data);
            return encoded;
        }
        public static String DecryptText(this String source)
        {
            // Convert.FromBase64String throws FormatException for text that is not valid Base64.
            byte[] data = Convert.FromBase64String(source);
            string decoded = Encoding.Unicode.GetString(data, 0, data.Length);
            // Because of the marker, null passed to EncryptText comes back from here as
            // String.Empty, not null.
            if(decoded == EMPTY_STRING_REPLACEMENT)
            {
                decoded = String.Empty;
            }
            return decoded;
        }
    }
}
