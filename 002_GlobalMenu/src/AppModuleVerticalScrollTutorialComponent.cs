/*
 * Presents tutorial pages as a vertically scrolling table. Show turns every atlas range into
 * copies of a page template, passes them to an AppModuleVerticalScrollTutorialInterface and
 * initializes the table view with it. CreateInstance must run first, because it gets the animator
 * that Update drives every frame and registers the close button in a button event group. The close
 * button is enabled once the animation finishes. Close disables the group, deletes the panel's
 * child objects, hides the root and calls the end callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppModuleVerticalScrollTutorialComponent : aeMonoBehaviourBase
{
	enum eButtonID
	{
		Close = 0,
	};

	[SerializeField]
	private	GameObject			SCROLL_PAGE_OBJECT;
	[SerializeField]
	private	aeUITableViewComponent	SCROLL_PANEL;
	[SerializeField]
	private	GameObject			CLOSE_BUTTON;
	[SerializeField]
	private	GameObject			FILTER_BG;

    //=============================================
    // メンバ変数
    //=============================================

	AppModuleVerticalScrollTutorialInterface	m_interface = null;

    GameObject                      m_root_object = null;
    aeAnimationEngine.ae2DAnimatorComponent m_animator = null;

	AppModuleTutorialAtlasLocation.Data[]	m_atlas_list = null;
    AppModuleTutorial.OnEndCallBack m_callback = null;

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
    /// Uses m_animator without a null check, so CreateInstance must have run before this component
    /// updates.
    /// </summary>
    void Update()
    {
        //------------------------------------
        // Animator更新
        //------------------------------------
        m_animator.Execution();

        // アニメーションが再生終わったらボタン有効
        if(m_animator.IsPlayEnd() == true )
		{
			// The close button is re-enabled every frame once the animation has ended; Close is
			// what hides it again.
			if ( CLOSE_BUTTON != null ) CLOSE_BUTTON.SetActive( true );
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
        // The button group and the close button registration are set up once; later calls only
        // show the root and enable the group again.
        if (m_root_object == null)
        {
            m_root_object = obj;
            m_animator = aeGameObject.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>(this.GetGameObject());

			AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.VerticalScrollTutorial,
			                                             ButtonEvent,
			                                             null,
			                                             0.6f);
			
			if( CLOSE_BUTTON != null )
			{
				AppButtonEventManager.Instance().RegistButton(
					(int)AppBtnEventGpPri.ePri.VerticalScrollTutorial, 
					(int)eButtonID.Close, 
					CLOSE_BUTTON);
			}
			
			// The group starts disabled and is enabled below only once the root is active.
			AppButtonEventManager.Instance().SetEnableGroup((int)AppBtnEventGpPri.ePri.VerticalScrollTutorial, false);
        }

        aeGameObject.SetActive(m_root_object, true);
        base.SetActive(true);

		AppButtonEventManager.Instance().SetEnableGroup((int)AppBtnEventGpPri.ePri.VerticalScrollTutorial, true);
    }

	//------------------------------------
	// ボタン
	//------------------------------------
	private void ButtonEvent( GameObject obj )
	{
		// The close button is the only button registered in this group, so it is the only button
		// handled here.
		if ( CLOSE_BUTTON.Equals( obj ) )
		{
			Close();
		}
	}

	//------------------------------------
	// ポップアップを閉じる
	//------------------------------------
	private void Close()
	{
		if ( CLOSE_BUTTON != null )
		{
			CLOSE_BUTTON.SetActive( false );
		}
		DeleteContents();
		base.SetActive(false);
		aeGameObject.SetActive(m_root_object, false);

        AppButtonEventManager.Instance().SetEnableGroup((int)AppBtnEventGpPri.ePri.VerticalScrollTutorial, false);

        if (m_callback != null)
        {
            m_callback();
        }
	}

    /// <summary>
    /// The Show call itself does not activate the root; the caller's CreateInstance does that.
    /// </summary>
    public void Show(
		AppModuleTutorialAtlasLocation.Data[] atlas_list,
        AppModuleTutorial.stTutorialState state,
        AppModuleTutorial.OnEndCallBack callback)
    {
		m_atlas_list = atlas_list;
		CreateContents();

        m_callback = callback;

        aeGameObject.SetActive(FILTER_BG, true);

        // アニメーション
        if (state.GetAnimatorName() != string.Empty && state.GetAnimatorName() != null)
        {
            m_animator.RePlay(state.GetAnimatorName(), false);
            m_animator.Sampling(0.0f);
        }

        // SE
        aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeVsImpact );
	}

	//------------------------------------
	// パーツ生成
	//------------------------------------
	void CreateContents()
	{
        //------------------------------------
        // インターフェース生成
        //------------------------------------
        if ( m_interface == null )
        {
			m_interface = new AppModuleVerticalScrollTutorialInterface();
        }

		//------------------------------------
		// 要素（ページ）生成
		//------------------------------------
		aeList<GameObject>	items = new aeList<GameObject>(32);
		// Each atlas range is inclusive, so ranges {1..3} and {1..2} give five pages: img_1 to
		// img_3 from the first atlas, then img_1 and img_2 from the second.
		for ( int i = 0; i < m_atlas_list.Length; i++ )
		{
			for ( int j = m_atlas_list[i].from; j <= m_atlas_list[i].to; j++ )
			{
				// Each page is a copy of the template whose sprite is set to the page's atlas and
				// image.
				items.Add( aeGameObject.Copy<GameObject>( SCROLL_PAGE_OBJECT ) );

				aeNGUISpriteExtend	obj      = items[items.GetCount() - 1].GetComponent<aeNGUISpriteExtend>();
				obj.atlas = m_atlas_list[i].ATLAS;
				obj.spriteName = "img_" + j;
			}
		}
		// The interface is reused across calls, and each Show replaces its item list with the new
		// copies.
		m_interface.SetItemsInfo(items);
		
		//------------------------------------
		// テーブルビュー生成
		//------------------------------------
		aeUITableViewComponent.stSetting	setting = new aeUITableViewComponent.stSetting();
		setting.target			= m_interface;
		setting.on_tween_end	= null;
		
		SCROLL_PANEL.Initialize( setting, true );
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

		// Removes every child of the scroll panel, which clears the page copies left by the last
		// Show.
		List<GameObject>	obj = aeGameObject.GetAllChildObjects(SCROLL_PANEL.gameObject);
		if ( obj != null )
		{
			for ( int i = 0; i < obj.Count; i++ )
			{
				aeGameObject.Delete( obj[i] );
			}
			obj.Clear();
			obj = null;
		}
	}
}
