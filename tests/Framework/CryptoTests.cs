/*
 * Checks the aeCryptography and aeHash helpers against fixed expected values. It covers AES round
 * trips with one shared key and IV, and CRC-32 and MD5 against values given by Python. It also
 * covers the CRC-protected save file, written to and read back from a temporary persistent data
 * path. The file tests first point UnityEngine.EngineLoop.PersistentDataPath at a fresh directory,
 * so each Save and Load call resolves its file there.
 */
using System.IO;
using System.Text;
using aeCryptography;
using aeHash;
using Xunit;

namespace Tests.Framework
{
	public class CryptoTests
	{
		/// <summary>
		/// The same 16-character key and 16-byte IV go to every AES call, so each Decrypt reverses
		/// the matching Encrypt.
		/// </summary>
		const string KEY = "0123456789abcdef";
		static readonly byte[] IV = Encoding.ASCII.GetBytes("fedcba9876543210");

		[Fact]
		public void AesEncryptThenDecryptGivesTheData()
		{
			byte[] data = Encoding.UTF8.GetBytes("sixteen byte msg");
			byte[] secret = aeAES.Encrypt(data, KEY, IV);
			// The sixteen-byte message fills one block exactly; this checks that Encrypt changed
			// the bytes rather than passing them through.
			Assert.NotEqual(data, secret);
			Assert.Equal(data, aeAES.Decrypt(secret, KEY, IV));
		}

		[Fact]
		public void AesZeroPaddingIsKeptOnDecrypt()
		{
			byte[] data = Encoding.UTF8.GetBytes("twenty bytes of text");
			byte[] plain = aeAES.Decrypt(aeAES.Encrypt(data, KEY, IV), KEY, IV);
			// Twenty bytes round up to two 16-byte blocks. The decrypted array is therefore 32
			// long: the 20 data bytes followed by 12 zero bytes, which Decrypt does not strip.
			Assert.Equal(32, plain.Length);
			Assert.Equal(data, plain[..20]);
			Assert.All(plain[20..], b => Assert.Equal(0, b));
		}

		[Fact]
		public void Crc32MatchesZlib()
		{
			// python: zlib.crc32(b"123456789")
			Assert.Equal(0xCBF43926u, aeCRC32.GetValue(Encoding.ASCII.GetBytes("123456789")));
			// A running aeCRC32 folds each Update into the value so far and returns it, so two
			// Updates give the checksum of the joined sentence. Reset starts the instance over, so
			// the next value matches the one-shot GetValue.
			aeCRC32 running = new aeCRC32();
			running.Update(Encoding.ASCII.GetBytes("The quick brown fox "));
			Assert.Equal(0x414FA339u, running.Update(Encoding.ASCII.GetBytes("jumps over the lazy dog")));
			running.Reset();
			Assert.Equal(0xCBF43926u, running.Update(Encoding.ASCII.GetBytes("123456789")));
		}

		[Fact]
		public void Md5MatchesHashlib()
		{
			Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", aeMD5.ConvertToString(""));
			Assert.Equal("9e107d9d372bb6826bd81d3542a419d6", aeMD5.ConvertToString("The quick brown fox jumps over the lazy dog"));
			// Non-ASCII text has to hash to its fixed digest as well.
			Assert.Equal("df5c588826b00952db2ff6c8829cb086", aeMD5.ConvertToString("あいう"));
		}

		[Fact]
		public void Crc32FileWritesHeaderAndScrambledDataAndReadsBack()
		{
			// A GUID-named directory keeps this test's file apart from earlier runs and other
			// tests.
			string dir = Path.Combine(Path.GetTempPath(), "fw-crc-" + System.Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			UnityEngine.EngineLoop.PersistentDataPath = dir;
			aeCRC32File file = new aeCRC32File();
			file.Save("save.dat", "abc");
			// a second save by the same instance writes the same CRCs
			file.Save("save.dat", "abc");
			// python: md5("save.dat"); header = <len><len><crc32 of each prefix>, data ^ low crc byte
			byte[] stored = File.ReadAllBytes(Path.Combine(dir, "61dc8632302b89b1f39f339cfed809fe"));
			Assert.Equal("030000000300000043beb7e86d48839ec2412435220fa1", System.Convert.ToHexString(stored).ToLowerInvariant());
			Assert.Equal("abc", Encoding.UTF8.GetString(new aeCRC32File().Load("save.dat")));
			// Load returns null, not an empty array, when the name has no stored file.
			Assert.Null(new aeCRC32File().Load("missing.dat"));
			// a byte altered outside the game ("abb" once unscrambled) loads no data
			stored[stored.Length - 1] ^= 1;
			File.WriteAllBytes(Path.Combine(dir, "61dc8632302b89b1f39f339cfed809fe"), stored);
			Assert.Null(new aeCRC32File().Load("save.dat"));
		}

		[Fact]
		public void Crc32FileSavedFromAStartLoadsThatPart()
		{
			// CreateTempSubdirectory gives a fresh directory in one call.
			UnityEngine.EngineLoop.PersistentDataPath = Directory.CreateTempSubdirectory("fw-crc-").FullName;
			// The start index 2 skips the two dashes, so only "abc" is stored and loaded.
			new aeCRC32File().Save("part.dat", "--abc", 2);
			Assert.Equal("abc", Encoding.UTF8.GetString(new aeCRC32File().Load("part.dat")));
		}
	}
}
