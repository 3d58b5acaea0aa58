/*
 * Drives aeJsonMapper and aeJsonData through text round trips, lookups by name and position,
 * building by hand, the non-generic IDictionary view and malformed input. Parse fails the test as
 * soon as the mapper raises its error flag, so every assertion after it works on valid data.
 */
using aeJson;
using Xunit;

namespace Tests.Framework
{
	public class JsonTests
	{
		static aeJsonData Parse(string text)
		{
			bool error = false;
			aeJsonData data = aeJsonMapper.UnSerialize(text, ref error);
			Assert.False(error);
			return data;
		}

		[Fact]
		public void TextToJsonDataAndBack()
		{
			// Covers an integer past int range, a double, a boolean, an escaped quote and newline,
			// a mixed array with null and an empty object, and an empty array. Serialize must
			// match the input exactly, so key order and number text are kept.
			string text = "{\"id\":12,\"big\":5000000000,\"rate\":1.5,\"ok\":true,\"name\":\"a\\\"b\\n\",\"list\":[1,\"x\",null,{}],\"empty\":[]}";
			aeJsonData data = Parse(text);
			Assert.Equal(text, data.Serialize());
		}

		[Fact]
		public void ValuesAreReadByNameAndPosition()
		{
			aeJsonData data = Parse("{\"a\":1,\"b\":{\"c\":[10,20]},\"s\":\"7\"}");
			Assert.Equal(aeJsonData.eType.Integer, data["a"].GetJsonType());
			Assert.Equal(20, (int)data["b"]["c"][1]);
			// Index 2 on an object gives its third property, s here, so object members are also
			// reachable by position.
			Assert.Equal("7", (string)data[2]);
			Assert.True(data.IsExistProperty("b"));
			Assert.False(data.IsExistProperty("z"));
			Assert.True(data["b"]["c"].IsExistProperty(1));
			Assert.False(data["b"]["c"].IsExistProperty(2));
			// 5000000000 is above int's maximum of 2147483647, so it is typed Long and read
			// through the long cast.
			Assert.Equal(5000000000L, (long)Parse("[5000000000]")[0]);
			Assert.Equal(aeJsonData.eType.Long, Parse("[5000000000]")[0].GetJsonType());
		}

		[Fact]
		public void BuiltDataKeepsInsertionOrderAndReplacesInPlace()
		{
			aeJsonData root = aeJsonData.NewObjectJsonData();
			root["z"] = (aeJsonData)1;
			root["a"] = (aeJsonData)"x";
			// Reassigning z keeps its first place, as the expected text shows, instead of moving
			// it to the end.
			root["z"] = (aeJsonData)2;
			aeJsonData list = aeJsonData.NewArrayJsonData();
			list.Add(true);
			list.Add((aeJsonData)2.5);
			root["l"] = list;
			Assert.Equal("{\"z\":2,\"a\":\"x\",\"l\":[true,2.5]}", root.Serialize());
		}

		[Fact]
		public void ObjectIsADictionaryOfEntries()
		{
			System.Collections.IDictionary dict = Parse("{\"n\":3,\"t\":\"u\"}");
			Assert.True(dict.Contains("n"));
			Assert.Equal("3", dict["n"].ToString());
			dict["v"] = "w";
			int count = 0;
			foreach (System.Collections.DictionaryEntry entry in (System.Collections.IEnumerable)dict) count++;
			Assert.Equal(3, count);
		}

		[Theory]
		[InlineData("{\"a\":}")]
		[InlineData("[1,2")]
		[InlineData("{} x")]
		[InlineData("")]
		public void BadTextSetsTheErrorFlag(string text)
		{
			bool error = false;
			Assert.Null(aeJsonMapper.UnSerialize(text, ref error));
			Assert.True(error);
		}
	}
}
