using System.Security.Cryptography;
using System.Text;

namespace prepDATA20.Utility
{
    internal static class HashTools
    {
        /// <summary>
        /// MD5 of the UTF-8 bytes as 32 lower-case hex digits, used to build record ids.
        /// </summary>
        public static string CreateMD5(string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(input ?? string.Empty)))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}
