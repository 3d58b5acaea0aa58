using UnityEngine;

/// <summary>
/// 図鑑のテーブルビューコンポーネント.
/// </summary>
public class AppMenuEtcBookTableViewComponent : aeMonoBehaviourBase
{
	/* ------------------------------------------------------------
	 * メンバ変数.
	 * ------------------------------------------------------------
	 */
	/// <summary>
	/// テーブルビュー.
	/// </summary>
	public aeUITableViewComponent TABLE_VIEW;
}
