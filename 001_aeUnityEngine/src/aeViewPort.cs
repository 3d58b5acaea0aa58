/*
 * Computes, once per run, a normalized camera viewport rectangle that fits a chosen design aspect
 * inside the real screen, along with that design screen size and an offset from the default design
 * size. Every public getter first runs Initialize while no aspect has been chosen. Initialize
 * loads the aeViewPortScriptable asset, takes its Android aspect list, selects the entry that best
 * matches the real screen, and then letterboxes or pillarboxes to it. All results live in static
 * fields shared by every caller.
 */
using UnityEngine;
using aeUnityEngine;

public class aeViewPort : aeBase
{
    //------------------------------------
    //実画面に合わせたスクリーンのアスペクト値保存用
    static private aeViewPortScriptable.AspectData[] m_aspcects = null;
    //デフォルトのビューポートの値
    static private Vector2                           m_default_aspcect;
    //プログラム上のスクリーンの高さ
    static private float m_screen_height;
    //プログラム上のスクリーンの幅
    static private float m_screen_width;

    //実画面の調整値
    static private Vector2 m_screen_adjust;

    //初期化
    static private void Initialize()
    {
        //ビューポートの種類を設定
        SetViewPortType();
        //実画面に合わせたビューポートの調整
        m_rect = SetViewPort(aeScreen.GetWidth(), aeScreen.GetHeight());

        // Half the size gap between the chosen aspect and the default one. For example, a chosen
        // 1280x720 against a default 1136x640 gives (72, 40).
        m_screen_adjust = new Vector2((m_screen_width - m_default_aspcect.x) / 2.0f, (m_screen_height - m_default_aspcect.y) / 2.0f);
    }

	//-------------------------------
	static private int m_index = -1;
	static private Rect m_rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
    //-------------------------------
    static private void SetViewPortType()
    {
        // Once an aspect has been chosen, the asset is not loaded again. While m_index is -1,
        // every getter reruns Initialize and so reloads it.
        if (m_index != -1)
        {
            return;
        }
        aeViewPortScriptable view_port    = aeResource.Load<aeViewPortScriptable>("aeFrameWork/aeViewPort/aeViewPort");
        m_aspcects = null;
        //プラットフォームの種類を取得できたのならば
        if (view_port != null)
        {
            // 今は決め打ち
            m_aspcects = view_port.GetAspects(aeViewPortScriptable.PlatForm.eType.eAndroid);
        }
        //アスペクト比データを取得できたのならば
        if (m_aspcects != null)
        {
            //誤差
            float error = -1.0f;
            //誤差が少ない配列のインデックス
            int use_index = 0;

            // Picks the entry whose per-axis scale to the real screen differs least. With a
            // 1920x1080 screen, 1280x720 gives 1.5 and 1.5 (difference 0) and beats 960x720 at 2
            // and 1.5. Ties keep the earlier entry, since only a smaller difference replaces it.
            for (int i = 0; i < m_aspcects.Length; i++)
            {
                //設定されている値で補正してみる
                float w = aeScreen.GetWidth() / m_aspcects[i].ASPECT.x;
                float h = aeScreen.GetHeight() / m_aspcects[i].ASPECT.y;
                //比較用
                float result = System.Math.Abs(w - h);

                //初回もしくは、より差が少ない場合は保存しておく
                if (error == -1.0f || error > result)
                {
                    error = result;
                    use_index = i;
                }

                //デフォルトの値を確保
                if (m_aspcects[i].DEFAULT)
                {
                    // If several entries are flagged default, the last one wins; with none
                    // flagged, the default stays zero.
                    m_default_aspcect = m_aspcects[i].ASPECT;
                }
            }

            //使用するインデックスを切り替え
            m_index = use_index;
        }
    }

    //-------------------------------
    static private Rect SetViewPort(float width, float height)
    {
        Rect ret = new Rect(0.0f,0.0f,1.0f,1.0f);

        //初期化前は調整しない
        if (m_index == -1)
        {
            return ret;
        }

        //擬似的なスクリーンサイズをセット
        m_screen_width = m_aspcects[m_index].ASPECT.x;
        m_screen_height = m_aspcects[m_index].ASPECT.y;

        //比較用に画面サイズを参照して比較用レートを作成
        float w = width * m_screen_height;
        // Cross-multiplying compares the screen's width/height ratio with the aspect's without
        // dividing; w < h means the screen is taller than the aspect.
        float h = height * m_screen_width;

        //エラーチェック
        if (w <= 0.0f || h <= 0.0f)
        {
            // Zero or negative sizes leave the full-screen rect.
            return ret;
        }

        //Wの方が小さい場合は、横に合わせて上下に黒帯をかける
        if (w < h)
        {
            //表示倍率
            float ratio = w / h;
            //黒帯
            float half_black_band = (1.0f - ratio) / 2.0f;
            ret.x = ret.x;
            // Starting from (0, 0, 1, 1), this gives a vertically centered band. For a 1024x768
            // screen and a 1280x720 aspect, ratio 0.75 and half band 0.125 yield y 0.125 and
            // height 0.75.
            ret.y = ret.y * ratio + half_black_band;
            ret.width = ret.width;
            ret.height = ret.height * ratio;
        }
        //Wの方が大きい場合は、縦に合わせて左右に黒帯をかける
        else
        {
            //表示倍率
            float ratio = h / w;
            //黒帯
            float half_black_band = (1.0f - ratio) / 2.0f;
            // The same centering on the horizontal axis, leaving bars at the left and right.
            ret.x = ret.x * ratio + half_black_band;
            ret.y = ret.y;
            ret.width = ret.width * ratio;
            ret.height = ret.height;
        }

        return ret;
    }

    //-------------------------------
    static public float GetDefaultScreenWidth()
    {
        if (m_index == -1)
        {
            Initialize();
        }

        return m_default_aspcect.x;
    }

    //-------------------------------
    static public float GetDefaultScreenHeight()
    {
        if (m_index == -1)
        {
            Initialize();
        }

        return m_default_aspcect.y;
    }

    //-------------------------------
    static public float GetScreenWidth()
    {
        if (m_index == -1)
        {
            Initialize();
        }

        return m_screen_width;
    }

    //-------------------------------
    static public float GetScreenHeight()
    {
        if (m_index == -1)
        {
            Initialize();
        }

        return m_screen_height;
    }

    //-------------------------------
    static public Rect GetViewPortRect()
    {
        if (m_index == -1)
        {
            Initialize();
        }

        return m_rect;
    }

    //-------------------------------
    static public Vector2 GetScreenAdjust()
    {
        if (m_index == -1)
        {
            Initialize();
        }

        return m_screen_adjust;
    }

    static public bool IsFullScreen()
    {
        if (m_index == -1)
        {
            Initialize();
        }

        return m_aspcects[m_index].FULL_SCREEN;
    }

}
