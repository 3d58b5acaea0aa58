/// <summary>
/// バトルのパーティ枠番号（AppBattleUnitController のユニット配列の添字）.
/// デッキの２体の後にサポートユニットが入るため、PT2 がサポート枠になる.
/// </summary>
public static class ePT
{
	public const int PT2 = 2;		// サポートユニット枠
}
