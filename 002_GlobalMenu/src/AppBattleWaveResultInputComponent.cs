/*
 * Specializes the battle result input display to count the current wave's total inputs taken from
 * battle data.
 */
using UnityEngine;

public class AppBattleWaveResultInputComponent : AppBattleResultInputComponent
{
    //=========================================================================
    // OnGet.
    //=========================================================================
    protected override AppBattleData.stInputInfo GetInputCount() {
        return AppBattleData.GetWaveTotalInputCountInGame();
    }
}
