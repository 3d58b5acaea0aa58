/*
 * AddCount raises the count by one and redraws it with one sprite per digit, the ones digit on
 * SPRITES[0]: a count of 7 shows 7 on the first sprite and hides the rest, and a count with more
 * digits than sprites shows only its lowest digits.
 */
using UnityEngine;
using UnityEngine.Assertions;


public class AppBattleGetIteCountComponent : aeMonoBehaviourBase
{
	[SerializeField]
	private aeNGUISpriteExtend[] SPRITES; //0ｹﾀ, 1ｹﾀ, 10ｹﾀ
	private int m_count;
	public void AddCount()
	{
		this.m_count++;
		
		int len = this.m_count.ToString().Length;
		string str = this.m_count.ToString();
		int num = 0;
		for (int i = 0; i < this.SPRITES.Length; i++) {
			if (len > num) {
				this.SPRITES[i].spriteName = "uco_nor" + str.Substring(str.Length - i - 1, 1);
				num++;
				aeGameObject.SetActive(this.SPRITES[i].gameObject, true);
			} else {
				aeGameObject.SetActive(this.SPRITES[i].gameObject, false);
			}
		}
	}
}
