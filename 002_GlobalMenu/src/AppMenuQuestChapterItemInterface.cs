/*
 * Supplies a table view with one chapter item per entry in a chapter list, acting as its data
 * source. SetChapterInfo must run first: it stores the list and the button priority offset, and
 * measures one item size shared by every row. The table view then asks for the count, sizes and
 * objects. New and reused objects both pass through InitItem and are registered with the button
 * event manager at the chapter-select priority, and deleted objects are unregistered.
 */
using System;
using UnityEngine;

//========================================
// クエストチャプターのインターフェース
//========================================
public class AppMenuQuestChapterItemInterface : aeBase, aeTableViewDataInterface
{
	// 定義
	public const string OBJECT_NAME = "ChapterList";					// ゲームオブジェクト名の基名

	// 変数
	private aeList<AppMenuQuestComponent.stChapterInfo> m_chapters;		// 章リスト
	private int m_prio_offset;											// ボタンイベントの優先度
	private Vector2 m_itemSize;											// ItemSize

	// 解放
	public override void Dispose()
	{
		base.Dispose();

		// The chapter list handed to SetChapterInfo is disposed here, so the caller gives up
		// ownership of it.
		if( m_chapters != null )
		{
			m_chapters.Dispose();
			m_chapters = null;
		}
	}

	/**
	 * ゲームオブジェクトの取得
	 */
	public GameObject GetTableItemObject( int index, aeUITableViewComponent table_view )
	{
		GameObject obj;
		AppMenuQuestComponent.stChapterInfo info = m_chapters[index];

		obj = CreateItem( (AppDataConst.eQuestType)info.userInfo.quest_chapter_master.GetQuestType() );
		if( obj == null )
		{
			return null;
		}

		// A failed init deletes the loaded object, so no unnamed, unregistered item is returned to
		// the table.
		if( !InitItem( index, obj ) ) { aeGameObject.Delete( obj ); return null; }
		// Each row's button priority is the offset plus its index; for example, offset 10 and
		// index 3 give 13.
		AppButtonEventManager.Instance().RegistButton(
				(int)AppBtnEventGpPri.ePri.QuestSelChapter, m_prio_offset + index, obj );

		return obj;
	}

	/**
	 * ItemSizeの取得
	 */
	public Vector2 GetTableItemSize( int index, aeUITableViewComponent table_view )
	{
		return m_itemSize;
	}

	/**
	 * ItemScaleの取得
	 */
	public Vector2 GetTableItemScale( int index, aeUITableViewComponent table_view )
	{
		return new Vector2( 1.0f, 1.0f );
	}

	/**
	 * アイテムの個数を取得する
	 */
	public int GetTableItemCount( aeUITableViewComponent table_view )
	{
		// Returns 0 until SetChapterInfo has supplied a list.
		return ( m_chapters == null ) ? 0 : m_chapters.GetCount();
	}

	/**
	 * アイテムキャッシュの種類を取得
	 */
	public int GetTableItemCacheType( int index, aeUITableViewComponent table_view )
	{
		return (int)aeGameObjectCache.eTag.Max;
	}

	/**
	 * キャッシュするアイテムの名前取得
	 */
	public string GetTableItemCacheName( int index, aeUITableViewComponent table_view )
	{
		return "QuestChapter";
	}

	/**
	 * キャッシュされたアイテムの初期化
	 */
	public void InitTableItemCacheObject( int index, GameObject obj, aeUITableViewComponent table_view )
	{
		// Reused objects get the same naming and button registration as new ones, so a cached item
		// answers for its new index.
		InitItem( index, obj );
		AppButtonEventManager.Instance().RegistButton(
				(int)AppBtnEventGpPri.ePri.QuestSelChapter, m_prio_offset + index, obj );
	}

	/**
	 * 1つのアイテムが削除された
	 */
	public void OnDeleteTableItemObject( int index, GameObject obj, aeUITableViewComponent table_view )
	{
		AppButtonEventManager.Instance().DeleteButton(
				(int)AppBtnEventGpPri.ePri.QuestSelChapter, obj );
	}

	/**
	 * アイテムの初期化
	 */
	private bool InitItem( int index, GameObject obj )
	{
		if( obj == null ) { return false; }

		AppMenuQuestChapterItemComponent item;

		item = aeGameObject.GetComponent<AppMenuQuestChapterItemComponent>( obj );

		item.SetQuestChapterData( m_chapters[index] );
		
		// The object is named with the base name plus its index; for example, index 3 gives
		// ChapterList3.
		aeGameObject.SetName( obj, OBJECT_NAME + index );

		return true;
	}

	//----------
	// 初期化
	//----------

	/**
	 * ItemObject作成
	 */
	private GameObject CreateItem( AppDataConst.eQuestType type )
	{
		return aeResource.Load<GameObject>( (int)Environment.eResourceTag.UIList,
											"Prefabs/Menu/Quest/Item/Chapter",
											true );
	}

	/**
	 * 章情報のセット
	 */
	public void SetChapterInfo( int prio_offset, aeList<AppMenuQuestComponent.stChapterInfo> chapters )
	{
		m_prio_offset = prio_offset;
		m_chapters = chapters;

		// The size is measured once from the first chapter's prefab and used for every row, and an
		// empty list yields a zero size. chapters must not be null, since its count is read here.
		if( m_chapters.GetCount() > 0 )
		{
			GameObject obj;
			AppMenuQuestChapterItemComponent item_comp;
			AppMenuQuestComponent.stChapterInfo info = m_chapters[0];

			// サイズ取得
			obj = CreateItem( (AppDataConst.eQuestType)info.userInfo.quest_chapter_master.GetQuestType() );
			if( obj == null )
			{
				// A missing prefab or item component leaves no size to read, so setup fails with
				// an exception.
				throw new ApplicationException();
			}

			item_comp = obj.GetComponent<AppMenuQuestChapterItemComponent>();
			if( item_comp == null )
			{
				throw new ApplicationException();
			}
			m_itemSize = item_comp.GetPanelSize();

			// The object used for measuring is destroyed as soon as its size is read.
			UnityEngine.Object.Destroy( obj );
		}
		else
		{
			m_itemSize = Vector2.zero;
		}
	}
}
