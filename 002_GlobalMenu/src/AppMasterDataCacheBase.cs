/*
 * Defines the contract that every master data cache follows. A cache first takes callback info in
 * Initialize. It then builds entries, either by querying data from parameters or by wrapping an
 * object it is given. It can find an entry by parameters or by its stored object, return the
 * stored master, and clear one entry or a whole list.
 */
using System.Collections.Generic;

/// <summary>
/// マスタデータキャッシュの基底
/// </summary>
public abstract class AppMasterDataCacheBase
{
	/// <summary>
	/// Each shown subclass sets this in Initialize and resets it in Release.
	/// </summary>
	protected bool m_is_initialized;

	protected AppMasterDataCacheBase()
	{
	}

	public abstract bool Initialize(AppMasterDataCache.sCallbackInfo callback_info, object data);

	public abstract void ClearCacheData(ref List<AppMasterInfoBase> list);

	public abstract void ClearCacheInfo(ref AppMasterInfoBase data);

	public abstract AppMasterInfoBase GetMasterDataInfoSubstance(AppMasterDataCache.sParameterInfo param_info);

	public abstract int GetMasterDataCacheIndex(AppMasterDataCache.sParameterInfo param_info, List<AppMasterInfoBase> list);

	public abstract int GetMasterDataCacheObjectIndex(object master, List<AppMasterInfoBase> list);

	public abstract object GetMasterData(AppMasterInfoBase master_info);

	public abstract AppMasterInfoBase CreateMasterDataInfo(AppMasterDataCache.sParameterInfo param_info, object master);
}
