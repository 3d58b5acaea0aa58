/*
 * Lays out a fraction made of two number-sprite groups, shifting one group by a number of sprite
 * steps equal to how many of the other's sprite slots are inactive. SetFraction(a, b) fills the
 * sprites, then SetFraction() restores the recorded start positions before applying the shift, so
 * repeated calls do not accumulate offsets.
 */
using UnityEngine;

public class AppMenuFractionComponent : MonoBehaviour {
	
	public AppMenuNumberSpriteComponent DENOMINATOR_PARENT;
    public AppMenuNumberSpriteComponent NUMERATOR_PARENT;
	public Vector3 SPACE;
	
	/// <summary>
	/// The 10000 vector marks a position that has not been recorded yet.
	/// </summary>
	private Vector3 m_denominator_parent_pos = new Vector3(10000.0f, 10000.0f, 10000.0f);
	private Vector3 m_numerator_parent_pos = new Vector3(10000.0f, 10000.0f, 10000.0f);

	private void RecordFirstPos() {
		// Records only once, on the first call, while both positions are still at the marker.
		if(m_denominator_parent_pos != new Vector3(10000.0f, 10000.0f, 10000.0f)) return;
		if(m_numerator_parent_pos != new Vector3(10000.0f, 10000.0f, 10000.0f)) return;
		
		m_denominator_parent_pos = aeGameObject.GetLocalPosition(DENOMINATOR_PARENT.gameObject);
		m_numerator_parent_pos = aeGameObject.GetLocalPosition(NUMERATOR_PARENT.gameObject);
	}
	
	public bool SetFraction() {
		if(DENOMINATOR_PARENT == null) {
			return false;
		}
		if(NUMERATOR_PARENT == null) {
			return false;
		}
		
		RecordFirstPos();
		aeGameObject.SetLocalPosition(DENOMINATOR_PARENT.gameObject, m_denominator_parent_pos);
		aeGameObject.SetLocalPosition(NUMERATOR_PARENT.gameObject, m_numerator_parent_pos);

		// Counts inactive numerator sprites from index 0 up to the first active one and moves the
		// denominator by that many steps of the spacing between sprites 0 and 1; for example, 2
		// inactive slots 20 apart move it by 40.
		if(NUMERATOR_PARENT.IS_LEFT_ALIGNED) {
			int num = 0;
			aeNGUISpriteExtend[] sprites = NUMERATOR_PARENT.GetSprites();
			if(sprites != null && sprites.Length > 1) {
				for(int i = 0;i<sprites.Length;++i) {
					if(sprites[i].gameObject.activeSelf) {
						break;
					}
					num++;
				}
				AddDiff(DENOMINATOR_PARENT.gameObject, (aeGameObject.GetLocalPosition(sprites[1].gameObject)
					-  aeGameObject.GetLocalPosition(sprites[0].gameObject)) * (float)num);
			}
			
		}
		else {
			// Otherwise counts inactive denominator sprites from the end and moves the numerator
			// by that many steps in the sprite 1 to sprite 0 direction.
			int num = 0;
			aeNGUISpriteExtend[] sprites = DENOMINATOR_PARENT.GetSprites();
			if(sprites != null && sprites.Length > 1) {
				for(int i = sprites.Length-1;i>=0;--i) {
					if(sprites[i].gameObject.activeSelf) break;
					num++;
				}
				AddDiff(NUMERATOR_PARENT.gameObject, (aeGameObject.GetLocalPosition(sprites[0].gameObject)
					-  aeGameObject.GetLocalPosition(sprites[1].gameObject)) * (float)num);
			}
		}
		
		DENOMINATOR_PARENT.SetActive(true);
        NUMERATOR_PARENT.SetActive(true);
		return true;
	}
	
	private void AddDiff(GameObject obj, Vector3 diff) {
		aeGameObject.SetLocalPosition(obj, aeGameObject.GetLocalPosition(obj) + diff);
	}
	
	/// <summary>
	/// a goes to the numerator and b to the denominator; the layout then runs as in SetFraction().
	/// </summary>
	public bool SetFraction(int a, int b) {
		
		if(DENOMINATOR_PARENT == null) {
			return false;
		}
		if(NUMERATOR_PARENT == null) {
			return false;
		}
		
		NUMERATOR_PARENT.CreateSprite(a);
		DENOMINATOR_PARENT.CreateSprite(b);
	
		return SetFraction();
	}
}
