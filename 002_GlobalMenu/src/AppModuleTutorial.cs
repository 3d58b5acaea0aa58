/*
 * Loads the tutorial window prefab once and shares it through static fields. Each Show call checks
 * that every atlas entry names a sprite range inside that atlas. It then hands the entries to
 * either the page component or the vertical-scroll component. On a null or empty list, or on any
 * invalid entry, the root is hidden and the callback runs at once, so the caller still continues.
 * The UIAtlas overload turns each atlas into an entry that covers all its sprites and passes it to
 * the checking overload.
 */
using UnityEngine;

/// <summary>
/// チュートリアルモジュール
/// </summary>
public class AppModuleTutorial : aeMonoBehaviourBase
{
	/// <summary>
	/// 表示タイプ
	/// </summary>
	public struct stTutorialState
	{
		/// <summary>
		/// Default animator name used when no other is given.
		/// </summary>
		public const string WINDOW_APPEAR = "ScaleStart";

		public enum eViewType
		{
			Page = 0,			// ページタイプ
			VerticalScroll		// 縦スクロールタイプ
		}

		private eViewType	m_view_type;		// 表示タイプ
		private string		m_animator_name;	// アニメーター名
		private bool		m_on_filter;		// 背景フィルターを表示するか

		/// <summary>
		/// All parameters are optional; omitted ones default to page view, the ScaleStart animator
		/// and a filter shown.
		/// </summary>
		public stTutorialState( eViewType type = eViewType.Page, string animator_name = WINDOW_APPEAR, bool on_filter = true )
		{
			m_view_type		= type;
			m_animator_name	= animator_name;
			m_on_filter		= on_filter;
		}

		public eViewType GetViewType() { return m_view_type; }
		public string GetAnimatorName() { return m_animator_name; }
		public bool GetUseFilter() { return m_on_filter; }
	}

	/// <summary>
	/// 終了時のコールバック
	/// </summary>
	public delegate void OnEndCallBack();

	/// <summary>
	/// ページチュートリアル
	/// </summary>
	[SerializeField] private AppModulePageTutorialComponent PAGE_TUTORIAL = null;

	/// <summary>
	/// 縦スクロールチュートリアル
	/// </summary>
	[SerializeField] private AppModuleVerticalScrollTutorialComponent VERTICAL_SCROLL_TUTORIAL = null;

	/// <summary>
	/// Set once by CreateInstance and kept across scene loads, as with the navigator.
	/// </summary>
	private static AppModuleTutorial	m_instace		= null;	// インスタンス
	private static GameObject			m_root_object	= null;	// ルートオブジェクト

	public const string SPRITE_NAME					= "img_";	// スプライト名
	public const int TUTORIAL_LOCATION_TEST3		= 3;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST4		= 4;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST5		= 5;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST6		= 6;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST7		= 7;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST8		= 8;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST9		= 9;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST10		= 10;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST11		= 11;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST12		= 12;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST13		= 13;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST14		= 14;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST15		= 15;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST16		= 16;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST17		= 17;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST18		= 18;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST19		= 19;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST20		= 20;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST21		= 21;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST22		= 22;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST30		= 30;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST31		= 31;		// ロケーション
	public const int TUTORIAL_LOCATION_TEST32		= 32;		// ロケーション

	// -------------------------------------------------------

	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake()
	{
	}

	/// <summary>
	/// インスタンス生成
	/// </summary>
	private static void CreateInstance()
	{
		if( m_instace == null )
		{
			GameObject resource = aeResource.Load<GameObject>( "Prefabs/UI/tutorialWindowRoot", true );

			// Takes the first AppModuleTutorial on the loaded object, so the prefab must carry
			// one.
			m_instace = aeGameObject.GetComponents<AppModuleTutorial>( resource )[ 0 ];
			aeGameObject.DontDeleteOnLoad( resource );
			aeGameObject.SetName( resource, "tutorialWindowRoot" );
			aeGameObject.SetActive( resource, true );

			if( m_root_object == null )
			{
				// The nearest parent aeUIRootComponent becomes the root that Show hides on bad
				// input and that IsShow checks.
				m_root_object = aeGameObject.GetParentComponent<aeUIRootComponent>( resource ).gameObject;
			}
		}
	}

	/// <summary>
	/// ※unity上から設定したアトラスを差し替える場合はこちらで
	/// </summary>
	/// <param name="data_list"></param>
	/// <param name="state"></param>
	public static void Show( UIAtlas[] data_list, stTutorialState state, OnEndCallBack callback )
	{
		// This path runs before CreateInstance, so it hides whatever root an earlier Show created.
		if( data_list == null )
		{
			aeGameObject.SetActive( m_root_object, false );

			if( callback != null )
			{
				callback();
			}

			return;
		}

		AppModuleTutorialAtlasLocation.Data[] atlas_list = new AppModuleTutorialAtlasLocation.Data[ data_list.Length ];
		for( int i = 0; i < atlas_list.Length; i ++ )
		{
			// ベースのデータを作成する
			atlas_list[ i ] = new AppModuleTutorialAtlasLocation.Data();
			atlas_list[ i ].ATLAS	= data_list[ i ];
			atlas_list[ i ].from	= 0;									// 全部表示
			// Covers every sprite: an atlas of 5 sprites gives from 0 and to 4. A null atlas gives
			// to -1, and the other overload then rejects that entry because ATLAS is null.
			atlas_list[ i ].to		= data_list[ i ] != null ? data_list[ i ].GetListOfSprites().size - 1 : -1;	// 全部表示
		}

		Show( atlas_list, state, callback );
	}

	/// <summary>
	/// インポーターから作成したデータリストを持たせる
	/// </summary>
	/// <param name="data_list"></param>
	/// <param name="state"></param>
	public static void Show( AppModuleTutorialAtlasLocation.Data[] atlas_list, stTutorialState state, OnEndCallBack callback )
	{
		// Runs before validation so a root exists for the reject paths to hide.
		CreateInstance();

		// どのロケーションでもなかったら何もせずリターンする
		if( atlas_list == null || atlas_list.Length <= 0 )
		{
			aeGameObject.SetActive( m_root_object, false );

			if( callback != null )
			{
				callback();
			}

			return;
		}

		// 範囲から乖離していたら何もせずリターンする
		for( int i = 0; i < atlas_list.Length; i ++ )
		{
			// With an atlas of 5 sprites, from 2 and to 4 passes, while from 3 and to 2 fails. to
			// 5 or from 5 fails, and from -1 with to -1 passes.
			if( atlas_list[ i ].ATLAS == null ||
				( atlas_list[ i ].to >= 0 && atlas_list[ i ].from > atlas_list[ i ].to ) || 
				atlas_list[ i ].to >= atlas_list[ i ].ATLAS.GetListOfSprites().size ||
				atlas_list[ i ].from >= atlas_list[ i ].ATLAS.GetListOfSprites().size )
			{
				aeGameObject.SetActive( m_root_object, false );
				if( callback != null )
				{
					callback();
				}

				return;
			}

			if( atlas_list[ i ].from < 0 )
			{
				// Data is a class, so this clamp and the one below change the caller's entries in
				// place. Entries before a rejected one stay normalised.
				atlas_list[ i ].from = 0;
			}

			// Negative to means up to the last sprite, so the from > to test above skips it.
			if( atlas_list[ i ].to < 0 )
			{
				// With 5 sprites, a to of -1 becomes 4.
				atlas_list[ i ].to = atlas_list[ i ].ATLAS.GetListOfSprites().size - 1;
			}
		}

		// A view type other than these two cases shows nothing and never calls the callback.
		switch( state.GetViewType() )
		{
			// ページタイプ
			case stTutorialState.eViewType.Page:
				// Activates the component under the shared root before showing the pages.
				m_instace.PAGE_TUTORIAL.CreateInstance( m_root_object );
				m_instace.PAGE_TUTORIAL.Show( atlas_list, state, callback );
				break;

			// 縦スクロールタイプ
			case stTutorialState.eViewType.VerticalScroll:
				m_instace.VERTICAL_SCROLL_TUTORIAL.CreateInstance( m_root_object );
				m_instace.VERTICAL_SCROLL_TUTORIAL.Show( atlas_list, state, callback );
				break;
		}
	}

	/// <summary>
	/// チュートリアルが表示されているか
	/// </summary>
	/// <returns></returns>
	public static bool IsShow()
	{
		// Returns false until the first Show that reaches CreateInstance.
		if( m_root_object == null )
		{
			return( false );
		}

		return( aeGameObject.IsActive( m_root_object ) );
	}
}

// ロケーションのアトラスコンポーネント
public class AppModuleTutorialAtlas : MonoBehaviour
{
	/// <summary>
	/// An array like this can go to the UIAtlas overload of Show, which shows each atlas in full.
	/// </summary>
	public UIAtlas[] ATLAS;		
}
