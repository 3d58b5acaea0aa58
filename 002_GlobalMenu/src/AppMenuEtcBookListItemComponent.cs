using UnityEngine;

/// <summary>
/// 図鑑リスト.
/// </summary>
public class AppMenuEtcBookListItemComponent : aeMonoBehaviourBase
{
	/* ------------------------------------------------------------
	 * Serialize メンバ.
	 * ------------------------------------------------------------
	 */
	/// <summary>
	/// 未調理時に表示するハテナアイコン.
	/// </summary>
	[SerializeField] private aeNGUISpriteExtend QUESTION;
	/// <summary>
	/// アイテムアイコン. 
	/// </summary>
	[SerializeField] private aeNGUISpriteExtend ITEM;
	/// <summary>
	/// アイテム New アイコン.
	/// </summary>
	[SerializeField] private aeNGUISpriteExtend IS_NEW;

	/// <summary>
	/// 登録されているデータ.
	/// </summary>
	private AppMenuEtcBookItem m_data;

	// ------------------------------------------------------------
	// Unityのメソッド (AppMenuEtcBookListItemComponent)
	// ------------------------------------------------------------
	/// <summary>
	/// 削除時に呼ばれます.
	/// </summary>
	public override void OnDestroy() {
		base.OnDestroy();
		// The item data belongs to the list screen's dictionary, which disposes it in Release;
		// the cell only drops its reference.
		if (m_data != null) {
			m_data = null;
		}
	}

	/// <summary>
	/// 情報を設定する.
	/// </summary>
	/// <param name="data">Data.</param>
	public void SetData(AppMenuEtcBookItem data) {
		this.m_data = data;
		// Only cooked dishes show their own sprite and new mark; others take the question sprite
		// and never show new.
		if (data.cooked) {
			ITEM.atlas = data.atlas;
			ITEM.spriteName = AppModuleDishHelper.GetSpriteName(this.m_data.dish);

			// The atlas must be loaded before this is called, as the list screen builds the table
			// only after all cooked atlases arrive.
			aeGameObject.SetActive(this.IS_NEW.gameObject, data.is_new);
		} else {
			ITEM.atlas = this.QUESTION.atlas;
			ITEM.spriteName = this.QUESTION.spriteName;

			aeGameObject.SetActive(this.IS_NEW.gameObject, false);
		}
		aeGameObject.SetActive(ITEM.gameObject, true);
	}

	/// <summary>
	/// アイテム情報を取得する.
	/// </summary>
	/// <returns>The data.</returns>
	public AppMenuEtcBookItem GetData() {
		return this.m_data;
	}

	/// <summary>
	/// "New" かどうかを設定する.
	/// </summary>
	/// <param name="flag">If set to <c>true</c> is new.</param>
	public void SetIsNew(bool flag) {
		aeGameObject.SetActive(this.IS_NEW.gameObject, flag);
	}
}
