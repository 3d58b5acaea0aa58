/*
 * Fills one history row: the name, the purchase date through the YYMMDD helper, and the price
 * inserted into a localized message; history must be non-null.
 */
using UnityEngine;

public class AppShopBuyHistoryItemComponent : aeMonoBehaviourBase {
	[SerializeField] private aeNGUILabelExtend NAME_LABEL;
	[SerializeField] private aeNGUILabelExtend DATE_LABEL;
	[SerializeField] private aeNGUILabelExtend PRICE_LABEL;

	public void SetData(AppPurchaseHistory history){
		NAME_LABEL.text = history.GetName();
		DATE_LABEL.text = AppModuleDateTimeHelper.GetDateTimeToYYMMDD(history.GetPurchaseDate());
		PRICE_LABEL.text = string.Format(AppLocalize.GetInstance().GetMsg(1202), history.GetPrice());
	}
}
