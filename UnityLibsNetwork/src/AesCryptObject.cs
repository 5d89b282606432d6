/*
 * Each call to encrypt or decrypt builds a fresh Aes through create and disposes it afterwards, so
 * the object holds only the key and IV bytes; encrypt returns Base64, but decrypt takes raw bytes,
 * so callers decode the Base64 first.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityLibs.Cryptography {

	/// <summary>
	/// AES-CBC-PKCS7 with the UTF-8 bytes of the given key and IV; ciphertext leaves as Base64.
	/// </summary>
	public class AesCryptObject {

		private readonly byte[] _key;
		private readonly byte[] _iv;

		/// <summary>
		/// The key must come to 16, 24 or 32 UTF-8 bytes and the IV to 16, or create throws when it
		/// sets them; a 16-character ASCII key gives 16 bytes.
		/// </summary>
		public AesCryptObject(string key, string iv) {
			_key = Encoding.UTF8.GetBytes(key);
			_iv = Encoding.UTF8.GetBytes(iv);
		}

		private Aes create() {
			Aes aes = Aes.Create();
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			aes.Key = _key;
			aes.IV = _iv;
			return aes;
		}

		public string encrypt(string text) {
			byte[] plain = Encoding.UTF8.GetBytes(text);
			using (Aes aes = create())
			using (ICryptoTransform encryptor = aes.CreateEncryptor()) {
				return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
			}
		}

		public string decrypt(byte[] cipherBytes) {
			using (Aes aes = create())
			using (ICryptoTransform decryptor = aes.CreateDecryptor()) {
				return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length));
			}
		}
	}
}
