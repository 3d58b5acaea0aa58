/*
 * Fixed tables of cache limits, one for resources and one for game objects, each mapping a tag's
 * int value to its maximum count. Both dictionaries are static and built once. The getters hand
 * out the shared instances themselves, so a change made by any caller is seen by every other
 * caller.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 環境を表現するクラス
/// </summary>
public struct Environment {

	/// <summary>
	/// オブジェクトごとのジェネレートID
	/// </summary>
	public enum eGameObjectCacheTag : int {
		/// <summary>
		/// Values after UI increase by one, so SupportSkill is 3 and UnitLevelUp is 7.
		/// </summary>
		UI = 2,
		SupportSkill,
		ItemGetPopup,
		ItemGetMove,
		InputTiming,
		UnitLevelUp,
	}

	/// <summary>
	/// オブジェクトごとの最大数
	/// </summary>
	public enum eGameObjectCacheCount : int {
		/// <summary>
		/// Each name matches a name in eGameObjectCacheTag, and the two are paired in
		/// m_gameobject_caches.
		/// </summary>
		UI = 30,
		SupportSkill = 15,
		ItemGetPopup = 3,
		ItemGetMove = 3,
		InputTiming = 3,
		UnitLevelUp = 3,
	}

	/// <summary>
	/// リソースごとのジェネレートID
	/// </summary>
	public enum eResourceTag :int {
		/// <summary>
		/// The values run from 8 (UIList) to 14 (CardFrame), so they do not overlap with the
		/// game-object tags, which run from 2 to 7.
		/// </summary>
		UIList = 8,
		UIMenu,
		Batch,
		BG,
		Battle,
        FavoriteIcon,
        CardFrame,
    }

    /// <summary>
    /// リソースごとの最大管理数
    /// </summary>
    public enum eResourceCacheCount : int {
        UIList = 50,
        UIMenu = 10,
        Batch = 1,
        BG = 2,
        Battle = 10,
        FavoriteIcon = 2,
        CardFrame = 2
    }

    /// <summary>
    /// Keyed by the int value of a resource tag. For example, key 9 (UIMenu) maps to 10.
    /// </summary>
    private static Dictionary<int, int> m_resource_caches =
        new Dictionary<int, int>() {

        { (int)eResourceTag.UIList,     (int)eResourceCacheCount.UIList },
        { (int)eResourceTag.UIMenu,     (int)eResourceCacheCount.UIMenu },
        { (int)eResourceTag.Batch,      (int)eResourceCacheCount.Batch },
        { (int)eResourceTag.BG,         (int)eResourceCacheCount.BG },
        { (int)eResourceTag.Battle ,    (int)eResourceCacheCount.Battle },
        { (int)eResourceTag.FavoriteIcon ,  (int)eResourceCacheCount.FavoriteIcon },
        { (int)eResourceTag.CardFrame,  (int)eResourceCacheCount.CardFrame },
    };

    /// <summary>
    /// Keyed by the int value of a game-object tag. For example, key 3 (SupportSkill) maps to 15.
    /// </summary>
    private static Dictionary<int, int> m_gameobject_caches =
        new Dictionary<int, int>() {

        { (int)eGameObjectCacheTag.UI,              (int)eGameObjectCacheCount.UI },
        { (int)eGameObjectCacheTag.SupportSkill,    (int)eGameObjectCacheCount.SupportSkill },
        { (int)eGameObjectCacheTag.ItemGetPopup,    (int)eGameObjectCacheCount.ItemGetPopup },
        { (int)eGameObjectCacheTag.ItemGetMove,     (int)eGameObjectCacheCount.ItemGetMove },
        { (int)eGameObjectCacheTag.InputTiming,     (int)eGameObjectCacheCount.InputTiming },
        { (int)eGameObjectCacheTag.UnitLevelUp,     (int)eGameObjectCacheCount.UnitLevelUp },
    };

    /// <summary>
    /// Returns the stored dictionary itself, not a copy.
    /// </summary>
    public static Dictionary<int, int> GetResouceCaches() { return m_resource_caches; }

    public static Dictionary<int, int> GetGameObjectCaches() { return m_gameobject_caches; }
}
