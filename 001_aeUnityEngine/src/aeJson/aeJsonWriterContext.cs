/*
 * Holds the state of one level of a JSON writer: an item count, a padding amount, and array,
 * object and cursor-value flags. All of it is read and written through plain getters and setters.
 */
namespace aeJson {
	public class aeJsonWriterContext {
		private int m_count;
		private int m_padding;
		private bool m_is_array;
		private bool m_is_object;
		private bool m_is_cursor_value;

		public int GetCount(){ return m_count; }
		public void SetCount( int val ){ m_count = val; }
		/// <summary>
		/// Goes through GetCount and SetCount, so a negative val lowers the count.
		/// </summary>
		public void AddCount( int val ){ this.SetCount( this.GetCount() + val ); }

		public int  GetPadding(){ return m_padding; }
		public void SetPadding( int val ){ m_padding = val; }

		public bool IsArray() { return m_is_array; }
		public void SetIsArray( bool flag ) { m_is_array = flag; }

		public bool IsObject() { return m_is_object; }
		public void SetIsObject( bool flag ) { m_is_object = flag; }

		public bool IsCursorValue() { return m_is_cursor_value; }
		public void SetCursorValue( bool flag ) { m_is_cursor_value = flag; }
	}
}
