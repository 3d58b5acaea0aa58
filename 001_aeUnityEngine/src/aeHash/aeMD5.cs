using System;
using System.Security.Cryptography;
using System.Text;

namespace aeHash
{
    public class aeMD5
    {
        /// <summary>
        /// Convert the specified text.
        /// </summary>
        /// <param name="text">Text.</param>
        public static string ConvertToString(string text)
        {
            return ConvertToString(text, System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// Convert the specified text and encode.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="encode">Encode.</param>
        public static string ConvertToString(string text, System.Text.Encoding encode)
        {
            MD5 hash_md5 = null;

            // インスタンス生成
            hash_md5 = MD5.Create();

            // ハッシュの計算
            byte[] data_hash = hash_md5.ComputeHash(encode.GetBytes(text));
            // Clear releases the hash instance; the hash bytes are already copied out before this.
            hash_md5.Clear();

            // ハッシュ文字コードを文字列にする
            StringBuilder sb = new StringBuilder();

            foreach (byte hash_number in data_hash)
            {
                // "x2" writes each byte as two lowercase hex digits, so a 16-byte MD5 gives a
                // 32-character string.
                sb.Append(hash_number.ToString("x2"));
            }

            return sb.ToString();
        }
    }
}
