/*
 * Fills one row of the purchase list from an AppProductData: its title, its price in yen and
 * whether its buy button can be pressed. The button is greyed out and its collider switched off
 * when buying the item's count would push the user's diamonds over the maximum. GetButtonObject,
 * GetProductData and GetSize let the list data source register the button, read the product back
 * and size the rows.
 */
using UnityEngine;

public class AppBuyListItem : aeMonoBehaviourBaseExtend
{
	[SerializeField]
	GameObject			m_iconObj;
	[SerializeField]
	GameObject			m_titleTextObj;
	[SerializeField]
	GameObject			m_numTextObj;
	[SerializeField]
	GameObject			m_priceTextObj;
	[SerializeField]
	GameObject			m_buyBtnObj;

	AppProductData		m_itemData;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	//------------------------------------------------------------------
	public bool InitItem
	(
		AppProductData data
	)
	{
		m_itemData = data;
		// Re-enables this component and the row sprite each time a row is set up.
		this.enabled = true;
		aeNGUISpriteExtend spriteCom = this.gameObject.GetComponent <aeNGUISpriteExtend> ();
		if ( spriteCom != null ) {
			spriteCom.enabled = true;
		}

		// Title設定
		if ( m_titleTextObj != null ) {
			aeNGUILabelExtend labelCom = m_titleTextObj.GetComponent <aeNGUILabelExtend> ();
			if ( labelCom != null ) {
				labelCom.text = m_itemData.GetName();
				labelCom.SetDimensions();
			}
		}

		// 値段表記変更
		if ( m_priceTextObj != null ) {
			aeNGUILabelExtend labelCom = m_priceTextObj.GetComponent <aeNGUILabelExtend> ();
			if ( labelCom != null ) {
				// The price is prefixed with a backslash, which is then swapped for '¥', so a
				// price of 120 shows as ¥120.
				labelCom.text = "\\" + m_itemData.GetPrice().ToString();
				labelCom.text = labelCom.text.Replace( '\\', '¥' );
				labelCom.SetDimensions();
			}
		}

		// ボタン有効判定
		if ( m_buyBtnObj != null ) {
			aeNGUISpriteExtend btnSpriteCom = m_buyBtnObj.GetComponent <aeNGUISpriteExtend> ();
			BoxCollider collCom = m_buyBtnObj.GetComponent <BoxCollider> ();
			if ( btnSpriteCom != null &&
				 collCom != null ){
				// The item's count is added to the diamonds held. For example, 90 held plus 20
				// makes 110, which is over a maximum of 100 and disables the button.
				int nowDia = AppApplicationManager.GetUserDataInstance().GetDiamond() + m_itemData.GetCount();
				if ( nowDia <= AppModuleConstHelper.GetDiamondMax() ) {
					btnSpriteCom.color = new Color( 1f, 1f, 1f, 1f );
					collCom.enabled = true;
				}
				else {
					btnSpriteCom.color = new Color( 0.5f, 0.5f, 0.5f, 1f );
					collCom.enabled = false;
				}
			}
		}

		// 個数表示オフ
		if ( m_numTextObj != null ) {
			m_numTextObj.SetActive( false );
		}
		return true;
	}
	
	//------------------------------------------------------------------
	public GameObject GetButtonObject
	(
	)
	{
		return m_buyBtnObj;
	}

	//------------------------------------------------------------------
	public AppProductData GetProductData
	(
	)
	{
		return m_itemData;
	}

	//------------------------------------------------------------------
	public Vector2 GetSize
	(
	)
	{
		// Returns zero when the row has no sprite; callers use the result as the row size.
		aeNGUISpriteExtend gpSprite = base.GetComponent<aeNGUISpriteExtend>();
		if ( gpSprite == null ) {
			return Vector2.zero;
		}
		Vector2 size = new Vector2( gpSprite.width, gpSprite.height );
		return size;
	}
	//------------------------------------------------------------------
	public bool IsBuyEnable
	(
	)
	{
		if ( m_itemData == null ) {
			return false;
		}
		return m_itemData.GetBuyEnableFlg();
	}
}
