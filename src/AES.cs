/*
 * Encrypts and decrypts UTF-8 text with AES (Rijndael) in CBC mode, exchanging ciphertext as
 * Base64. The IV and key arrive as Base64 strings and are decoded on every call. Both methods
 * return an empty string for empty input and for any failure, so a caller cannot tell those two
 * cases apart.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class AES
{
    /// <summary>
    /// Produces Base64(AES-CBC(UTF-8 bytes)), using the default padding, so the output is always a
    /// whole number of blocks.
    /// </summary>
    public static string Encode(string strCryptoText, string iv, string key)
    {
        if (string.IsNullOrEmpty(strCryptoText))
            return string.Empty;

        string result;
        try
        {
            byte[] plain = Encoding.UTF8.GetBytes(strCryptoText);
            using (var rijndael = new RijndaelManaged())
            {
                rijndael.Mode = CipherMode.CBC;
                // The decoded IV and key must be lengths the algorithm accepts, or the setter
                // throws and the catch below returns an empty string.
                rijndael.IV = Convert.FromBase64String(iv);
                rijndael.Key = Convert.FromBase64String(key);
                ICryptoTransform encryptor = rijndael.CreateEncryptor(rijndael.Key, rijndael.IV);
                using (var memoryStream = new MemoryStream())
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(plain, 0, plain.Length);
                        // This writes the final padded block. Reading the MemoryStream before it
                        // would drop the last block.
                        cryptoStream.FlushFinalBlock();
                        byte[] cipher = memoryStream.ToArray();
                        result = Convert.ToBase64String(cipher);
                    }
                }
            }
        }
        catch
        {
            // Bad Base64 or a rejected key or IV length all end up here as an empty string.
            result = string.Empty;
        }

        return result;
    }

    public static string Decode(string strCryptoText, string iv, string key)
    {
        if (string.IsNullOrEmpty(strCryptoText))
            return string.Empty;

        string result;
        try
        {
            byte[] cipher = Convert.FromBase64String(strCryptoText);
            using (var rijndael = new RijndaelManaged())
            {
                rijndael.Mode = CipherMode.CBC;
                rijndael.IV = Convert.FromBase64String(iv);
                rijndael.Key = Convert.FromBase64String(key);
                ICryptoTransform decryptor = rijndael.CreateDecryptor(rijndael.Key, rijndael.IV);
                using (var memoryStream = new MemoryStream(cipher))
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                    {
                        // Padded plaintext is never longer than its ciphertext, so a buffer of
                        // cipher length always has room.
                        byte[] plain = new byte[cipher.Length];
                        int read = 0, n;
                        while ((n = cryptoStream.Read(plain, read, plain.Length - read)) > 0) read += n;
                        // Read can return fewer bytes than asked, so the loop above adds up each
                        // count until Read returns 0. Only the first `read` bytes are decoded.
                        result = Encoding.UTF8.GetString(plain, 0, read);
                    }
                }
            }
        }
        catch
        {
            result = string.Empty;
        }

        return result;
    }
}
