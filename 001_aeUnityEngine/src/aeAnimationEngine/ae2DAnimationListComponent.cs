/*
 * Holds a reference to a 2D animation list asset on a GameObject. ae2DAnimationComponent on the
 * same object reads it when its sequence player is first built and whenever its SetAnimationList
 * is called.
 */
namespace aeAnimationEngine
{
    /// <summary>
    /// 2Dアニメーションリストコンポーネント
    /// オブジェクトにアニメーションリストを持たせる. 同じオブジェクトの ae2DAnimationComponent が読む.
    /// </summary>
    [UnityEngine.RequireComponent( typeof( ae2DAnimationComponent ) )]
    public class ae2DAnimationListComponent : aeMonoBehaviourBase
    {
        [UnityEngine.SerializeField]
        private ae2DAnimationListScriptable     ANIMATION_LIST = null;

        public void SetAnimationList( ae2DAnimationListScriptable list )
        {
            ANIMATION_LIST = list;
        }

        public ae2DAnimationListScriptable GetAnimationList()
        {
            return ANIMATION_LIST;
        }
    }
}
