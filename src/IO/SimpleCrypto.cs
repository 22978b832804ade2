/*
 * Encrypt and Decrypt are inverses that share one static key; Encrypt puts the 16-byte IV in front
 * of the cipher, and Decrypt splits it off before decrypting.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Braravex.IO
{
    /// <summary>
    /// Reversible AES encryption of save text; the result is base64 text holding the IV and the cipher.
    /// </summary>
    public static class SimpleCrypto
    {
        /// <summary>
        /// SHA-256 yields 32 bytes, which selects AES-256; the same text always gives the same key.
        /// </summary>
        private static readonly byte[] key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("Braravex.IO.SimpleCrypto"));

        public static string Encrypt(string text)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                var plain = Encoding.UTF8.GetBytes(text);
                using (var encryptor = aes.CreateEncryptor())
                {
                    var cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    // Aes.Create makes a fresh IV each call, so equal texts encrypt differently; 5
                    // bytes of text pad to one 16-byte block, and with the IV that makes 32 bytes,
                    // 44 base64 characters.
                    return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
                }
            }
        }

        public static string Decrypt(string text)
        {
            var bytes = Convert.FromBase64String(text);
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = bytes.Take(16).ToArray();
                using (var decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 16, bytes.Length - 16));
                }
            }
        }
    }
}
