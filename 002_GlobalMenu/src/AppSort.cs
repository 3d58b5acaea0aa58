//----------------------------------------------------
// ソート
//----------------------------------------------------

using System.Collections.Generic;

//----------------------------------------------------
// ソート
// ・Listに対してのソート、返却のみ
// ・オブジェクト自体の生成、破棄はなし
//----------------------------------------------------
public class AppSort : aeBase
{  
    //----------------------------------------------------
    // ユニットソート種別
    //----------------------------------------------------
    public enum eUnitSort
    {
        /// <summary>
        /// Selects which comparer Unit applies; each key sorts in descending order, and ties fall
        /// back to obtain order.
        /// </summary>
        Atk = 0,        // 攻撃力
        PersonAttr,     // 属性
        Level,          // 現在のレベル
        Rarity,         // レアリティ
        Obtain,         // 取得順
    }

    //----------------------------------------------------
    // ソート
    //----------------------------------------------------
    static public List<AppUnitUserData> Unit( List<AppUnitUserData> list, eUnitSort type )
    {
        // Sorts the given list in place and returns that same reference; a null list comes back as
        // null.
        if( list == null ) return list;

        // A value outside the enum leaves the list in its current order.
        switch( type )
        {
            case eUnitSort.Atk:         list.Sort( UnitAtkSort ); break;
            case eUnitSort.PersonAttr:  list.Sort( UnitPersonAttrSort ); break;
            case eUnitSort.Level:       list.Sort( UnitRankSort ); break;
            case eUnitSort.Rarity:      list.Sort( UnitRaritySort ); break;
            case eUnitSort.Obtain:      list.Sort( UnitObtainSort ); break;
        }

        return list;
    }
    
    /// <summary>
    /// Higher attack comes first, so attack 300 against 250 gives -1; equal attack falls back to
    /// ascending user unit id.
    /// </summary>
    static private int   UnitAtkSort( AppUnitUserData x, AppUnitUserData y )
    {
        // Identical references compare equal before any data is read.
        if( x == y ) return 0;
        int atkX = x.GetAtk();
        int atkY = y.GetAtk();
        if( atkX > atkY ) return -1;
        if( atkX < atkY ) return 1;
        return UnitObtainSort( x, y );
    }
    
    static private int   UnitPersonAttrSort( AppUnitUserData x, AppUnitUserData y )
    {
        if( x == y ) return 0;
        // Compares the master data's personal value, larger values first.
        int attrX = x.GetMasterData().GetPersonal();
        int attrY = y.GetMasterData().GetPersonal();
        if( attrX > attrY ) return -1;
        if( attrX < attrY ) return 1;
        return UnitObtainSort( x, y );
    }

    //ユニットレベル
    static private int   UnitRankSort( AppUnitUserData x, AppUnitUserData y )
    {
        if( x == y ) return 0;
        // Level here is the unit's own current level, not its rarity.
        if( x.GetLevel() > y.GetLevel() ) return -1;
        if( x.GetLevel() < y.GetLevel() ) return 1;
        return UnitObtainSort( x, y );
    }
    
    static private int   UnitRaritySort( AppUnitUserData x, AppUnitUserData y )
    {
        if( x == y ) return 0;
        // Rarity comes from the unit's master data, not from the user data.
        int rarityX = x.GetMasterData().GetRarity();
        int rarityY = y.GetMasterData().GetRarity();
        if( rarityX > rarityY ) return -1;
        if( rarityX < rarityY ) return 1;

        return UnitObtainSort( x, y );
    }

    static private int   UnitObtainSort( AppUnitUserData x, AppUnitUserData y )
    {
        if( x == y ) return 0;
        // Lower user unit id first: ids 7 and 9 give -1, so units obtained earlier come first.
        return x.GetUserUnitId() <= y.GetUserUnitId() ? -1 : 1;
    }



    //----------------------------------------------------
    // アビリティソート種別
    //----------------------------------------------------
    public enum eAbilitySort
    {
        /// <summary>
        /// Key choices for Ability; AddNum and Rarity sort high to low, with ties broken by user
        /// ability id.
        /// </summary>
        AddNum = 0, // 合成数
        Rarity,     // レアリティ
        Obtain,     // 取得順
    }

    //----------------------------------------------------
    // アビリティソート
    //----------------------------------------------------
    static public List<AppAbilityUserData> Ability( List<AppAbilityUserData> list, eAbilitySort type )
    {
        // Like Unit, this reorders the caller's list in place and returns the same list.
        if( list == null ) return list;

        switch( type )
        {
            case eAbilitySort.AddNum:   list.Sort( AbilityAddNumSort ); break;
            case eAbilitySort.Rarity:   list.Sort( AbilityRaritySort ); break;
            case eAbilitySort.Obtain:   list.Sort( AbilityObtainSort ); break;
        }
        return list;
    }
    
    /// <summary>
    /// A larger add count comes first, so 5 against 2 gives -1.
    /// </summary>
    static private int AbilityAddNumSort( AppAbilityUserData x, AppAbilityUserData y )
    {
        if( x == y ) return 0;
        if( x.GetAddNum() > y.GetAddNum() ) return -1;
        if( x.GetAddNum() < y.GetAddNum() ) return 1;

        return AbilityObtainSort( x, y );
    }

    static private int AbilityRaritySort( AppAbilityUserData x, AppAbilityUserData y )
    {
        if( x == y ) return 0;
        // Rarity is read from each ability's master data.
        int rarityX = x.GetMasterData().GetRarity();
        int rarityY = y.GetMasterData().GetRarity();
        if( rarityX > rarityY ) return -1;
        if( rarityX < rarityY ) return 1;

        return AbilityObtainSort( x, y );
    }

    static private int   AbilityObtainSort( AppAbilityUserData x, AppAbilityUserData y )
    {
        if( x == y ) return 0;
        // Ascending user ability id, so ids 3 and 8 give -1.
        return x.GetUserAbilityId() <= y.GetUserAbilityId() ? -1 : 1;
    }



    //----------------------------------------------------
    // ユーザープロフィールユニットソート種別
    //----------------------------------------------------
    public enum eUserSort
    {
        Atk = 0,        // 攻撃力
        PersonAttr,     // 属性
        Level,          // ユーザーレベル
        Rank,           // ランク
        Rarity,         // ボスのレアリティ
    }

    //----------------------------------------------------
    // ソート
    //----------------------------------------------------
    static public List<AppUserData> User( List<AppUserData> list, eUserSort type )
    {
        // Sorts the caller's list in place; a null list is returned as null and an unmatched type
        // leaves the order unchanged.
        if( list == null ) return list;
        switch( type )
        {
            // Level sorts by the level of the unit in slot 0 of each user's current deck, while
            // Rank sorts by the user's own GetLevel.
            case eUserSort.Level:       list.Sort( UserLevelSort ); break;
            case eUserSort.Rank:        list.Sort( UserRankSort ); break;
            case eUserSort.Atk:         list.Sort( UserAtkSort ); break;
            case eUserSort.Rarity:      list.Sort( UserRaritySort ); break;
            case eUserSort.PersonAttr:  list.Sort( UserPersonAttrSort ); break;
        }
        return list;
    }
    
    static private int UserRankSort( AppUserData x, AppUserData y )
    {
        // A user with no current deck compares equal to everyone, so its position is left to the
        // sort.
        if( x == y || x.GetCurDeck() == null || y.GetCurDeck() == null ) return 0;
        // Compares the user's own level, higher first.
        if( x.GetLevel() > y.GetLevel() ) return -1;
        if( x.GetLevel() < y.GetLevel() ) return 1;
        return UserRegistSort(x, y);
    }
    
    static private int UserLevelSort( AppUserData x, AppUserData y )
    {
        // Returns 0 whenever either user, their current deck, slot 0, or that slot's referenced
        // unit is null, so the chain of calls below can read them without null checks.
        if( x == y || x == null || y == null || x.GetCurDeck() == null || y.GetCurDeck() == null || x.GetCurDeck().GetSetUnitList()[0] == null || y.GetCurDeck().GetSetUnitList()[0] == null || x.GetCurDeck().GetSetUnitList()[0].GetRefUnit() == null || y.GetCurDeck().GetSetUnitList()[0].GetRefUnit() == null ) return 0;
        // Only the first set unit of the current deck is compared, so 40 against 35 gives -1.
        int lvX = x.GetCurDeck().GetSetUnitList()[0].GetRefUnit().GetLevel();
        int lvY = y.GetCurDeck().GetSetUnitList()[0].GetRefUnit().GetLevel();
        if( lvX > lvY ) return -1;
        if( lvX < lvY ) return 1;
        return UserRegistSort(x, y);
    }

    static private int UserAtkSort( AppUserData x, AppUserData y )
    {
        if( x == y || x == null || y == null || x.GetCurDeck() == null || y.GetCurDeck() == null || x.GetCurDeck().GetSetUnitList()[0] == null || y.GetCurDeck().GetSetUnitList()[0] == null || x.GetCurDeck().GetSetUnitList()[0].GetRefUnit() == null || y.GetCurDeck().GetSetUnitList()[0].GetRefUnit() == null ) return 0;
        // Attack of the slot-0 unit in each user's current deck, higher first.
        int x0 = x.GetCurDeck().GetSetUnitList()[0].GetRefUnit().GetAtk();
        int y0 = y.GetCurDeck().GetSetUnitList()[0].GetRefUnit().GetAtk();
        if( x0 > y0 ) return -1;
        if( x0 < y0 ) return 1;
        return UserRegistSort(x, y);
    }

    static private int UserRaritySort( AppUserData x, AppUserData y )
    {
        if( x == y || x == null || y == null || x.GetCurDeck() == null || y.GetCurDeck() == null || x.GetCurDeck().GetSetUnitList()[0] == null || y.GetCurDeck().GetSetUnitList()[0] == null || x.GetCurDeck().GetSetUnitList()[0].GetRefUnit() == null || y.GetCurDeck().GetSetUnitList()[0].GetRefUnit() == null ) return 0;
        // Rarity comes from the master data of the slot-0 unit.
        int x0 = x.GetCurDeck().GetSetUnitList()[0].GetRefUnit().GetMasterData().GetRarity();
        int y0 = y.GetCurDeck().GetSetUnitList()[0].GetRefUnit().GetMasterData().GetRarity();
        if( x0 > y0 ) return -1;
        if( x0 < y0 ) return 1;
        return UserRegistSort(x, y);
    }
    
    static private int UserPersonAttrSort( AppUserData x, AppUserData y )
    {
        if( x == y || x == null || y == null || x.GetCurDeck() == null || y.GetCurDeck() == null || x.GetCurDeck().GetSetUnitList()[0] == null || y.GetCurDeck().GetSetUnitList()[0] == null || x.GetCurDeck().GetSetUnitList()[0].GetRefUnit() == null || y.GetCurDeck().GetSetUnitList()[0].GetRefUnit() == null ) return 0;
        // Compares the personal value from the slot-0 unit's master data, larger first.
        int x0 = x.GetCurDeck().GetSetUnitList()[0].GetRefUnit().GetMasterData().GetPersonal();
        int y0 = y.GetCurDeck().GetSetUnitList()[0].GetRefUnit().GetMasterData().GetPersonal();
        if( x0 > y0 ) return -1;
        if( x0 < y0 ) return 1;
        return UserRegistSort(x, y);
    }
    
    static private int UserRegistSort( AppUserData x, AppUserData y )
    {
        if( x == y || x.GetCurDeck() == null || y.GetCurDeck() == null ) return 0;
        // Final tie-break: the lower user id comes first, so 100 and 250 give -1.
        return x.GetUserId() <= y.GetUserId() ? -1 : 1;
    }
    
    
    
    //----------------------------------------------------
    // ピースソート種別
    //----------------------------------------------------
    public enum ePieceSort
    {
        Rarity,     // レアリティ
        Obtain,     // 取得順
    }

    //----------------------------------------------------
    // ソート
    //----------------------------------------------------
    static public List<AppPieceUserData> Piece( List<AppPieceUserData> list, ePieceSort type )
    {
        // Unlike the other entry points, this returns an explicit null for a null list.
        if( list == null ) return null;
        switch( type )
        {
            case ePieceSort.Rarity:     list.Sort( PieceRaritySort ); break;
            case ePieceSort.Obtain:     list.Sort( PieceObtainSort ); break;
        }
        return list;
    }
    
    static private int PieceRaritySort( AppPieceUserData x, AppPieceUserData y )
    {
        if( x == y ) return 0;
        // Each comparison queries both master records and disposes them after reading rarity, so
        // no cache is kept between comparisons.
        var xData = AppDataUtil.QueryAbilityMasterData( x.GetMasterData().GetRelItemId() );
        var yData = AppDataUtil.QueryAbilityMasterData( y.GetMasterData().GetRelItemId() );
        int rarityX = xData.GetRarity();
        int rarityY = yData.GetRarity();
        AppDataUtil.DisposeData( xData );
        AppDataUtil.DisposeData( yData );
        // Higher rarity first; equal rarity falls back to obtain order.
        if( rarityX > rarityY ) return -1;
        if( rarityX < rarityY ) return 1;
        return PieceObtainSort( x, y );
    }
    static private int PieceObtainSort( AppPieceUserData x, AppPieceUserData y )
    {
        if( x == y ) return 0;
        // Ascending user piece id, so ids 4 and 6 give -1.
        return x.GetUserPieceId() <= y.GetUserPieceId() ? -1 : 1;
    }
}
