/*
 * Value structs that carry gasha data between menu parts: sGashaItemInfo holds one pull's results
 * in arrays indexed by item, and stGashaInfo holds the master data lists of one gasha. Set copies
 * only references, so the copies share the same arrays and lists. For that reason Clear on one
 * copy also empties or clears what any other copy still points to. Clear marks unset ids with -1.
 */
using System.Collections.Generic;

namespace AppMenuGasha
{
	public struct sGashaItemInfo
	{
		public int 		itemCount;				// ガチャ回数(10連があるため10までしか着かない)
		/// <summary>
		/// The value is cast to AppDataConst.eGashaCatGainitem by the result screen to choose
		/// between unitInfo and abilityInfo.
		/// </summary>
		public int		catItem;
		public AppAbilityUserData[]		abilityInfo;
		public AppUnitUserData[]		unitInfo;
		/// <summary>
		/// Read at the same item index as unitInfo, abilityInfo and iconAssetInfo, so the arrays
		/// must be at least itemCount long.
		/// </summary>
		public bool[]	isNew;

		public AppMenuAssets.sAssetsLoadInfo[]	assetInfo;
		public AppMenuAssets.sAssetsLoadInfo[]	iconAssetInfo;
		public AppMenuAssets.sAssetsLoadInfo[]	voiceAssetInfo;


		public void Set(sGashaItemInfo info)
		{
			itemCount = info.itemCount;
			catItem = info.catItem;
			abilityInfo = info.abilityInfo;
			unitInfo = info.unitInfo;
			isNew = info.isNew;

			assetInfo = info.assetInfo;
			iconAssetInfo = info.iconAssetInfo;

			voiceAssetInfo = info.voiceAssetInfo;
		}

		public void Clear()
		{
			// -1 marks both count and category as unset.
			itemCount = - 1;
			catItem = -1;
			abilityInfo = null;
			unitInfo = null;
			isNew = null;

			if(assetInfo != null)
			{
				for(int ii = 0 ; ii < assetInfo.Length ; ii++)
				{ assetInfo[ii].Clear(); }
				assetInfo = null;
			}

			if(iconAssetInfo != null)
			{
				for(int ii = 0 ; ii < iconAssetInfo.Length ; ii++)
				{ iconAssetInfo[ii].Clear(); }
				iconAssetInfo = null;
			}

			if(voiceAssetInfo != null)
			{
				for(int ii = 0 ; ii < voiceAssetInfo.Length ; ii++)
				{ voiceAssetInfo[ii].Clear(); }
				voiceAssetInfo = null;
			}
		}
	}

	public struct stGashaInfo
	{
		public List<AppGashaMasterData>			gashaData;
		public List<AppGashaMasterShiftRateData>	gashaShiftRateData;
		public List<int>						shiftRateFlag;
		public List<int>						stepCount;
		public List<int>						maxStep;
		public int 								catItem;
		public int								catFamily;
		public string							name;
		public AppMenuAssets.sAssetsLoadInfo	assetInfo;

		public void Set(stGashaInfo info)
		{
			gashaData = info.gashaData;
			gashaShiftRateData = info.gashaShiftRateData;
			shiftRateFlag = info.shiftRateFlag;
			stepCount = info.stepCount;
			maxStep = info.maxStep;
			catItem = info.catItem;
			catFamily = info.catFamily;
			name = info.name;

			assetInfo = info.assetInfo;
		}

		public void Clear()
		{
			if(gashaData != null)
			{
				for(int ii = 0 ; ii < gashaData.Count ; ii++)
				{
					// Each master entry is disposed through AppDataUtil before its slot is nulled
					// and the shared list emptied.
					AppDataUtil.DisposeData(gashaData[ii]);
					gashaData[ii] = null;
				}
				gashaData.Clear();
				gashaData = null;
			}
			if(gashaShiftRateData != null)
			{
				for(int ii = 0 ; ii < gashaShiftRateData.Count ; ii++)
				{ gashaShiftRateData[ii].Dispose(); }
				gashaShiftRateData.Clear();
				gashaShiftRateData = null;
			}
			if(shiftRateFlag != null)
			{
				shiftRateFlag.Clear();
				shiftRateFlag = null;
			}
			if(stepCount != null)
			{
				stepCount.Clear();
				stepCount = null;
			}
			if(maxStep != null)
			{
				maxStep.Clear();
				maxStep = null;
			}
			catItem = -1;
			catFamily = -1;
			name = string.Empty;
			assetInfo.Clear();
		}
	}
}
