/// <summary>
/// Keeps a shared, size-limited record of menu network requests, either plain HTTP sequences or
/// purchase operations, so they can be looked up or sent again by an integer handle. Each public
/// request method builds a record and starts the underlying request. The record is stored only when
/// starting succeeds, and the method returns its handle or -1. Request(int) re-sends a stored
/// record, while IsError and GetErrCode query it. The list and handle counter are static, and
/// Instance creates the single object and clears the list on first use.
/// </summary>
public class AppMenuReqHttpSequencer
{
	/// <summary>
	/// Selects which part of sReqInfo is in use: httpInfo for httpSeq, purchaseInfo for purchase.
	/// </summary>
	public enum eReqType
	{
		httpSeq,
		purchase
	}

	public enum eReqPurchaseType
	{
		PurchaseProduct,
		Open
	}

	public struct sHttpSeqInfo
	{
		public void Set(AppMenuReqHttpSequencer.sHttpSeqInfo info)
		{
			this.request = info.request;
			this.type = info.type;
			this.prg = info.prg;
			this.httpSeq = info.httpSeq;
		}

		public void Clear()
		{
			this.request = null;
			this.type = AppHttpSequencer.eSequenceType.Default;
			this.prg = null;
			this.httpSeq = null;
		}

		public AppHttpRequestBase request;

		public AppHttpSequencer.eSequenceType type;

		public AppMenuNetRequestBase.OnRequestEnd prg;

		public AppMenuHttpSequencerBase httpSeq;
	}

	public struct sPurchaseProductInfo
	{
		public void Set(AppMenuReqHttpSequencer.sPurchaseProductInfo info)
		{
			this.productKey = info.productKey;
			this.menuPur = info.menuPur;
		}

		public void Clear()
		{
			this.productKey = null;
			this.menuPur = null;
		}

		public string productKey;

		public AppMenuPurchasePurchaseProductBase menuPur;
	}

	public struct sPurchaseOpenInfo
	{
		public void Set(AppMenuReqHttpSequencer.sPurchaseOpenInfo info)
		{
			this.menuOpen = info.menuOpen;
		}

		public void Clear()
		{
			this.menuOpen = null;
		}

		public AppMenuPurchaseOpenBase menuOpen;
	}

	/// <summary>
	/// Carries both purchase variants. The type field decides whether productInfo or openInfo is
	/// used when the record is re-sent.
	/// </summary>
	public struct sPurchaseInfo
	{
		public void Set(AppMenuReqHttpSequencer.sPurchaseInfo info)
		{
			this.type = info.type;
			this.productInfo.Set(info.productInfo);
			this.openInfo.Set(info.openInfo);
			this.prg = info.prg;
		}

		public void Clear()
		{
			this.type = AppMenuReqHttpSequencer.eReqPurchaseType.PurchaseProduct;
			this.productInfo.Clear();
			this.openInfo.Clear();
			this.prg = null;
		}

		public AppMenuReqHttpSequencer.eReqPurchaseType type;

		public AppMenuReqHttpSequencer.sPurchaseProductInfo productInfo;

		public AppMenuReqHttpSequencer.sPurchaseOpenInfo openInfo;

		public AppMenuNetRequestBase.OnRequestEnd prg;
	}

	public struct sReqInfo
	{
		public void Set(AppMenuReqHttpSequencer.sReqInfo info)
		{
			this.handle = info.handle;
			this.httpInfo.Set(info.httpInfo);
			this.purchaseInfo.Set(info.purchaseInfo);
		}

		/// <summary>
		/// int.MinValue is never issued by AddRequest, whose handles are zero or more, so a cleared
		/// record matches no lookup.
		/// </summary>
		public void Clear()
		{
			this.handle = int.MinValue;
			this.httpInfo.Clear();
			this.purchaseInfo.Clear();
		}

		public int handle;

		public AppMenuReqHttpSequencer.eReqType type;

		public AppMenuReqHttpSequencer.sHttpSeqInfo httpInfo;

		public AppMenuReqHttpSequencer.sPurchaseInfo purchaseInfo;
	}

	private AppMenuReqHttpSequencer()
	{
	}

	public static AppMenuReqHttpSequencer Instance()
	{
		if (AppMenuReqHttpSequencer.m_instance == null)
		{
			AppMenuReqHttpSequencer.m_instance = new AppMenuReqHttpSequencer();
			AppMenuReqHttpSequencer.Initialize();
		}
		return AppMenuReqHttpSequencer.m_instance;
	}

	/// <summary>
	/// Can be called again at any time. Each call empties the list and drops every stored handle,
	/// while the handle counter keeps counting.
	/// </summary>
	public static void Initialize()
	{
		if (AppMenuReqHttpSequencer.m_list == null)
		{
			AppMenuReqHttpSequencer.m_list = new aeList<AppMenuReqHttpSequencer.sReqInfo>(32);
		}
		AppMenuReqHttpSequencer.m_list.Clear();
	}

	/// <summary>
	/// Returns -1 without storing anything when the sequence fails to start, so every stored handle
	/// belongs to a request that started.
	/// </summary>
	public int Request(AppHttpRequestBase request, AppHttpSequencer.eSequenceType type, AppMenuNetRequestBase.OnRequestEnd prg = null, bool forceTrans = true)
	{
		AppMenuReqHttpSequencer.sReqInfo info = default(AppMenuReqHttpSequencer.sReqInfo);
		info.type = AppMenuReqHttpSequencer.eReqType.httpSeq;
		info.httpInfo.request = request;
		info.httpInfo.type = type;
		info.httpInfo.prg = prg;
		info.httpInfo.httpSeq = new AppMenuHttpSequencerBase();
		if (!info.httpInfo.httpSeq.Request(request, type, prg, forceTrans))
		{
			return -1;
		}
		return this.AddRequest(info);
	}

	public int RequestPurchase(string productKey, AppMenuNetRequestBase.OnRequestEnd prg = null, bool forceTrans = true)
	{
		AppMenuReqHttpSequencer.sReqInfo info = default(AppMenuReqHttpSequencer.sReqInfo);
		info.type = AppMenuReqHttpSequencer.eReqType.purchase;
		info.purchaseInfo.type = AppMenuReqHttpSequencer.eReqPurchaseType.PurchaseProduct;
		info.purchaseInfo.productInfo.productKey = productKey;
		info.purchaseInfo.productInfo.menuPur = new AppMenuPurchasePurchaseProductBase();
		info.purchaseInfo.prg = prg;
		if (!info.purchaseInfo.productInfo.menuPur.Request(productKey, prg, forceTrans))
		{
			return -1;
		}
		return this.AddRequest(info);
	}

	public int RequestPurchaseOpen(AppMenuNetRequestBase.OnRequestEnd prg, bool forceTrans = true)
	{
		AppMenuReqHttpSequencer.sReqInfo info = default(AppMenuReqHttpSequencer.sReqInfo);
		info.type = AppMenuReqHttpSequencer.eReqType.purchase;
		info.purchaseInfo.type = AppMenuReqHttpSequencer.eReqPurchaseType.Open;
		info.purchaseInfo.openInfo.menuOpen = new AppMenuPurchaseOpenBase();
		info.purchaseInfo.prg = prg;
		if (!info.purchaseInfo.openInfo.menuOpen.Request(prg, forceTrans))
		{
			return -1;
		}
		return this.AddRequest(info);
	}

	/// <summary>
	/// Handles count up from 1. When the counter passes int.MaxValue it wraps negative and is reset
	/// to 0, so handles are never negative and never equal the -1 failure value.
	/// </summary>
	private int AddRequest(AppMenuReqHttpSequencer.sReqInfo info)
	{
		AppMenuReqHttpSequencer.m_handle++;
		if (AppMenuReqHttpSequencer.m_handle < 0)
		{
			AppMenuReqHttpSequencer.m_handle = 0;
		}
		info.handle = AppMenuReqHttpSequencer.m_handle;
		AppMenuReqHttpSequencer.m_list.Add(info);
		// Once the list reaches MAX_REQ, the oldest record is evicted, so at most 14 remain.
		// Adding a 15th record gives a count of 15, and index 0 is removed.
		if (AppMenuReqHttpSequencer.m_list.GetCount() >= MAX_REQ)
		{
			AppMenuReqHttpSequencer.sReqInfo value = AppMenuReqHttpSequencer.m_list[0];
			value.Clear();
			AppMenuReqHttpSequencer.m_list[0] = value;
			AppMenuReqHttpSequencer.m_list.RemoveAt(0);
		}
		return AppMenuReqHttpSequencer.m_handle;
	}

	/// <summary>
	/// Re-sends the record with forceTrans true. The record is removed first and appended again
	/// with the same handle only on success. A failed re-send therefore drops the handle, and a
	/// successful one moves the record to the end, farthest from eviction.
	/// </summary>
	public bool Request(int handle)
	{
		int handleIndex = this.GetHandleIndex(handle);
		if (handleIndex < 0)
		{
			return false;
		}
		// info is a separate struct copy taken before Clear, so it keeps the original references
		// after the list entry is cleared and removed.
		AppMenuReqHttpSequencer.sReqInfo info = AppMenuReqHttpSequencer.m_list[handleIndex];
		AppMenuReqHttpSequencer.sReqInfo value = AppMenuReqHttpSequencer.m_list[handleIndex];
		value.Clear();
		AppMenuReqHttpSequencer.m_list[handleIndex] = value;
		AppMenuReqHttpSequencer.m_list.RemoveAt(handleIndex);
		switch (info.type)
		{
		case AppMenuReqHttpSequencer.eReqType.httpSeq:
			if (!info.httpInfo.httpSeq.Request(info.httpInfo.request, info.httpInfo.type, info.httpInfo.prg, true))
			{
				return false;
			}
			break;
		case AppMenuReqHttpSequencer.eReqType.purchase:
			switch (info.purchaseInfo.type)
			{
			case AppMenuReqHttpSequencer.eReqPurchaseType.PurchaseProduct:
				if (!info.purchaseInfo.productInfo.menuPur.Request(info.purchaseInfo.productInfo.productKey, info.purchaseInfo.prg, true))
				{
					return false;
				}
				break;
			case AppMenuReqHttpSequencer.eReqPurchaseType.Open:
				if (!info.purchaseInfo.openInfo.menuOpen.Request(info.purchaseInfo.prg, true))
				{
					return false;
				}
				break;
			}
			break;
		}
		AppMenuReqHttpSequencer.m_list.Add(info);
		return true;
	}

	public bool GetRequestInfo(int handle, out AppMenuReqHttpSequencer.sReqInfo outInfo)
	{
		outInfo = default(AppMenuReqHttpSequencer.sReqInfo);
		int handleIndex = this.GetHandleIndex(handle);
		if (handleIndex < 0)
		{
			return false;
		}
		outInfo = AppMenuReqHttpSequencer.m_list[handleIndex];
		return true;
	}

	/// <summary>
	/// Only HTTP sequence records report errors. Purchase records and unknown handles give false.
	/// </summary>
	public bool IsError(int handle)
	{
		int handleIndex = this.GetHandleIndex(handle);
		if (handleIndex < 0)
		{
			return false;
		}
		AppMenuReqHttpSequencer.sReqInfo reqInfo = AppMenuReqHttpSequencer.m_list[handleIndex];
		AppMenuReqHttpSequencer.eReqType type = reqInfo.type;
		if (type == AppMenuReqHttpSequencer.eReqType.httpSeq)
		{
			return AppMenuReqHttpSequencer.m_list[handleIndex].httpInfo.httpSeq.IsError();
		}
		return false;
	}

	/// <summary>
	/// Like IsError, returns null for purchase records and for unknown handles.
	/// </summary>
	public string GetErrCode(int handle)
	{
		int handleIndex = this.GetHandleIndex(handle);
		if (handleIndex < 0)
		{
			return null;
		}
		AppMenuReqHttpSequencer.sReqInfo reqInfo = AppMenuReqHttpSequencer.m_list[handleIndex];
		AppMenuReqHttpSequencer.eReqType type = reqInfo.type;
		if (type == AppMenuReqHttpSequencer.eReqType.httpSeq)
		{
			return AppMenuReqHttpSequencer.m_list[handleIndex].httpInfo.httpSeq.GetErrCode();
		}
		return null;
	}

	/// <summary>
	/// Linear search by handle. Returns -1 when the list was never created or no record matches.
	/// </summary>
	private int GetHandleIndex(int handle)
	{
		if (AppMenuReqHttpSequencer.m_list == null)
		{
			return -1;
		}
		for (int i = 0; i < AppMenuReqHttpSequencer.m_list.GetCount(); i++)
		{
			if (AppMenuReqHttpSequencer.m_list[i].handle == handle)
			{
				return i;
			}
		}
		return -1;
	}

	private const int MAX_REQ = 15;

	private static AppMenuReqHttpSequencer m_instance;

	private static aeList<AppMenuReqHttpSequencer.sReqInfo> m_list;

	private static int m_handle;
}
