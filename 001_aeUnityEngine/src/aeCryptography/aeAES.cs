/*
 * Encrypts and decrypts byte arrays with the Rijndael algorithm, by default as AES in CBC mode
 * with zero padding. Both public methods turn the string key into UTF-8 bytes and build a
 * configured RijndaelManaged through getRijndaelObject. They then pass its encryptor or decryptor
 * to Execution, which streams the whole input through it into memory. Decrypt must get the same
 * key, IV, sizes, padding and mode that Encrypt was given.
 */
using System.Linq;
using System.Security.Cryptography;
using System.IO;
using System.Text;

namespace aeCryptography
{
	/// <summary>
	/// 暗号モード | 入力         | 出力
	/// ---------+--------------+--------------
	/// Encrypt  | byte[]+key+iv| 暗号化された byte[]
	/// Decrypt  | byte[]+key+iv| 複号化された byte[]
	/// </summary>
	public class aeAES
	{
		/**
		 * @args data 	 暗号を行うバイナリデータ
		 * @args key 	 暗号化の鍵となるキー。16/24/32バイト
		 * @args iv 	 key差異を作り出すもの。初期化ベクター
		 * @args key_size	鍵のbyte長。128/192/256
		 * @args block_size	128のみ
		 * @args padding	最後の暗号化ブロックバイト列のパディング方法
		 * @args mode		CipherMode.CBC 1つ前の暗号ブロックと処理対象ブロックをXORしてから暗号化
		 */
		public static byte[] Encrypt(byte[] data, string key, byte[] iv,
		                             int key_size = 128, int block_size = 128,
		                             PaddingMode padding = PaddingMode.Zeros, CipherMode mode = CipherMode.CBC)
		{
			// The key is counted in UTF-8 bytes, not characters: a 16-character ASCII string gives
			// the 16 bytes AES-128 needs, while a non-ASCII character takes more than one byte.
			RijndaelManaged rijndael = getRijndaelObject(Encoding.UTF8.GetBytes(key), iv, key_size, block_size, padding, mode);
			return Execution(data, rijndael.CreateEncryptor(rijndael.Key, rijndael.IV));
		}

		public static byte[] Decrypt(byte[] data, string key, byte[] iv,
		                             int key_size = 128, int block_size = 128,
		                             PaddingMode padding = PaddingMode.Zeros, CipherMode mode = CipherMode.CBC)
		{
			RijndaelManaged rijndael = getRijndaelObject(Encoding.UTF8.GetBytes(key), iv, key_size, block_size, padding, mode);
			// With PaddingMode.Zeros the decrypted output keeps the zero bytes that filled the
			// last block, so a 20-byte plaintext comes back as 32 bytes.
			return Execution(data, rijndael.CreateDecryptor(rijndael.Key, rijndael.IV));
		}

		/**
		 * Streamを使って暗号化・復号化を行う
		 */
		static byte[] Execution(byte[] data, ICryptoTransform crypt)
		{
			byte[] outputData;
			using (var outputBuffer = new MemoryStream())
			{
				using (var cryptoStream = new CryptoStream(outputBuffer, crypt, CryptoStreamMode.Write))
				{
					cryptoStream.Write(data, 0, data.Length);
					// FlushFinalBlock pads and writes the last block; without it the final partial
					// block would be missing from the array read on the next line.
					cryptoStream.FlushFinalBlock();
					outputData = outputBuffer.ToArray();
				}
			}
			return outputData;
		}

		static RijndaelManaged getRijndaelObject(byte[] key, byte[] iv, int key_size, int block_size, PaddingMode padding, CipherMode mode)
		{
			RijndaelManaged rijndael = new RijndaelManaged();
			rijndael.KeySize = key_size;
			rijndael.BlockSize = block_size;
			rijndael.Padding = padding;
			rijndael.Key = key;
			rijndael.Mode = mode;
			rijndael.IV = iv;
			return rijndael;
		}

	}
}
