/*
 * Maps element codes to their display strings through a fixed table. Codes outside the table give
 * an empty string.
 */
using System.Collections.Generic;

public class AppModuleElement
{
	private static Dictionary<int, string> m_element_names = new Dictionary<int, string>()
		{
			{ 11, "11"},
			{ 12, "12"},
			{ 13, "13"},
			{ 21, "21"},
			{ 22, "22"}
		};

	public AppModuleElement()
	{
	}

	public static string GetElementString(int element)
	{
		if (m_element_names.ContainsKey(element))
		{
			return m_element_names[element];
		}
		return string.Empty;
	}
}
