/*
 * Supplies deck cells to a table view. SetDeckInfo stores a dictionary of decks and a button
 * priority, and the table view then asks for the item count, a fixed size and scale, and for
 * cells. Each cell is loaded from a prefab or reused from the QuestDeck cache, and InitItem fills
 * it with the decks stored under its index, registers its buttons and names it. Removing a cell
 * deletes its buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppMenuQuestDepartureDeckInterface : aeBase, aeTableViewDataInterface
{
	public const string				OBJECT_NAME	= "DeckList";

	/// <summary>
	/// Keyed by table index: InitItem reads m_decks[index], so the keys must cover 0 to Count-1 for
	/// every index the table asks for.
	/// </summary>
	private Dictionary<int, aeList<AppMenuQuestDepartureComponent.stDeckInfo>>		m_decks;
	private int						m_prio;

	//==========================================================================
	// パブリック関数
	//==========================================================================

	public AppMenuQuestDepartureDeckInterface()
	{
	}

	public override void Dispose()
	{
		base.Dispose();

		if( null != m_decks )
		{
			m_decks.Clear();
			m_decks = null;
		}
	}

	public GameObject GetTableItemObject( int index, aeUITableViewComponent table_view )
	{
		GameObject cell = aeResource.Load<GameObject>(
			(int)Environment.eResourceTag.UIList,
			"Prefabs/Menu/Quest/Item/DeckListItem",
			true );
		if( null == cell )
			return null;

		if( false == InitItem( index, cell ) )
		{
			// A cell that could not be filled is deleted, so a half-built object is never handed
			// to the table.
			aeGameObject.Delete( cell );
			return null;
		}
		
		return cell;
	}

	public Vector2 GetTableItemSize( int index, aeUITableViewComponent table_view )
	{
		return new Vector2( 1064.0f, 988.0f );
	}
	
	public Vector2 GetTableItemScale( int index, aeUITableViewComponent table_view )
	{
		return new Vector2( 1.0f, 1.0f );
	}
	
	public int GetTableItemCount( aeUITableViewComponent table_view )
	{
		// Valid only after SetDeckInfo; before that call, and after Dispose, m_decks is null.
		return m_decks.Count;
	}

	public int GetTableItemCacheType( int index, aeUITableViewComponent table_view )
	{
		return (int)aeGameObjectCache.eTag.Max;
	}

	public string GetTableItemCacheName( int index, aeUITableViewComponent table_view )
	{
		return "QuestDeck";
	}

	public void InitTableItemCacheObject( int index, GameObject obj, aeUITableViewComponent table_view )
	{
		// A reused cache object is filled the same way as a new cell, and the result is ignored.
		InitItem( index, obj );
	}

	public void OnDeleteTableItemObject( int index, GameObject obj, aeUITableViewComponent table_view )
	{
		// Reverses the RegistButton call made in InitItem for this cell.
		aeGameObject.GetComponent<AppMenuQuestDepartureDeckComonent>( obj ).DeleteButton();
	}
	
	//==========================================================================
	// プライベート関数
	//==========================================================================
	
	private bool InitItem( int index, GameObject obj )
	{
		if( null == obj )
			return false;
		
		AppMenuQuestDepartureDeckComonent cmp = aeGameObject.GetComponent<AppMenuQuestDepartureDeckComonent>( obj );
		
		cmp.SetData( m_decks[index] );
		cmp.RegistButton( m_prio, index );
		// Example: index 3 gives the name DeckList3.
		aeGameObject.SetName( obj, OBJECT_NAME + index );
		
		return true;
	}

	//==========================================================================
	// パブリック関数
	//==========================================================================

	public void SetDeckInfo( Dictionary<int, aeList<AppMenuQuestDepartureComponent.stDeckInfo>> decks, int prio )
	{
		m_decks = decks;
		m_prio = prio;
	}
};
