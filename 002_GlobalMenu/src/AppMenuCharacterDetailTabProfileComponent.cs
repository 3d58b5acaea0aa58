/*
 * Shows a unit's profile text in a scrollable area of the character detail screen. Initialize
 * stores the text and requires a UIScrollView on the text area. It then activates the tab and
 * writes the text into the label, resizing the label's collider and resetting the scroll position.
 * OnShow and OnHide toggle the tab's own GameObject.
 */
using UnityEngine;

public class AppMenuCharacterDetailTabProfileComponent : AppMonoBehaviourBaseMenuBaseExtend 
{
	#region Sub Class

	public struct sSettingInfo
	{
		public string text;
	}

	#endregion
	#region Variable

	[SerializeField]
	private GameObject m_textAreaObj = null;
	[SerializeField]
	private aeNGUILabelExtend m_textCom = null;

	private sSettingInfo m_settingInfo;
	private GameObject m_textItemObj = null;
	private UIScrollView m_scrollCom = null;

	#endregion
	#region Method

	/// <summary>
	/// 解放処理
	/// </summary>
	public void Release()
	{
		if( m_textItemObj != null )
		{
			Destroy( m_textItemObj );
			m_textItemObj = null;
		}
	}

	/// <summary>
	/// アップデート.
	/// </summary>
	private void Update()
	{
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public bool Initialize( sSettingInfo info )
	{
		m_settingInfo = info;

		// When the text area has no UIScrollView, Initialize fails before activating the tab or
		// setting any text.
		m_scrollCom = m_textAreaObj.GetComponent<UIScrollView>();
		if (m_scrollCom == null)
		{
			return false;
		}

		gameObject.SetActive( true );

		if( CreateTextItem() == false )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// テキストアイテム生成.
	/// </summary>
	private bool CreateTextItem()
	{
		if( m_textCom == null )
		{
			return false;
		}

		m_textCom.text = m_settingInfo.text;

		BoxCollider boxCollider = m_textCom.gameObject.GetComponent<BoxCollider>();
		if( boxCollider != null )
		{
			// The collider is sized from the label's width and height after the text is assigned,
			// so its touch area matches the label.
			boxCollider.size = new Vector3( m_textCom.width, m_textCom.height, 0 );
		}
		
		// スクロールの一番上までスクロールさせる.
		m_scrollCom.ResetPosition();

		return true;
	}

	/// <summary>
	/// アイテムのリセット.
	/// </summary>
	public void ResetItem()
	{
		if( m_textItemObj == null )
		{
			return;
		}

		m_textItemObj.SetActive( false );
		m_textItemObj.transform.parent = null;
	}

	#endregion
	#region Implementation of IMenu
	
	/// <summary>
	/// 表示.
	/// </summary>
	public override void OnShow()
	{
		gameObject.SetActive( true );
	}
	
	/// <summary>
	/// 非表示.
	/// </summary>
	public override void OnHide()
	{
		gameObject.SetActive( false );
	}
	
	#endregion
}
