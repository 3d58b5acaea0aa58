/*
 * Wraps an NGUI UIWidget found on the inherited m_object and exposes its size, depth, colour,
 * alpha and pivot, along with optional trigger colliders. A subclass calls SetParams once m_object
 * is set. Until then, every getter returns a fallback value and every setter does nothing. The
 * collider fields are filled either by the SetBoxCollider methods, which add a component when none
 * exists, or lazily by the enable/disable methods, which never add one. Dispose and Release drop
 * these cached references before the base class runs.
 */
using UnityEngine;

namespace aeNGUI.aeNGUIWidget
{
    public class aeNGUIWidgetBase : aeNGUIBase
    {
        //UIウィジット
        protected UIWidget m_widget = null;
        //当たり判定(拡張可能なように)
        protected BoxCollider m_box;
        protected BoxCollider2D m_box_2d;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public aeNGUIWidgetBase()
        {
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public override void Dispose()
        {
            // After these references are cleared, later getter calls on this wrapper return the
            // fallback values instead of touching the widget.
            m_widget = null;
            m_box = null;
            m_box_2d = null;
            base.Dispose();
        }
        /// <summary>
        /// 解放
        /// </summary>
        public override void Release(int tag, string key_name)
        {
            // Clears the same references as Dispose, before the base Release receives the tag and
            // key name.
            m_widget = null;
            m_box = null;
            m_box_2d = null;
            base.Release(tag, key_name);
        }
        /// <summary>
        /// 大きさを取得する
        /// </summary>
        public Vector2 GetDimensions()
        {
            // With no widget, the fallback size is (1,1) rather than zero.
            if (m_widget == null)
            {
                return (Vector2.one);
            }
            return (new Vector2((float)m_widget.width, (float)m_widget.height));
        }
        /// <summary>
        /// 大きさを設定する
        /// </summary>
        public void SetDimensions(float width, float height)
        {
            this.SetDimensions(new Vector2(width, height));
        }
        /// <summary>
        /// Widget sizes are integers, so each axis is truncated toward zero: 120.9 x 40.5 becomes
        /// 120 x 40. Nothing happens when no widget is cached.
        /// </summary>
        public void SetDimensions(Vector2 dimensions)
        {
            if (m_widget != null)
            {
                m_widget.width = (int)dimensions.x;
                m_widget.height = (int)dimensions.y;
            }
        }
        /// <summary>
        /// 表示順を取得する
        /// </summary>
        public int GetDepth()
        {
            if (m_widget == null)
            {
                // int.MaxValue is the fallback depth when no widget is cached.
                return (int.MaxValue);
            }
            return (m_widget.depth);
        }
        /// <summary>
        /// 表示順を設定する
        /// </summary>
        public void SetDepth(int depth)
        {
            if (m_widget != null)
            {
                m_widget.depth = depth;
            }
        }
        /// <summary>
        /// 色を取得する
        /// </summary>
        public Color GetColor()
        {
            if (m_widget == null)
            {
                // The fallback is a default Color with all four channels at 0, so GetColorA
                // reports 0 when there is no widget.
                return (new Color());
            }
            return (m_widget.color);
        }
        /// <summary>
        /// 色を設定する
        /// </summary>
        public void SetColor(Color color)
        {
            if (m_widget != null)
            {
                m_widget.color = color;
            }
        }
        /// <summary>
        /// 透過度を取得する(※Color.aを取得する)
        /// </summary>
        public float GetColorA()
        {
            return (GetColor().a);
        }
        /// <summary>
        /// 透過度を設定する(※Color.aを設定する)
        /// </summary>
        public void SetColorA(float alpha)
        {
            // Reads the current colour, clamps alpha into 0..1 (1.7 becomes 1, -0.2 becomes 0) and
            // writes the colour back with RGB unchanged. With no widget, the read gives the
            // fallback colour and the write is skipped.
            Color before_color = GetColor();

            if (alpha > 1.0f)
            {
                alpha = 1.0f;
            }
            else if (alpha < 0.0f)
            {
                alpha = 0.0f;
            }
            before_color.a = alpha;
            SetColor(before_color);
        }
        /// <summary>
        /// 中心位置を取得する
        /// </summary>
        public UIWidget.Pivot GetPivot()
        {
            if (m_widget == null)
            {
                // Center is the fallback pivot when no widget is cached.
                return (UIWidget.Pivot.Center);
            }
            return (m_widget.pivot);
        }
        /// <summary>
        /// 中心位置を設定する
        /// </summary>
        public void SetPivot(UIWidget.Pivot pivot)
        {
            if (m_widget != null)
            {
                m_widget.pivot = pivot;
            }
        }
        /// <summary>
        /// 各種パラメータを取得
        /// </summary>
        protected void SetParams()
        {
            // Must run after m_object is assigned, because it caches the transform and the
            // UIWidget that every getter and setter in this class reads. A null m_object leaves
            // m_transform null.
            m_transform = (m_object != null) ? m_object.transform : null;
            m_widget = aeGameObject.GetComponent<UIWidget>(m_object);
        }
        /// <summary>
        /// 当たり判定を生成する(box)
        /// </summary>
        public void SetBoxCollider(Vector3 center, Vector3 size)
        {
            // Reuses an existing BoxCollider or adds one, then sets its centre and size and makes
            // it a trigger, so it reports overlaps without physical collision response.
            m_box = aeGameObject.GetComponent<BoxCollider>(m_object);
            if (m_box == null)
            {
                m_box = aeGameObject.AddComponent<BoxCollider>(m_object);
            }
            m_box.center = center;
            m_box.size = size;
            m_box.isTrigger = true;
        }
        /// <summary>
        /// 当たり判定を生成する(box2d)
        /// </summary>
        public void SetBoxCollider2D(Vector3 center, Vector3 size)
        {
            // Works like SetBoxCollider for the 2D collider. The z of centre and size is dropped
            // when they are converted to Vector2.
            m_box_2d = aeGameObject.GetComponent<BoxCollider2D>(m_object);
            if (m_box_2d == null)
            {
                m_box_2d = aeGameObject.AddComponent<BoxCollider2D>(m_object);
            }
            m_box_2d.center = center;
            m_box_2d.size = size;
            m_box_2d.isTrigger = true;
        }
        /// <summary>
        /// 当たり判定が有効な場合に状態を変更する(box)
        /// </summary>
        public void SetActiveBoxCollider(bool active)
        {
            //最適化のために一回だけ内部から参照取得
            if (m_box == null)
            {
                // The lookup runs only while nothing is cached. If the object has no collider,
                // none is added and the call has no effect.
                m_box = aeGameObject.GetComponent<BoxCollider>(m_object);
            }
            if (m_box != null)
            {
                m_box.enabled = active;
            }
        }
        /// <summary>
        /// 当たり判定が有効な場合に状態を変更する(box2d)
        /// </summary>
        public void SetActiveBoxCollider2D(bool active)
        {
            //最適化のために一回だけ内部から参照取得
            if (m_box_2d == null)
            {
                // Uses the same lazy lookup as the 3D version. A missing BoxCollider2D makes the
                // call a no-op.
                m_box_2d = aeGameObject.GetComponent<BoxCollider2D>(m_object);
            }
            if (m_box_2d != null)
            {
                m_box_2d.enabled = active;
            }
        }
    }
}
