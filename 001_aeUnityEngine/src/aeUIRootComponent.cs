/// <summary>
/// UIルートコンポーネント
/// レイヤーシステムが作る UI のルートに付ける目印. 画面部品はこれを親にたどって自分の UI ルートを見つける.
/// </summary>
public class aeUIRootComponent : aeMonoBehaviourBase
{
}
