/*
 * Sets up one shop base menu row from a type code. It writes the row's label from a localized
 * message and switches the button style between active and inactive. The business row is set
 * active, while each recovery row turns inactive once its current stamina has reached the matching
 * maximum. GetSize reports the box collider's width and height as the row size.
 */
using UnityEngine;

//==============================================================================
// class
//==============================================================================
public class AppShopBaseItem : aeMonoBehaviourBaseExtend
{
	public const int		TYPE_BUSINESS			= 0;	// 法人
	public const int		TYPE_ACTION_RECOVERY	= 1;
	public const int		TYPE_SPIRIT_RECOVERY	= 2;

	int						m_type;
	
	//------------------------------------------------------------------
	// Use this for initialization
	void Start ()
	{

	}

	//------------------------------------------------------------------
	// Update is called once per frame
	void Update ()
	{

	}

	//------------------------------------------------------------------
	public bool InitItem
	(
		int type
	)
	{
		// The type is stored before the component check, so GetItemType returns it even when setup
		// fails.
		m_type = type;

		AppButtonStyleComponent buttonCom = base.gameObject.GetComponent<AppButtonStyleComponent>();
		
		if ( buttonCom == null ) {
			return false;
		}

		AppUserData userData = AppApplicationManager.GetUserDataInstance();

		// An unknown type leaves the label and style untouched but still returns true.
		switch ( m_type ) {
		case TYPE_BUSINESS:
			buttonCom.SetLabelText( 0, AppLocalize.GetInstance().GetMsg( 1253 ) );
			// 必ず出すので未処理
			SetActivePanel( true );
			break;
		case TYPE_ACTION_RECOVERY:
			buttonCom.SetLabelText( 0, AppLocalize.GetInstance().GetMsg( 1208 ) );
			// With stamina 50 and a maximum of 50 the row is inactive; at 49 it is active.
			if ( GlobalMenu.AppGlobalMenu.Instance().GetStaminaComponent().GetUserStamina() >= userData.GetStaminaMax() ) {
				SetActivePanel( false );
			}
			else {
				SetActivePanel( true );
			}
			break;
		case TYPE_SPIRIT_RECOVERY:
			buttonCom.SetLabelText( 0, AppLocalize.GetInstance().GetMsg( 1207 ) );
			if ( GlobalMenu.AppGlobalMenu.Instance().GetPvpStaminaComponent().GetUserStamina() >= userData.GetSpiritMax() ) {
				SetActivePanel( false );
			}
			else {
				SetActivePanel( true );
			}
			break;
		}
		return true;
	}

	//------------------------------------------------------------------
	bool SetActivePanel
	(
		bool state
	)
	{
		AppModuleSpriteHelper.SetActiveButtonStyle( base.gameObject, state );
		return true;
	}

	//------------------------------------------------------------------
	public int GetItemType
	(
	)
	{
		return m_type;
	}

	//------------------------------------------------------------------
	public Vector2 GetSize
	(
	)
	{
		// Returns zero without a BoxCollider; only the x and y of the collider size are used.
		BoxCollider colliderCom = base.gameObject.GetComponent<BoxCollider>();
		if ( colliderCom == null ) {
			return Vector2.zero;
		}
		Vector3 scale = colliderCom.size;
		return new Vector2( scale.x, colliderCom.size.y );
	}
}
