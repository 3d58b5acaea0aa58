/*
 * Maps the five known attribute ids 11, 12, 13, 21 and 22 to their decimal strings; any other id
 * yields an empty string.
 */
using System.Collections.Generic;

public class AppModuleAttr
{
	private static Dictionary<int, string> m_attr_names = new Dictionary<int, string>()
	{
		{ 11, "11" },
		{ 12, "12" },
		{ 13, "13" },
		{ 21, "21" },
		{ 22, "22" }
	};
	
	public static string GetAttrString( int attr )
	{
		if( m_attr_names.ContainsKey( attr ) )
			return m_attr_names[attr];
		
		return string.Empty;
	}
}
