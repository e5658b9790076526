using System;
using System.Security.Cryptography;
using System.Text;

namespace Dorvimex.Core.Libraries
{
    /// <summary>
    /// Hash helpers for strings (passwords are never sent in plain text).
    /// </summary>
    public class ConvertToHashedString
    {
        /// <summary>
        /// SHA-256 of the UTF-8 bytes of the string, written in Base64.
        /// </summary>
        public static string StringToSha256ToB64(string str)
        {
            // Null is hashed as the empty string, so null and "" give the same result.
            if (str == null)
            {
                str = string.Empty;
            }

            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(str));
                // The 32-byte hash always comes out as a 44-character Base64 string.
                return Convert.ToBase64String(hash);
            }
        }
    }
}
