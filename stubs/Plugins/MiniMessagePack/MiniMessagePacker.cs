// Stand-in for the MiniMessagePack asset (MiniMessagePack.MiniMessagePacker): packs and unpacks
// MessagePack by handing on to the NuGet package MessagePack. Unpack returns the plain shapes the
// asset gives: Dictionary<string, object> for maps, List<object> for arrays, long (ulong above
// long's range) for integers, double for floats, string, bool, byte[] and null.
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using MessagePack;
using MessagePack.Resolvers;

namespace MiniMessagePack
{
	public class MiniMessagePacker
	{
		private static readonly MessagePackSerializerOptions s_options = ContractlessStandardResolver.Options;

		/// <summary>
		/// Packs maps, lists and plain values with MessagePack's writer in the shortest form
		/// (integers as fixint/int8/16/32/64 by size, as the asset does); anything else goes
		/// through MessagePackSerializer.
		/// </summary>
		public byte[] Pack(object o)
		{
			ArrayBufferWriter<byte> buffer = new ArrayBufferWriter<byte>();
			MessagePackWriter writer = new MessagePackWriter(buffer);
			Write(ref writer, o);
			writer.Flush();
			return buffer.WrittenSpan.ToArray();
		}

		private static void Write(ref MessagePackWriter writer, object o)
		{
			if (o == null) {
				writer.WriteNil();
			} else if (o is string) {
				writer.Write((string)o);
			} else if (o is bool) {
				writer.Write((bool)o);
			} else if (o is byte[]) {
				writer.Write((byte[])o);
			} else if (o is ulong) {
				writer.Write((ulong)o);
			} else if (o is sbyte || o is byte || o is short || o is ushort || o is int || o is uint || o is long) {
				writer.Write(System.Convert.ToInt64(o));
			} else if (o is float) {
				writer.Write((float)o);
			} else if (o is double) {
				writer.Write((double)o);
			} else if (o is IDictionary) {
				IDictionary dict = (IDictionary)o;
				writer.WriteMapHeader(dict.Count);
				foreach (DictionaryEntry de in dict) {
					Write(ref writer, de.Key);
					Write(ref writer, de.Value);
				}
			} else if (o is ICollection) {
				ICollection list = (ICollection)o;
				writer.WriteArrayHeader(list.Count);
				foreach (object item in list) {
					Write(ref writer, item);
				}
			} else {
				writer.WriteRaw(MessagePackSerializer.Serialize(o.GetType(), o, s_options));
			}
		}

		public object Unpack(byte[] buf)
		{
			object raw = MessagePackSerializer.Deserialize<object>(buf, s_options);
			return Convert(raw);
		}

		private static object Convert(object src)
		{
			if (src == null) {
				return null;
			}
			if (src is string || src is bool || src is byte[]) {
				return src;
			}
			if (src is IDictionary) {
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (DictionaryEntry de in (IDictionary)src) {
					dict[de.Key is string ? (string)de.Key : System.Convert.ToString(de.Key, System.Globalization.CultureInfo.InvariantCulture)] = Convert(de.Value);
				}
				return dict;
			}
			if (src is IList) {
				List<object> list = new List<object>();
				foreach (object o in (IList)src) {
					list.Add(Convert(o));
				}
				return list;
			}
			if (src is ulong) {
				ulong u = (ulong)src;
				if (u > long.MaxValue) {
					return u;
				}
				return (long)u;
			}
			if (src is sbyte || src is byte || src is short || src is ushort || src is int || src is uint || src is long) {
				return System.Convert.ToInt64(src);
			}
			if (src is float || src is double) {
				return System.Convert.ToDouble(src);
			}
			return src;
		}
	}
}
