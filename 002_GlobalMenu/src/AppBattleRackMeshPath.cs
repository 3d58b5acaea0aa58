/*
 * Builds and animates a textured ribbon mesh along a Bezier spline for flick lines. Create adds an
 * object under the line root with a mesh filter, renderer, material and half-width.
 * SetPathFromSpline rebuilds the mesh and restarts the reveal. Each frame, Execution reveals
 * vertex alpha along the path, scrolls the UVs and, after StartFade, blends the material alpha,
 * hiding the line when a fade ends at alpha 0 or below. Both timers use −1 to mean idle.
 */
using UnityEngine;

/// <summary>
/// @file AppBattleRackMeshPath.cs
/// <summary>フリック操作に使用するラインの表示クラス</summary>
public class AppBattleRackMeshPath : aeBase
{
    // define ///////////////////////////////////////////////////////////////////////
    //! ライン出現時間
    private const float APPEAR_TIME = 0.8f;

    // data /////////////////////////////////////////////////////////////////////////
    // 基本データ
    //! オブジェクト
    private GameObject m_object;

    //! 透明度開始時
    private float m_alpha_begin;
    //! 透明度終了時
    private float m_alpha_end;
    //! 透明度の完了時間
    private float m_alpha_limit_time;
    //! 透明度のタイム
    private float m_alpha_time;

    //! アピアエフェクトの制御タイマー
    private float m_appear_timer;

    //! アクティブフラグ
    private bool m_bActive;

    //! メッシュフィルター
    private MeshFilter m_mesh_filter = null;
    //! メッシュレンダラー
    private MeshRenderer m_mesh_renderer = null;
    //! 表示幅
    private float m_width;
    //! UV座標移動スピード
    private float m_uv_speed;
    //! 色
    private Color m_color;

    //! 板ポリUV
    private Vector2[] m_uv;

    // function /////////////////////////////////////////////////////////////////////
    //! コンストラクタ
    public AppBattleRackMeshPath() : base()
    {
        // −1 means no fade is running, so Execution leaves the alpha alone.
        m_alpha_time = -1f;

        // −1 means the reveal is idle, so IsAppearComplete is true until a path is set.
        m_appear_timer = -1f;

        m_uv_speed = 1f;

        m_uv = null;

    }

    //! 生成
    public void Create(bool bBg = false)
    {
        // bBg chooses the object name, draw depth, material and width between the line and its
        // background.
        m_object = aeGameObject.Create((!bBg) ? "mesh_obj" : "mesh_bg_obj");
        aeGameObject.AddChild(AppBattleObject.GetLineObject(), m_object);

        m_mesh_filter = aeGameObject.AddComponent<MeshFilter>(m_object);
        m_mesh_renderer = aeGameObject.AddComponent<MeshRenderer>(m_object);

        aeUIRendererComponent renderer = aeGameObject.AddComponent<aeUIRendererComponent>(m_object);
        renderer.ALLOW_SHARED_MATERIAL = true;
        renderer.depth = (!bBg) ? (int)AppBattleRackPhrase.eSpriteDepth.Line : (int)AppBattleRackPhrase.eSpriteDepth.LineBg;
        Material material = AppBattleObject.GetBattleResource().GetResource<Material>((!bBg) ? "Material/Line" : "Material/LineBG");
        SetMaterial(material);
        material = null;

        // The base colour keeps 0.85 alpha, and SetAlpha(0) then makes the material invisible
        // until StartFade.
        SetColor(new Color(1, 1, 1, 0.85f));
        SetAlpha(0);
        SetWidth((!bBg) ? AppBattleObject.GetMeshPathWidth() : AppBattleObject.GetMeshPathBgWidth());

        // Set true first so SetActive(false) really disables the renderer and object.
        m_bActive = true;
        SetActive(false);
    }

    //! パスから板ポリ生成
    public void SetPathFromSpline(AppBezierSpline spline, bool bAppear, float line_speed)
    {
        //スプラインからラインのメッシュを作り直す

        //ラインの長さを計算
        float spline_len = spline.GetLength();
        // Clearing the UVs makes UpdateUV do nothing for a zero-length spline, though the reveal
        // timer below still restarts.
        m_uv = null;
        m_uv_speed = line_speed;
        if (spline_len > 0f)
        {
            //メッシュ作成
            float len = 0f;
            float spr_size = 120f;                              //スプライトサイズ
            // A vertex pair is placed every 30 units (a quarter of the 120-unit sprite). Example:
            // a length of 100 gives 100/30 + 1 = 4 pairs, 3 quads and 18 triangle indices.
            float div_len = spr_size * 0.25f;                   //1メッシュあたりの長さ
            int div = (int)(spline_len / div_len) + 1;
            Vector3 pos_w = Vector3.zero;
            var mesh = new Mesh();
            mesh.name = "CurvePlane";
            Vector3[] vertex = new Vector3[div * 2];
            m_uv = new Vector2[div * 2];
            Color[] color = new Color[div * 2];
            int[] triangles = new int[(div - 1) * 6];
            float width = m_width;
            float uv_len_v = 0;
            float uv_len_pos_v = 0;
            int i = 0;
            // Each pass places a pair at base_pos, then advances base_pos to the next sample
            // t_pos.
            Vector3 base_pos = spline.GetPosition(0);
            Vector3 t_pos = Vector3.zero;
            float z = -1f;
            for (i = 0; i < div; i++)
            {
                len += div_len;
                // Sampling is clamped to the spline end, and the last pair is placed exactly
                // there. It reuses the side offset of the previous segment because pos_w is only
                // updated for earlier pairs.
                if (len >= spline_len)
                {
                    len = spline_len;
                    if (i == div - 1)
                    {
                        base_pos = spline.GetPosition(len);
                    }
                }

                int index = i * 2;
                if (i < div - 1)
                {
                    t_pos = spline.GetPosition(len);

                    // Rotating the segment direction by 90 degrees, as (−y, x), and scaling by the
                    // half-width makes each pair straddle the path.
                    Vector3 rot = t_pos - base_pos;
                    pos_w.x = -rot.y;
                    pos_w.y = rot.x;
                    pos_w.z = 0;
                    pos_w.Normalize();
                    pos_w *= width;

                    int ti = i * 6;
                    int ti_index = i * 2;
                    // Two triangles join this pair to the next one.
                    triangles[ti] = ti_index;
                    triangles[ti + 1] = ti_index + 1;
                    triangles[ti + 2] = ti_index + 2;
                    triangles[ti + 3] = ti_index + 3;
                    triangles[ti + 4] = ti_index + 2;
                    triangles[ti + 5] = ti_index + 1;

                    uv_len_v = Vector3.Distance(base_pos, t_pos);
                }

                vertex[index] = base_pos - pos_w;
                vertex[index + 1] = base_pos + pos_w;
                vertex[index].z = z;
                vertex[index + 1].z = z;

                color[index] = Color.white;
                color[index + 1] = Color.white;

                // U spans 0 to 1 across the ribbon. V adds segment length divided by 120, so the
                // texture repeats about every 120 units of path.
                m_uv[index].x = 0;
                m_uv[index].y = uv_len_pos_v;
                m_uv[index + 1].x = 1;
                m_uv[index + 1].y = uv_len_pos_v;

                uv_len_pos_v += uv_len_v / spr_size;

                base_pos = t_pos;
            }

            mesh.vertices = vertex;
            mesh.triangles = triangles;

            //UVの計算は別途
            mesh.uv = m_uv;

            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            mesh.MarkDynamic();

            // Vertex colours start opaque white, and AppearAnimation then rewrites only their
            // alpha.
            mesh.colors = color;

            // Destroys the previous mesh before assigning the new one, since a replaced Mesh
            // object is not released on its own.
            if (m_mesh_filter.sharedMesh != null)
            {
                UnityEngine.Object.Destroy(m_mesh_filter.sharedMesh);
            }
            m_mesh_filter.mesh = mesh;
        }

        m_appear_timer = 0f;
    }

    //! アピア完了
    public void AppearSkip()
    {
        // Works only while a reveal is running: it jumps the reveal to its end and the fade to its
        // full time, so the next Execution finishes both.
        if (m_appear_timer >= 0)
        {
            m_appear_timer = APPEAR_TIME;
            m_alpha_time = m_alpha_limit_time;
        }
    }

    //! アピア完了判断
    public bool IsAppearComplete()
    {
        return (m_appear_timer < 0);
    }

    //! アピアエフェクト
    private void AppearAnimation()
    {
        if (m_appear_timer < 0)
        {
            //終了しているので制御しない
            return;
        }

        Mesh mesh = m_mesh_filter.mesh;
        Color[] rgb = mesh.colors;

        m_appear_timer += aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.GAME);
        float appear_time = APPEAR_TIME;
        // The rate runs from 0 to 1 over APPEAR_TIME and sets how many vertex pairs are revealed.
        float rate = m_appear_timer / appear_time;

        // Width of the soft leading edge, counted in vertex indices (i steps by 2, so 8 pairs).
        int key_tap_num = (int)(16f);                               //キータップアニメの山長さ
        // Equals 0.8 / 0.2 = 4, so once the rate passes 1 the soft edge shrinks to nothing over a
        // further 0.2 seconds. At zero the timer returns to −1.
        float animEndValue = appear_time / 0.2f;
        if (rate >= 1)
        {
            float per = (rate - 1) * animEndValue;      //100%を超えたら終了アニメに移行するのでrateをオーバーした分を換算
            if (per > 1)
            {
                per = 1;
            }

            key_tap_num = (int)(key_tap_num * (1 - per));
            if (key_tap_num == 0)
            {
                m_appear_timer = -1f;
            }

            //最後に透明化の途中で待つので1%は足してそのアニメ中はそのままにする
            rate = 1f;
        }

        int col_rate_num = rgb.Length / 2;
        // Converts the revealed pair count into a vertex index. Example: 20 vertices at rate 0.5
        // gives 10, and with an edge of 16 the alpha ramps from 0.625 at i=0 to 0 at i=10, with
        // everything beyond at 0. Once the edge is 0 and the rate is 1, every pair is fully
        // opaque.
        col_rate_num = ((int)(rate * col_rate_num)) * 2;
        float a = 0;
        for (int i = 0; i < rgb.Length; i += 2)
        {
            if (i > col_rate_num)
            {
                a = 0;
            }
            else if (i < (col_rate_num - key_tap_num))
            {
                a = 1;
            }
            else
            {
                a = 1 - ((i - (col_rate_num - key_tap_num)) * (1 / (float)key_tap_num));
            }

            rgb[i].a = a;
            rgb[i + 1].a = a;
        }

        mesh.colors = rgb;
    }

    //! UV座標移動
    public void UpdateUV()
    {
        if (m_mesh_filter == null) { return; }

        if (m_uv == null || m_uv.Length < 4) { return; }

        // Scrolling runs on the GAME_MARKER clock, while the reveal uses the GAME clock.
        float deltaTime = aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.GAME_MARKER);

        float add_v = -AppBattleObject.GetMeshPathUvSpeed() * m_uv_speed * deltaTime;

        Mesh mesh = m_mesh_filter.mesh;

        // Edits the stored array in place, so the scroll builds up across frames.
        Vector2[] uv = m_uv;

        float uv_max = 10f;

        float v = 0f;

        int ban = 0;
        for (int i = 0; i < uv.Length; i++)
        {
            v = uv[i].y;

            v += add_v;
            // When every V has fallen below −10, all are shifted up by 10. This keeps values
            // bounded while keeping their spacing.
            if (v < -uv_max)
            {
                ban++;
            }

            uv[i].y = v;
        }

        if (ban == uv.Length)
        {
            //全部移動しているから終わっている

            for (int i = 0; i < uv.Length; i++)
            {
                uv[i].y += uv_max;
            }
        }

        mesh.uv = uv;
    }

    //! 廃棄
    public override void Dispose()
    {
        base.Dispose();

        if (m_mesh_renderer != null && m_mesh_renderer.material != null)
        {
            m_mesh_renderer.material = null;
            m_mesh_renderer = null;
        }

        if (m_mesh_filter != null)
        {
            if (m_mesh_filter.sharedMesh != null)
            {
                // Destroys the mesh before dropping the references.
                UnityEngine.Object.Destroy(m_mesh_filter.sharedMesh);
            }
            m_mesh_filter.mesh = null;

            m_mesh_filter = null;
        }

        if (m_object != null)
        {
            aeGameObject.Delete(m_object);
            m_object = null;
        }

        if (m_uv != null)
        {
            //配列はガーベージコレクタに任せる
            m_uv = null;
        }
    }

    //! ライン色設定
    private void SetColor(Color color)
    {
        m_color = color;
        m_mesh_renderer.material.color = color;
    }

    //! ライン幅設定
    private void SetWidth(float width)
    {
        // Stores half the width because the offset is applied on both sides of the path.
        m_width = width * 0.5f;
    }

    //! マテリアル設定
    private void SetMaterial(Material material)
    {
        if (m_mesh_renderer != null)
        {
            m_mesh_renderer.material = material;
        }
    }

    //! ライン時刻開始
    public void StartFade(float begin, float end, float time)
    {
        m_alpha_begin = begin;
        m_alpha_end = end;
        // Restarts the fade from its begin value and shows the line.
        m_alpha_time = 0f;
        m_alpha_limit_time = time;
        SetAlpha(begin);
        SetActive(true);
    }

    //! uv移動速度設定
    public void SetUvSpeed(float speed)
    {
        m_uv_speed = speed;
    }

    //! 表示切り替え
    public void SetActive(bool bActive)
    {
        if (m_bActive == bActive) { return; }

        m_bActive = bActive;
        // Both the renderer and the GameObject are toggled.
        m_mesh_renderer.enabled = bActive;

        aeGameObject.SetActive(m_object, bActive);
    }

    //! 透明度設定
    private void SetAlpha(float alpha)
    {
        Color col = m_color;
        // The alpha multiplies the stored base alpha. Example: alpha 1 gives 0.85.
        col.a *= alpha;
        m_mesh_renderer.material.color = col;
    }

    //! 実行
    public void Execution()
    {
        // Inactive lines skip the reveal, scrolling and fade entirely.
        if (!m_bActive) { return; }

        AppearAnimation();

        UpdateUV();

        if (m_alpha_time >= 0)
        {
            m_alpha_time += aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.GAME_MARKER);
            float per = m_alpha_time / m_alpha_limit_time;
            if (per >= 1)
            {
                per = 1;
                m_alpha_time = -1;

                if (m_alpha_end <= 0)
                {
                    SetActive(false);
                }
            }

            // Linear blend between begin and end. Example: begin 0, end 1, time 0.5 and 0.25 s
            // elapsed give a = 0.5, so the material alpha is 0.425.
            float a = (m_alpha_end - m_alpha_begin) * per + m_alpha_begin;
            SetAlpha(a);
        }
    }
}
