/**
*	@file	AppBattleSectionGiveup.cs
*	2013-07-12
*/

using UnityEngine;


/**
*	ギブアップセクションクラス
*/
public class AppBattleSectionGiveup : AppBattleSectionBase {
	
	/**
	*	コンストラクタ
	*/
	public AppBattleSectionGiveup() 
	{
	}
}
