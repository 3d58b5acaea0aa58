/*
 *	@file	AppInterfaceMessageTable.cs
 *	@brief	画面の案内で使う番号
 */
public class AppInterfaceMessageTable
{
	public enum eMessageID
	{
		DOWNLOAD_WAIT	= 1,		//!< インジケーター：ダウンロード待ちの１段階
		/// <summary>
		/// Shares the value 1 with DOWNLOAD_WAIT, so the two IDs compare equal.
		/// </summary>
		PURPOSE			= 1,		//!< インジケーター：目的ヒント画面の１段階（余剰枠）
		COM_ERR_MSG		= 1900,		//!< 共通エラー（エラーコード付き）のメッセージ
	}
}
