/*
 * Computes the standard reflected CRC-32 (polynomial 0xEDB88320), either in one static call or
 * incrementally through an instance that keeps a running value in m_crc. Both paths share the
 * 256-entry lookup table built once when the class loads.
 */
using UnityEngine;

namespace aeCryptography
{
	using aeFile;

	/// <summary>
	/// CRC32計算
	/// </summary>
	public class aeCRC32
	{
		static readonly uint[] m_table = InitializeCrcTable();
		/// <summary>
		/// Starts at 0, the CRC of empty input, so the first Update after construction or Reset
		/// gives the same value as GetValue on those bytes.
		/// </summary>
		uint m_crc;

		public static uint GetValue(byte[] buf, int offset, int length)
		{
			return Calculate(0u, buf, offset, length);
		}

		public static uint GetValue(byte[] buf)
		{
			return GetValue(buf, 0, buf.Length);
		}

		public static uint GetValue(byte buf)
		{
			return GetValue(new byte[]{buf});
		}

		public uint Update(byte[] buf, int offset, int length)
		{
			m_crc = Calculate(m_crc, buf, offset, length);
			return m_crc;
		}

		public uint Update(byte[] buf)
		{
			return Update(buf, 0, buf.Length);
		}

		public uint Update(byte buf)
		{
			return Update(new byte[]{buf});
		}

		public void Reset()
		{
			m_crc = 0u;
		}

		// テーブルの作成
		private static uint[] InitializeCrcTable()
		{
			uint[] table = new uint[256];

			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (uint k = 0; k < 8; k++) c = ((c & 1) != 0) ? (0xEDB88320 ^ (c >> 1)) : (c >> 1);
				table[n] = c;
			}

			return table;
		}

		// crcは計算を続ける元の値
		private static uint Calculate(uint crc, byte[] buf, int offset, int length)
		{
			// Inverting on entry undoes the final inversion of a previous result, so
			// Calculate(Calculate(0, a), b) equals the CRC of a followed by b.
			uint c = crc ^ 0xFFFFFFFF;
			for (int i = offset + length, n = offset; n < i; n++) c = m_table[(c ^ buf[n]) & 0xFF] ^ (c >> 8);
			return c ^ 0xFFFFFFFF;
		}
	}
}
