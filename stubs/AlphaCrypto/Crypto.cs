// Stand-in for the studio's AlphaCrypto library, which encrypted the data tables. Its own cipher form is
// "AC1:" followed by the base64 of the UTF-8 text XORed with the key; any other text decodes to "", so that
// GameData.CryptoDecode reads the plain tables as they are.
using System;
using System.Text;

namespace AlphaCrypto
{
	public static class Crypto
	{
		const string Mark = "AC1:";

		public static string DefaultKey = "AlphaCrypto";

		public static string Decode(string key, string text)
		{
			if (text == null || !text.StartsWith(Mark, StringComparison.Ordinal) || string.IsNullOrEmpty(key))
				return "";
			byte[] data;
			try
			{
				data = Convert.FromBase64String(text.Substring(Mark.Length).Trim());
			}
			catch (FormatException)
			{
				return "";
			}
			byte[] k = Encoding.UTF8.GetBytes(key);
			for (int i = 0; i < data.Length; i++)
				data[i] ^= k[i % k.Length];
			return Encoding.UTF8.GetString(data);
		}
	}
}
