/*
 * Reads a text file as UTF-8 into an array of lines, and writes a string to a file as UTF-8; any
 * encryption is left to the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using UnityEngine;
using System.IO;

namespace aeFile
{
	/// <summary>
	/// テキストファイルの管理クラス
	/// ファイルI/O専用で暗号化などは別途行う事
	/// </summary>
	public class aeTextFile
	{
		/// <summary>
		/// ファイルを読む
		/// </summary>
		public static string[] Load(string file_name)
		{
			// A missing file gives null, while an empty file gives a zero-length array.
			if (!File.Exists(file_name)) return null;

			StreamReader sr = new StreamReader(file_name, System.Text.Encoding.UTF8);
			string line;
			StringCollection buffer = new StringCollection();
			while ((line = sr.ReadLine()) != null) buffer.Add(line);
			sr.Close();
			string[] result = new string[buffer.Count]; // 最終的に処理しやすいよう配列に変換しておく
			buffer.CopyTo(result, 0);

			return result;
		}

		/// <summary>
		/// ファイルを書く
		/// </summary>
		/// <param name="file_name">File name.</param>
		/// <param name="data">Data.</param>
		public static void Save(string file_name, string data)
		{
			// false selects overwrite, so any previous contents are replaced.
			StreamWriter sw = new StreamWriter(file_name, false, System.Text.Encoding.UTF8);
			sw.Write(data);
			sw.Close();
		}
	}
}
