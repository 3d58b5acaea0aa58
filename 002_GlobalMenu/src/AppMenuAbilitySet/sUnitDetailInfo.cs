/*
 * Groups a unit's detail info, face-icon load info and ability list; Set fills this instance from
 * another, field by field.
 */
using UnityEngine;

namespace AppMenuAbilitySet
{
    public struct sUnitDetailInfo
    {
        public AppMenuCharacterDetailComponent.sUnitDetailInfo unitInfo;
        public AppMenuAssets.sAssetsLoadInfo assetsFaceIconInfo;
        public aeList<AppStateInfo.stAbilityInfo> abilityAssetsList;

        public void Set(sUnitDetailInfo info)
        {
            unitInfo.Set(info.unitInfo);
            assetsFaceIconInfo.Set(info.assetsFaceIconInfo);
            // Unlike the two fields above, the list is assigned directly, not through a Set call.
            abilityAssetsList = info.abilityAssetsList;
        }
    }

}
