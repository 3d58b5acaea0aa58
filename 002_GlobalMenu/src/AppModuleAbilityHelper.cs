/*
 * Static helpers for ability master data. They build sprite names from an ability's id or rarity,
 * split its display name, and look up the player's owned entries in the ability list held by the
 * user data instance. Each lookup scans that list in order and returns the first match, or null
 * when nothing matches. The pool variants also require GetUserUnitId() to be 0. IsSecretAbility
 * combines the new-mark container with the same ownership scan.
 */
using System.Collections.Generic;

public class AppModuleAbilityHelper
{
	public static string[] GetNameSplit( AppAbilityMasterData master )
	{
		// Splitting on '」' and then stripping every '「' turns bracketed segments into plain
		// pieces. For "「X」「Y」" the result is ["X", "Y", ""], with a trailing empty piece whenever
		// the name ends in '」'.
		string[] name_split = master.GetName().Split( '」' );

		for( int key = 0; key < name_split.Length; ++key )
		{
			name_split[key] = name_split[key].Replace( "「", string.Empty );
		}

		return name_split;	
	}
	
	public static string GetIconSpriteName( AppAbilityMasterData master )
	{
		// The CIcon bit of the download_flg constant (read by
		// AppModuleConstHelper.IsChangeDownLoadCIconUrl) switches the naming. With the bit set,
		// the name is "ai" plus the numeric id; otherwise it is "abi" plus GetDlrIdstr(). A null
		// master gives the suffix "9999" in both forms.
		if( AppModuleConstHelper.IsChangeDownLoadCIconUrl() ){return string.Format( "ai{0}",  ( master == null ) ? "9999" : ( master.GetId() ).ToString() );}
		
		return string.Format( "abi{0}",  ( master == null ) ? "9999" : master.GetDlrIdstr() );
	}
	
	public static string GetIconOnlySpriteName( AppAbilityMasterData master )
	{
		return string.Format( "ai{0}",  ( master == null ) ? "9999" : master.GetDlrIdstr() );
	}
	
	public static string GetDetailSpriteName( AppAbilityMasterData master )
	{
		return string.Format( "chm{0}",  ( master == null ) ? "9999" : master.GetDlrIdstr() );
	}
	
	public static string GetUnitBGSpriteName( AppAbilityMasterData master )
	{
		return string.Format( "chl{0}",  ( master == null ) ? "9999" : master.GetDlrIdstr() );
	}
	
	/// <summary>
	/// The rarity-based names have no null fallback, unlike the icon names above. master must
	/// therefore be non-null here and in the frame and rarity methods below.
	/// </summary>
	public static string GetRaritySpriteNameInMenu( AppAbilityMasterData master )
	{
		return string.Format( "uic_rr{0}0", AppModuleRarity.GetRarityString( master.GetRarity() ) );
	}
	
	/// <summary>
	/// 指定したマスターデータを保持しているユーザーデータを返す
	/// 持っていない場合はnullになる
	/// </summary>
	/// <returns>保持しているユーザーデータ</returns>
	public static AppAbilityUserData GetAbilityUserData( AppAbilityMasterData master )
	{
		// master is dereferenced only once the list is non-empty, so a null master still returns
		// null when the player owns no abilities.
		List<AppAbilityUserData> ability_list = AppApplicationManager.GetUserDataInstance().GetAbilityList();
		
		if( ability_list != null && 0 < ability_list.Count )
		{
			int ability_id = master.GetId();
			for( int key = 0; key < ability_list.Count; ++key )
			{
				if( ability_list[key].GetAbilityId() == ability_id )
					return ability_list[key];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// 指定したマスターデータを保持しているユーザーデータを返す
	/// 持っていない場合はnullになる
	/// </summary>
	/// <returns>保持しているユーザーデータ</returns>
	public static AppAbilityUserData GetAbilityUserData( int id )
	{
		List<AppAbilityUserData> ability_list = AppApplicationManager.GetUserDataInstance().GetAbilityList();
		
		if( ability_list != null && 0 < ability_list.Count )
		{
			for( int key = 0; key < ability_list.Count; ++key )
			{
				if( ability_list[key].GetAbilityId() == id )
					return ability_list[key];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// 指定したマスターデータを保持しているユーザーデータを返す
	/// 持っていない場合はnullになる
	/// </summary>
	/// <returns>保持しているユーザーデータ</returns>
	public static AppAbilityUserData GetPoolAbilityUserData( AppAbilityMasterData master )
	{
		List<AppAbilityUserData> ability_list = AppApplicationManager.GetUserDataInstance().GetAbilityList();
		
		if( ability_list != null && 0 < ability_list.Count )
		{
			int ability_id = master.GetId();
			for( int key = 0; key < ability_list.Count; ++key )
			{
				if( ability_list[key].GetAbilityId() != ability_id )
					continue;
				// Entries with a nonzero user unit id are skipped. Only an entry with unit id 0
				// and the matching ability id is returned, so other copies of the same ability are
				// passed over.
				if( ability_list[key].GetUserUnitId() != 0 )
					continue;
				
				return ability_list[key];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// 指定したマスターデータを保持しているユーザーデータを返す
	/// 持っていない場合はnullになる
	/// </summary>
	/// <returns>保持しているユーザーデータ</returns>
	public static AppAbilityUserData GetPoolAbilityUserData( int id )
	{
		List<AppAbilityUserData> ability_list = AppApplicationManager.GetUserDataInstance().GetAbilityList();
		
		if( ability_list != null && 0 < ability_list.Count )
		{
			for( int key = 0; key < ability_list.Count; ++key )
			{
				if( ability_list[key].GetAbilityId() != id )
					continue;
				if( ability_list[key].GetUserUnitId() != 0 )
					continue;
				
				return ability_list[key];
			}
		}
		
		return null;
	}
	
	public static string GetFrameSpriteName( AppAbilityMasterData master )
	{
		return string.Format( "ufrca{0}0", AppModuleRarity.GetRarityString( master.GetRarity() ) );
	}
	
	public static string GetFrontFrameSpriteName( AppAbilityMasterData master )
	{
		return string.Format( "ufrcafr{0}0", AppModuleRarity.GetRarityString( master.GetRarity() ) );
	}
	
	public static string GetRaritySpriteName( AppAbilityMasterData master )
	{
		return string.Format( "uicca{0}0", AppModuleRarity.GetRarityString( master.GetRarity() ) );
	}
	
	/// <summary>
	/// 指定した特性がシークレット特性か判定 シークレットならtrueを返す
	/// </summary>
	/// <returns>シークレット特性ならtrue</returns>
	public static bool IsSecretAbility( AppAbilityMasterData ability )
	{
		// An ability counts as secret only when the new-mark container flags its id and the player
		// owns no entry with that id. Owning any copy, or a missing new flag, returns false;
		// ability must be non-null either way.
		if( !AppNewmarkDataContainer.GetInstance().IsNewAbility( ability.GetId() ) )
			return false;

		List<AppAbilityUserData> ability_list = AppApplicationManager.GetUserDataInstance().GetAbilityList();
		if( ability_list != null && 0 < ability_list.Count )
		{
			int ability_id = ability.GetId();
			for( int key = 0; key < ability_list.Count; ++key )
			{
				if( ability_id == ability_list[key].GetAbilityId() )
					return false;
			}
		}

		return true;
	}


}
