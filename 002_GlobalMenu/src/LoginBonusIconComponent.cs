/*
 * Shows one login-bonus reward slot: an icon sprite chosen by the item's kind, a count label, and
 * two stamp objects whose visibility reflects whether the reward was received and whether that
 * happened now. A caller fills an sSettingInfo and passes it to InitItem, which stores it and then
 * sets the icon, the stamp and the count in that order, warning and returning false at the first
 * failed step. StartStampAnim later reveals the stamp, plays its animation and a sound, and calls
 * SetRno with the StampAnim status. Update reads m_rno0 and, while it holds StampAnim, steps the
 * stamp animator each frame.
 */
using UnityEngine;
using aeAnimationEngine;

/// <summary>
/// ログインボーナス報酬アイコン.
/// </summary>
public class LoginBonusIconComponent : aeMonoBehaviourBaseExtend
{
	#region define

	/// <summary>
	/// アニメーションID.
	/// </summary>
	private enum eAnimID
	{
		/// <summary>
		/// Used as an index into animNameList, so each value must stay below that list's length.
		/// </summary>
		Get = 0,
	}
	
	/// <summary>
	/// 状態.
	/// </summary>
	private enum eStatus
	{
		/// <summary>
		/// Update only acts on StampAnim; any other status read from m_rno0 does nothing per frame.
		/// </summary>
		Invalid = 0,
		Active,
		StampAnim,
	}
	
	/// <summary>
	/// データ用構造体.
	/// </summary>
	public struct sSettingInfo
	{
		public LoginBonusWinComponent.sBonusItemInfo itemInfo;
		public bool isNowStamp;
		public bool isGet;
		
		/// <summary>
		/// セット.
		/// </summary>
		public void Set(LoginBonusIconComponent.sSettingInfo info)
		{
			this.itemInfo.Set(info.itemInfo);
			this.isNowStamp = info.isNowStamp;
			this.isGet = info.isGet;
		}
	}

	#endregion

	#region field

	/// <summary>
	/// アイコン.
	/// </summary>
	[SerializeField]
	private GameObject m_iconObj = null;

	/// <summary>
	/// スタンプ.
	/// </summary>
	[SerializeField]
	private GameObject m_getIconObj = null;

	/// <summary>
	/// スタンプ（受け取り）.
	/// </summary>
	[SerializeField]
	private GameObject m_receiptObj = null;
	
	/// <summary>
	/// 個数.
	/// </summary>
	[SerializeField]
	private AppLabelLineConnectComponent m_number = null;

	/// <summary>
	/// 設定データ.
	/// </summary>
	private LoginBonusIconComponent.sSettingInfo m_settingInfo;

	/// <summary>
	/// スタンプ演出開始.
	/// </summary>
	private bool m_isStartStampAnim = false;

	/// <summary>
	/// アニメーション名.
	/// </summary>
	private string[] animNameList = new string[]
	{	"GetStamp"};

	#endregion

	#region Unity methods
	
	/// <summary>
	/// 開始時の処理.
	/// </summary>
	private void Start()
	{
	}
	
	/// <summary>
	/// 処理更新.
	/// </summary>
	private void Update()
	{
		LoginBonusIconComponent.eStatus status = (LoginBonusIconComponent.eStatus)m_rno0;
		switch(status) 
		{
		case eStatus.StampAnim:
			UpdateStampAnim();
			break;
		}
	}

	/// <summary>
	/// スタンプアニメーション処理更新.
	/// </summary>
	private void UpdateStampAnim()
	{
		if(m_getIconObj == null)
		{
			return;
		}

		// The animator advances only through this Execution call, so the stamp animation moves
		// only while the status stays StampAnim and item info is present.
		if(m_settingInfo.itemInfo.info != null)
		{
			ae2DAnimatorComponent anim = m_getIconObj.GetComponent<ae2DAnimatorComponent>();
			if(anim != null)
			{
				anim.Execution();
			}
		}
	}

	#endregion

	#region public methods
	
	/// <summary>
	/// アイテム初期化処理.
	/// </summary>
	public bool InitItem(LoginBonusIconComponent.sSettingInfo info)
	{
		// The setting is stored before the null check, so even a failing call replaces the
		// previous data that InitStamp, InitNumber and StartStampAnim read.
		m_settingInfo = info;

		// 各アイテムごとのアイコン設定.
		if(m_settingInfo.itemInfo.info == null)
		{
			return false;
		}

		// EventPoint, Food, GashaTicket, Rankname and any unlisted kind leave the sprite
		// untouched, but still go on to the stamp and count steps.
		AppDataConst.eItemKind kind = (AppDataConst.eItemKind)m_settingInfo.itemInfo.info.Item.GetItemKind();
		switch(kind) 
		{
		case AppDataConst.eItemKind.Diamond:
			{
				if(!InitDiamondIcon())
					goto ErrorExit;
			}
			break;
		case AppDataConst.eItemKind.Gold:
			{
				if(!InitGoldIcon())
					goto ErrorExit;
			}
			break;
		case AppDataConst.eItemKind.PoolExp:
			{
				if(!InitPoolExpIcon())
					goto ErrorExit;
			}
			break;
		case AppDataConst.eItemKind.FriendPoint:
			{
				if(!InitFriendPointIcon())
					goto ErrorExit;
			}
			break;
		case AppDataConst.eItemKind.EventPoint:
			break;
		case AppDataConst.eItemKind.CapItem:		// 限界突破アイテム
			{
				if(!InitCapItemIcon())
					goto ErrorExit;
			}
			break;
		case AppDataConst.eItemKind.Food:
			break;
		case AppDataConst.eItemKind.Unit:			// ユニット
			{
				if(!InitUnitIcon())
					goto ErrorExit;
			}
			break;
		case AppDataConst.eItemKind.Ability:		// アビリティ
			{
				if(!InitAbiltyIcon())
					goto ErrorExit;
			}
			break;
		case AppDataConst.eItemKind.Piece:			// かけら
			{
				if(!InitPieceIcon())
					goto ErrorExit;
			}
			break;
		case AppDataConst.eItemKind.GashaTicket:
			break;
		case AppDataConst.eItemKind.Rankname:
			break;
		}

		// スタンプ.
		if(!InitStamp())
		{
			goto ErrorExit;
		}

		// 個数初期化.
		if(!InitNumber())
		{
			goto ErrorExit;
		}

		// 完了.
		return true;
		
		// Steps done before the failure stay applied; for example a Diamond icon is already set
		// even if InitNumber then fails because m_number is unassigned.
		ErrorExit:
		aeDebug.Warning("アイコン作成失敗");
		return false;
	}
	
	/// <summary>
	/// ダイアモンド用アイコンの作成.
	/// </summary>
	private bool InitDiamondIcon()
	{
		// Diamond, Gold, PoolExp and FriendPoint all follow this shape: the same atlas path loaded
		// with tag None and only the sprite name differs. A missing object or sprite component
		// makes InitItem fail.
		if(m_iconObj == null)
		{
			return false;
		}

		aeNGUISpriteExtend sprite = m_iconObj.GetComponent<aeNGUISpriteExtend>();
		if(sprite == null)
		{
			return false;
		}

		// ダイアモンドアイコン初期化処理.

		sprite.atlas = aeResource.Load<UIAtlas>((int)aeResource.eTag.None, "NGUI/UI/LogInBonus/LogInBonus");
		sprite.spriteName = "Dummy_dish";

		return true;
	}

	/// <summary>
	/// ゴールド用アイコンの作成.
	/// </summary>
	private bool InitGoldIcon()
	{
		if(m_iconObj == null)
		{
			return false;
		}

		aeNGUISpriteExtend sprite = m_iconObj.GetComponent<aeNGUISpriteExtend>();
		if(sprite == null)
		{
			return false;
		}
		
		// ゴールドアイコン初期化処理.
		sprite.atlas = aeResource.Load<UIAtlas>((int)aeResource.eTag.None, "NGUI/UI/LogInBonus/LogInBonus");
		sprite.spriteName = "Dummy_coin";
		
		return true;
	}

	/// <summary>
	/// プールEXP用アイコンの作成.
	/// </summary>
	private bool InitPoolExpIcon()
	{
		if(m_iconObj == null)
		{
			return false;
		}
		
		aeNGUISpriteExtend sprite = m_iconObj.GetComponent<aeNGUISpriteExtend>();
		if(sprite == null)
		{
			return false;
		}

		// プールEXPアイコン初期化処理.
		sprite.atlas = aeResource.Load<UIAtlas>((int)aeResource.eTag.None, "NGUI/UI/LogInBonus/LogInBonus");
		sprite.spriteName = "Dummy_Exp";
		
		return true;
	}

	/// <summary>
	/// フレンドポイント用アイコンの作成.
	/// </summary>
	private bool InitFriendPointIcon()
	{
		if(m_iconObj == null)
		{
			return false;
		}
		
		aeNGUISpriteExtend sprite = m_iconObj.GetComponent<aeNGUISpriteExtend>();
		if(sprite == null)
		{
			return false;
		}

		// フレンドポイントアイコン初期化処理.
		sprite.atlas = aeResource.Load<UIAtlas>((int)aeResource.eTag.None, "NGUI/UI/LogInBonus/LogInBonus");
		sprite.spriteName = "Dummy_FP";
		
		return true;
	}

	/// <summary>
	/// 限界突破用アイテム用アイコンの作成.
	/// </summary>
	private bool InitCapItemIcon()
	{
		if(m_iconObj == null)
		{
			return false;
		}
		
		aeNGUISpriteExtend sprite = m_iconObj.GetComponent<aeNGUISpriteExtend>();
		if(sprite == null)
		{
			return false;
		}

		// 限界突破用アイテムの対応.
		AppItemMasterData itemData = (AppItemMasterData)m_settingInfo.itemInfo.info.Item;
		sprite.atlas = aeResource.Load<UIAtlas>(AppModuleItemHelper.GetAtlasName(itemData));
		sprite.spriteName = AppModuleItemHelper.GetSpriteName(itemData);
		
		return true;
	}

	/// <summary>
	/// ユニット用アイコンの作成.
	/// </summary>
	private bool InitUnitIcon()
	{
		if(m_iconObj == null)
		{
			return false;
		}
		
		// Unit, Ability and Piece need an asset already placed in assetsInfo.data. It is cast to
		// GameObject and the atlas is taken from its component, so the cast throws if data holds
		// any other type.
		if(m_settingInfo.itemInfo.assetsInfo.data == null)
		{
			return false;
		}
		
		aeNGUISpriteExtend sprite = m_iconObj.GetComponent<aeNGUISpriteExtend>();
		if(sprite == null)
		{
			return false;
		}
		
		// アイコンの設定.
		sprite.atlas = aeGameObject.GetComponent<UIAtlas>((GameObject)m_settingInfo.itemInfo.assetsInfo.data);
		// The explicit cast requires the item to really be an AppUnitMasterData, which the Unit
		// case in InitItem relies on; the same holds for the Ability and Piece casts below.
		sprite.spriteName = AppModuleUnitHelper.GetIconSpriteName((AppUnitMasterData)m_settingInfo.itemInfo.info.Item);
		
		return true;
	}

	/// <summary>
	///  アビリティ用アイコンの作成.
	/// </summary>
	private bool InitAbiltyIcon()
	{
		if(m_iconObj == null)
		{
			return false;
		}
		
		if(m_settingInfo.itemInfo.assetsInfo.data == null)
		{
			return false;
		}
		
		aeNGUISpriteExtend sprite = m_iconObj.GetComponent<aeNGUISpriteExtend>();
		if(sprite == null)
		{
			return false;
		}
		
		// アイコンの設定.
		sprite.atlas = aeGameObject.GetComponent<UIAtlas>((GameObject)m_settingInfo.itemInfo.assetsInfo.data);
		sprite.spriteName = AppModuleAbilityHelper.GetIconSpriteName((AppAbilityMasterData)m_settingInfo.itemInfo.info.Item);
		
		return true;
	}

	/// <summary>
	///  かけら用アイコンの作成.
	/// </summary>
	private bool InitPieceIcon()
	{
		if(m_iconObj == null)
		{
			return false;
		}
		
		if(m_settingInfo.itemInfo.assetsInfo.data == null)
		{
			return false;
		}
		
		aeNGUISpriteExtend sprite = m_iconObj.GetComponent<aeNGUISpriteExtend>();
		if(sprite == null)
		{
			return false;
		}
		
		// アイコンの設定.
		sprite.atlas = aeGameObject.GetComponent<UIAtlas>((GameObject)m_settingInfo.itemInfo.assetsInfo.data);
		sprite.spriteName = AppModulePieceHelper.GetSpriteName((AppPieceMasterData)m_settingInfo.itemInfo.info.Item);
		
		return true;
	}

	/// <summary>
	/// スタンプの初期化を行う.
	/// </summary>
	private bool InitStamp()
	{
		if(m_settingInfo.itemInfo.info == null)
		{
			return false;
		}

		// Missing stamp objects are not treated as errors, so the icon and count still show
		// without a stamp.
		if(m_getIconObj == null)
		{
			return true;
		}

		if(m_receiptObj == null)
		{
			return true;
		}

		// 獲得おしているか. 今回のか.
		if(m_settingInfo.isGet)
		{
			if(m_settingInfo.isNowStamp)
			{
				m_getIconObj.SetActive(false);
				m_receiptObj.SetActive(false);
			}
			else
			{	// 受け取り押した.
				m_getIconObj.SetActive(false);
				m_receiptObj.SetActive(true);
			}
		}
		else
		{
			m_getIconObj.SetActive(false);
			m_receiptObj.SetActive(false);
		}

		return true;
	}
	
	/// <summary>
	/// 個数初期化.
	/// </summary>
	private bool InitNumber()
	{
		if(m_settingInfo.itemInfo.info == null)
		{
			return false;
		}

		// Unlike the stamp objects, a missing label fails the whole InitItem call.
		if(m_number == null)
		{
			return false;
		}

		m_number.gameObject.SetActive(true);
		// The amount is shown as its plain decimal text, for example 500 becomes "500".
		m_number.SetText(m_settingInfo.itemInfo.info.Amount.ToString());
		return true;
	}

	/// <summary>
	///  サイズを取得する.
	/// </summary>
	public Vector2 GetSize()
	{
		// Returns a zero vector when the icon object or its sprite is missing, which a caller
		// can't tell apart from a zero-sized sprite.
		if(m_iconObj == null)
		{
			return Vector2.zero;
		}
		
		aeNGUISpriteExtend sprite = m_iconObj.GetComponent<aeNGUISpriteExtend>();
		if(sprite == null)
		{
			return Vector2.zero;
		}

		return new Vector2(sprite.width, sprite.height);
	}

	/// <summary>
	/// スタンプ演出開始.
	/// </summary>
	public void StartStampAnim()
	{
		if(m_getIconObj == null)
		{
			return;
		}

		// Only a reward marked both received and received now animates; any other setting returns
		// without change. Calling this again restarts the animation and the sound.
		if(m_settingInfo.isGet && m_settingInfo.isNowStamp)
		{
			ae2DAnimatorComponent anim = m_getIconObj.GetComponent<ae2DAnimatorComponent>();
			if(anim == null)
			{
				return;
			}

			// The stamp must be activated here because InitStamp left it hidden for this case.
			m_getIconObj.SetActive(true);

			// スタンプ演出.
			anim.Play(animNameList[(int)eAnimID.Get]);

			// 効果音再生.
			aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeVsImpact);//:仮素材
			
			// 状態更新.
			SetRno((int)eStatus.StampAnim, 0, 0);
		}
	}



	#endregion
}
