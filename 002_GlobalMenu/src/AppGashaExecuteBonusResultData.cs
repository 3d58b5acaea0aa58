/*
 * Turns a gasha execute response's JSON into bonus result records grouped into sections.
 * UnserializeFromResponseData first clears the caller's list. When the gain_bonus_section property
 * is present, it builds one section list from that property's array elements and appends it. Each
 * element yields an instance holding an additional item type, ID and amount, which the getters
 * below expose. The caller owns and supplies the outer list, and it is filled in place rather than
 * returned.
 */
using System.Collections.Generic;

// GashaExecuteBonusResult型の定義
public class AppGashaExecuteBonusResultData : aeBase
{
	// メンバー変数.
	int	m_additional_item_type;
	int	m_additional_item_id;
	int	m_additional_item_amount;
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppGashaExecuteBonusResultData()
	{
	}

	// レスポンスデータのJSONをアンシリアライズしてインスタンスに反映させる.
	static public void UnserializeFromResponseData
	(
		aeJson.aeJsonData					src_data,
		AppDataConst.eMustExists 			must_exists ,
		List<List<AppGashaExecuteBonusResultData>>	gasha_execute_bonus_result_list_instance
	)
	{
		// JSONを固定で作る.
		aeJson.aeJsonData json_data = src_data;

		// 初期化.
		gasha_execute_bonus_result_list_instance.Clear();
		
		// 展開する前に、そもそもレスポンスにあるかどうか見ておく.
		string bonus_section_key = "gain_bonus_section";
		// If the key is absent the output stays empty after Clear. If it is present but not an
		// array, one empty section is still appended, so callers can tell the two cases apart by
		// count.
		if( json_data.IsExistProperty(bonus_section_key) == true )
		{
			// レスポンスのJSONにあったら.
			aeJson.aeJsonData src_bonus_section_data = json_data[bonus_section_key];
			
			// 1区画.
			List<AppGashaExecuteBonusResultData> bonus_section_list_instance = new List<AppGashaExecuteBonusResultData>();
			
			// 0〜が並んで来る.
			if( src_bonus_section_data.IsArray() )
			{
				// Elements keep their array order, and each one becomes a fresh instance.
				foreach(aeJson.aeJsonData bonus_result_elem_data in src_bonus_section_data)
				{
					AppGashaExecuteBonusResultData bonus_result_elem_instance = new AppGashaExecuteBonusResultData();
					
					// must_exists is passed unchanged to AppDataUtil, so how a missing field is
					// handled is decided there for all three reads.
					bonus_result_elem_instance.m_additional_item_type	= AppDataUtil.GetIntValue( bonus_result_elem_data, "additional_item_type", must_exists );
					bonus_result_elem_instance.m_additional_item_id		= AppDataUtil.GetIntValue( bonus_result_elem_data, "additional_item_id", must_exists );
					bonus_result_elem_instance.m_additional_item_amount	= AppDataUtil.GetIntValue( bonus_result_elem_data, "additional_item_amount", must_exists );
					
					// とりあえず取る.
					bonus_section_list_instance.Add( bonus_result_elem_instance );
				}
			}
		
			//ボーナス区画を格納する.
			gasha_execute_bonus_result_list_instance.Add( bonus_section_list_instance );
		}
	}
	
	/// <summary>
	/// 追加アイテム種別取得.
	/// </summary>
	/// <returns> 追加アイテム種別. </returns>
	public int GetAdditionalItemType()
	{
		return m_additional_item_type;
	}
	/// <summary>
	/// 追加アイテム種別設定.
	/// </summary>
	/// <param name="additional_item_type"> 追加アイテム種別. </param>
	public void SetAdditionalItemType(int additional_item_type)
	{
		m_additional_item_type = additional_item_type;
	}
	
	/// <summary>
	/// 追加アイテムID取得.
	/// </summary>
	/// <returns> 追加アイテムID. </returns>
	public int GetAddTargetId()
	{
		// Returns the additional item ID field despite the AddTarget name; SetAddTargetId writes
		// the same field.
		return m_additional_item_id;
	}
	/// <summary>
	/// 追加アイテムID設定.
	/// </summary>
	/// <param name="additional_item_id"> 追加アイテムID. </param>
	public void SetAddTargetId(int additional_item_id)
	{
		m_additional_item_id = additional_item_id;
	}
	
	/// <summary>
	/// 追加アイテム量取得.
	/// </summary>
	/// <returns> 追加アイテム量. </returns>
	public int GetAdditionalItemAmount()
	{
		return m_additional_item_amount;
	}
	/// <summary>
	/// 追加アイテム量設定.
	/// </summary>
	/// <param name="additional_item_amount"> 追加アイテム量. </param>
	public void SetAdditionalItemAmount(int additional_item_amount)
	{
		m_additional_item_amount = additional_item_amount;
	}
}
