// Stand-in for NGUI's UIAtlas: a named list of sprite rectangles on one texture; looks sprites up
// by name. Nothing is drawn, the material and texture are only kept.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[SerializeField] private Material material;
	[SerializeField] private List<UISpriteData> mSprites = new List<UISpriteData>();

	public List<UISpriteData> spriteList
	{
		get { return mSprites; }
		set { mSprites = value ?? new List<UISpriteData>(); }
	}

	public Material spriteMaterial
	{
		get { return material; }
		set { material = value; }
	}

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) {
			return null;
		}
		for (int i = 0; i < mSprites.Count; ++i) {
			if (mSprites[i] != null && mSprites[i].name == name) {
				return mSprites[i];
			}
		}
		return null;
	}

	/// <summary>Names of all the sprites.</summary>
	public BetterList<string> GetListOfSprites()
	{
		return GetListOfSprites(null);
	}

	/// <summary>Names of the sprites that contain the match text (all of them for null or empty).</summary>
	public BetterList<string> GetListOfSprites(string match)
	{
		BetterList<string> list = new BetterList<string>();
		for (int i = 0; i < mSprites.Count; ++i) {
			UISpriteData s = mSprites[i];
			if (s == null || string.IsNullOrEmpty(s.name)) {
				continue;
			}
			if (string.IsNullOrEmpty(match) || s.name.IndexOf(match, System.StringComparison.OrdinalIgnoreCase) >= 0) {
				list.Add(s.name);
			}
		}
		return list;
	}
}
