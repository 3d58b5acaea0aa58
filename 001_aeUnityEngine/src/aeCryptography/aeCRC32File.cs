/*
 * Stores a byte buffer under the persistent data path, in a file named by the MD5 string of the
 * given name. Each covered byte is masked with a running CRC-32 on save and checked again on load.
 * SaveOfBinary writes the covered length, the stored data length and one CRC per covered byte,
 * then the data. Load reads the same layout back and returns null as soon as a recomputed CRC
 * differs. Both use the single aeCRC32 instance, and each resets it before use.
 */
using System.Linq;
using UnityEngine;
using aeFile;
using aeHash;

namespace aeCryptography
{
	/// <summary>
	/// CRC32による改竄を防ぐ
	/// ファイルデータ：対象長(4バイト)＋データ長(4バイト)＋CRC(対象長×4バイト)＋データ
	///	</summary>
	public class aeCRC32File
	{
		private const int CRC_NUMNBER = 4;
		private const int CRC_LENGTH = 4;
		private const int FOOTER_LENGTH = 4;
		private aeCRC32 m_crc;

		public aeCRC32File()
		{
			m_crc = new aeCRC32();
		}

		public void Save(string file_name, string text, int start = 0, int length = -1)
		{
			// テキストデータはバイナリに変換して保存
			Save(file_name, aeBinary.ConvertToByte(text), start, length);
		}

		/// <summary>
		/// With length -1 the rest of the buffer from start is used with no 65535 cap. The cap applies only when
		/// start+length fits in the buffer.
		/// </summary>
		public void Save(string file_name, byte[] buf, int start = 0, int length = -1)
		{
			// 開始地点をバッファの大きさまでに抑止しておく
			if (start > buf.Length) start = buf.Length;
			else if (start < 0) start = 0;

			// 切り出しサイズを全バイト数か自由なサイズのどちらかに決める
			if (length == -1) length = (buf.Length - start);
			else if ((start + length) > buf.Length) length = (buf.Length - start);
			// 切り出しサイズを少な目にしておく
			else if (length > 65535) length = 65535;
			else if (length < 0) length = 0;

			// Example: a 100-byte buffer with start 10 and length 200 keeps start 10 and trims
			// length to 90.
			SaveOfBinary(file_name, buf, start, length);
		}
		/// <summary>
		/// バイナリファイルセーブ
		/// 先頭部分にCRCを入れる
		/// </summary>
		private void SaveOfBinary(string file_name, byte[] buf, int start = 0, int length = -1)
		{
			// CRCデータを計算
			uint[] crc = new uint[length];
			m_crc.Reset();
			// Each entry is the cumulative CRC of every covered byte up to and including i, so
			// changing one byte makes every later check fail too.
			for (int i = 0; i < length; ++i) crc[i] = m_crc.Update(buf[start+i]); // 1バイト単位で計算

			byte[] header_0 = ((length > 0) ? aeBinary.GetEncodeData(length, CRC_LENGTH) : new byte[0]);
			// Counts every byte from start to the end of the buffer, which is how many data bytes
			// follow the header and how many bytes Load returns.
			byte[] header_1 = ((length > 0) ? aeBinary.GetEncodeData(buf.Length - start, CRC_LENGTH) : new byte[0]);
			byte[] crc_list = new byte[0];
			for (int i = 0; i < length; ++i) crc_list = aeBinary.AddByteList(crc_list, aeBinary.GetEncodeData((int)crc[i], CRC_LENGTH));
			byte[] header = aeBinary.AddByteList(header_0, header_1);
			header = aeBinary.AddByteList(header, crc_list);

			for (int i = 0; i < length; ++i)
			{
				int val = aeBinary.GetDecodeDataToInt(buf, i+start, 1);
				// XOR with the low byte of crc[i] masks the data in the caller's own buffer; Load
				// applies the same XOR to undo it.
				val ^= (int)crc[i];
				buf[i+start] = aeBinary.GetEncodeData(val & 0x000000FF, 1)[0];
			}

			// aeMD5はファイルパスを衝突しにくい文字列に変える
			aeBinaryFile.Save(aeUnityEngine.aeApplication.GetPersistentDataPath() + "/" + aeMD5.ConvertToString(file_name), aeBinary.AddByteList(header, buf.Skip(start).ToArray()), 0);
		}

		public byte[] Load(string file_name)
		{
			byte[] buffer = aeBinaryFile.Load(aeUnityEngine.aeApplication.GetPersistentDataPath() + "/" + aeMD5.ConvertToString(file_name));
			if (buffer == null) return null;

			int address = 0;
			int size = aeBinary.GetDecodeDataToInt(buffer, address, CRC_LENGTH);
			address += CRC_LENGTH;
			int length = aeBinary.GetDecodeDataToInt(buffer, address, CRC_LENGTH);
			address += CRC_LENGTH;
			uint[] crc = new uint[size];
			for (int i = 0; i < size; ++i)
			{
				crc[i] = (uint)aeBinary.GetDecodeDataToInt(buffer, address, CRC_LENGTH);
				address += CRC_LENGTH;
			}

			byte[] result = new byte[length];
			m_crc.Reset();
			for (int i = 0; i < result.Length; ++i)
			{
				if (size > i)
				{
					int val = aeBinary.GetDecodeDataToInt(buffer, address, 1);
					val ^= (int)crc[i];
					result[i] = aeBinary.GetEncodeData(val & 0x000000FF, 1)[0];
					if (m_crc.Update(result[i]) != crc[i]) return null; // altered since Save: no data, as for a missing file
				}
				else result[i] = buffer[address];
				++address;
			}
			return result;
		}
	}
}
