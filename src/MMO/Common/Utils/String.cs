/*
 * Hashes text with MD5 over its UTF-8 bytes and returns the digest as lowercase hex.
 */
using System.Security.Cryptography;
using System.Text;

namespace MMO.Common.Utils
{
	public class String
	{
		public static string Hash(string source)
		{
			using (MD5 md5Hash = MD5.Create())
			{
				string hash = GetMd5Hash(md5Hash, source);
				return hash;
			}
		}

		public static string GetMd5Hash(MD5 md5Hash, string input)
		{
			byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

			StringBuilder sBuilder = new StringBuilder();

			for (int i = 0; i < data.Length; i++)
			{
				// Two digits per byte, so byte 10 becomes 0a, and the 16 digest bytes give 32
				// characters.
				sBuilder.Append(data[i].ToString("x2"));
			}

			return sBuilder.ToString();
		}
	}
}
