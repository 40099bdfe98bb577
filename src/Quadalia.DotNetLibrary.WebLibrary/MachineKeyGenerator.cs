/*
 * Creates two random keys once, at construction, from cryptographic random bytes; each is written
 * as uppercase hex text and can only be read afterwards.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Globalization;

namespace Quadalia.DotNetLibrary.WebLibrary
{
	public class MachineKeyGenerator
	{

		private string _validationKey;
		private string _decryptionKey;

		public MachineKeyGenerator()
		{
			// 64 random bytes give a 128-character hex string, and the 24 bytes on the next line
			// give 48 characters.
			_validationKey = CreateKey(64);
			_decryptionKey = CreateKey(24);
		}

		public string ValidationKey
		{
			get { return _validationKey; }
		}

		public string DecryptionKey
		{
			get { return _decryptionKey; }
		}

		private static string CreateKey(int numBytes)
		{
			using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
			{
				byte[] buff = new byte[numBytes];
				rng.GetBytes(buff);
				return BytesToHexString(buff);
			}
		}

		private static string BytesToHexString(byte[] bytes)
		{
			StringBuilder sb = new StringBuilder(64);
			for (int i = 0; i < bytes.Length; i++)
			{
				// X2 pads each byte to two hex digits, so 10 becomes "0A" and the string is twice
				// as long as the byte count.
				sb.Append(String.Format(CultureInfo.InvariantCulture, "{0:X2}", bytes[i]));
			}
			return sb.ToString();
		}
	}
}
