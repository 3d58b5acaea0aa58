/// <summary>
/// タスクの処理順(優先度)の区分.
/// 小さい値から順に処理される.
/// </summary>
public class aeObjectTaskLayer
{
	/// <summary> 描画エフェクト. ゲームのタスクの後, UIとアニメーションスプライト(60000)の前. </summary>
	public const int GRAPHIC_EFFECT = 50000;
}
