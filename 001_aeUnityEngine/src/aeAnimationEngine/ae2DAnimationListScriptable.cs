/*
 * Asset pairing animation names with sequence assets by array position. Find does a linear search
 * and returns the sequence of the first matching name. Entries beyond the shorter of the two
 * arrays are ignored, so NAMES and ANIMATIONS should stay the same length.
 */
namespace aeAnimationEngine
{
    /// <summary>
    /// 2Dアニメーションリストスクリプタブル
    /// アニメーション名とシーケンス(ae2DAnimationSequenceScriptable)の組を並べたデータ.
    /// NAMES[i] の名前で ANIMATIONS[i] を再生する.
    /// </summary>
    public class ae2DAnimationListScriptable : aeScriptableBase
    {
        public string[]                             NAMES;          ///< アニメーション名
        public ae2DAnimationSequenceScriptable[]    ANIMATIONS;     ///< シーケンス

        /// <summary>
        /// 名前のシーケンスを探す. 無ければ null.
        /// </summary>
        public ae2DAnimationSequenceScriptable Find( string name )
        {
            if( NAMES == null || ANIMATIONS == null ){
                return null;
            }
            for( int i = 0; i < NAMES.Length && i < ANIMATIONS.Length; i++ ){
                if( NAMES[i] == name ){
                    return ANIMATIONS[i];
                }
            }
            return null;
        }
    }
}
