using System.Text;

namespace Utilities.Common
{
    /// <summary>
    /// MD5 digests of strings.
    /// </summary>
    public static class MD5
    {
        /// <summary>
        /// The lower-case hex MD5 digest of the UTF-8 bytes of text (null counts as empty).
        /// </summary>
        public static string FromString(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
            byte[] hash;
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                hash = md5.ComputeHash(bytes);
            }

            var builder = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
            {
                builder.Append(b.ToString("x2"));
            }
            return builder.ToString();
        }
    }
}
