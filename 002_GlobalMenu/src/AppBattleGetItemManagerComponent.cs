/*
 * Exposes five AppBattleGetItemComponent references set in the inspector, one plain item slot and
 * four rarity slots, each through its own getter that returns it unchanged.
 */
using UnityEngine;

public class AppBattleGetItemManagerComponent : aeMonoBehaviourBase
{
    [SerializeField]
    AppBattleGetItemComponent ITEM;
    [SerializeField]
    AppBattleGetItemComponent RARE_N;
	[SerializeField]
    AppBattleGetItemComponent RARE_R;
	[SerializeField]
    AppBattleGetItemComponent RARE_SR;
	[SerializeField]
    AppBattleGetItemComponent RARE_SSR;


/// <summary>
/// Nothing is checked here, so a slot left unassigned comes back as null.
/// </summary>
public AppBattleGetItemComponent GetItem()
{
   return ITEM;
}

public AppBattleGetItemComponent GetRarerityNomal()
{
   return RARE_N;
}

public AppBattleGetItemComponent GeRarerityRare()
{
   return RARE_R;
}

public AppBattleGetItemComponent GeRareritySuperRare()
{
   return RARE_SR;
}

public AppBattleGetItemComponent GeRareritySpecailRare()
{
   return RARE_SSR;
}


}
