// Stand-in for the game's server: the wire format of the game's api calls, as AppHttpRequestBase
// writes and reads it. The form field "params" and the answer body are both base64 of AES-128 (ECB
// mode, zero padding, the key of aeHttpRequestManager.GetCryptianKey()) of MessagePack.
using System;
using System.Buffers;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using MessagePack;

namespace GameServer
{
	public static class WireFormat
	{
		/// <summary> The game's key (aeHttpRequestManager.GetCryptianKey), UTF-8 as aeAES uses it. </summary>
		const string CRYPT_KEY = "cryptkeycryptkey";

		/// <summary>
		/// Reads a "params" value: base64, then AES-ECB with zero padding, then one MessagePack
		/// object. The zero bytes the game and the padding add after the object are left unread.
		/// </summary>
		public static object DecodeParams(string base64)
		{
			byte[] plain = Crypt().DecryptEcb(Convert.FromBase64String(base64), PaddingMode.Zeros);
			return MessagePackSerializer.Deserialize<object>(plain);
		}

		/// <summary> Writes an answer the way the game's Parse reads it: MessagePack, AES-ECB, base64. </summary>
		public static string Encode(JsonNode node)
		{
			ArrayBufferWriter<byte> buffer = new ArrayBufferWriter<byte>();
			MessagePackWriter writer = new MessagePackWriter(buffer);
			Write(ref writer, node);
			writer.Flush();
			return Convert.ToBase64String(Crypt().EncryptEcb(buffer.WrittenSpan, PaddingMode.Zeros));
		}

		static Aes Crypt()
		{
			Aes aes = Aes.Create();
			aes.Key = Encoding.UTF8.GetBytes(CRYPT_KEY);
			return aes;
		}

		/// <summary> JSON to MessagePack: objects to maps, arrays to arrays, whole numbers to integers. </summary>
		static void Write(ref MessagePackWriter writer, JsonNode node)
		{
			if (node == null) {
				writer.WriteNil();
				return;
			}
			switch (node.GetValueKind()) {
			case JsonValueKind.Object:
				JsonObject obj = node.AsObject();
				writer.WriteMapHeader(obj.Count);
				foreach (var kvp in obj) {
					writer.Write(kvp.Key);
					Write(ref writer, kvp.Value);
				}
				break;
			case JsonValueKind.Array:
				JsonArray array = node.AsArray();
				writer.WriteArrayHeader(array.Count);
				foreach (JsonNode item in array) {
					Write(ref writer, item);
				}
				break;
			case JsonValueKind.String:
				writer.Write(node.GetValue<string>());
				break;
			case JsonValueKind.Number:
				long l;
				if (node.AsValue().TryGetValue(out l)) {
					writer.Write(l);
				} else {
					writer.Write(node.GetValue<double>());
				}
				break;
			case JsonValueKind.True:
				writer.Write(true);
				break;
			case JsonValueKind.False:
				writer.Write(false);
				break;
			default:
				writer.WriteNil();
				break;
			}
		}
	}
}
