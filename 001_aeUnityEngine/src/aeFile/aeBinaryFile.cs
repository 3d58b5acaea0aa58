using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;

namespace aeFile
{
	/// <summary>
	/// バイナリファイルの管理クラス
	/// ファイルI/O専用で暗号化などは別途行う事
	/// </summary>
	public class aeBinaryFile 
	{
		/// <summary>
		/// Returns null if the file is missing. The file is opened with read access only.
		/// </summary>
		public static byte[] Load(string file_name)
		{
			if (!File.Exists(file_name)) return null;

			List<byte> buf = new List<byte>();
			FileStream fs = new FileStream(file_name, FileMode.Open, FileAccess.Read);
			BinaryReader br = new BinaryReader(fs);
			fs.Seek(0, SeekOrigin.Begin);
			// The int cast limits the file to under 2 GB.
			buf.AddRange(br.ReadBytes((int)fs.Length)); // 1byte
			fs.Close();

			return buf.ToArray();
		}

		/// <summary>
		/// ファイル書き出し
		/// </summary>
		/// <param name="file_name">File name.</param>
		/// <param name="data">Data.</param>
		/// <param name="address">Address.</param>
		public static void Save(string file_name, byte[] data, int address)
		{
			// FileMode.Create replaces any existing file.
			FileStream fs = new FileStream(file_name, FileMode.Create, FileAccess.ReadWrite);
			BinaryWriter bw = new BinaryWriter(fs);
			bw.Write(data);
			fs.Close();
		}
	}
}
