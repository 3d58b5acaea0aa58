/*
 * Fills one present-message row from its present info. The message's attachment kind picks the
 * icon sprite and a localized item text. The message title goes in the title label. The detail
 * button follows whether there is an attachment, and the filter and received marks follow the read
 * flag.
 */
using UnityEngine;

public class AppMenuInfoMessageComponent : aeMonoBehaviourBase
{
	[SerializeField]
	private aeNGUISpriteExtend ITEM;
	[SerializeField]
	private aeNGUILabelExtend ITEM_TEXT;
	[SerializeField]
	private aeNGUILabelExtend TITLE;
	[SerializeField]
	private aeNGUILabelExtend TIME;
    [SerializeField]
    private GameObject DETAIL_BUTTON;
    [SerializeField]
    private GameObject DETAIL_BUTTON_TEXT;
    [SerializeField]
    private GameObject FILTER;
    [SerializeField]
    private GameObject RECEIVE;

	private AppMenuMessageListComponent.stPresentInfo	m_data;

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void SetData(AppMenuMessageListComponent.stPresentInfo data)
	{
		this.m_data = data;

		string	time = string.Empty;

		// The icon is shown by default, and only the title kind hides it again.
		aeGameObject.SetActive(ITEM.gameObject, true);

		ITEM.atlas = data.atlas;

        // Currencies and points use a fixed sprite and put the count into a localized format.
        // Unit, ability, item and piece kinds look up their master record by the attached id. They
        // build "name + message 206 + count" and take the sprite from their helper. The master
        // record is disposed straight after use.
        switch (data.message.GetAttachItemKind())
        {
            case (int)AppDataConst.eItemKind.Diamond:
                ITEM_TEXT.text = string.Format(AppLocalize.GetInstance().GetMsg(943), data.message.GetAttachItemNum());
                ITEM.spriteName = "Dummy_dish";
                break;
            case (int)AppDataConst.eItemKind.Gold:
                ITEM_TEXT.text = string.Format(AppLocalize.GetInstance().GetMsg(944), data.message.GetAttachItemNum());
                ITEM.spriteName = "Dummy_coin";
                break;
            case (int)AppDataConst.eItemKind.PoolExp:	//熟練度
                ITEM_TEXT.text = string.Format(AppLocalize.GetInstance().GetMsg(945), data.message.GetAttachItemNum());
                ITEM.spriteName = "Dummy_Exp";
                break;
            case (int)AppDataConst.eItemKind.FriendPoint:	//FP
                ITEM_TEXT.text = string.Format(AppLocalize.GetInstance().GetMsg(946), data.message.GetAttachItemNum());
                // Only the friend-point kind resizes the label after setting its text.
                ITEM_TEXT.SetDimensions();
                ITEM.spriteName = "Dummy_FP";
                break;
            case (int)AppDataConst.eItemKind.Unit:
                {
                    AppUnitMasterData param = AppDataUtil.QueryUnitMasterData(data.message.GetAttachItemId());
                    ITEM_TEXT.text = param.GetName() + AppLocalize.GetInstance().GetMsg(206) + data.message.GetAttachItemNum();
                    ITEM.spriteName = AppModuleUnitHelper.GetIconSpriteName(param);
                    AppDataUtil.DisposeData(param);
                    break;
                }
            case (int)AppDataConst.eItemKind.Ability:
                {
                    AppAbilityMasterData param = AppDataUtil.QueryAbilityMasterData(data.message.GetAttachItemId());
                    ITEM_TEXT.text = param.GetName() + AppLocalize.GetInstance().GetMsg(206) + data.message.GetAttachItemNum();
                    ITEM.spriteName = AppModuleAbilityHelper.GetIconSpriteName(param);
                    AppDataUtil.DisposeData(param);
                    break;
                }
            case (int)AppDataConst.eItemKind.CapItem:
                {
                    AppItemMasterData param = AppDataUtil.QueryItemMasterData(data.message.GetAttachItemId());
                    ITEM_TEXT.text = param.GetName() + AppLocalize.GetInstance().GetMsg(206) + data.message.GetAttachItemNum();
                    ITEM.spriteName = AppModuleItemHelper.GetSpriteName(param);
                    AppDataUtil.DisposeData(param);
                }
                break;
            case (int)AppDataConst.eItemKind.Piece:
                {
                    AppPieceMasterData param = AppDataUtil.QueryPieceMasterData(data.message.GetAttachItemId());
                    ITEM_TEXT.text = param.GetName() + AppLocalize.GetInstance().GetMsg(206) + data.message.GetAttachItemNum();
                    ITEM.spriteName = AppModulePieceHelper.GetSpriteName(param);
                    AppDataUtil.DisposeData(param);
                }
                break;
            // A title reward shows only its name in a localized format, with no count, and its
            // icon is hidden.
            case (int)AppDataConst.eItemKind.Rankname: // 称号
                {
                    AppRanknameMasterData param = AppDataUtil.QueryRanknameMasterData(data.message.GetAttachItemId());
                    ITEM_TEXT.text = string.Format(AppLocalize.GetInstance().GetMsg(957), param.GetName());
                    AppDataUtil.DisposeData(param);
                }
                aeGameObject.SetActive(ITEM.gameObject, false);
                break;
            // An unknown kind clears the text but keeps the icon visible. The sprite name is not
            // set here, so it keeps whatever value the sprite already had.
            default:
                ITEM_TEXT.text = string.Empty;
                aeGameObject.SetActive(ITEM.gameObject, true);
                break;
		}

		// When time is not empty, it is added to the title on its own line.
		TITLE.text = (time == string.Empty) ? (data.message.GetTitle()) : (data.message.GetTitle() + "\n" + time);
		TITLE.SetDimensions();

		// The time label is optional in the prefab, so it is null-checked before being hidden.
		if (TIME != null)
		{
			aeGameObject.SetActive(TIME.gameObject, false);
		}

        // Kind 0 means no attachment: for example, kind 0 hides the detail button and its text,
        // and any other kind shows them.
        aeGameObject.SetActive(DETAIL_BUTTON, data.message.GetAttachItemKind() != 0);

        aeGameObject.SetActive(DETAIL_BUTTON_TEXT, data.message.GetAttachItemKind() != 0);

        // A nonzero read flag shows both the filter and the received mark, and 0 hides both.
        aeGameObject.SetActive(FILTER, data.message.GetIsRead() != 0);

        aeGameObject.SetActive(RECEIVE, data.message.GetIsRead() != 0);
    }

	public AppMenuMessageListComponent.stPresentInfo		GetMsgData()
	{
		return this.m_data;
	}
}
