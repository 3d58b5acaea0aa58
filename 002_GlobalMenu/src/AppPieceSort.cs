/*
 * Sorts a list of piece user data by rarity or by obtain order, where each piece's rarity comes
 * from the ability master data linked through its related item id. A lazily created singleton owns
 * a static cache of those ability master records. Sort fills the cache, querying only ids it does
 * not yet hold, and ToCopy later reads from it. Release and ClearCache dispose every cached
 * record, and Release also drops the singleton. Sort and ToCopy do nothing useful until Instance
 * has been called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppPieceSort
{
    public enum ePieceSort
    {
        Rarity,     // レアリティ
        Obtain,     // 取得順
    }

    /// <summary>
    /// Pairs a piece with its ability master record, so the rarity comparison can read rarity
    /// without querying during the sort.
    /// </summary>
    private struct sPieceInfo
    {
        public AppAbilityMasterData abiMaster;
        public AppPieceUserData     pieceData;

        public void Clear()
        {
            abiMaster = null;
            pieceData = null;
        }
    }
    //----------------------------------------------------
    // シングルトン実行時、
    // スタティック化アクセス用変数に
    // そのシングルトンを保管しておくことで、
    // どのクラスからでも参照できるようにしておく.
    //----------------------------------------------------
    static private AppPieceSort m_instance = null;

    /// <summary>
    /// Static, so the cache does not belong to m_instance; entries are added by Sort, read by
    /// ToCopy, and disposed by Release or ClearCache.
    /// </summary>
    static private List<AppAbilityMasterData>  m_abilityList = null;
    
    private AppPieceSort()
    {

    }
    
    //----------------------------------------------------
    // シングルトン化さんれたクラスの実体化メソッドを定義します。
    //----------------------------------------------------
    static public AppPieceSort Instance()
    {
        // Created on first access; later calls return the same object until Release clears it.
        if( m_instance == null)
		{
			m_instance = new AppPieceSort();		
		}

        return m_instance;
    }

    //----------------------------------------------------
    // 破棄
    //----------------------------------------------------
    static public void Release()
    {
		if( m_instance != null)
		{
			m_instance = null;
		}

        // Each cached record is passed to DisposeData before the list is cleared and dropped, so
        // the next Sort starts from an empty cache.
        if( m_abilityList != null )
        {
            for( int ii = 0; ii < m_abilityList.Count; ++ii )
            {
                AppDataUtil.DisposeData( m_abilityList[ ii ] );
            }
            m_abilityList.Clear();
            m_abilityList = null;
        }
    }

    //----------------------------------------------------
    // キャッシュクリア
    //----------------------------------------------------
    public void ClearCache()
    {
		// Without a live instance, the cache is left untouched here; only Release can dispose it
		// then.
		if( m_instance == null )
		{
			return;
		}

        if( m_abilityList != null )
        {
            for( int ii = 0; ii < m_abilityList.Count; ++ii )
            {
                AppDataUtil.DisposeData( m_abilityList[ ii ] );
            }
            m_abilityList.Clear();
            m_abilityList = null;
        }
    }

    //----------------------------------------------------
    // ピースのソート
    //----------------------------------------------------
    public List<AppPieceUserData> Sort( List<AppPieceUserData> list, ePieceSort type )
    {
        // Returns the input unsorted when no instance exists, and also when the list is null.
        if( m_instance == null )
        {
            return list;
        }
        if( list == null ) return list;

        // Collects distinct related item ids: pieces whose ids are [5, 3, 5] give [5, 3].
        List<int>   itemIDList = new List<int>();
        for( int ii = 0; ii < list.Count; ++ii )
        {
            if( itemIDList.Contains( list[ ii ].GetMasterData().GetRelItemId() ) == true ) continue;
            itemIDList.Add( list[ ii ].GetMasterData().GetRelItemId() );
        }
        // The first call fetches every id in one batch query; a null result returns the list
        // unsorted and leaves the cache null.
        if( m_abilityList == null )
        {
            m_abilityList = AppDataUtil.QueryAbilityMasterData( itemIDList.ToArray() );
            if( m_abilityList == null ) return list;
        }
        else
        {
            // Later calls query only the ids missing from the cache and append them, so the cache
            // grows across calls.
            for( int ii = 0; ii < itemIDList.Count; ++ii )
            {
                bool    isFind = false;
                for( int jj = 0; jj < m_abilityList.Count; ++jj )
                {
                    if( itemIDList[ ii ] != m_abilityList[ jj ].GetId() ) continue;
                    isFind = true;
                    break;
                }
                if( isFind == false )
                {
                    var data = AppDataUtil.QueryAbilityMasterData( itemIDList[ ii ] );
                    // One failed lookup returns the input unsorted, but records already appended
                    // in this loop stay cached.
                    if( data == null ) return list;
                    m_abilityList.Add( data );
                }
            }
        }

        //---------------------------
        // レアリティ
        //---------------------------
        if( type == ePieceSort.Rarity )
        {
            List<sPieceInfo>    sortList = new List<sPieceInfo>();
            for( int ii = 0; ii < list.Count; ++ii )
            {
                // Looks up the cached record whose GetId equals the piece's related item id;
                // abiMaster stays null if none matches.
                int abiId  = list[ ii ].GetMasterData().GetRelItemId();
                var info   = new sPieceInfo();
                info.Clear();
                for( int jj = 0; jj < m_abilityList.Count; ++jj )
                {
                    if( abiId != m_abilityList[ jj ].GetId() ) continue;
                    info.abiMaster = m_abilityList[ jj ];
                    break;
                }
                info.pieceData = list[ ii ];
                sortList.Add( info );
            }
            // Sorts the wrapper list, so the caller's list keeps its original order and a new list
            // is returned.
            sortList.Sort( RaritySort );

            List<AppPieceUserData>  retList = new List<AppPieceUserData>();
            for( int ii = 0; ii < sortList.Count; ++ii )
            {
                retList.Add( sortList[ ii ].pieceData );
            }
            return retList;
        }
        else if( type == ePieceSort.Obtain )
        {
            // Obtain sorts the caller's list in place and returns that same list.
            list.Sort( ObtainSort );
        }
        return list;
    }
    
    /// <summary>
    /// Higher rarity first: rarities 4 and 2 give -1, so a comes before b; equal rarity falls back
    /// to the user piece id.
    /// </summary>
    private int RaritySort( sPieceInfo a, sPieceInfo b )
    {
        int ar = a.abiMaster.GetRarity();
        int br = b.abiMaster.GetRarity();
        if( ar > br ) return -1;
        if( ar < br ) return 1;
        return ObtainSort( a.pieceData, b.pieceData );
    }
    
    private int ObtainSort( AppPieceUserData a, AppPieceUserData b )
    {
        if( a.GetUserPieceId() == b.GetUserPieceId() )return 0;
        // Ascending user piece id, so ids 10 and 12 give -1 and earlier-obtained pieces come
        // first.
        return a.GetUserPieceId() <= b.GetUserPieceId() ? -1 : 1;
    }

    //----------------------------------------------------
    // コピー
    //----------------------------------------------------
    public bool ToCopy( int abiId, ref AppAbilityMasterData refData )
    {
        // Finds a cached record only if an earlier Sort loaded that id; returns false when there
        // is no instance, no cache, or no match.
        if( m_instance == null )
        {
            return false;
        }
        if( m_abilityList == null )
        {
            return false;
        }
        for( int ii = 0; ii < m_abilityList.Count; ++ii )
        {
            if( abiId != m_abilityList[ ii ].GetId() ) continue;
            // Copies the cached values into the caller's object, so the cached entry itself is not
            // handed out.
            refData.CopyFrom( m_abilityList[ ii ] );
            return true;
        }
        return false;
    }
}
