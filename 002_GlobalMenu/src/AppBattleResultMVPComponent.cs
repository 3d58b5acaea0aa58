using UnityEngine;

/// <summary>
/// バトルリザルトのMVPユニットのコンポーネント
/// </summary>
public class AppBattleResultMVPComponent : aeMonoBehaviourBase 
{
	/// <summary>
	/// ユニットイメージ
	/// </summary>
	[SerializeField] private aeNGUISpriteExtend UNIT	= null;

	/// <summary>
	/// ユニットの設定
	/// </summary>
	public void SetUnit( AppBattleUnit unit )
	{
		// Uses the unit's battle atlas with the detail sprite from its master data.
		UNIT.atlas		= unit.GetAtlas();
		UNIT.spriteName	= AppModuleUnitHelper.GetDetailSpriteName(unit.GetUnitUserData().GetMasterData());
	}
}
