/*
 * Holds a copy of one unit row and reports an item size taken from the icon on its face panel
 * object.
 */
using UnityEngine;
///
/// アビリティ一覧アイテム.
///
public class AppMenuAbilityListItem : aeMonoBehaviourBaseExtend
{
	private AppMenuAbilityListComponent.sUnitInfo	m_unit_info;	// 自身のユニット情報.

	[SerializeField]
	private GameObject	m_face_icon_panel_obj;	// アイコン用のオブジェクト

	private Vector2		m_panel_size			= Vector2.zero;
	
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// アイテムの初期化.
	/// </summary>
	/// <param name="data">アイテムデータ.</param>
	/// <returns>trueで成功.</returns>
	public bool InitItem( AppMenuAbilityListComponent.sUnitInfo data )
	{
		// Set copies the row's fields, so later changes to the list's array do not reach this
		// item.
		m_unit_info.Set( data );

		return true;
	}

	public AppAbilityUserData GetUnitInfo()
	{
		return m_unit_info.abilityUserData;
	}

	public Vector2 GetSize()
	{
		// パネルサイズはプレハブごと同じ前提.
		// なので、プレハブの中身にあるものを使用する.
		if( m_panel_size != Vector2.zero )
		{
			return m_panel_size;
		}

		if( m_face_icon_panel_obj == null )
		{
			return Vector2.zero;
		}

		AppMenuAbilityIcon icon = m_face_icon_panel_obj.GetComponent<AppMenuAbilityIcon>();
		if( icon == null )
		{
			return Vector2.zero;
		}

		// Caches the first size read; while the panel or icon is missing, zero is returned and the
		// lookup runs again on the next call.
		m_panel_size = icon.GetSize();

		return m_panel_size;
	}
};
