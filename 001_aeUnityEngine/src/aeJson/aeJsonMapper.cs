using System;
using System.Globalization;
using System.Text;

namespace aeJson
{
	/// <summary>
	/// JSONテキストと aeJsonData の変換.
	/// </summary>
	public class aeJsonMapper
	{
		/// <summary>
		/// JSONテキストを aeJsonData にする.
		/// 読めなければ error を true にして null を返す(例外は出さない).
		/// </summary>
		public static aeJsonData UnSerialize( string json, ref bool error )
		{
			// error is cleared first so a caller reusing the flag never sees a stale true. On any
			// parse failure this returns null, so null always means error.
			error = false;
			try
			{
				Reader reader = new Reader( json );
				aeJsonData data = reader.ReadValue();
				// Only whitespace may follow the value. "{} " is accepted, but "{} x" is an error.
				reader.SkipSpace();
				if( reader.IsEnd() == false ){
					throw new FormatException( "extra text after JSON value" );
				}
				// A top-level JSON null yields an empty naked value instead of null, so a null
				// return is left to mean failure only.
				if( data == null ){
					data = aeJsonData.NewNakedJsonData();
				}
				return data;
			}
			catch( Exception )
			{
				error = true;
				return null;
			}
		}

		/// <summary>
		/// 一文字ずつ読む JSON 読み手.
		/// </summary>
		private class Reader
		{
			private string	m_text;
			private int		m_pos;

			public Reader( string text )
			{
				if( text == null ){
					throw new ArgumentNullException( "text" );
				}
				m_text = text;
				m_pos = 0;
				// BOM は読み飛ばす
				if( m_text.Length > 0 && m_text[0] == '\uFEFF' ){
					m_pos = 1;
				}
			}

			public bool IsEnd() { return m_pos >= m_text.Length; }

			public void SkipSpace()
			{
				while( m_pos < m_text.Length && char.IsWhiteSpace( m_text[m_pos] ) ){
					m_pos++;
				}
			}

			private char Peek()
			{
				// Every read past the end goes through here, so truncated text ends as a
				// FormatException that UnSerialize catches.
				if( m_pos >= m_text.Length ){
					throw new FormatException( "unexpected end of JSON text" );
				}
				return m_text[m_pos];
			}

			private void Expect( char c )
			{
				if( Peek() != c ){
					throw new FormatException( "expected '" + c + "' at " + m_pos );
				}
				m_pos++;
			}

			/// <summary>
			/// 値を一つ読む. JSON の null は null を返す.
			/// </summary>
			public aeJsonData ReadValue()
			{
				SkipSpace();
				char c = Peek();
				if( c == '{' ){
					return ReadObject();
				}
				if( c == '[' ){
					return ReadArray();
				}
				if( c == '"' ){
					return ReadString();
				}
				if( c == '-' || ( '0' <= c && c <= '9' ) ){
					return ReadNumber();
				}
				// The returned bool is converted implicitly to aeJsonData by the return type.
				if( ReadWord( "true" ) ){
					return true;
				}
				if( ReadWord( "false" ) ){
					return false;
				}
				if( ReadWord( "null" ) ){
					return null;
				}
				throw new FormatException( "unexpected character '" + c + "' at " + m_pos );
			}

			private bool ReadWord( string word )
			{
				if( string.CompareOrdinal( m_text, m_pos, word, 0, word.Length ) == 0 ){
					m_pos += word.Length;
					return true;
				}
				return false;
			}

			private aeJsonData ReadObject()
			{
				aeJsonData data = aeJsonData.NewObjectJsonData();
				Expect( '{' );
				SkipSpace();
				if( Peek() == '}' ){
					m_pos++;
					return data;
				}
				while( true ){
					SkipSpace();
					// The key must be a quoted string. After a trailing comma this finds '}' and
					// fails, so "{"a":1,}" is an error.
					string key = ReadStringText();
					SkipSpace();
					Expect( ':' );
					// If a key appears twice it is assigned twice, and the later value is the one
					// set last.
					data[ key ] = ReadValue();
					SkipSpace();
					if( Peek() == ',' ){
						m_pos++;
						continue;
					}
					Expect( '}' );
					return data;
				}
			}

			private aeJsonData ReadArray()
			{
				aeJsonData data = aeJsonData.NewArrayJsonData();
				Expect( '[' );
				SkipSpace();
				if( Peek() == ']' ){
					m_pos++;
					return data;
				}
				while( true ){
					// After a trailing comma ReadValue sees ']' and throws, so "[1,]" is an error.
					data.Add( ReadValue() );
					SkipSpace();
					if( Peek() == ',' ){
						m_pos++;
						continue;
					}
					Expect( ']' );
					return data;
				}
			}

			private aeJsonData ReadString()
			{
				return ReadStringText();
			}

			private string ReadStringText()
			{
				Expect( '"' );
				StringBuilder builder = new StringBuilder();
				while( true ){
					char c = Peek();
					m_pos++;
					if( c == '"' ){
						return builder.ToString();
					}
					if( c != '\\' ){
						builder.Append( c );
						continue;
					}
					char e = Peek();
					m_pos++;
					switch( e ){
					case '"':	builder.Append( '"' );	break;
					case '\\':	builder.Append( '\\' );	break;
					case '/':	builder.Append( '/' );	break;
					case 'b':	builder.Append( '\b' );	break;
					case 'f':	builder.Append( '\f' );	break;
					case 'n':	builder.Append( '\n' );	break;
					case 'r':	builder.Append( '\r' );	break;
					case 't':	builder.Append( '\t' );	break;
					case 'u':
						// The length is checked before Substring. Bad hex digits still throw from
						// int.Parse and are caught by UnSerialize.
						if( m_pos + 4 > m_text.Length ){
							throw new FormatException( "bad \\u escape" );
						}
						// Each escape becomes one UTF-16 char, so a surrogate pair written as two
						// escapes rebuilds the original character.
						builder.Append( (char)int.Parse( m_text.Substring( m_pos, 4 ), NumberStyles.HexNumber, CultureInfo.InvariantCulture ) );
						m_pos += 4;
						break;
					default:
						throw new FormatException( "bad escape '\\" + e + "'" );
					}
				}
			}

			/// <summary>
			/// 数値. 小数点・指数があれば double、int に収まれば int、収まらなければ long.
			/// </summary>
			private aeJsonData ReadNumber()
			{
				int start = m_pos;
				bool is_real = false;
				while( m_pos < m_text.Length ){
					char c = m_text[m_pos];
					if( ( '0' <= c && c <= '9' ) || c == '-' || c == '+' ){
						m_pos++;
					}
					else if( c == '.' || c == 'e' || c == 'E' ){
						is_real = true;
						m_pos++;
					}
					else{
						break;
					}
				}
				string text = m_text.Substring( start, m_pos - start );
				// "12" gives int, "3000000000" gives long, "99999999999999999999" falls through to
				// double, and "1.5" or "1e3" give double.
				if( is_real == false ){
					int int_val;
					if( int.TryParse( text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int_val ) ){
						return int_val;
					}
					long long_val;
					if( long.TryParse( text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long_val ) ){
						return long_val;
					}
				}
				// The invariant culture keeps '.' as the decimal point whatever the device locale
				// is.
				return double.Parse( text, NumberStyles.Float, CultureInfo.InvariantCulture );
			}
		}
	}
}
