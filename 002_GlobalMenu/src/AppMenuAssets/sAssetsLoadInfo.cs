/*
 * Pairs a load handle with its loaded data; long.MaxValue in the handle marks "no handle", which
 * Clear sets and IsHandleSet checks.
 */
namespace AppMenuAssets
{
	public struct sAssetsLoadInfo
	{
		public long		handle;
		public object	data;

		public void Set(sAssetsLoadInfo info)
		{
			handle = info.handle;
			data = info.data;
		}

		public void Clear()
		{
			handle = long.MaxValue;
			data = null;
		}
		
		/// <summary>
		/// ハンドルを格納し終わっているかどうかを返します。
		/// </summary>
		public bool IsHandleSet()
		{
			if( handle == long.MaxValue )
			{
				return false;
			}

			return true;
		}
	}
}
