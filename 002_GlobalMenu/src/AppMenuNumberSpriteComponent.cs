using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Draws an integer or float as a row of digit sprites, with an optional header, footer and decimal
/// point placed next to the visible digits.
/// </summary>
public class AppMenuNumberSpriteComponent : aeMonoBehaviourBaseExtend 
{
	/* Public variable */
	[SerializeField]
	public stSettingInfo SETTING;

	[SerializeField]
	public stDotInfo DOT;

	[SerializeField]
	public aeNGUISpriteExtend[] SPRITE;

	[SerializeField]
	public string SPRITE_NAME;

	[SerializeField]
	public bool IS_ZERO_FILL;

	[SerializeField]
	public bool IS_LEFT_ALIGNED;

	[SerializeField]
	public bool IS_CENTERING;

	[SerializeField]
	public GameObject CENTER_POS_OBJ;

	/* Digits up to this index are currently moved right for the dot */
	int shifted_dot_index = -1;

	/* Make sprite */
	public void CreateSprite(int value)
	{
		/* Sprite settings */
		AppModuleSpriteHelper.SetDigitsSpriteName(value, SPRITE, SPRITE_NAME, IS_ZERO_FILL, IS_LEFT_ALIGNED);

		/* Adjust the position of the given sprite */
		if(SETTING.header != null)
		{
			GameObject digit = null;
			// The header goes beside the last active sprite in the array and the footer beside the
			// first, so the array is laid out in reverse of reading order.
			for(int i = SPRITE.Length - 1; i >= 0; i--)
			{
				if(SPRITE[i].gameObject.activeSelf == true)
				{
					digit = SPRITE[i].gameObject;
					break;
				}
			}
			// If no sprite is active, the header is left where it was.
			if(digit != null)
			{
				aeGameObject.SetLocalPosition(SETTING.header, (aeGameObject.GetLocalPosition(digit) + SETTING.header_distance));
			}
		}
		if(SETTING.footer != null)
		{
			GameObject digit = null;
			for(int i = 0; i < SPRITE.Length; i++)
			{
				if(SPRITE[i].gameObject.activeSelf == true)
				{
					digit = SPRITE[i].gameObject;
					break;
				}
			}
			if(digit != null)
			{
				aeGameObject.SetLocalPosition(SETTING.footer, (aeGameObject.GetLocalPosition(digit) + SETTING.footer_distance));
			}
		}

		if(IS_CENTERING == true)
		{
			// Sentinel meaning "no edge found"; a real local position equal to this vector would
			// be taken as missing.
			Vector3 none_vec = new Vector3(10000.0f, 10000.0f, 10000.0f);
			Vector3 start_vec = none_vec;
			Vector3 end_vec = none_vec;

			if(SETTING.header != null && SETTING.header.activeSelf == true)
			{
				start_vec = aeGameObject.GetLocalPosition(SETTING.header);

				/* Center/Left Align */
				aeNGUISpriteExtend temp = aeGameObject.GetComponent<aeNGUISpriteExtend>(SETTING.header);
				if(temp != null)
				{
					// Subtracting half the width turns a centre position into the left edge, which
					// assumes a centred pivot.
					start_vec.x = (start_vec.x - ((float)temp.width / 2));
				}
			}
			if(start_vec == none_vec)
			{
				/* Replace with sprite information */
				for(int i = SPRITE.Length - 1; i >= 0; i--)
				{
					if(SPRITE[i].gameObject.activeSelf == true)
					{
						start_vec = aeGameObject.GetLocalPosition(SPRITE[i].gameObject);
						/* Center/Left Align */
						start_vec.x = (start_vec.x - ((float)SPRITE[i].width / 2));
						break;
					}
				}
			}

			if(SETTING.footer != null && SETTING.footer.activeSelf == true)
			{
				end_vec = aeGameObject.GetLocalPosition(SETTING.footer);

				/* Center/Right Align */
				aeNGUISpriteExtend temp = aeGameObject.GetComponent<aeNGUISpriteExtend>(SETTING.footer);
				if(temp != null)
				{
					end_vec.x = (end_vec.x + ((float)temp.width / 2));
				}
			}
			if(end_vec == none_vec)
			{
				/* Replace with sprite information */
				for(int i = 0; i < SPRITE.Length; i++)
				{
					if(SPRITE[i].gameObject.activeSelf == true)
					{
						end_vec = aeGameObject.GetLocalPosition(SPRITE[i].gameObject);
						/* Center/Right Align */
						end_vec.x = (end_vec.x + ((float)SPRITE[i].width / 2));
						break;
					}
				}
			}

			// Centring is skipped when neither a header nor any active digit gives an edge.
			if(start_vec != none_vec && end_vec != none_vec)
			{
				/* Calculate the center point */
				Vector3 center_pos = (end_vec + ((start_vec - end_vec) / 2));

				/* Move each sprite according to the center point */
				Vector3 diff = (aeGameObject.GetLocalPosition(CENTER_POS_OBJ) - (center_pos));
				if(SETTING.header != null)
				{
					AddDiff(SETTING.header, diff);
				}
				if(SETTING.footer != null)
				{
					AddDiff(SETTING.footer, diff);
				}
				for(int i = 0; i < SPRITE.Length; i++)
				{
					AddDiff(SPRITE[i].gameObject, diff);
				}
			}
		}
	}
	/// <summary>
	/// The float overload scales the value up until it has no fractional part, counting the shifts
	/// in dot_pos. For example, 1.25 becomes 125 with dot_pos 2.
	/// </summary>
	public void CreateSprite(float val)
	{
		/* Move back the digits shifted for the previous dot */
		for(int i = 0; i <= shifted_dot_index; i++)
		{
			AddDiff(SPRITE[i].gameObject, -DOT.sprite_move_right_diff);
		}
		shifted_dot_index = -1;

		/* Make the number of digits appear at maximum */
		int dot_pos = 0;
		float value = val;
		for(int i = 0; i < SPRITE.Length; i++)
		{
			// The loop stops after SPRITE.Length shifts, so a value with a longer fraction keeps
			// its remaining fraction until the cast below drops it.
			if(((int)value * 10.0f) != (value * 10.0f))
			{
				value = value * 10;
				dot_pos++;
			}
			else
			{
				break;
			}
		}
		/* Verification of the number of digits */
		float temp_value = value;
		// Counts how many characters the integer part has beyond the sprite count. A minus sign
		// also counts toward this.
		int prefix_len = (((long)temp_value).ToString().Length - SPRITE.Length);
		if(prefix_len > 0)
		{
			/* Truncate to maximum number of digits */
			string temp = ((long)value).ToString().Remove(SPRITE.Length);
			value = int.Parse(temp);

			/* Synchronize the number of digits made */
			dot_pos = (dot_pos - prefix_len);
		}
		// The digits are laid out before the dot is placed, because the dot's placement reads the
		// active sprites that this call sets.
		CreateSprite((int)value);

		if(DOT.dot == null)
		{
			return;
		}

		/* The decimal point position is valid */
		if((0 < dot_pos)
		&& (dot_pos < SPRITE.Length))
		{
			int dot_index = -1;
			// Walks the active digits from the ones place upward; the dot sits after the
			// dot_pos-th fractional digit.
			for(int i = 0; i < SPRITE.Length; i++)
			{
				if(SPRITE[i].gameObject.activeSelf == true)
				{
					dot_pos--;
					if(dot_pos <= 0)
					{
						dot_index = i;
						break;
					}
				}
			}

			if(dot_index > -1)
			{
				/* Move each sprite */
				for(int i = 0; i <= dot_index; i++)
				{
					AddDiff(SPRITE[i].gameObject, DOT.sprite_move_right_diff);
				}
				shifted_dot_index = dot_index;

				/* Points 'On' */
				aeGameObject.SetActive(DOT.dot, true);
				aeGameObject.SetLocalPosition(DOT.dot, (new Vector3(aeGameObject.GetLocalPosition(SPRITE[dot_index].gameObject).x, aeGameObject.GetLocalPosition(DOT.dot).y, 0.0f) +  DOT.dot_pos));
			}
			else
			{
				/* Points 'Off' */
				aeGameObject.SetActive(DOT.dot, false);
			}
		}
		else
		{
			/* Points 'Off' */
			aeGameObject.SetActive(DOT.dot, false);
		}
	}

	/// <summary>
	/// Keeps the last character of each sprite name, which is the digit, and swaps everything
	/// before it for the prefix.
	/// </summary>
	public void ChangeSprite(string prefix)
	{
		for(int i = 0; i < SPRITE.Length; i++)
		{
			SPRITE[i].spriteName = (prefix + SPRITE[i].spriteName[SPRITE[i].spriteName.Length - 1]);
		}
	}

	/* Add diff */
	void AddDiff(GameObject obj, Vector3 diff)
	{
		aeGameObject.SetLocalPosition(obj, (aeGameObject.GetLocalPosition(obj) + diff));
	}

	/* Set Alpha */
	public void SetAlpha(float alpha)
	{
		/* Number sprite */
		if(SPRITE != null)
		{
			for(int i = 0; i < SPRITE.Length; i++)
			{
				SPRITE[i].alpha = alpha;
			}
		}

		/* Header sprite */
		if(SETTING.header != null)
		{
			aeNGUISpriteExtend header = aeGameObject.GetComponent<aeNGUISpriteExtend>(SETTING.header);
			if(header != null)
			{
				header.alpha = alpha;
			}
		}

		/* Footer sprite */
		if(SETTING.footer != null)
		{
			aeNGUISpriteExtend footer = aeGameObject.GetComponent<aeNGUISpriteExtend>(SETTING.footer);
			if(footer != null)
			{
				footer.alpha = alpha;
			}
		}
	}

	/* Get Setting  */
	public stSettingInfo GetSettingInfo()
	{
		return SETTING;
	}

	/* Get Sprites */
	public aeNGUISpriteExtend[] GetSprites()
	{
		return SPRITE;
	}

	public string GetSpriteName()
	{
		return SPRITE_NAME;
	}

	public bool GetIsZeroFill()
	{
		return IS_ZERO_FILL;
	}

	public bool GetIsLeftAligned()
	{
		return IS_LEFT_ALIGNED;
	}

	/* Definition */
	[Serializable]
	public struct stSettingInfo
	{
		/* Public variable */
		public GameObject header;

		public Vector3 header_distance;

		public GameObject footer;

		public Vector3 footer_distance;
	}

	[Serializable]
	public struct stDotInfo
	{
		/* Public variable */
		public GameObject dot;
	
		public Vector3 dot_pos;

		public Vector3 sprite_move_right_diff;
	}
	
}
