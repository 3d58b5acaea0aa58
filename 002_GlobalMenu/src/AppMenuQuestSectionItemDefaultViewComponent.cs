/*
 * Fills the full-view part of a quest-section entry. It shows the stamina cost as text, chooses
 * the rank sprite from the clear rank, and marks each condition slot as achieved or not from
 * add_cond by index.
 */
using UnityEngine;

/// <summary>
/// クエスト項目 全表示部.
/// </summary>
public class AppMenuQuestSectionItemDefaultViewComponent : aeMonoBehaviourBase {

	//=========================================================================
	//publicメンバ変数.
	//=========================================================================
	[SerializeField]
	public aeNGUILabelExtend ACT;
	[SerializeField]
	public aeNGUISpriteExtend RANK;
	[SerializeField]
	public aeNGUISpriteExtend[] CONDITIONS;
	
	/// <summary>
	/// 削除時コールバック.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	/// <summary>
	/// 項目初期化.
	/// </summary>
	public void InitItem( AppMenuQuestSectionComponent.stQuestSectionUserInfo info) 
	{
		this.ACT.text = info.quest_section_master.GetConsumeStamina().ToString();
		this.ACT.SetDimensions();
		
		// Clear rank values other than the listed cases leave RANK as it was.
		switch((AppDataConst.eClearRank)(info.clear_rank))
		{
			case AppDataConst.eClearRank.None :
			{
				// With no clear rank the sprite is blanked and hidden, and the four ranks each
				// show their own sprite.
				this.RANK.spriteName = string.Empty;
				this.RANK.gameObject.SetActive(false);
			}
			break;
			
			case AppDataConst.eClearRank.C :
			{
				this.RANK.spriteName = "uic_chrc";
				this.RANK.gameObject.SetActive(true);
			}
			break;
				
			case AppDataConst.eClearRank.B :
			{
				this.RANK.spriteName = "uic_chrb";
				this.RANK.gameObject.SetActive(true);
			}
			break;
				
			case AppDataConst.eClearRank.A :
			{
				this.RANK.spriteName = "uic_chra";
				this.RANK.gameObject.SetActive(true);
			}
			break;
			
			case AppDataConst.eClearRank.S :
			{
				this.RANK.spriteName = "uic_chrs";
				this.RANK.gameObject.SetActive(true);
			}
			break;
		}
		
		for(int i = 0; i < this.CONDITIONS.Length; i++)
		{
			// This uses the same rule as the conditions view: slots beyond a null or short
			// add_cond, or with any flag other than 1, show as unachieved.
			if( info.add_cond != null && info.add_cond.Count > i && info.add_cond[i] == 1 )
			{
				this.CONDITIONS[i].spriteName = "uic_chc1";	// 達成済み
			}
			else
			{
				this.CONDITIONS[i].spriteName = "uic_chc0";	// 未達成
			}
		}
	}
}
