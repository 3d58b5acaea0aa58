/*
 * A JSON node whose kind is set by m_type: one scalar field, a child list, or a key-to-child
 * dictionary plus an ordered key list. Nodes made by NewNakedJsonData stay NotJson until the first
 * setter, string indexer or Add gives them a kind, and changing kind discards the old content.
 * Object mutators update m_object and m_object_list together, so lookup by name uses the
 * dictionary, while counting, index access, enumeration and Serialize follow insertion order.
 * Serialize walks the tree recursively with a stack of writer contexts that place the commas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;

namespace aeJson
{
	/// <summary>
	/// JSONデータ.
	/// 値(真偽値・整数・倍精度・文字列)・配列・オブジェクトのいずれか一つを持つノード.
	/// オブジェクトはプロパティを追加した順に保持し、名前でも位置でも引ける.
	/// </summary>
	public class aeJsonData : aeJsonDataInterface
	{
		#region 列挙型

		/// <summary>
		/// 保持している値の種類.
		/// </summary>
		public enum eType
		{
			NotJson,		///< まだ何も持っていない
			Dictionary,		///< オブジェクト
			Array,			///< 配列
			String,			///< 文字列
			Integer,		///< int
			Long,			///< long
			Double,			///< double
			Boolean,		///< 真偽値
		}

		#endregion

		#region メンバ変数

		private eType	m_type = eType.NotJson;
		private bool	m_bool;
		private int		m_int;
		private long	m_long;
		private double	m_double;
		private string	m_string;
		private List<aeJsonData>							m_array;
		private Dictionary<string, aeJsonData>				m_object;
		/// <summary>
		/// Holds the same keys as m_object, each once, in insertion order. Both exist only for
		/// Dictionary.
		/// </summary>
		private List<KeyValuePair<string, aeJsonData>>		m_object_list;	///< プロパティの並び順

		#endregion

		#region 生成

		/// <summary>
		/// 型を持たない(NotJson)データを作る. 最初の Set / Add / 名前での代入で型が決まる.
		/// </summary>
		public static aeJsonData NewNakedJsonData()
		{
			return new aeJsonData();
		}

		/// <summary>
		/// 空のオブジェクト {} を作る.
		/// </summary>
		public static aeJsonData NewObjectJsonData()
		{
			aeJsonData data = new aeJsonData();
			data.SetJsonType( eType.Dictionary );
			return data;
		}

		/// <summary>
		/// 空の配列 [] を作る.
		/// </summary>
		public static aeJsonData NewArrayJsonData()
		{
			aeJsonData data = new aeJsonData();
			data.SetJsonType( eType.Array );
			return data;
		}

		#endregion

		#region 型

		public eType GetJsonType() { return m_type; }

		/// <summary>
		/// 型を変える. 前の値は捨てて、新しい型の空の値(0, "", false, [], {})になる.
		/// </summary>
		public void SetJsonType( eType type )
		{
			if( m_type == type ){
				return;
			}
			// Setting the same type returns early above, so the Set methods keep an existing
			// container or overwrite only the value. A real change of type drops all children.
			m_array = null;
			m_object = null;
			m_object_list = null;
			m_bool = false;
			m_int = 0;
			m_long = 0;
			m_double = 0.0;
			m_string = null;
			switch( type ){
			case eType.Dictionary:
				m_object = new Dictionary<string, aeJsonData>();
				m_object_list = new List<KeyValuePair<string, aeJsonData>>();
				break;
			case eType.Array:
				m_array = new List<aeJsonData>();
				break;
			case eType.String:
				m_string = string.Empty;
				break;
			}
			m_type = type;
		}

		public bool IsArray()	{ return m_type == eType.Array; }
		public bool IsBool()	{ return m_type == eType.Boolean; }
		public bool IsDouble()	{ return m_type == eType.Double; }
		public bool IsInt()		{ return m_type == eType.Integer; }
		public bool IsLong()	{ return m_type == eType.Long; }
		public bool IsObject()	{ return m_type == eType.Dictionary; }
		public bool IsString()	{ return m_type == eType.String; }

		#endregion

		#region 値

		public bool GetBool()
		{
			if( m_type != eType.Boolean ){
				throw new InvalidOperationException( "aeJsonData does not hold a bool" );
			}
			return m_bool;
		}

		public int GetInt()
		{
			switch( m_type ){
			case eType.Integer:	return m_int;
			// These are narrowing casts. A Long outside int range wraps in the default unchecked
			// context, and a Double is truncated toward zero, so 2.9 gives 2 and -2.9 gives -2.
			case eType.Long:	return (int)m_long;
			case eType.Double:	return (int)m_double;
			}
			throw new InvalidOperationException( "aeJsonData does not hold a number" );
		}

		public long GetLong()
		{
			switch( m_type ){
			case eType.Integer:	return m_int;
			case eType.Long:	return m_long;
			case eType.Double:	return (long)m_double;
			}
			throw new InvalidOperationException( "aeJsonData does not hold a number" );
		}

		public double GetDouble()
		{
			switch( m_type ){
			case eType.Integer:	return m_int;
			case eType.Long:	return m_long;
			case eType.Double:	return m_double;
			}
			throw new InvalidOperationException( "aeJsonData does not hold a number" );
		}

		/// <summary>
		/// 文字列を返す. 数値・真偽値はその文字表記を返す.
		/// </summary>
		public string GetString()
		{
			switch( m_type ){
			case eType.String:	return m_string;
			case eType.Integer:
			case eType.Long:
			case eType.Double:
			// This goes through ToString, so booleans read back as "True" or "False" here, while
			// Serialize writes true and false.
			case eType.Boolean:	return ToString();
			}
			// Arrays, objects and NotJson nodes throw here instead of returning their JSON text.
			throw new InvalidOperationException( "aeJsonData does not hold a value" );
		}

		public void SetBool( bool val )		{ SetJsonType( eType.Boolean );	m_bool = val; }
		public void SetInt( int val )		{ SetJsonType( eType.Integer );	m_int = val; }
		public void SetLong( long val )		{ SetJsonType( eType.Long );	m_long = val; }
		public void SetDouble( double val )	{ SetJsonType( eType.Double );	m_double = val; }
		public void SetString( string val )	{ SetJsonType( eType.String );	m_string = val; }

		/// <summary>
		/// Each conversion builds a new node, so a literal assigned to a property never shares
		/// state with another node.
		/// </summary>
		public static implicit operator aeJsonData( bool val )		{ aeJsonData d = new aeJsonData(); d.SetBool( val ); return d; }
		public static implicit operator aeJsonData( int val )		{ aeJsonData d = new aeJsonData(); d.SetInt( val ); return d; }
		public static implicit operator aeJsonData( long val )		{ aeJsonData d = new aeJsonData(); d.SetLong( val ); return d; }
		public static implicit operator aeJsonData( double val )	{ aeJsonData d = new aeJsonData(); d.SetDouble( val ); return d; }
		public static implicit operator aeJsonData( string val )	{ aeJsonData d = new aeJsonData(); d.SetString( val ); return d; }

		public static explicit operator bool( aeJsonData data )		{ return data.GetBool(); }
		public static explicit operator int( aeJsonData data )		{ return data.GetInt(); }
		public static explicit operator long( aeJsonData data )		{ return data.GetLong(); }
		public static explicit operator double( aeJsonData data )	{ return data.GetDouble(); }
		public static explicit operator string( aeJsonData data )	{ return data == null ? null : data.GetString(); }

		/// <summary>
		/// 値の文字表記. 配列・オブジェクトは JSON テキスト.
		/// </summary>
		public override string ToString()
		{
			switch( m_type ){
			case eType.String:	return m_string;
			case eType.Integer:	return m_int.ToString( CultureInfo.InvariantCulture );
			case eType.Long:	return m_long.ToString( CultureInfo.InvariantCulture );
			// The round-trip format keeps enough digits to parse back to the same double; for
			// example, 0.1 stays "0.1".
			case eType.Double:	return m_double.ToString( "R", CultureInfo.InvariantCulture );
			case eType.Boolean:	return m_bool ? "True" : "False";
			case eType.NotJson:	return string.Empty;
			}
			return Serialize();
		}

		#endregion

		#region 配列・オブジェクト

		/// <summary>
		/// 要素数(配列)かプロパティ数(オブジェクト). 値なら 0.
		/// </summary>
		public int GetCount()
		{
			if( m_type == eType.Array ){
				return m_array.Count;
			}
			if( m_type == eType.Dictionary ){
				return m_object_list.Count;
			}
			return 0;
		}

		public int Count { get { return GetCount(); } }

		/// <summary>
		/// オブジェクトのプロパティ名を並び順で返す(コピーなので回しながら Remove してよい). オブジェクトでなければ空.
		/// </summary>
		public List<string> GetKeyList()
		{
			List<string> keys = new List<string>();
			if( m_type == eType.Dictionary ){
				foreach( KeyValuePair<string, aeJsonData> pair in m_object_list ){
					keys.Add( pair.Key );
				}
			}
			return keys;
		}

		public bool IsExistProperty( string property )
		{
			return m_type == eType.Dictionary && property != null && m_object.ContainsKey( property );
		}

		public bool IsExistProperty( int property )
		{
			// Works for arrays and objects alike. Scalar nodes have a count of 0, so they always
			// answer false.
			return 0 <= property && property < GetCount();
		}

		/// <summary>
		/// 名前で引く. 型がまだなければオブジェクトになる. 無い名前を読むと KeyNotFoundException.
		/// </summary>
		public aeJsonData this[ string property ]
		{
			get
			{
				// Even a read turns a NotJson node into an empty object, after which the missing
				// key throws. Any other non-object kind throws InvalidOperationException.
				EnsureObject();
				return m_object[ property ];
			}
			set
			{
				EnsureObject();
				if( m_object.ContainsKey( property ) ){
					// Replacing an existing key keeps its position: setting "a" on {"a":1,"b":2}
					// leaves the order a, b. The search is linear in the number of properties.
					for( int i = 0; i < m_object_list.Count; ++i ){
						if( m_object_list[i].Key == property ){
							m_object_list[i] = new KeyValuePair<string, aeJsonData>( property, value );
							break;
						}
					}
				}
				else{
					m_object_list.Add( new KeyValuePair<string, aeJsonData>( property, value ) );
				}
				m_object[ property ] = value;
			}
		}

		/// <summary>
		/// 位置で引く. 配列は要素、オブジェクトは index 番目に入れたプロパティの値.
		/// </summary>
		public aeJsonData this[ int index ]
		{
			get
			{
				if( m_type == eType.Dictionary ){
					// Objects are indexed by insertion position, and the index must already exist,
					// as with the array path below.
					return m_object_list[ index ].Value;
				}
				EnsureArray();
				return m_array[ index ];
			}
			set
			{
				// The setter cannot append: the position must already exist in the ordered list or
				// the array.
				if( m_type == eType.Dictionary ){
					string key = m_object_list[ index ].Key;
					m_object_list[ index ] = new KeyValuePair<string, aeJsonData>( key, value );
					m_object[ key ] = value;
					return;
				}
				EnsureArray();
				m_array[ index ] = value;
			}
		}

		/// <summary>
		/// 配列の末尾に足す. 型がまだなければ配列になる. 値は aeJsonData でなければ包んで入れる.
		/// </summary>
		public int Add( object value )
		{
			EnsureArray();
			m_array.Add( ToJsonData( value ) );
			// Returns the new element's position, for example 0 for the first Add on an empty
			// node.
			return m_array.Count - 1;
		}

		public void Clear()
		{
			if( m_type == eType.Array ){
				m_array.Clear();
			}
			else if( m_type == eType.Dictionary ){
				m_object.Clear();
				m_object_list.Clear();
			}
		}

		/// <summary>
		/// オブジェクトなら名前があるか、配列なら同じ要素があるか.
		/// </summary>
		public bool Contains( object value )
		{
			if( m_type == eType.Dictionary ){
				return value is string && m_object.ContainsKey( (string)value );
			}
			if( m_type == eType.Array ){
				// Matching uses aeJsonData.Equals, so a separately built node holding 5 finds an
				// element 5. A raw int 5 becomes null here and only finds null elements.
				return m_array.Contains( value as aeJsonData );
			}
			return false;
		}

		/// <summary>
		/// オブジェクトなら名前で、配列なら要素で取り除く.
		/// </summary>
		public void Remove( object value )
		{
			if( m_type == eType.Dictionary ){
				string key = value as string;
				if( key != null && m_object.Remove( key ) ){
					for( int i = 0; i < m_object_list.Count; ++i ){
						if( m_object_list[i].Key == key ){
							m_object_list.RemoveAt( i );
							break;
						}
					}
				}
			}
			else if( m_type == eType.Array ){
				// Only the first element equal by value is removed.
				m_array.Remove( value as aeJsonData );
			}
		}

		public void RemoveAt( int index )
		{
			if( m_type == eType.Dictionary ){
				// The key is read from the list before the list entry goes, so both stores lose
				// the same property.
				m_object.Remove( m_object_list[ index ].Key );
				m_object_list.RemoveAt( index );
				return;
			}
			EnsureArray();
			m_array.RemoveAt( index );
		}

		private void EnsureObject()
		{
			if( m_type == eType.NotJson ){
				SetJsonType( eType.Dictionary );
			}
			if( m_type != eType.Dictionary ){
				throw new InvalidOperationException( "aeJsonData is not an object" );
			}
		}

		private void EnsureArray()
		{
			if( m_type == eType.NotJson ){
				SetJsonType( eType.Array );
			}
			if( m_type != eType.Array ){
				throw new InvalidOperationException( "aeJsonData is not an array" );
			}
		}

		/// <summary>
		/// 入れる値を aeJsonData にする. null は null のまま(JSON の null).
		/// </summary>
		private static aeJsonData ToJsonData( object value )
		{
			if( value == null ){
				return null;
			}
			aeJsonData data = value as aeJsonData;
			if( data != null ){
				return data;
			}
			data = new aeJsonData();
			if( value is bool ){
				data.SetBool( (bool)value );
			}
			else if( value is int || value is short || value is byte || value is sbyte || value is ushort ){
				data.SetInt( Convert.ToInt32( value ) );
			}
			else if( value is long || value is uint ){
				data.SetLong( Convert.ToInt64( value ) );
			}
			else if( value is float || value is double || value is decimal ){
				// float and decimal become Double; for example, 1.5f becomes 1.5.
				data.SetDouble( Convert.ToDouble( value ) );
			}
			else{
				data.SetString( value.ToString() );
			}
			return data;
		}

		#endregion

		#region テキスト化

		/// <summary>
		/// このノードから下を JSON テキストにする(改行・字下げなし).
		/// </summary>
		public string Serialize()
		{
			StringBuilder builder = new StringBuilder();
			Stack<aeJsonWriterContext> contexts = new Stack<aeJsonWriterContext>();
			// The root context has no array flag, so the top value gets no leading comma.
			contexts.Push( new aeJsonWriterContext() );
			Write( builder, contexts, this );
			return builder.ToString();
		}

		/// <summary>
		/// 書き手の状態(配列/オブジェクトの中か、何個目か、名前の次の値か)を見て区切りを入れ、値を書く.
		/// </summary>
		private static void Write( StringBuilder builder, Stack<aeJsonWriterContext> contexts, aeJsonData data )
		{
			aeJsonWriterContext context = contexts.Peek();
			// Commas inside arrays come from here, using the array context's count. Inside objects
			// the caller writes them, because each property needs its name first. Example:
			// [1,{"a":true}] writes 1, then a comma before the object, then a:true with no comma.
			if( context.IsArray() && context.GetCount() > 0 ){
				builder.Append( ',' );
			}
			context.AddCount( 1 );
			context.SetCursorValue( false );

			if( data == null ){
				builder.Append( "null" );
				return;
			}
			switch( data.m_type ){
			case eType.Array:
				{
					aeJsonWriterContext inner = new aeJsonWriterContext();
					inner.SetIsArray( true );
					contexts.Push( inner );
					builder.Append( '[' );
					for( int i = 0; i < data.m_array.Count; ++i ){
						Write( builder, contexts, data.m_array[i] );
					}
					builder.Append( ']' );
					contexts.Pop();
				}
				break;
			case eType.Dictionary:
				{
					aeJsonWriterContext inner = new aeJsonWriterContext();
					inner.SetIsObject( true );
					contexts.Push( inner );
					builder.Append( '{' );
					for( int i = 0; i < data.m_object_list.Count; ++i ){
						// The count grows as Write handles each value in this inner context, so
						// every property after the first gets a comma.
						if( inner.GetCount() > 0 ){
							builder.Append( ',' );
						}
						WriteString( builder, data.m_object_list[i].Key );
						builder.Append( ':' );
						inner.SetCursorValue( true );
						Write( builder, contexts, data.m_object_list[i].Value );
					}
					builder.Append( '}' );
					contexts.Pop();
				}
				break;
			case eType.String:
				WriteString( builder, data.m_string );
				break;
			case eType.Integer:
				builder.Append( data.m_int.ToString( CultureInfo.InvariantCulture ) );
				break;
			case eType.Long:
				builder.Append( data.m_long.ToString( CultureInfo.InvariantCulture ) );
				break;
			case eType.Double:
				{
					string text = data.m_double.ToString( "R", CultureInfo.InvariantCulture );
					builder.Append( text );
					// A whole-number double would otherwise look like an integer: 3.0 prints "3"
					// and becomes "3.0". A value such as 1E+20 already has an exponent and is left
					// alone.
					if( text.IndexOf( '.' ) < 0 && text.IndexOf( 'E' ) < 0 ){
						builder.Append( ".0" );
					}
				}
				break;
			case eType.Boolean:
				builder.Append( data.m_bool ? "true" : "false" );
				break;
			default:
				// NotJson nodes are written as null, the same as null children.
				builder.Append( "null" );
				break;
			}
		}

		private static void WriteString( StringBuilder builder, string text )
		{
			builder.Append( '"' );
			// A null string is written as an empty quoted string.
			if( text != null ){
				foreach( char c in text ){
					switch( c ){
					case '"':	builder.Append( "\\\"" );	break;
					case '\\':	builder.Append( "\\\\" );	break;
					case '\n':	builder.Append( "\\n" );	break;
					case '\r':	builder.Append( "\\r" );	break;
					case '\t':	builder.Append( "\\t" );	break;
					case '\b':	builder.Append( "\\b" );	break;
					case '\f':	builder.Append( "\\f" );	break;
					default:
						if( c < ' ' ){
							builder.Append( "\\u" ).Append( ((int)c).ToString( "x4" ) );
						}
						else{
							builder.Append( c );
						}
						break;
					}
				}
			}
			builder.Append( '"' );
		}

		#endregion

		#region 比較

		public override bool Equals( object obj )
		{
			aeJsonData other = obj as aeJsonData;
			if( other == null ){
				return false;
			}
			if( ReferenceEquals( this, other ) ){
				return true;
			}
			// Kinds must match exactly, so Integer 1 and Long 1 are not equal.
			if( m_type != other.m_type ){
				return false;
			}
			switch( m_type ){
			case eType.String:	return m_string == other.m_string;
			case eType.Integer:	return m_int == other.m_int;
			case eType.Long:	return m_long == other.m_long;
			case eType.Double:	return m_double == other.m_double;
			case eType.Boolean:	return m_bool == other.m_bool;
			case eType.NotJson:	return true;
			}
			// Containers compare by JSON text, so property order counts: {"a":1,"b":2} differs
			// from {"b":2,"a":1}.
			return Serialize() == other.Serialize();
		}

		public override int GetHashCode()
		{
			// Hashes the ToString text, which for containers is the same JSON text that Equals
			// compares.
			return ToString().GetHashCode();
		}

		#endregion

		#region IList / IOrderedDictionary

		object IList.this[ int index ]
		{
			get { return this[ index ]; }
			set { this[ index ] = ToJsonData( value ); }
		}

		object IOrderedDictionary.this[ int index ]
		{
			get { return this[ index ]; }
			set { this[ index ] = ToJsonData( value ); }
		}

		object IDictionary.this[ object key ]
		{
			// Unlike the string indexer, a missing or non-string key gives null instead of
			// throwing.
			get { return IsExistProperty( key as string ) ? this[ (string)key ] : null; }
			set { this[ (string)key ] = ToJsonData( value ); }
		}

		ICollection IDictionary.Keys
		{
			get
			{
				// The collection is a copy taken in insertion order. Reading it turns a NotJson
				// node into an object, and other kinds throw.
				EnsureObject();
				List<string> keys = new List<string>();
				foreach( KeyValuePair<string, aeJsonData> pair in m_object_list ){
					keys.Add( pair.Key );
				}
				return keys;
			}
		}

		ICollection IDictionary.Values
		{
			get
			{
				EnsureObject();
				List<aeJsonData> values = new List<aeJsonData>();
				foreach( KeyValuePair<string, aeJsonData> pair in m_object_list ){
					values.Add( pair.Value );
				}
				return values;
			}
		}

		bool IList.IsFixedSize			{ get { return false; } }
		bool IList.IsReadOnly			{ get { return false; } }
		bool IDictionary.IsFixedSize	{ get { return false; } }
		bool IDictionary.IsReadOnly		{ get { return false; } }
		bool ICollection.IsSynchronized	{ get { return false; } }
		object ICollection.SyncRoot		{ get { return this; } }

		void IDictionary.Add( object key, object value )
		{
			this[ (string)key ] = ToJsonData( value );
		}

		int IList.IndexOf( object value )
		{
			EnsureArray();
			return m_array.IndexOf( value as aeJsonData );
		}

		void IList.Insert( int index, object value )
		{
			EnsureArray();
			m_array.Insert( index, ToJsonData( value ) );
		}

		void IOrderedDictionary.Insert( int index, object key, object value )
		{
			string property = (string)key;
			aeJsonData data = ToJsonData( value );
			// The property is first set, which appends a new key or updates an old one in place,
			// and is then moved. Inserting "c" at 0 into a, b, c gives c, a, b; the index counts
			// positions after the key has been taken out.
			this[ property ] = data;
			for( int i = 0; i < m_object_list.Count; ++i ){
				if( m_object_list[i].Key == property ){
					KeyValuePair<string, aeJsonData> pair = m_object_list[i];
					m_object_list.RemoveAt( i );
					m_object_list.Insert( index, pair );
					break;
				}
			}
		}

		void ICollection.CopyTo( Array array, int index )
		{
			// Enumeration yields DictionaryEntry items for objects and elements for arrays.
			foreach( object item in (IEnumerable)this ){
				array.SetValue( item, index++ );
			}
		}

		/// <summary>
		/// 配列は要素を、オブジェクトは DictionaryEntry(名前, 値) を順に返す.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			if( m_type == eType.Dictionary ){
				// Objects are enumerated from a snapshot, so properties may change during the
				// loop. Arrays use the list's own enumerator, which throws if the array changes
				// meanwhile. A NotJson node becomes an empty array, and scalars throw.
				return ((IDictionary)this).GetEnumerator();
			}
			EnsureArray();
			return m_array.GetEnumerator();
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			return ((IOrderedDictionary)this).GetEnumerator();
		}

		IDictionaryEnumerator IOrderedDictionary.GetEnumerator()
		{
			EnsureObject();
			OrderedDictionary entries = new OrderedDictionary();
			foreach( KeyValuePair<string, aeJsonData> pair in m_object_list ){
				entries.Add( pair.Key, pair.Value );
			}
			return entries.GetEnumerator();
		}

		#endregion
	}
}
