/// <summary>
/// バトルSS用マッチアップコンポーネント.
/// </summary>
public class AppBattleSSMatchupComponent : AppBattleSSComponent
{
	/// <summary>
	/// 実処理
	/// </summary>
	/// <remarks>
	/// バトル中なので、外部からの操作はスピードに対して行われるがフェードインアウトだけは常に動作する
	/// </remarks>
	protected override void Update()
	{
		// アニメーション幅計算.
		this.UpdateFadeAnimation( false );
	}
}
