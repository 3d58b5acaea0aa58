/*
 * Widens a UI element once, in Awake, so that it spans at least the device's width. It handles an
 * NGUI sprite extension, a 2D box collider and a 3D box collider on the same GameObject. For each
 * of these that is present, it divides the aeScreen width by the part's own width. When that ratio
 * exceeds 1, it multiplies the width by the ratio, and adds one more unit when aeMath.IsDecimal
 * reports the ratio as fractional. Heights and depths keep their values.
 */
using UnityEngine;
using aeUnityEngine;

//画面横スクロールの表示サイズ関連付けコンポーネント
public class AppHorizonEnlargedCompoennt : MonoBehaviour
{
    protected virtual void Awake()
    {
        //NGUI
        {
            //NGUISprite拡張コンポーネント
            aeNGUISpriteExtend obj_spr = base.GetComponent<aeNGUISpriteExtend>();
            // Each block runs on its own, so a GameObject with several of these parts has each of
            // them widened.
            if (obj_spr != null)
            {
                //端末の横幅をUIのサイズでわった倍率を取得
                Vector2 scr_rate = new Vector2(aeScreen.GetWidth() / (float)obj_spr.width, aeScreen.GetHeight() / (float)obj_spr.height);
                //倍率が1以上なら計算
                if (scr_rate.x > 1.0f)
                {	//余り格納用
                    // Example: a sprite width of 640 on a 1136-wide screen gives a rate of 1.775.
                    float rate = scr_rate.x;
                    //余りの計算
                    float dec = 0;
                    // In that example the width becomes 640 × 1.775 = 1136, then 1137 if IsDecimal
                    // reports 1.775 as fractional; the int cast then drops any remaining fraction.
                    if (aeMath.IsDecimal(rate) == true)
                    {
                        dec = 1;
                    }
                    float width = 0;
                    width = (obj_spr.width * rate) + dec;
                    obj_spr.width = (int)(width);
                }
            }
        }

        //BoxCollider2D
        {
            //2Dコリジョン
            BoxCollider2D col2D = base.GetComponent<BoxCollider2D>();
            if (col2D != null)
            {
                //端末の横幅を に2Dコリジョンをでわった倍率を取得
                Vector2 scr_rate = new Vector2(aeScreen.GetWidth() / col2D.size.x, aeScreen.GetHeight() / col2D.size.y);
                //倍率が1以上なら計算
                if (scr_rate.x > 1.0f)
                {	//余り格納用
                    float rate = scr_rate.x;
                    //余りの計算
                    float dec = 0;
                    if (aeMath.IsDecimal(rate) == true)
                    {
                        dec = 1;
                    }
                    // The sprite's widening rule is applied to the 2D collider's x size; its y
                    // size is kept.
                    col2D.size = new Vector2(col2D.size.x * rate + dec, col2D.size.y);
                }
            }
        }

        //BoxCollider
        {
            //コリジョン
            BoxCollider col = base.GetComponent<BoxCollider>();
            if (col != null)
            {
                //端末の横幅をコリジョンでわった倍率を取得
                Vector2 scr_rate = new Vector2(aeScreen.GetWidth() / col.size.x, aeScreen.GetHeight() / col.size.y);
                //倍率が1以上なら計算
                if (scr_rate.x > 1.0f)
                {	//余り格納用
                    float rate = scr_rate.x;
                    //余りの計算
                    float dec = 0;
                    if (aeMath.IsDecimal(rate) == true)
                    {
                        dec = 1;
                    }
                    // The same rule is applied to the 3D collider; its y and z sizes are kept.
                    col.size = new Vector3(col.size.x * rate + dec, col.size.y, col.size.z);
                }
            }
        }

        //終了時にコンポーネントを削除
        aeGameObject.DeleteComponent<aeScreenAdjustComponent>(base.gameObject);

    }
}
