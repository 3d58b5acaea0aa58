/*
 * Runs a looping carousel of banner objects, with one item per visible slot and item indices
 * wrapping over maxItem, advanced by a timer or by a horizontal flick. Initialize builds the
 * visible set, and Execution must then be called each frame to drive the state stored through
 * SetRno. Starting a move adds one item at an off-screen end, gives every item a target slot, and
 * the per-frame update eases them there. When all arrive, the item pushed off the far end is
 * hidden and kept in a cache keyed by item index, so GetBannerItem can reuse it instead of asking
 * getItemPrg again.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppMenuFlickLoopMove : BehaviourAppBase
{
	private sSettingInfo m_settingInfo;
	private sMoveInfo m_moveInfo;
	/// <summary>
	/// Flick detector created in Initialize with OnFlick as its callback; Release unregisters it.
	/// </summary>
	private AppInput m_input = null;

	/// <summary>
	/// Hidden items that have left the visible area, kept for reuse by item index; DeleteItem
	/// destroys them.
	/// </summary>
	private List<sItemInfo> m_cacheList = null;

	/// <summary>
	/// When false, IsMoveLimit blocks both flicks and the auto-move timer.
	/// </summary>
	private bool m_isActiveFlick = true;

	/// <summary>
	/// Tears down input and destroys every item and cached object; the failure paths of Initialize
	/// call it, so a failed setup leaves no objects behind.
	/// </summary>
	public void Release()
	{
		if( m_input != null ) {
			m_input.UnRegist();
			m_input = null;
		}
		DeleteItem();
	}
	public void Execution()
	{
		// m_rno0 is inherited and set through SetRno; the Invalid state matches no case, so
		// nothing runs.
		switch( (eStatusID)m_rno0 ) {
			case eStatusID.Active:
				UpdateActive();
				break;

			case eStatusID.MoveMinToMax:
				UpdateMoveMinToMax();
				break;

			case eStatusID.MoveMaxToMin:
				UpdateMoveMaxToMin();
				break;
		}
	}
	
	public bool Initialize( sSettingInfo info )
	{
		// With no items to show, the component goes Invalid but still reports success, so
		// GetNowMinItemIndex and GetNowMaxItemIndex return -1 and Execution does nothing.
		if( info.maxItem <= 0 ) {
			SetRno( (int)eStatusID.Invalid, 0, 0 );
			return true;
		}
		m_settingInfo = info;
		if( m_settingInfo.cam == null ) {
			Release();
			return false;
		}
		if( m_settingInfo.getItemPrg == null ) {
			Release();
			return false;
		}
		if( m_settingInfo.parent == null ) {
			Release();
			return false;
		}
		
		// Input and cache are created once and reused across repeated Initialize calls.
		if( m_input == null ) {
			m_input = new AppInput( 200, 0 );
			m_input.OnFlick = OnFlick;
		}
		if( m_cacheList == null ) {
			m_cacheList = new List<sItemInfo>();
		}
		
		// Destroys objects from any previous setup before the new visible set is built.
		DeleteItem();
		if( InitMovePos() == false ) {
			Release();
			return false;
		}
		if( InitFirstItem() == false ) {
			Release();
			return false;
		}
		// Restarts the auto-move timer from zero.
		m_moveInfo.waitTime= 0.0f;
		SetRno( (int)eStatusID.Active, 0, 0 );
		return true;
	}
	private bool InitMovePos()
	{
		m_moveInfo.minInVisPos	= m_settingInfo.minInVisPos;
		m_moveInfo.visiblePos		= m_settingInfo.visiblePos;
		m_moveInfo.maxInVisPos	= m_settingInfo.maxInVisPos;
		// At least one visible slot is required, because later indexing into itemList assumes the
		// list is not empty.
		if( m_moveInfo.visiblePos.Length == 0) {
			return false;
		}
		return true;
	}
	/// <summary>
	/// Fills one slot per visible position, placing item index 0 at slot firstTopIndex and the
	/// following indices in the next slots, both wrapping. Example: 3 slots, firstTopIndex 1 and
	/// maxItem 5 give slot1=0, slot2=1, slot0=2.
	/// </summary>
	private bool InitFirstItem()
	{
		int maxVis = m_settingInfo.visiblePos.Length;
		if( m_moveInfo.itemList == null ) {
			m_moveInfo.itemList = new List<sItemInfo>();
		}
		else {
			DeleteItem();
		}
		for( int i = 0 ; i < maxVis ; ++i ) {
			// Placeholders are added first so that entries can be written by slot index in any
			// order.
			m_moveInfo.itemList.Add( new sItemInfo() );
		}

		int arrayIndex = m_settingInfo.firstTopIndex;
		// An out-of-range top index falls back to slot 0.
		if( arrayIndex >= maxVis ) {
			arrayIndex = 0;
		}
		
		int itemIndex = 0;
		for( int i = 0 ; i < maxVis ; ++i ) {
			sItemInfo work = m_moveInfo.itemList[ arrayIndex ];
			GameObject item = GetBannerItem( itemIndex, ePosType.visible, arrayIndex );
			if( item == null ) {
				return false;
			}
			work.itemIndex = itemIndex;
			work.item = item;
			// sItemInfo is a struct, so the modified copy must be written back into the list.
			m_moveInfo.itemList[ arrayIndex ] = work;

			if( ++itemIndex >= m_settingInfo.maxItem ) {
				itemIndex = 0;
			}
			if( ++arrayIndex >= maxVis ) {
				arrayIndex = 0;
			}
		}
		return true;
	}
	/// <summary>
	/// Time counts only while moves are allowed, so a blocked period does not bank time. Once
	/// autoMoveTime is reached, a move starts in the autoMoveType direction; if starting fails, the
	/// state stays Active with the timer past the limit, so the start is retried next frame.
	/// </summary>
	private void UpdateActive()
	{
		if( IsMoveLimit() ) {
			return;
		}
		m_moveInfo.waitTime += Time.deltaTime;
		if( m_moveInfo.waitTime >= m_settingInfo.autoMoveTime ) {
			switch( m_settingInfo.autoMoveType ) {
				case eMoveType.MaxToMin:
					if (InitMoveMaxToMin()) {return;}
					break;
				case eMoveType.MinToMax:
					if (InitMoveMinToMax()) {return;}
					break;
			}
		}
	}
	
	/// <summary>
	/// Eases every item toward its target. Once all are within 1 unit on each axis they are snapped
	/// into place, the last item (sent to maxInVisPos) is hidden and cached, and the state returns
	/// to Active.
	/// </summary>
	private void UpdateMoveMinToMax()
	{
		int endMoveCount = 0;
		for (int i = 0; i < m_moveInfo.itemList.Count; ++i) {
			sItemInfo work = m_moveInfo.itemList[i];

			work.item.transform.localPosition = aeMath.TimeDecayLerp( work.item.transform.localPosition, work.movePos, 13.0f,
				Time.deltaTime );

			Vector3 delta = work.movePos - work.item.transform.localPosition;
			if( Mathf.Abs( delta.x ) <= 1.0f
			&&  Mathf.Abs( delta.y ) <= 1.0f
			&&  Mathf.Abs( delta.z ) <= 1.0f
			) {
				// Snapping removes the remaining gap so each item sits exactly on its slot.
				work.item.transform.localPosition = work.movePos;
				++endMoveCount;
			}
		}
		// Completion waits for every item, including the one sliding out.
		if( endMoveCount != m_moveInfo.itemList.Count ) {
			return;
		}
		sItemInfo moveItemInfo = m_moveInfo.itemList[  m_moveInfo.itemList.Count  -1 ];
		m_moveInfo.itemList.RemoveAt(  m_moveInfo.itemList.Count  -1 );
		moveItemInfo.item.SetActive( false );
		m_cacheList.Add( moveItemInfo );

		if( m_settingInfo.onFinishMovePrg != null ) {
			m_settingInfo.onFinishMovePrg();
		}

		SetRno( (int)eStatusID.Active, 0, 0 );
	}

	/// <summary>
	/// Mirrors UpdateMoveMinToMax but with a 0.1 unit tolerance; here the first item, sent to
	/// minInVisPos, is the one hidden and cached.
	/// </summary>
	private void UpdateMoveMaxToMin()
	{
		int endMoveCount = 0;
		for (int i = 0; i < m_moveInfo.itemList.Count; ++i) {
			sItemInfo work = m_moveInfo.itemList[i];

			work.item.transform.localPosition = aeMath.TimeDecayLerp( work.item.transform.localPosition, work.movePos, 13.0f,
				Time.deltaTime );

			Vector3 delta = work.movePos - work.item.transform.localPosition;
			if( Mathf.Abs( delta.x ) <= 0.1f
			&&  Mathf.Abs( delta.y ) <= 0.1f
			&&  Mathf.Abs( delta.z ) <= 0.1f
			) {
				work.item.transform.localPosition = work.movePos;
				++endMoveCount;
			}
		}
		if( endMoveCount != m_moveInfo.itemList.Count ) {
			return;
		}
		sItemInfo moveItemInfo = m_moveInfo.itemList[ 0 ];
		m_moveInfo.itemList.RemoveAt( 0 );
		moveItemInfo.item.SetActive( false );
		m_cacheList.Add( moveItemInfo );

		if( m_settingInfo.onFinishMovePrg != null ) {
			m_settingInfo.onFinishMovePrg();
		}

		SetRno( (int)eStatusID.Active, 0, 0 );
	}

	/// <summary>
	/// Returns a cached object for the index if one exists and otherwise asks getItemPrg; the
	/// result is null only when both fail. The object is activated, reparented under the settings
	/// parent, placed at the position for posType (posIndex is read only for visible) and given a
	/// scale of one.
	/// </summary>
	private GameObject GetBannerItem( int index, ePosType posType, int posIndex )
	{
		GameObject ret = GetCacheBannerItem( index );
		if( ret == null ) {
			ret = m_settingInfo.getItemPrg( index );
			if( ret == null ) {
				return null;
			}
		}
		ret.SetActive( true );
		ret.transform.parent = m_settingInfo.parent.transform;
		switch( posType ) {
			case ePosType.minInVis:
				ret.transform.localPosition = m_moveInfo.minInVisPos;
				break;
			case ePosType.visible:
				ret.transform.localPosition = m_moveInfo.visiblePos[posIndex];
				break;
			case ePosType.maxInVis:
				ret.transform.localPosition = m_moveInfo.maxInVisPos;
				break;
		}
		ret.transform.localScale = Vector3.one;
		return ret;
	}
	/// <summary>
	/// Removes the first cached entry with a matching index from the cache, so each cached object
	/// is handed out only once.
	/// </summary>
	private GameObject GetCacheBannerItem( int itemIndex )
	{
		if( m_cacheList == null ) {
			return null;
		}
		for( int i = 0 ; i < m_cacheList.Count ; ++i ) {
			sItemInfo work = m_cacheList[i];
			if( work.itemIndex != itemIndex ) {
				continue;
			}
			GameObject ret = m_cacheList[i].item;
			m_cacheList.RemoveAt(i);
			return ret;
		}
		return null;
	}
	
	private void SortItem()
	{
		if( m_moveInfo.itemList == null ) {
			return;
		}
		m_moveInfo.itemList.Sort( SortItemGameObject );
	}
	/// <summary>
	/// Orders by descending local x: a larger x sorts first, and equal x compares as 0.
	/// </summary>
	private int SortItemGameObject( sItemInfo a, sItemInfo b )
	{
		if( a.item.transform.localPosition.x == b.item.transform.localPosition.x ) {
			return 0;
		}
		else if( a.item.transform.localPosition.x < b.item.transform.localPosition.x ) {
			return 1;
		}
		return -1;
	}

	/// <summary>
	/// Destroys the objects in both the visible list and the cache, skipping null entries, then
	/// empties both lists while keeping the list instances.
	/// </summary>
	private void DeleteItem()
	{
		if( m_moveInfo.itemList != null ) {
			for (int i = 0; i < m_moveInfo.itemList.Count; ++i) {
				if( m_moveInfo.itemList[i].item == null ) {
					continue;
				}
				Object.Destroy( m_moveInfo.itemList[i].item );
			}
			m_moveInfo.itemList.Clear();
		}
		if( m_cacheList != null ) {
			for (int i = 0; i < m_cacheList.Count; ++i) {
				if( m_cacheList[i].item == null ) {
					continue;
				}
				Object.Destroy( m_cacheList[i].item );
			}
			m_cacheList.Clear();
		}
	}
	
	/// <summary>
	/// The Invalid state makes Execution idle and IsMoveLimit reject flicks until Initialize runs
	/// again.
	/// </summary>
	public void ClearItem()
	{
		DeleteItem();
		SetRno( (int)eStatusID.Invalid, 0, 0 );
	}
	
	/// <summary>
	/// Index of the item at the min end of the list; during a move this is the item that just
	/// entered or the one leaving. Returns -1 when Invalid.
	/// </summary>
	public int GetNowMinItemIndex()
	{
		if( m_rno0 == (int)eStatusID.Invalid ) {
			return -1;
		}
		return m_moveInfo.itemList[ 0 ].itemIndex;
	}
	/// <summary>
	/// Same as GetNowMinItemIndex, but for the max end of the list.
	/// </summary>
	public int GetNowMaxItemIndex()
	{
		if( m_rno0 == (int)eStatusID.Invalid ) {
			return -1;
		}
		return m_moveInfo.itemList[ m_moveInfo.itemList.Count - 1 ].itemIndex;
	}
	public bool IsMove()
	{
		if( m_rno0 == (int)eStatusID.MoveMaxToMin ) {
			return true;
		}
		if( m_rno0 == (int)eStatusID.MoveMinToMax ) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Returning true blocks movement, which happens when the state is not Active (including
	/// mid-move), flicking is disabled, there is a single item with isOneItemStay set, or the named
	/// tutorial step is not finished.
	/// </summary>
	private bool IsMoveLimit()
	{
		if( m_rno0 != (int)eStatusID.Active ) {
			return true;
		}
		if( m_isActiveFlick == false ) {
			return true;
		}
		if( m_settingInfo.maxItem == 1 && m_settingInfo.isOneItemStay ) {
			return true;
		}
		if( AppModuleTutorialHelper.IsEnd_Tutorial( "tutorial.renewal_st.afterIg" ) == false ) {
			return true;
		}
		return false;
	}
	
	
	/// <summary>
	/// Appends the item that follows the last one, wrapping: with maxItem 5 and a last index of 4,
	/// the new index is 0. It starts at maxInVisPos.
	/// </summary>
	private bool SetMaxInVisibleItem()
	{
		int maxItemIndex = m_moveInfo.itemList[ m_moveInfo.itemList.Count - 1 ].itemIndex;
		if( ++maxItemIndex >= m_settingInfo.maxItem ) {
			maxItemIndex = 0;
		}

		sItemInfo work = new sItemInfo() {itemIndex = maxItemIndex };
		work.item = GetBannerItem( maxItemIndex, ePosType.maxInVis, 0 );
		if( work.item == null ) {
			return false;
		}
		m_moveInfo.itemList.Add( work );
		return true;
	}
	/// <summary>
	/// Prepends the item that precedes the first one, wrapping: index 0 with maxItem 5 gives 4. It
	/// starts at minInVisPos.
	/// </summary>
	private bool SetMinInVisibleItem()
	{
		int minItemIndex = m_moveInfo.itemList[ 0 ].itemIndex;
		if( --minItemIndex < 0 ) {
			minItemIndex = m_settingInfo.maxItem - 1;
		}

		sItemInfo work = new sItemInfo() { itemIndex = minItemIndex };
		work.item = GetBannerItem( minItemIndex, ePosType.minInVis, 0 );
		if( work.item == null ) {
			return false;
		}
		
		m_moveInfo.itemList.Insert( 0, work );
		return true;
	}
	
	/// <summary>
	/// Shifts the list one slot toward the min end. After the append there are slots+1 items, so
	/// item 0 targets minInVisPos and item i targets visiblePos[i-1]. Returns false, with the state
	/// unchanged, if no object could be obtained.
	/// </summary>
	private bool InitMoveMaxToMin()
	{
		if( SetMaxInVisibleItem() == false ) {
			return false;
		}
		// 最初のアイテムは最小位置に移動
		sItemInfo work = m_moveInfo.itemList[ 0 ];
		work.movePos = m_moveInfo.minInVisPos;
		m_moveInfo.itemList[ 0 ] = work;
		// 表示位置に移動する
		for (int i = 1; i < m_moveInfo.itemList.Count; ++i) {
			work = m_moveInfo.itemList[i];
			work.movePos = m_moveInfo.visiblePos[i-1];
			m_moveInfo.itemList[i] = work;
		}
		
		// The timer is not advanced during the move, so the next auto-move waits a full
		// autoMoveTime after the move ends.
		m_moveInfo.waitTime = 0.0f;
		SetRno( (int)eStatusID.MoveMaxToMin, 0, 0 );
		
		if( m_settingInfo.onMoveStartPrg != null ) {
			m_settingInfo.onMoveStartPrg();
		}

		return true;
	}
	/// <summary>
	/// Shifts the list toward the max end: the new item 0 and the items after it take
	/// visiblePos[i], while the last item targets maxInVisPos.
	/// </summary>
	private bool InitMoveMinToMax()
	{
		if( SetMinInVisibleItem() == false ) {
			return false;
		}
		// 表示位置分移動
		sItemInfo work;
		for (int i = 0; i < m_moveInfo.itemList.Count-1; ++i) {
			work = m_moveInfo.itemList[i];
			work.movePos = m_moveInfo.visiblePos[i];
			m_moveInfo.itemList[i] = work;
		}
		// 最後のアイテムは最大値地点
		work = m_moveInfo.itemList[ m_moveInfo.itemList.Count -1 ];
		work.movePos = m_moveInfo.maxInVisPos;
		m_moveInfo.itemList[ m_moveInfo.itemList.Count -1 ] = work;
		
		m_moveInfo.waitTime = 0.0f;
		SetRno( (int)eStatusID.MoveMinToMax, 0, 0 );

		if( m_settingInfo.onMoveStartPrg != null ) {
			m_settingInfo.onMoveStartPrg();
		}

		return true;
	}

	
	// フリック有効設定
	public void SetActiveFlick( bool state )
	{
		m_isActiveFlick = state;
	}
	// 設定情報の取得
	public sSettingInfo GetSettingInfo()
	{
		return m_settingInfo;
	}
	// フリック準備完了
	public bool IsActiveFlick()
	{
		return m_isActiveFlick;
	}
	// 右方向フリック開始
	public bool StartFlickRight()
	{
		// Starts a flick from code; returns false when movement is blocked or no object could be
		// obtained.
		if( IsMoveLimit() ) {
			return false;
		}
		return MoveFlickRight();
	}
	// 左方向フリック開始
	public bool StartFlickLeft()
	{
		if( IsMoveLimit() ) {
			return false;
		}
		return MoveFlickLeft();
	}

	private bool MoveFlickRight()
	{
		// The move run for a rightward flick is chosen by flickRightMove.
		switch( m_settingInfo.flickRightMove ) {
			case eMoveType.MaxToMin:
				if( InitMoveMaxToMin() == false ) {
					return false;
				}
				break;
			case eMoveType.MinToMax:
				if( InitMoveMinToMax() == false ) {
					return false;
				}
				break;
		}
		return true;
	}
	private bool MoveFlickLeft()
	{
		// A leftward flick runs the move opposite to flickRightMove.
		switch( m_settingInfo.flickRightMove ) {
			case eMoveType.MaxToMin:
				if( InitMoveMinToMax() == false ) {
					return false;
				}
				break;
			case eMoveType.MinToMax:
				if( InitMoveMaxToMin() == false ) {
					return false;
				}
				break;
		}
		return true;
	}
	
	/// <summary>
	/// Input callback, ignored when moves are blocked or the horizontal part of dir is under 0.5 in
	/// magnitude. If flickArea is set, a ray from cam through the touch position must hit that
	/// collider; without it every flick counts. A positive x runs the right move, and any other
	/// value runs the left move.
	/// </summary>
	private void OnFlick( int touch_id, float flick_time, Vector2 poistion, Vector2 dir, float length )
	{
		if( IsMoveLimit() ) {
			return;
		}
		if( Mathf.Abs( dir.x ) < 0.5f ) {
			return;
		}
		
		Ray ray = m_settingInfo.cam.ScreenPointToRay( poistion );
        RaycastHit[] hit = Physics.RaycastAll(ray);
		bool isFind = false;
		if( m_settingInfo.flickArea != null ) {
			for( int i = 0 ; i < hit.Length ; ++i ) {
				if (hit[i].collider.Equals(m_settingInfo.flickArea) == false) {
					continue;
				}
				isFind = true;
				break;
			}
		}
		else {
			isFind = true;
		}

		if( isFind == false ) {
			return;
		}
		
		if( dir.x > 0.0f) {
			MoveFlickRight();
		}
		else {
			MoveFlickLeft();
		}
	}

	// 取得イベントプロトタイプ宣言
	public delegate GameObject GetItem( int index );
	// アニメーション終了通知
	public delegate void OnFinishMove();
	// アニメーション開始通知
	public delegate void OnMoveStart();
	
	/// <summary>
	/// MaxToMin moves items toward minInVisPos and MinToMax moves them toward maxInVisPos.
	/// </summary>
	public enum eMoveType
	{
		MaxToMin = 0,
		MinToMax,
	}
	
	// ポジションタイプ
	private enum ePosType
	{
		minInVis = 0,
		visible,
		maxInVis,
	}

	// ステータス
	private enum eStatusID
	{
		Invalid = 0,
		Active,
		/// <summary>
		/// The move states last while items ease to their targets, and the update returns to Active
		/// when all have arrived.
		/// </summary>
		MoveMinToMax,
		MoveMaxToMin,
	}
	// アイテム情報
	private struct sItemInfo
	{
		public int itemIndex;
		public GameObject item;
		/// <summary>
		/// Target position, set when a move starts.
		/// </summary>
		public Vector3 movePos;
	}
	// 表示物情報
	private struct sMoveInfo
	{
		public Vector3			minInVisPos;
		public Vector3[]		visiblePos;
		public Vector3			maxInVisPos;
		public List<sItemInfo>	itemList;
		/// <summary>
		/// Seconds accumulated in the Active state toward autoMoveTime.
		/// </summary>
		public float			waitTime;
	}
	
	
	public struct sSettingInfo
	{
		public Camera cam;
		public Vector3 minInVisPos;
		public Vector3[] visiblePos;
		public Vector3 maxInVisPos;
		/// <summary>
		/// Number of distinct item indices; indices wrap within 0 to maxItem-1.
		/// </summary>
		public int maxItem;
		/// <summary>
		/// Called with an item index when no cached object exists; returning null aborts the setup
		/// or the move.
		/// </summary>
		public GetItem getItemPrg;
		public OnMoveStart onMoveStartPrg;
		public OnFinishMove onFinishMovePrg;
		public GameObject parent;
		public BoxCollider flickArea;
		public float autoMoveTime;
		public bool isOneItemStay;
		/// <summary>
		/// Slot that receives item index 0 at setup; an out-of-range value falls back to 0.
		/// </summary>
		public int firstTopIndex;
		public eMoveType autoMoveType;
		public eMoveType flickRightMove;
	}
}
