/*
 * Extends the NGUI scroll view with a generated child object whose widget, box collider and drag
 * handler cover the content bounds plus four margins, so a drag anywhere on that area scrolls the
 * view. OnEnable builds that child once, registers OnScrollBar on both scroll bars, refreshes them
 * and places the child widget's depth below every other widget under the view. AddViewObject
 * parents content under the child and wires drag handlers onto its colliders, and ActiveDragScroll
 * switches those handlers on or off. The Move methods derive target positions from the panel clip
 * size and the child widget's size. They do nothing until OnEnable has created that widget.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class aeUIScrollViewComponent : UIScrollView, aeUIComponent
{
    /// <summary>
    /// Name given to the generated child object.
    /// </summary>
    protected const string SCROLL_OBJECT_NAME = "__aeScrollObject";
    /// <summary>
    /// Bit positions in m_flag; SetPauseStatus sets and clears Pause.
    /// </summary>
    protected enum eFlag
    {
        Pause
    }

    /// <summary>
    /// Margins added to the child widget's size when OnEnable first builds it: top and down add to
    /// the height, right and left add to the width. GetDownLimit adds them again.
    /// </summary>
    public int TOP_DIFFERENCE = 0;
    public int DOWN_DIFFERENCE = 0;
    public int RIGHT_DIFFERENCE = 0;
    public int LEFT_DIFFERENCE = 0;



    /// <summary>
    /// Created in OnEnable and kept across disable and enable; AddViewObject parents content under
    /// it.
    /// </summary>
    protected GameObject m_scroll_object = null;
    protected UIWidget m_scroll_widget = null;
    protected aeFlag m_flag = new aeFlag();
    /// <summary>
    /// Filled lazily by IsSpringPanelEnable.
    /// </summary>
    protected SpringPanel m_spring_panel = null;



    protected virtual void OnEnable()
    {
        // Outside play mode this method does nothing.
        if (Application.isPlaying)
        {
            // The child is built only on the first enable, so margin changes made later do not
            // resize it.
            if (m_scroll_object == null)
            {
                Transform trans = this.transform;
                // Bounds of every widget under this transform, in its own local space; the child
                // is centred on them.
                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(trans, trans);

                m_scroll_object = aeGameObject.Create(SCROLL_OBJECT_NAME);
                m_scroll_object.transform.parent = this.gameObject.transform;
                m_scroll_object.transform.localScale = Vector3.one;
                m_scroll_object.transform.localPosition = bounds.center;

                m_scroll_widget = aeGameObject.AddComponent<UIWidget>(m_scroll_object);
                // The cast binds before the multiply, so extents are truncated first: extents.y
                // 150.7 gives 150 × 2 = 300, and TOP 10 plus DOWN 20 make 330.
                m_scroll_widget.height = (int)bounds.extents.y * 2 + (TOP_DIFFERENCE + DOWN_DIFFERENCE);
                m_scroll_widget.width = (int)bounds.extents.x * 2 + (RIGHT_DIFFERENCE + LEFT_DIFFERENCE);
                BoxCollider collider = m_scroll_object.AddComponent<BoxCollider>();
                // Unit local scale lets the collider use the widget's pixel size directly; its
                // depth is zero.
                collider.size = new Vector3(m_scroll_widget.width, m_scroll_widget.height, 0);

                UIDragScrollView drag_scroll = m_scroll_object.AddComponent<UIDragScrollView>();
                // Drags on empty parts of the area also move this view.
                drag_scroll.scrollView = this;
            }

            // Runs on every enable; the handlers are removed only in OnDestroy.
            AddScrollBarEvent();
            UpdateScrollbars(true);

            // Runs on every enable, so widgets added since the last enable are included.
            SetScrollWidgetDepthLowValue();
        }
    }

    protected virtual void OnDisable()
    {
    }

    protected void AddScrollBarEvent()
    {
        if (horizontalScrollBar != null)
        {
            EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
            // Visible when the condition is Always, or WhenDragging while the content can move
            // horizontally; every other case hides the bar.
            horizontalScrollBar.alpha = ((showScrollBars == UIScrollView.ShowCondition.Always || (showScrollBars == UIScrollView.ShowCondition.WhenDragging && shouldMoveHorizontally)) ? 1.0f : 0.0f);
        }

        if (verticalScrollBar != null)
        {
            EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
            verticalScrollBar.alpha = ((showScrollBars == UIScrollView.ShowCondition.Always || (showScrollBars == UIScrollView.ShowCondition.WhenDragging && shouldMoveVertically)) ? 1.0f : 0.0f);
        }
    }

    protected void DeleteScrollBarEvent()
    {
        if (horizontalScrollBar != null)
        {
            EventDelegate.Remove(horizontalScrollBar.onChange, OnScrollBar);
        }

        if (verticalScrollBar != null)
        {
            EventDelegate.Remove(verticalScrollBar.onChange, OnScrollBar);
        }
    }

    /// <summary>
    /// Puts the object under the generated child. For each 3D and 2D collider that
    /// aeGameObject.GetComponents returns for it, the method reuses or adds a drag handler, enables
    /// it and points it at this view. It needs OnEnable to have created the child.
    /// </summary>
    public void AddViewObject(GameObject add_object)
    {
        aeGameObject.AddChild(m_scroll_object.gameObject, add_object);

        UIDragScrollView drag_scroll;
        Collider[] colliders = aeGameObject.GetComponents<Collider>(add_object);
        for (int i = 0; i < colliders.Length; ++i)
        {
            drag_scroll = aeGameObject.GetComponent<UIDragScrollView>(colliders[i].gameObject);
            if (drag_scroll == null)
            {
                drag_scroll = aeGameObject.AddComponent<UIDragScrollView>(colliders[i].gameObject);
            }
            drag_scroll.enabled = true;
            drag_scroll.scrollView = this;
        }
        Collider2D[] colliders2d = aeGameObject.GetComponents<Collider2D>(add_object);
        for (int i = 0; i < colliders2d.Length; ++i)
        {
            drag_scroll = aeGameObject.GetComponent<UIDragScrollView>(colliders2d[i].gameObject);
            if (drag_scroll == null)
            {
                drag_scroll = aeGameObject.AddComponent<UIDragScrollView>(colliders2d[i].gameObject);
            }
            drag_scroll.enabled = true;
            drag_scroll.scrollView = this;
        }
    }

    /// <summary>
    /// Only switches handlers that already exist; colliders without one are skipped.
    /// </summary>
    public void ActiveDragScroll(GameObject obj, bool active)
    {
        UIDragScrollView drag_scroll;
        Collider[] colliders = aeGameObject.GetComponents<Collider>(obj);
        foreach (Collider collider in colliders)
        {
            drag_scroll = aeGameObject.GetComponent<UIDragScrollView>(collider.gameObject);
            if (drag_scroll == null)
            {
                continue;
            }
            drag_scroll.enabled = active;
        }
        Collider2D[] colliders2d = aeGameObject.GetComponents<Collider2D>(obj);
        foreach (Collider2D collider in colliders2d)
        {
            drag_scroll = aeGameObject.GetComponent<UIDragScrollView>(collider.gameObject);
            if (drag_scroll == null)
            {
                continue;
            }
            drag_scroll.enabled = active;
        }
    }

    /// <summary>
    /// The lookup repeats on every call until a SpringPanel is found; after that the cached one is
    /// used.
    /// </summary>
    public bool IsSpringPanelEnable()
    {
        if (m_spring_panel == null)
        {
            m_spring_panel = aeGameObject.GetComponent<SpringPanel>(this.gameObject);
        }
        return (m_spring_panel != null && m_spring_panel.enabled);
    }

    /// <summary>
    /// Collects every widget under this object except the child's own widget. It lowers the child's
    /// depth to one below the smallest depth found, and never raises it. Example: with the child at
    /// 0 and widgets at 4 and 1, nothing changes, because 0 is not below 0; a widget at -2 moves
    /// the child to -3.
    /// </summary>
    protected void SetScrollWidgetDepthLowValue()
    {
        foreach (GameObject obj in Array.FindAll(aeGameObject.GetAllObjects(this.gameObject).ToArray(), 
            (GameObject obj) => 
            { 
                UIWidget widget_com = aeGameObject.GetComponent<UIWidget>(obj);
                return widget_com != null && widget_com != m_scroll_widget; 
        }))
        {
            int depth = aeGameObject.GetComponent<UIWidget>(obj).depth;
            if (depth - 1 < m_scroll_widget.depth)
            {
                m_scroll_widget.depth = depth - 1;
            }
        }
    }

    /// <summary>
    /// The cached references are dropped and the flag is cleared before the scroll bar handlers are
    /// removed.
    /// </summary>
    protected virtual void OnDestroy()
    {
        this.m_scroll_object = null;
        this.m_scroll_widget = null;
        this.m_spring_panel = null;

        this.m_flag.Clear();
        this.m_flag = null;

        DeleteScrollBarEvent();
    }

    public virtual void SetPauseStatus(bool active)
    {
        if (active)
        {
            m_flag.On((int)eFlag.Pause);
        }
        else
        {
            m_flag.Off((int)eFlag.Pause);
        }
    }

    /// <summary>
    /// The position is a target localPosition for this transform. The axis that does not scroll is
    /// kept, and the view moves by the difference. Example: vertical movement, transform at (5,100)
    /// and target (0,300) give a relative move of (0,200,0).
    /// </summary>
    public void MoveToPosition(Vector3 position)
    {
        if (movement == UIScrollView.Movement.Horizontal)
        {
            position.y = transform.localPosition.y;
        }
        else if (movement == UIScrollView.Movement.Vertical)
        {
            position.x = transform.localPosition.x;
        }
        this.MoveRelative(position - transform.localPosition);
    }

    public void MoveToUpperLimit()
    {
        // Both the child widget and the panel are read by GetUpperLimit.
        if (m_scroll_widget == null || panel == null)
        {
            return;
        }

        Vector3 limit_position = this.GetUpperLimit();
        this.MoveToPosition(limit_position);
    }

    public void MoveToDownLimit()
    {
        if (m_scroll_widget == null || panel == null)
        {
            return;
        }

        Vector3 limit_position = this.GetDownLimit();
        this.MoveToPosition(limit_position);
    }

    /// <summary>
    /// A value of 0 gives the upper limit and 1 gives the down limit; Vector3.Lerp clamps values
    /// outside that range.
    /// </summary>
    public void MoveToValue(float value)
    {
        if (m_scroll_widget == null || panel == null)
        {
            return;
        }

        Vector3 upper = this.GetUpperLimit();
        Vector3 under = this.GetDownLimit();

        Vector3 limit_position = Vector3.Lerp(upper, under, value);
        this.MoveToPosition(limit_position);
    }

    private Vector3 GetUpperLimit()
    {
        // Half of the clip size minus the child size. Example: clip height 400 and child height
        // 1000 give (400 - 1000) / 2 = -300. baseClipRegion z and w hold the clip width and
        // height.
        Vector2 limit = new Vector2(panel.baseClipRegion.z - m_scroll_widget.width, panel.baseClipRegion.w - m_scroll_widget.height);

        limit /= 2;

        return GetLimit(limit);
    }

    private Vector3 GetDownLimit()
    {
        // The same difference with the opposite sign, plus both margin sums. Example: 300 on y,
        // plus TOP 10 and DOWN 20, gives 330.
        Vector2 limit = new Vector2(m_scroll_widget.width - panel.baseClipRegion.z, m_scroll_widget.height - panel.baseClipRegion.w);
        limit /= 2;
        limit += new Vector2(RIGHT_DIFFERENCE + LEFT_DIFFERENCE, TOP_DIFFERENCE + DOWN_DIFFERENCE);

        return GetLimit(limit);
    }

    /// <summary>
    /// The Vector2 limits arrive with z set to 0. The whole vector is negated when the scroll bar
    /// for the movement axis fills right-to-left or bottom-to-top. Unrestricted and Custom return
    /// it unchanged.
    /// </summary>
    private Vector3 GetLimit(Vector3 position)
    {
        switch (movement)
        {
            case UIScrollView.Movement.Horizontal:
                {
                    if (horizontalScrollBar != null && horizontalScrollBar.fillDirection == UIProgressBar.FillDirection.RightToLeft)
                    {
                        position *= -1;
                    }
                }
                break;
            case UIScrollView.Movement.Vertical:
                {
                    if (verticalScrollBar != null && verticalScrollBar.fillDirection == UIProgressBar.FillDirection.BottomToTop)
                    {
                        position *= -1;
                    }
                }
                break;
            case UIScrollView.Movement.Unrestricted:
                break;
            case UIScrollView.Movement.Custom:
                break;
        }
        return position;
    }
}
