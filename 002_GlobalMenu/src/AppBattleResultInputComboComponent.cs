/// @file AppBattleResultInputComboComponent.cs
/// @brief 戦闘リザルト判定成果コンポーネント.

// ============================================================================
// [Header部] ここから
// ============================================================================

//----------------------------
// [Header部] クラス定義.
//----------------------------
/// 戦闘リザルト判定成果コンポーネント.
public class AppBattleResultInputComboComponent : AppBattleResultInputRateComponent
{   
}
