/*
 * Round-trips bytes and text through the aeFile helpers in unique temporary files. A second save
 * replaces the first rather than appending, text loads back as lines without a trailing empty one,
 * and loading a missing file gives null.
 */
using System.IO;
using aeFile;
using Xunit;

namespace Tests.Framework
{
	public class FileTests
	{
		static string TempFile()
		{
			return Path.Combine(Path.GetTempPath(), "fw-file-" + System.Guid.NewGuid().ToString("N"));
		}

		[Fact]
		public void BinaryFileWritesAndReadsBack()
		{
			string path = TempFile();
			aeBinaryFile.Save(path, new byte[] { 1, 2, 3, 250 }, 0);
			aeBinaryFile.Save(path, new byte[] { 9, 8 }, 0);
			Assert.Equal(new byte[] { 9, 8 }, aeBinaryFile.Load(path));
			Assert.Null(aeBinaryFile.Load(path + ".none"));
		}

		[Fact]
		public void TextFileWritesAndReadsBackLines()
		{
			string path = TempFile();
			aeTextFile.Save(path, "一行目\nsecond\n");
			Assert.Equal(new[] { "一行目", "second" }, aeTextFile.Load(path));
			Assert.Null(aeTextFile.Load(path + ".none"));
		}
	}
}
