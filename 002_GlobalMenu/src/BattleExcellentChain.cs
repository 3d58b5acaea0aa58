using UnityEngine;

/*
 * @file	BattleExcellentChain.cs
 * @brief
 * @date	2014/08/20
 */
public class
AppBattleExcellentChain
	:	AppBattleChain
{
	//------------------------------------
	//! @brief	コンストラクタ
	//! @param	none
	/**
	  */
	//------------------------------------
	public
	AppBattleExcellentChain(
	)
	{
	}

	//------------------------------------
	//! @brief	何連鎖まで数えるかの取得
	//! @param	none
	//! @return	連鎖数
	/**
      */
	//------------------------------------
	protected override
	int
	GetChainCount(
	)
	{
		if( AppBattleObject.GetRackPhraseController() == null ) {
			return 0;
		}

        return AppBattleObject.GetRackPhraseController().GetChainInfo().GetExcellentChainCount();
	}
};
