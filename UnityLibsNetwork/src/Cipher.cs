using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityLibs {

	/// <summary>
	/// Outer layer of every request and reply: AES (GameConfig's mode, key and block size, PKCS7)
	/// carried as Base64 text. The key comes from DALLEDEX_CIPHER_KEY, else the built-in default.
	/// </summary>
	public class Cipher {

		private const string DefaultKey = "DalledexCipher16";

		private static Cipher _instance;

		public static Cipher Instance {
			get {
				if (_instance == null) {
					_instance = new Cipher();
				}
				return _instance;
			}
		}

		private Aes create() {
			string key = Environment.GetEnvironmentVariable("DALLEDEX_CIPHER_KEY");
			Aes aes = Aes.Create();
			aes.KeySize = GameConfig.Cipher_Key_Size;
			aes.BlockSize = GameConfig.Cipher_Block_Size;
			aes.Mode = GameConfig.Cipher_Mode;
			aes.Padding = PaddingMode.PKCS7;
			aes.Key = Encoding.ASCII.GetBytes(string.IsNullOrEmpty(key) ? DefaultKey : key);
			return aes;
		}

		public string encode(string text) {
			byte[] plain = Encoding.UTF8.GetBytes(text);
			using (Aes aes = create())
			using (ICryptoTransform encryptor = aes.CreateEncryptor()) {
				return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
			}
		}

		public string decode(byte[] body) {
			byte[] data = Convert.FromBase64String(Encoding.ASCII.GetString(body));
			using (Aes aes = create())
			using (ICryptoTransform decryptor = aes.CreateDecryptor()) {
				return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
			}
		}
	}
}
