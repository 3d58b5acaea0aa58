/*
 * Feeds the base result input view the in-game input totals of the process one below the current
 * process index.
 */
using UnityEngine;

using aeAnimationEngine;

/** 調理進行のインプット結果 */
public class AppBattleProcessResultInputComponent : AppBattleResultInputComponent {
	protected override AppBattleData.stInputInfo GetInputCount() {
		return AppBattleData.GetProcessTotalInputCountInGame( AppBattleData.GetProcessIndex()-1 );
	}
}
