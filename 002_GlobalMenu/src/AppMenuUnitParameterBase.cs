/// <summary>
/// Base for menu panels that show one unit's parameters. Subclasses override InitParameter to fill
/// themselves from an sSettingInfo, which holds a unit and ability info pair. They can call the
/// protected helpers, which write values from an AppUnitUserData into NGUI labels or sprites. Each
/// helper returns false and changes nothing when the user or the widget is null. Otherwise it
/// writes the value, optionally turns the widget's GameObject on, and returns true.
/// </summary>
public class AppMenuUnitParameterBase : aeMonoBehaviourBaseExtend
{
	public struct sSettingInfo
	{
		public void Set( AppMenuUnitParameterBase.sSettingInfo info )
		{
			unitInfo = info.unitInfo;
			abilityInfo = info.abilityInfo;
		}

		public void Clear()
		{
			unitInfo.Clear();
			abilityInfo.Clear();
		}

		public AppStateInfo.stUnitInfo unitInfo;
		public AppStateInfo.stAbilityInfo abilityInfo;
	}

	/// <summary>
	/// Empty by default, so a subclass that doesn't override it ignores the call. add_num is 0
	/// unless the caller gives one.
	/// </summary>
	public virtual void InitParameter( sSettingInfo info,int add_num = 0 ) { }

	protected bool SetUnitName( AppUnitUserData user,aeNGUILabelExtend label,bool isActive = true )
	{
		if( user == null )		return false;
		if( label == null )		return false;

		string[] _unit_name = new string[0];

		if( user.GetMasterData().GetName() != null &&
			user.GetMasterData().GetName() != string.Empty )
		{
			_unit_name = AppModuleUnitHelper.GetNameSplit( user.GetMasterData() );

			// The second part of the split name is shown, so at least two parts are needed;
			// otherwise the label is cleared.
			if( _unit_name != null &&
				_unit_name.Length > 1 )
			{
				label.text = _unit_name[ 1 ];
				label.SetDimensions();
			}
			else label.text = string.Empty;
		}
		else
		{
			label.text = string.Empty;
		}

		// Passing false leaves the label's current active state as it is, rather than hiding it.
		if( isActive ) label.gameObject.SetActive( true );

		return true;
	}

	protected bool SetUnitNickName( AppUnitUserData user,aeNGUILabelExtend label,bool isActive = true )
	{
		if( user == null )		return false;
		if( label == null )		return false;

		string[] _unit_name = new string[0];

		if( user.GetMasterData().GetName() != null &&
			user.GetMasterData().GetName() != string.Empty )
		{
			_unit_name = AppModuleUnitHelper.GetNameSplit( user.GetMasterData() );

			// Uses the first part, so a one-part split is enough.
			if( _unit_name != null &&
				_unit_name.Length > 0 )
			{
				label.text = _unit_name[ 0 ];
				label.SetDimensions();
			}
			else label.text = string.Empty;
		}
		else
		{
			label.text = string.Empty;
		}

		if( isActive ) label.gameObject.SetActive( true );

		return true;
	}

	protected bool SetGrowthText( AppUnitUserData user,aeNGUILabelExtend label,bool isActive = true )
	{
		if( user == null )		return false;
		if( label == null )		return false;
		
		label.text = user.GetGrowthMasterData().GetName();
		label.SetDimensions();

		if( isActive ) label.gameObject.SetActive( true );

		return true;
	}

	protected bool SetCookingNumberText( AppUnitUserData user,aeNGUILabelExtend label,bool isActive = true )
	{
		if( user == null )		return false;
		if( label == null )		return false;

		// Shows GetAtk's value as text, without resizing the label.
		label.text = user.GetAtk().ToString();

		if( isActive ) label.gameObject.SetActive( true );

		return true;
	}

	protected bool SetRarityType( AppUnitUserData user,aeNGUISpriteExtend sprite,bool isActive = true )
	{
		if( user == null )		return false;
		if( sprite == null )	return false;
		
		sprite.spriteName = AppModuleUnitHelper.GetRaritySpriteNameInMenu( user.GetMasterData() );

		if( isActive ) sprite.gameObject.SetActive( true );

		return true;
	}
}
