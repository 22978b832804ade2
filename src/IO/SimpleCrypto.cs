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
        private static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("Braravex.IO.SimpleCrypto"));

        public static string Encrypt(string text)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
                return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
            }
        }

        public static string Decrypt(string text)
        {
            var bytes = Convert.FromBase64String(text);
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                return Encoding.UTF8.GetString(aes.DecryptCbc(bytes.AsSpan(16), bytes.AsSpan(0, 16)));
            }
        }
    }
}
