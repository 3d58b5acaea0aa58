/*
 * Static helpers for screen geometry and NGUI housekeeping. Most of them read
 * aeViewPort.GetViewPortRect as fractions of Screen.width and Screen.height. From it they give the
 * game area's pixel size and edges, and its scale against aeViewPort's screen size.
 * GetScreenCompressionPosition combines these to keep a box inside that area. The rest reset a
 * reused NGUI scroll view, check an atlas for a sprite, test whether a delegate can be called and
 * round to a number of decimal places.
 */
using UnityEngine;

//UI補助
public class AppUIHelper
{
    //スクリーンとアプリの間の倍率を取得[x拡縮倍率,y拡縮倍率]
    public static Vector2 GetScreenRate()
    {
        //ビューポートでのゲーム上が占める領域を取得
        Rect vp = aeViewPort.GetViewPortRect();
        float scr_width = Screen.width * vp.width;
        float scr_height = Screen.height * vp.height;
        //スクリーンサイズから拡縮情報を取得
        Vector2 ratio = new Vector2(scr_width / aeViewPort.GetScreenWidth(), scr_height / aeViewPort.GetScreenHeight());
        return ratio;
    }
    //スクリーンとアプリの間の倍率を取得[x拡縮倍率,y拡縮倍率]
    public static Vector2 GetScreenRateNGUI()
    {
        Vector2 scr_size = AppUIHelper.GetScreenSizeNGUI();
        return new Vector2(scr_size.x / Screen.width, scr_size.y / Screen.height);
    }

    //スクリーンのサイズを取得[x横幅,y横高さ]
    public static Vector2 GetScreenSize()
    {
        //ビューポートでのゲーム上が占める領域を取得
        Rect vp = aeViewPort.GetViewPortRect();
        Vector2 scr_size = new Vector2(Screen.width * vp.width, Screen.height * vp.height);
        return scr_size;
    }
    //スクリーンのサイズを取得[x横幅,y横高さ]
    public static Vector2 GetScreenSizeNGUI()
    {
        //通常スクリーンから取得
        return new Vector2()
        {
            x = Screen.width,
            y = Screen.height,
        };
    }


    //スクリーンの左座標を取得
    public static float GetScreenLeftPos()
    {
        //ビューポートでのゲーム上が占める領域を取得
        Rect vp = aeViewPort.GetViewPortRect();
        //全座標からビューポートのx分ずらした座標を現在の左端とする
        float left_pos = Screen.width * vp.x;
        return left_pos;
    }
    //スクリーンの右座標を取得
    public static float GetScreenRightPos()
    {
        //ビューポートでのゲーム上が占める領域を取得
        Rect vp = aeViewPort.GetViewPortRect();
        float left_pos = Screen.width * vp.x;
        // Right edge = left offset + the viewport's pixel width; e.g. vp.x 0.1 and vp.width 0.8 on
        // 1000 pixels give 100 + 800 = 900.
        float max_width = Screen.width * vp.width;
        //左より
        return left_pos + max_width;
    }
    //スクリーンの上座標を取得
    public static float GetScreenTopPos()
    {
        //ビューポートでのゲーム上が占める領域を取得
        Rect vp = aeViewPort.GetViewPortRect();
        //全座標からビューポートのy分ずらした座標を現在の上端とする
        float top_pos = Screen.height * vp.y;
        return top_pos;
    }
    //スクリーンの下座標を取得
    public static float GetScreenBottomPos()
    {
        //ビューポートでのゲーム上が占める領域を取得
        Rect vp = aeViewPort.GetViewPortRect();
        //上下バーの分を加味しない
        float bottom_pos = Screen.height * vp.height;
        return bottom_pos;
    }


    //初期端末縦サイズをもとに倍率をもとめて、端末余り値を取得
    public static Vector2 GetScreenGapSizeFromDefault()
    {
        //スクリーンサイズ
        Vector2 scr_size = new Vector2(Screen.width, Screen.height);

        //Y拡縮を基準値になるよう倍率で補正
        float ratio = scr_size.y / aeViewPort.GetDefaultScreenHeight();

        //補正値(初期Yサイズがベースになる)
        float ratio_width = aeViewPort.GetDefaultScreenWidth() * ratio;
        float ratio_height = aeViewPort.GetDefaultScreenHeight() * ratio;

        //差異
        Vector2 gap = new Vector2(scr_size.x - ratio_width, scr_size.y - ratio_height);
        // Example: a 640×960 default on a 1536×2048 device gives ratio ≈ 2.133 and a scaled width
        // ≈ 1365.3, so the gap is about (170.7, 0). Because height is the base, y stays near 0.
        return gap;
    }
    //ターゲットとなる解像度から倍率をもとめて、端末余り値を取得
    public static Vector2 GetScreenGapSizeFromViewSize()
    {
        //スクリーンサイズ
        Vector2 scr_size = new Vector2(Screen.width, Screen.height);

        //Y拡縮を基準値になるよう倍率で補正
        float ratio = scr_size.y / aeViewPort.GetScreenHeight();

        //補正値(初期Yサイズがベースになる)
        float ratio_width = aeViewPort.GetScreenWidth() * ratio;
        // Same calculation as GetScreenGapSizeFromDefault, but the base size comes from
        // aeViewPort.GetScreenWidth and GetScreenHeight instead of the default size.
        float ratio_height = aeViewPort.GetScreenHeight() * ratio;

        //差異
        Vector2 gap = new Vector2(scr_size.x - ratio_width, scr_size.y - ratio_height);
        return gap;
    }


    //スクリーン圧縮座標を取得
    // 引数	座標,基準座標,大きさ
    public static Vector2 GetScreenCompressionPosition(Vector2 pos, Vector2 center, Vector2 size)
    {
        //スクリーンサイズ
        Vector2 scr		= GetScreenSize ();
        // The box size is scaled from app units to pixels before it is compared with the
        // viewport's pixel size.
        Vector2 scr_rate= GetScreenRate ();
        Vector2 size_scr= size;
        size_scr.x = size.x * scr_rate.x;
        size_scr.y = size.y * scr_rate.y;
        //スクリーンより大きかったらなにもしない
        if (scr.x < size_scr.x) {
            // A box larger than the area on either axis cannot fit, so pos is returned unchanged.
            return pos;
        }
        else if (scr.y < size_scr.y) {
            return pos;
        }

        //半分サイズ(中央は座標中央前提)
        Vector2 half_size = new Vector2 (size_scr.x * 0.5f, size_scr.y * 0.5f);
        //スクリーン基準座標
        Vector2 base_pos = new Vector2 (GetScreenLeftPos(), GetScreenTopPos());
        //ベース座標下地（左端を基準位置にしやすいよう調整）
        Vector2 dump_pos = pos + center - base_pos;

        //左下
        Vector2 pos_ld = dump_pos - half_size;
        // Works in coordinates relative to the area's top-left, with the box centred on pos +
        // center. Example: area 1000×500, scaled box 200×100 and relative centre (50,250) give a
        // left edge of −50, which moves the centre to 100; the right edge is then 200, inside the
        // area, so the result is (100,250) before base_pos is added back.
        if (pos_ld.x < 0) {
            dump_pos.x += Mathf.Abs(pos_ld.x);
        }
        if (pos_ld.y < 0) {
            dump_pos.y += Mathf.Abs(pos_ld.y);
        }
        //右上
        Vector2 pos_ru = dump_pos + half_size;
        // These checks run after the left/bottom shift, and the early return ensures the box fits,
        // so this shift cannot push the box past the other edge.
        if (pos_ru.x > scr.x) {
            dump_pos.x -= (pos_ru.x - scr.x);
        }
        if (pos_ru.y > scr.y) {
            dump_pos.y -= (pos_ru.y - scr.y);
        }


        //ここまで全体を基準になるよう調整していたので本来のゲーム基準座標に補正
        dump_pos += base_pos;
        return dump_pos;
    }
    



    //スクロールビューで利用するテーブルの再利用化する際の初期化
    public static void InitReuseTableViewParam(aeUITableViewComponent table)
    {
		if (table == null) {
			return;
		}
        // aeUITableViewComponent is passed on as a UIScrollView, so it gets the same reset.
        InitReuseScrollViewParam(table);
    }
    //ScrollView初期化
    public static void InitReuseScrollViewParam(UIScrollView scroll)
    {
		if (scroll == null) {
			return;
        }
        //通常の物としておく	
        scroll.transform.localPosition = Vector3.zero;

        //クリッピング関連パラメータ	
        UIPanel panel = scroll.GetComponent<UIPanel>();
        // Moves the clip offset and the clip region's centre to the origin; the clip region keeps
        // its width and height (z, w).
        panel.clipOffset = Vector2.zero;
        panel.baseClipRegion = new Vector4(0.0f, 0.0f, panel.baseClipRegion.z, panel.baseClipRegion.w);
        panel.drawCallClipRange = new Vector4(0.0f, 0.0f, 1.0f, 1.0f);

		//リストの復元動作をしているので、スプリング無効化
		SpringPanel spring = scroll.GetComponent<SpringPanel>();
		if (spring != null) {
			// The spring is stopped and its target zeroed so that it does not move the panel away
			// from the reset position.
			spring.enabled = false;
			spring.target = new Vector3(0.0f, 0.0f, 0.0f);
		}
    }



    //アトラス内に調べたいスプライトが存在しているのか
    public static bool IsExistAtlasSprite(UIAtlas atlasData, string str)
    {
        if (atlasData == null)
        {
            return false;
        }

        // GetListOfSprites filters by the given string, and the loop below keeps only an exact
        // name match.
        BetterList<string> spriteList = atlasData.GetListOfSprites(str);
        if (spriteList == null || spriteList.size <= 0)
        {
            return false;
        }
        for (int i = 0; i < spriteList.size; i++)
        {
            if (spriteList[i].Equals(str))
            {
                return true;
            }
        }
        return false;
    }

    //デリゲート実行可能かどうか
    public static bool IsActiveDelegate(System.Delegate prg)
    {
        if (prg == null)
        {
            return false;
        }

        bool isEnabled = true;

        //static関数判定
        if (prg.Target == null)
        {	// prg.Target == null: staticもnullが返ってくる
            // A null Target is accepted only for static methods; an instance method with no target
            // counts as not callable.
            if (prg.Method.IsStatic == false)
            {
                //インスタンスは不許可をしちゃう
                isEnabled = false;
            }
        }
        else
        {
            //nullの場合を拾う(一応状態チェックしておく)
            if (prg.Target.ToString() == "null")
            {
                // A target whose ToString returns "null" is also treated as not callable.
                isEnabled = false;
            }
        }

        return isEnabled;
    }

    //指定した桁数に対する四捨五入を返す
    public static float RoundUp(float value, int digits)
    {
        //桁数
        float div = Mathf.Pow(10, digits);
        // Guards the divisor, because Mathf.Pow can underflow to 0 when digits is very negative.
        if (div == 0)
        {
            div = 1;
        }

        // Rounds half away from zero: 1.25 with 1 digit gives floor(12.5 + 0.5)/10 = 1.3, and
        // −1.25 gives ceil(−12.5 − 0.5)/10 = −1.3.
        if (value >= 0)
        {
            return (Mathf.Floor(value * div + 0.5f) / div);
        }
        else
        {
            return (Mathf.Ceil(value * div - 0.5f) / div);
        }
    }

}
