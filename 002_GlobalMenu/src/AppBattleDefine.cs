/// <summary>
/// バトルの定数.
/// </summary>
public static class AppBattleDefine
{
	// 単発コンボの結果ログ（それ以外の値は失敗）
	public const int COMBO_LOG_NOT			= 0;		// 成功した単発コンボ無し
	public const int COMBO_LOG_SUCCESS		= 1;		// 成功した単発コンボ有

	// コンボ評価の演出結果（負の値は未決定）
	public const int COMBO_RESULT_NOT		= -1;		// 未決定
	public const int COMBO_RESULT_IN		= 0;		// 全部成功（ボーナスへ）
	public const int COMBO_RESULT_OUT		= 1;		// 失敗あり

	// プロセス番号（AppBattleData.GetProcessIndex）
	public const int PROC_BATTLE_WAVE_1ST	= 0;
	public const int PROC_BATTLE_WAVE_2ND	= 1;
	public const int PROC_BATTLE_WAVE_3RD	= 2;
}
