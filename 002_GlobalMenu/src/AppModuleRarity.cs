/*
 * Maps rarity codes to rank strings through a fixed table, e.g. 121 gives "3". Unknown codes give
 * an empty string.
 */
using System.Collections.Generic;

public class AppModuleRarity
{
	private static Dictionary<int, string> m_rarity_names = new Dictionary<int, string>()
		{
			{ 101, "1"},
			{ 111, "2"},
			{ 121, "3"},
			{ 131, "4"}
		};

	public AppModuleRarity()
	{
	}

	public static string GetRarityString(int rarity)
	{
		if (m_rarity_names.ContainsKey(rarity))
		{
			return m_rarity_names[rarity];
		}
		return string.Empty;
	}
}
