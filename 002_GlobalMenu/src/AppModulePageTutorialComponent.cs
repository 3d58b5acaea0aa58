/*
 * Shows tutorial pages one at a time in a single sprite and moves through a list of atlas ranges
 * on each tap. CreateInstance must run before Show, and Show stores the list, shows the first page
 * and waits for input. On a tap, Update calls IsNextPage, which moves to the next page and returns
 * false once no page is left. Close then hides the root, clears the list and calls the end
 * callback. m_anim_state changes to Close at that point, so taps are ignored until Show resets it.
 */
using UnityEngine;

public class AppModulePageTutorialComponent : aeMonoBehaviourBase
{
    [SerializeField]
    private GameObject BASE;

    [SerializeField]
    private aeNGUISpriteExtend PAGE_OBJ;

    [SerializeField]
    private GameObject PREV_BUTTON;

    [SerializeField]
    private GameObject NEXT_BUTTON;

    [SerializeField]
    private GameObject CLOSE_BUTTON;

    [SerializeField]
    private GameObject FILTER_BG;

    private enum eAnimState
    {
        InputWait = 0,
        Close,
    };

    private enum eButtonID
    {
        Prev = 0,
        Next,
        Close,
    };

    private enum eStateID
    {
        None = 0,
        First,
        Last,
        Single,
    };

    //=============================================
    // メンバ変数
    //=============================================

    GameObject m_root_object = null;
    aeAnimationEngine.ae2DAnimatorComponent m_animator = null;
    AppModuleTutorial.OnEndCallBack m_callback = null;

    /// <summary>
    /// m_sel_atlas_index picks the entry in m_atlas_list, and m_sel_sprite_index is the page number
    /// inside that entry's atlas.
    /// </summary>
    int m_sel_atlas_index;
    int m_sel_sprite_index;

    eStateID m_state = eStateID.None;

    AppModuleTutorialAtlasLocation.Data[] m_atlas_list = null;

    eAnimState m_anim_state = eAnimState.InputWait;

    //=============================================
    // メソッド
    //=============================================

    //=============================================
    /*!
     *  デストラクタ
     */
    //=============================================
    public override void OnDestroy()
    {
        base.OnDestroy();

        if (m_animator != null)
        {
            m_animator.OnDestroy();
            m_animator = null;
        }

        DeleteContents();
    }

    /// <summary>
    /// A tap only closes the popup when IsNextPage returns false; otherwise the tap just turns the
    /// page.
    /// </summary>
    void Update()
    {
        //------------------------------------
        // タップで閉じる
        //------------------------------------
        if (m_anim_state != eAnimState.Close )
        {
            if ( AppInputHelper.IsTapUp(true) == true )
            {
                if (IsNextPage() == false)
                {
                    Close();
                    m_anim_state = eAnimState.Close;
                }
            }

        }
    }

    GameObject GetRootObject()
    {
        var _component = aeGameObject.GetParentComponent<aeUIRootComponent>(this.GetGameObject());
        return _component.gameObject;
    }

    //------------------------------------
    // インスタンスをセット
    //------------------------------------
    public void CreateInstance(GameObject obj)
    {
        if (m_root_object == null)
        {
            m_root_object = obj;
            m_animator = aeGameObject.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>(this.GetGameObject());
        }

        BASE.SetActive(false);

        aeGameObject.SetActive(m_root_object, true);
        base.SetActive(true);
    }

    /// <summary>
    /// Pages run from from to to inclusive in each atlas, and then continue with the next entry.
    /// Example: with ranges {1..3} and {1..2}, the pages are img_1, img_2, img_3, then img_1 and
    /// img_2 of the second atlas. A tap on the last page returns false. A null list or sprite also
    /// returns false, so the tap closes the popup.
    /// </summary>
    private bool IsNextPage()
    {
        if (m_atlas_list == null) { return false; }
        if (PAGE_OBJ == null) { return false; }

        if (m_sel_sprite_index < m_atlas_list[m_sel_atlas_index].to)
        {
            m_sel_sprite_index++;
            PAGE_OBJ.spriteName = "img_" + m_sel_sprite_index;
            // SE
            aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeOk);
        }
        else
        {
            if (m_sel_atlas_index < m_atlas_list.Length-1)
            {
                m_sel_atlas_index++;
                m_sel_sprite_index = m_atlas_list[m_sel_atlas_index].from;
                PAGE_OBJ.atlas = m_atlas_list[m_sel_atlas_index].ATLAS;
                PAGE_OBJ.spriteName = "img_" + m_sel_sprite_index;
                // SE
                aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeOk);
            }
            else
            {
                // SE
                aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeOk );
                return false;
            }
        }

        return true;
    }

    //------------------------------------
    // ポップアップを閉じる
    //------------------------------------
    private void Close()
    {
        // Contents are cleared and the root hidden before the callback runs, so the callback sees
        // the popup already closed.
        ButtonActiveOff();
        DeleteContents();
        base.SetActive(false);
        aeGameObject.SetActive(m_root_object, false);

        if (m_callback != null)
        {
            m_callback();
        }
    }

    /// <summary>
    /// Resets m_anim_state to InputWait, so taps are accepted again after an earlier Close.
    /// </summary>
    public void Show(
        AppModuleTutorialAtlasLocation.Data[] atlas_list,
        AppModuleTutorial.stTutorialState state,
        AppModuleTutorial.OnEndCallBack callback)
    {
        ButtonActiveOff( );

        m_atlas_list = atlas_list;
        CreateContents();

        m_callback = callback;

        aeGameObject.SetActive(FILTER_BG, true);
        BASE.SetActive(true);

        m_anim_state = eAnimState.InputWait;
    }

    //------------------------------------
    // パーツ生成
    //------------------------------------
    void CreateContents()
    {
        //------------------------------------
        // 最初の１箇所をセット
        //------------------------------------
        m_sel_atlas_index = 0;
        // Expects at least one entry in the list, and starts on the first sprite of the first
        // atlas.
        m_sel_sprite_index = m_atlas_list[0].from;

        PAGE_OBJ.atlas = m_atlas_list[m_sel_atlas_index].ATLAS;
        PAGE_OBJ.spriteName = "img_" + m_sel_sprite_index;
    }
    //------------------------------------
    // パーツ削除
    //------------------------------------
    void DeleteContents()
    {
        if ( m_atlas_list != null )
        {
            m_atlas_list = null;
        }
    }

    void ButtonActiveOff()
    {
    }
}
