/// @file AppBattleResultInputRateComponent.cs
/// @brief 戦闘リザルト判定成果コンポーネント.

using UnityEngine;

// ============================================================================
// [Header部] ここから
// ============================================================================

//----------------------------
// [Header部] クラス定義.
//----------------------------
/// 戦闘リザルト判定成果コンポーネント.
public class AppBattleResultInputRateComponent : aeMonoBehaviourBase
{
    /// 数値コンポーネント.
    [SerializeField]
    private AppBattleScoreComponent SCORE;

    /// クラス.
    private AppBattleScore m_score;
    //! リザルトで画面外へ移動させるため座標を保存する.
    private Vector3 m_position;


    //============================== [Header部] ここまで ==============================//


    /// 解放.
    public override void OnDestroy()
    {
        base.OnDestroy();

        // The score is unregistered on destroy so that it is not left registered once this object
        // is gone.
        if( m_score != null )
        {
            m_score.UnRegist();
            m_score = null;
        }
    }

    /// 値を設定.
    public void SetValue( int score )
    {
        // The score object is made once and then reused, but Create runs on every SetValue, and
        // the value is reset to 0 before the new score is added.
        if( m_score == null )
        {
            m_score = new AppBattleScore();
        }

        // ゲージと数値クラスのセットアップ.
        m_score.Create( SCORE.GetGaugeObjects(), SCORE.GetPlayTime(), SCORE.IsComma(), SCORE.GetSpriteName(), aeSpeedRate.eType.System );  // System固定

        //スコアの設定.
        m_score.SetVal( 0 );
        m_score.AddScore( score, true );
    }

    /// 再生完了したか.
    public bool IsPlayEnd()
    {
        // Relies on SetValue having created m_score first.
        return !m_score.IsPlaying();
    }

    //! インプットコンポーネントの初期化.
    public void InitScoreComponent( float alpha, float x )
    {
        if( SCORE != null && SCORE.GetGaugeObjects() != null )
        {
            // The base position is SCORE's current local position shifted by x along X. Later
            // SetScoreComponent offsets are measured from this base, so this must run first;
            // calling it again would shift the base from wherever SCORE sits at that moment.
            m_position = new Vector3( SCORE.GetLocalPosition().x + x, SCORE.GetLocalPosition().y, SCORE.GetLocalPosition().z );

            SetScoreComponent( alpha, 0 );
        }
    }
    //! インプットコンポーネントの設定.
    public void SetScoreComponent( float alpha,float x )
    {
        // Moves SCORE to base x plus the given offset and sets the alpha of every gauge sprite
        // while keeping its color. Gauge objects without an aeNGUISpriteExtend are skipped, and
        // nothing happens if SCORE or its gauge objects are null.
        if( SCORE != null && SCORE.GetGaugeObjects() != null )
        {
            // ローカルポジションで動かす
            SCORE.SetLocalPosition( new Vector3( m_position.x + x, m_position.y, m_position.z ) );
            
            for( int i=0; i<SCORE.GetGaugeObjects().Length; i++ )
            {
                aeNGUISpriteExtend sprite = aeGameObject.GetComponent<aeNGUISpriteExtend>( SCORE.GetGaugeObjects()[i] );
                if( sprite == null ) continue;

                Color c = sprite.color;
                sprite.color = new Color( c.r, c.g, c.b, alpha );
                sprite.color = new Color( c.r, c.g, c.b, alpha );
            }
        }
    }
}
