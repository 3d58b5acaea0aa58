/*
 * Drives a drag-and-snap interaction for one NGUI sprite. A FlickInput supplies touch positions,
 * and a state machine stepped by Update moves the sprite with the finger. On release it either
 * glides the sprite onto the best-overlapping registered target or back to its return point, and
 * fires callbacks when the glide ends. RegistTarget copies the sprite, target groups and camera
 * into m_setting and restarts at WaitPress, and Initialize resets input and work state. Hit tests
 * compare screen-space boxes built from BoxCollider or BoxCollider2D sizes scaled by m_screenRate,
 * and LateUpdate only forwards to the input.
 */
using UnityEngine;

namespace FlickTarget
{
	/// <summary>
	/// フリック時のターゲットへの吸着処理管理.
	/// </summary>
	public class cFlickTarget : BehaviourAppBase 
	{
		/// <summary>
		/// 処理状態.
		/// </summary>
		public enum eWorkState
		{
			/// <summary>
			/// No Update case handles this value, and clear sets WaitPress, so after construction
			/// the machine never sits here.
			/// </summary>
			Invalid = 0,			///< 初期化されていない.
			WaitPress = 1,			///< 押してもリースするのを待っている状態.
			Drag = 2,				///< ドラッグされている状態.
			Release = 3,			///< 離したのを受け取った後の状態.
			/// <summary>
			/// Glide back to the drag sprite's return point; entered when no target is hit, when a
			/// press is refused with isNoWaitPress set, or by ReqForciblyReleaseReversMode.
			/// </summary>
			Revers = 4,				///< 戻る計算動作.
			TargetAttach = 5,		///< ターゲットに合わせて表示する演出.
		}
		
		/// <summary>
		/// 設定.
		/// </summary>
		public struct sFlickTargetSetting
		{
			public Camera					cam;					///< 表示しているカメラ.
			public sDragSpriteInfo 			dragSpInfo;				///< ドラッグするスプライト情報.
			public sTargetAreaInfo			targetAreaInfo;			///< ターゲットを判定するエリア情報.
			/// <summary>
			/// When true, waiting for a press jumps straight to Revers, and a press that misses the
			/// sprite also reverts instead of being ignored.
			/// </summary>
			public bool						isNoWaitPress;			///< 押下状態待ちをスキップする.
			/// <summary>
			/// When true, any drag starts moving the sprite even if it began outside the sprite's
			/// collider.
			/// </summary>
			public bool						isNoCheckFirstDragHit;	///< 最初のボタンへのヒットを見ないで判定を行う.

			/// <summary>
			/// Copies field by field; the target area arrays are rebuilt by sTargetAreaInfo.set
			/// rather than shared with the caller.
			/// </summary>
			public void set( sFlickTargetSetting info )
			{
				cam						= info.cam;
				
				dragSpInfo.set( info.dragSpInfo );
				targetAreaInfo.set( info.targetAreaInfo );
				
				isNoWaitPress			= info.isNoWaitPress;
				isNoCheckFirstDragHit	= info.isNoCheckFirstDragHit;
			}
			
			public void clear()
			{
				cam						= null;
				
				dragSpInfo.clear();
				targetAreaInfo.clear();
				
				isNoWaitPress			= false;
				isNoCheckFirstDragHit	= false;
			}
			
			/// <summary>
			/// Unlike clear, drops the target area arrays entirely instead of only resetting their
			/// elements, and leaves both flags as they are.
			/// </summary>
			public void release()
			{
				cam						= null;
				
				dragSpInfo.clear();
				targetAreaInfo.release();
			}
		}
		
		/// <summary>
		/// 設定.
		/// </summary>
		private struct sFlickTargetInfo
		{
			public eWorkState				state;					///< ドラッグ中の状態.	
			/// <summary>
			/// Holds a one-element copy of the hit target group, filled on release and read by
			/// UpdateTargetAttach.
			/// </summary>
			public sTargetGroupInfo			targetAttachInfo;		///< ターゲットを判定するエリア情報.
			
			public void clear()
			{
				// Clearing restarts at WaitPress, not Invalid.
				state				= eWorkState.WaitPress;
				
				targetAttachInfo.clear();
			}
		}
		
		private FlickInput						m_input;			///< フリック入力.
		private sFlickTargetSetting				m_setting;			///< パラメータ.
		private sFlickTargetInfo				m_info;				///< ワーク.
		
		/// <summary>
		/// Pixels per aeViewPort screen unit on each axis, refreshed only in the constructor and
		/// Initialize; turns collider sizes into screen-space half sizes.
		/// </summary>
		private Vector2							m_screenRate;		///< Unitスケール.
		/// <summary>
		/// Set by ReqForciblyReleaseReversMode and consumed at the start of the next enabled
		/// Update.
		/// </summary>
		private bool							m_isRequest;		///< リクエスト状態.
		private eWorkState						m_reqWorkState;		///< リクエストワーク状態.
		
		private bool							m_enable = true;	///< 処理の実行許可.
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public cFlickTarget()
		{
			m_input			= new FlickInput();
			
			m_info.clear();
			m_setting.clear();
			
			m_screenRate	= GetScreenRate();
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		public void Initialize()
		{
			m_input.Initialize();
			m_info.clear();
			
			m_screenRate	= GetScreenRate();
			
			m_reqWorkState	= eWorkState.Invalid;
			m_isRequest		= false;
		}
		
		/// <summary>
		/// 更新.
		/// </summary>
		public void Update()
		{
			// While disabled, neither input nor pending requests are processed, so a forced revert
			// stays queued until enabled again.
			if( m_enable == false ){
				return;
			}
			
			// Requests are applied before input and state dispatch so a forced revert takes effect
			// in the same frame.
			UpdateRequest();
			
			m_input.Update();

			switch( m_info.state ){
				case eWorkState.WaitPress:
					UpdateWaitPress();
					break;
				case eWorkState.Drag:
					UpdateDrag();
					break;
				case eWorkState.Release:
					UpdateRelease();
					break;
				case eWorkState.Revers:
					UpdateRevers();
					break;
				case eWorkState.TargetAttach:
					UpdateTargetAttach();
					break;
			}
		}
		
		/// <summary>
		/// リクエスト動作.
		/// </summary>
		private void UpdateRequest()
		{
			if( m_isRequest == false ){
				return;
			}
			
			// Only Revers is acted on; any other requested state is dropped when the flag is
			// cleared below.
			switch( m_reqWorkState ){
				case eWorkState.Revers:
					// Input is switched off during the glide and re-enabled when UpdateRevers
					// finishes.
					m_input.SetEnable( false );
					m_info.state = eWorkState.Revers;
					break;
			}
			
			
			m_isRequest = false;
		}
		
		/// <summary>
		/// 押下待ち状態.
		/// </summary>
		private void UpdateWaitPress()
		{
			FlickInput.sFlickInfo info = m_input.GetInfo();
			
			switch( info.state ){
				case FlickInput.eTouchState.WaitPress:
					// With isNoWaitPress the idle sprite is sent back to its return point instead
					// of waiting for a touch.
					if( m_setting.isNoWaitPress == true ){
						m_info.state = eWorkState.Revers;
					}
					break;
				case FlickInput.eTouchState.Drag:
					// A drag begins only if the current touch lies on the sprite's collider,
					// unless isNoCheckFirstDragHit skips that test.
					if( IsCollisionHit( info.nowPos, m_setting.dragSpInfo.collision ) == true || m_setting.isNoCheckFirstDragHit ){
						if( m_setting.dragSpInfo.sprite != null ){
							SetLocalPositionRestrictBounds( m_setting.dragSpInfo.sprite, aeNGUIScreenHelper.GetTouchToLocalPosition( info.nowPos ) );
						}
						m_info.state = eWorkState.Drag;
					}else if( m_setting.isNoWaitPress == false ){
						// Resetting input discards this touch so the next press is tested afresh.
						m_input.Initialize();
					}else{
						m_info.state = eWorkState.Revers;
					}
					break;
			}
		}
		
		/// <summary>
		/// ドラッグ待ち状態.
		/// </summary>
		private void UpdateDrag()
		{
			FlickInput.sFlickInfo info = m_input.GetInfo();
			
			switch( info.state ){
				case FlickInput.eTouchState.Drag:
				case FlickInput.eTouchState.Release:
					// The Release frame's position is applied as well, so the sprite ends where
					// the finger left.
					if( m_setting.dragSpInfo.sprite != null ){
						SetLocalPositionRestrictBounds( m_setting.dragSpInfo.sprite, aeNGUIScreenHelper.GetTouchToLocalPosition( info.nowPos ) );
					}
					
					if( info.state == FlickInput.eTouchState.Release ){
						m_info.state = eWorkState.Release;
					}
					break;
			}
		}
		
		/// <summary>
		/// リリース処理.
		/// </summary>
		private void UpdateRelease()
		{
			FlickInput.sFlickInfo info = m_input.GetInfo();
			
			// Without a drag sprite nothing happens here and the state stays Release.
			if( m_setting.dragSpInfo.sprite == null ){
				return;
			}
			
			bool isReq = false;
			
			Vector3 touchPos = info.nowPos;
			// A position outside the pixel viewport is clamped to its edge and settles the release
			// at once.
			if( IsScreenArea( touchPos ) == false ){
				touchPos = GetScreenPositionRestrictBounds( touchPos );
				isReq = true;
			}
			
			m_setting.dragSpInfo.sprite.transform.localPosition = aeNGUIScreenHelper.GetTouchToLocalPosition( touchPos );
			
			// While the input still reports Release the sprite keeps following nowPos; once input
			// goes back to WaitPress or Drag the release is settled.
			switch( info.state ){
				case FlickInput.eTouchState.WaitPress:
				case FlickInput.eTouchState.Drag:
					// 何かの理由で戻る処理をする.
					isReq = true;
					break;
				case FlickInput.eTouchState.Release:
					break;
			}
			
			if( isReq == true ){
				m_input.SetEnable( false );
				
				sTargetGroupInfo targetGroup;
				// The target test uses the sprite's current position, so where it came to rest
				// decides the target.
				if( IsTargetHit( m_setting.dragSpInfo, out targetGroup ) == true ){
					m_info.targetAttachInfo.set( targetGroup );
					m_info.state	= eWorkState.TargetAttach;
				}else{
					m_info.state	= eWorkState.Revers;
				}
			}
		}
		
		/// <summary>
		/// 戻る計算動作.
		/// </summary>
		private void UpdateRevers()
		{
			// With releaseNotAttach the glide is skipped and the sprite finishes where it is.
			bool isFlg = m_setting.dragSpInfo.releaseNotAttach;
			if( isFlg == false ){
				// Works in screen space; the z from WorldToScreenPoint is camera depth, so
				// converting the lerped point back keeps the sprite's depth.
				Vector3 nowPos 		= m_setting.cam.WorldToScreenPoint( m_setting.dragSpInfo.sprite.transform.position );	// 現在位置.
				
				Vector3 attPos 		= m_setting.dragSpInfo.reversInfo.wdPos;												// 目標位置.
				// A return sprite, when set, overrides the fixed world position wdPos.
				if( m_setting.dragSpInfo.reversInfo.sprite != null ){
					attPos = m_setting.dragSpInfo.reversInfo.sprite.gameObject.transform.position;
				}
				Vector3 attScPos	= m_setting.cam.WorldToScreenPoint( attPos );
				
				// Each frame covers part of the remaining distance by a time-based decay with rate
				// 13, so the glide slows as it nears the goal.
				Vector3 lerpPos 	= aeMath.TimeDecayLerp( nowPos, attScPos, 13.0f, Time.deltaTime );						// より近い位置算出.
				m_setting.dragSpInfo.sprite.transform.position = m_setting.cam.ScreenToWorldPoint( lerpPos );					// 割り出した位置を変更.

				Vector3 attLength = attScPos - lerpPos;
				// A squared screen distance below 1 means less than one pixel remains; the sprite
				// is then snapped exactly onto the goal.
				if( attLength.sqrMagnitude < 1.0f ){													// 目標地点まで戻ったか？.
					m_setting.dragSpInfo.sprite.transform.position = attPos;											// 目標位置を指定.
					isFlg = true;																	// アニメ終了.
				}
			}
			
			if( isFlg == true ){
				if( m_setting.dragSpInfo.prog != null ){
					// The true flag tells the drag callback the sprite returned rather than
					// attached.
					m_setting.dragSpInfo.prog( true, m_setting.dragSpInfo.handle, m_setting.dragSpInfo.sprite );
				}
				
				// Input is reset and re-enabled, then the machine waits for the next press.
				m_input.Initialize();
				m_input.SetEnable( true );
				
				m_info.state		= eWorkState.WaitPress;
			}
		}
		
		/// <summary>
		/// ターゲット吸着状態.
		/// </summary>
		private void UpdateTargetAttach()
		{
			// targetList has exactly one entry here, since both hit searches build a one-element
			// copy of the chosen target.
			bool isFlg = m_info.targetAttachInfo.targetList[0].releaseNotAttach;
			
			if( isFlg == false ){
				Vector3 nowPos 		= m_setting.cam.WorldToScreenPoint( m_setting.dragSpInfo.sprite.transform.position );				// 現在位置.
				
				// The glide goal comes from the target's own reversInfo, not the drag sprite's.
				Vector3 attPos 		= m_info.targetAttachInfo.targetList[0].reversInfo.wdPos;											// 目標位置.
				if( m_info.targetAttachInfo.targetList[0].reversInfo.sprite != null ){
					attPos = m_info.targetAttachInfo.targetList[0].reversInfo.sprite.gameObject.transform.position;
				}
				Vector3 attScPos	= m_setting.cam.WorldToScreenPoint( attPos );
				
				Vector3 lerpPos 	= aeMath.TimeDecayLerp( nowPos, attScPos, 13.0f, Time.deltaTime );							// より近い位置算出.
				m_setting.dragSpInfo.sprite.transform.position = m_setting.cam.ScreenToWorldPoint( lerpPos );						// 割り出した位置を変更.

				Vector3 attLength = attScPos - lerpPos;
				if( attLength.sqrMagnitude < 1.0f ){														// 目標地点まで戻ったか？.
					m_setting.dragSpInfo.sprite.transform.position = attPos;												// 目標位置を指定.
					isFlg = true;																		// アニメ終了.
				}
			}
			
			if( isFlg == true ){
				// The group callback fires first with the hit target and drag sprite data, then
				// the drag callback with false to mark an attach.
				if( m_info.targetAttachInfo.prog != null ){
					// 対応のターゲットに合わせるイベントを引っ張ってくる.
					m_info.targetAttachInfo.prog(
						m_info.targetAttachInfo.handle,
						m_info.targetAttachInfo.targetList[0],
						m_setting.dragSpInfo
					 );
				}
				
				if( m_setting.dragSpInfo.prog != null ){
					m_setting.dragSpInfo.prog( false, m_setting.dragSpInfo.handle, m_setting.dragSpInfo.sprite );
				}
				
				m_input.Initialize();
				m_input.SetEnable( true );
				
				m_info.state		= eWorkState.WaitPress;
			}
		}
		
		/// <summary>
		/// 更新.
		/// </summary>
		public void LateUpdate()
		{
			if( m_enable == false ){
				return;
			}
			
			m_input.LateUpdate();
		}
		
		
		/// <summary>
		/// 押された箇所がコリジョンにヒットしているかどうか判定.
		/// </summary>
		/// @param	screenPos	スクリーン上の座標.
		/// @param	info		コリジョン情報.
		/// @param	回転情報が乗っていない正射影である物とする.
		private bool IsCollisionHit( Vector3 screenPos, sCollisionInfo info )
		{
			// A BoxCollider takes precedence over a BoxCollider2D; with neither set, or no camera,
			// the result is false.
			bool isHit			= false;
			
			if( m_setting.cam == null ){
				return false;
			}

			if( info.box != null ){
				// 銛を打って当たっているかどうか.
				Ray ray 		= m_setting.cam.ScreenPointToRay( screenPos );
				RaycastHit rayHit;
				// The ray from the camera through the screen point is tested against this collider
				// only, up to 100 world units.
				isHit 			= info.box.Raycast( ray, out rayHit, 100.0f );
			}else if( info.box2D != null ){
				// ワールド座標に変換して当たっているかをQueryしてみる.
				Vector2 pos 	= m_setting.cam.ScreenToWorldPoint( screenPos );
				isHit 			= info.box2D.OverlapPoint( pos );
			}
			
			return isHit;
		}
		
		/// <summary>
		/// 押された箇所が対象にヒットしているかどうか判定.
		/// </summary>
		/// @param	screenPos	スクリーン上の座標.
		/// @param	hitInfo		成功時に返すヒットしたターゲットグループ情報.
		private bool IsTargetHit( Vector3 screenPos, out sTargetGroupInfo hitInfo )
		{
			// Returns the first target in list order whose collider contains the point, as a
			// one-element copy inside a group keeping the group's handle and callback.
			hitInfo		= new sTargetGroupInfo();
			hitInfo.clear();
			
			if( m_setting.targetAreaInfo.areaList == null ){
				return false;
			}
			
			foreach( sTargetGroupInfo group in m_setting.targetAreaInfo.areaList ){
				if( group.targetList == null ){
					continue;
				}
				
				foreach( sTargetInfo info in group.targetList ){
					if( IsCollisionHit( screenPos, info.collision ) == true ){
						hitInfo.handle		= group.handle;
						hitInfo.prog		= group.prog;
						hitInfo.targetList	= new sTargetInfo[1];
						hitInfo.targetList[0].set( info );
						
						return true;
					}
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// ドラッグしている箇所がターゲットにヒットしているかどうか判定.
		/// </summary>
		/// @param	dragPos			ドラッグしている座標.(スクリーン上)
		/// @param	targetInfo		対象とのコリジョン情報.
		/// @param	outRate			ヒット率( x 横、 y 縦 が入る )
		/// @return					当たっているならTrue.
		private bool IsCollisionBoxAndBox( Vector2 drPos, Vector2 drHalf, sTargetInfo targetInfo, ref Vector2 outRate )
		{
			// Per axis the rate is (target half + drag half - centre distance) / target full size;
			// target half 50, drag half 30 and distance 40 give (50+30-40)/100 = 0.4, and equal
			// boxes centred on each other give 1.
			Vector2 hfSize;
			Vector2 trPos;
			
			if( GetTargetSpriteCollisionInfo( targetInfo, out trPos, out hfSize ) == false ){
				return false;
			}
			
			Vector2 sa	= new Vector2( Mathf.Abs( drPos.x - trPos.x ), Mathf.Abs( drPos.y - trPos.y ) );
			
			float aDr	= Mathf.Abs( sa.x - drHalf.x );
			
			// float.MinValue marks an axis with no overlap; both axes must be filled for a hit.
			Vector2 ra	= new Vector2( float.MinValue, float.MinValue );
			float lp, ov;
			// Taken together these tests reduce to the centre distance being at most the sum of
			// the two half sizes.
			if( sa.x <= hfSize.x || aDr <= hfSize.x || sa.x <= hfSize.x + drHalf.x ){
				lp	= ( trPos.x + hfSize.x ) - ( trPos.x + sa.x - drHalf.x );
				ra.x	= lp / ( hfSize.x * 2.0f );
			}
			
			float bDr	= Mathf.Abs( sa.y - drHalf.y );
			if( sa.y <= hfSize.y || bDr <= hfSize.y || sa.y <= hfSize.y + drHalf.y ){
				ov	= ( trPos.y + hfSize.y ) - ( trPos.y + sa.y - drHalf.y );
				ra.y	= ov / ( hfSize.y * 2.0f );
			}
			
			if( ra.x != float.MinValue && ra.y != float.MinValue ){
				outRate = ra;
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// ターゲット判定.
		/// </summary>
		private bool IsTargetHit( sDragSpriteInfo drInfo, out sTargetGroupInfo hitInfo )
		{
			hitInfo		= new sTargetGroupInfo();
			hitInfo.clear();
			
			if( m_setting.targetAreaInfo.areaList == null ){
				return false;
			}
			
			// At most 32 targets are recorded; hits beyond that are dropped.
			sTargetHitInfo[] hits			= new sTargetHitInfo[32];
			int hitsCnt						= 0;
			
			sTargetHitInfo[] edgeHits		= new sTargetHitInfo[4];
			int edgeHitsCnt					= 0;
			
			Vector2 drPos, drHlf;
			// A drag sprite with neither collider type gives no hit at all.
			if( GetDragSpriteCollisionInfo( drInfo, out drPos, out drHlf ) == false ){
				return false;
			}
			
			Vector2 ovRate = new Vector2();
			
			foreach( sTargetGroupInfo group in m_setting.targetAreaInfo.areaList ){
				if( group.targetList == null ){
					continue;
				}
				
				foreach( sTargetInfo info in group.targetList ){
					sTargetInfo trInfo = info;
					
					// Reset per target, so each target adds at most one edge hit and the priority
					// pick below just takes it.
					edgeHitsCnt	= 0;
					
					// 箱.
					if( drInfo.collision.box2D != null || drInfo.collision.box != null ){
						
						// 判定先が箱.
						if( trInfo.collision.box2D != null || trInfo.collision.box != null ){
							if( IsCollisionBoxAndBox( drPos, drHlf, trInfo, ref ovRate ) == true ){
								edgeHits[edgeHitsCnt].groupHandle	= group.handle;
								edgeHits[edgeHitsCnt].targetHandle	= trInfo.handle;
								edgeHits[edgeHitsCnt].overlapRate	= ovRate;
								++edgeHitsCnt;
							}
						}
					}
					
					// 境界付近のヒットがあったらハンドラー上に登録.
					if( edgeHitsCnt > 0 && hitsCnt < hits.Length ){
						int hIndex		= GetHitIndexPriority( edgeHits, edgeHitsCnt );
						hits[hitsCnt].groupHandle	= edgeHits[hIndex].groupHandle;
						hits[hitsCnt].targetHandle	= edgeHits[hIndex].targetHandle;
						hits[hitsCnt].overlapRate	= edgeHits[hIndex].overlapRate;
						++hitsCnt;
					}
				}
			}
			
			if( hitsCnt > 0 ){
				// The winner is the hit with the largest sum of x and y overlap rates; on a tie
				// the earlier target in list order wins.
				int gIndex	= GetHitIndexPriority( hits, hitsCnt );
				// The winner is looked up again by handles, so with duplicated handles the first
				// matching group and target in the list are returned.
				if( SearchTargetInfo( hits[gIndex].groupHandle, hits[gIndex].targetHandle, ref hitInfo ) ){
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// ドラッグスプライトのコリジョン座標を取得.
		/// </summary>
		private bool GetDragSpriteCollisionInfo( sDragSpriteInfo drInfo, out Vector2 drPos, out Vector2 halfSize )
		{
			bool isFlg	= true;
			drPos		= new Vector2();
			halfSize	= new Vector2();
			
			// The sprite's transform position projected to screen pixels; the collider's centre
			// offset is then added without scaling.
			drPos = m_setting.cam.WorldToScreenPoint( drInfo.sprite.transform.position );
			
			// 箱.
			if( drInfo.collision.box != null ){
				// Half size in pixels is collider size times 0.5 times m_screenRate; a width of
				// 100 at a rate of 1.5 gives 75.
				halfSize.x	= drInfo.collision.box.size.x * 0.5f * m_screenRate.x;
				halfSize.y	= drInfo.collision.box.size.y * 0.5f * m_screenRate.y;
				
				drPos		+= ( Vector2 )drInfo.collision.box.center;
			}else
			// 境界箱.
			if( drInfo.collision.box2D != null ){
				halfSize.x	= drInfo.collision.box2D.size.x * 0.5f * m_screenRate.x;
				halfSize.y	= drInfo.collision.box2D.size.y * 0.5f * m_screenRate.y;
				
				drPos		+= drInfo.collision.box2D.center;
			}else{
				// 判定無し.
				isFlg		= false;
			}
			
			return isFlg;
		}
		
		/// <summary>
		/// ターゲットスプライトのコリジョン座標を取得.
		/// </summary>
		private bool GetTargetSpriteCollisionInfo( sTargetInfo targetInfo, out Vector2 trPos, out Vector2 trHalfSize )
		{
			bool isFlg	= true;
			trPos		= new Vector2();
			trHalfSize	= new Vector2();
			
			// Same steps as for the drag sprite, applied to the target's sprite and collider.
			trPos = m_setting.cam.WorldToScreenPoint( targetInfo.sprite.transform.position );
			
			if( targetInfo.collision.box != null ){
				trHalfSize.x	= targetInfo.collision.box.size.x * 0.5f * m_screenRate.x;
				trHalfSize.y	= targetInfo.collision.box.size.y * 0.5f * m_screenRate.y;
				
				trPos			+= ( Vector2 )targetInfo.collision.box.center;
			}else
			if( targetInfo.collision.box2D != null ) {
				trHalfSize.x	= targetInfo.collision.box2D.size.x * 0.5f * m_screenRate.x;
				trHalfSize.y	= targetInfo.collision.box2D.size.y * 0.5f * m_screenRate.y;
				
				trPos			+= targetInfo.collision.box2D.center;
			}else{
				// 判定無し.
				isFlg			= false;
			}
			
			return isFlg;
		}
		
		/// <summary>
		/// 指定の判定の中から、当たり判定の優先順位の高いINDEXを返す.
		/// </summary>
		private int GetHitIndexPriority( sTargetHitInfo[] list, int max )
		{
			// Null gives -1, and a max larger than the array is clamped to its length.
			if( list == null ){
				return -1;
			}
			
			int limit		= max;
			if( limit > list.Length ){
				limit		= list.Length;
			}
			
			int index		= 0;
			// Entry 0 is the starting best, so callers pass at least one entry.
			float priority	= list[0].overlapRate.x + list[0].overlapRate.y;
			
			for( int i = 1; i < limit; ++i ){
				float sum	= list[i].overlapRate.x + list[i].overlapRate.y;
				
				// Only a strictly greater sum replaces the best, so the earliest of equal sums
				// stays.
				if( priority < sum ){
					priority	= sum;
					index		= i;
				}
			}
			
			return index;
		}
		
		/// <summary>
		/// ターゲットの情報を検索にして、該当の情報を引っ張ってくる.
		/// </summary>
		/// @param		gpHandle	グループハンドル.
		/// @param		targetHandle	ターゲットハンドル.
		/// @param		outInfo		引っ張ってくる情報.
		/// @return		成功時にtrue.
		private bool SearchTargetInfo( int gpHandle, int targetHandle, ref sTargetGroupInfo outInfo )
		{
			// Matching is by handle values only; groups without a target list are skipped.
			foreach( sTargetGroupInfo group in m_setting.targetAreaInfo.areaList ){
				if( group.handle != gpHandle ){
					continue;
				}
				if( group.targetList == null ){
					continue;
				}
				
				foreach( sTargetInfo info in group.targetList ){
					if( info.handle != targetHandle ){
						continue;
					}
					
					outInfo.handle		= group.handle;
					outInfo.prog		= group.prog;
					// Builds a fresh one-element array so the result does not share the group's
					// own list.
					outInfo.targetList	= new sTargetInfo[1];
					outInfo.targetList[0].set( info );
					
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// スクリーン画角内に収まる座標にスプライトの位置を変更.
		/// </summary>
		private bool SetLocalPositionRestrictBounds( aeNGUISpriteExtend sprite, Vector3 screenPos )
		{
			if( sprite == null ){
				return false;
			}
			
			Vector3 rePos	= screenPos;
			
			// Bounds are plus or minus half the aeViewPort screen size around the origin; with a
			// width of 640, x is kept within -320 to 320.
			Vector2 scHfSize	= new Vector2 
									(
										aeViewPort.GetScreenWidth() * 0.5f,
										aeViewPort.GetScreenHeight() * 0.5f
									);
			
			if( rePos.x > scHfSize.x ){
				rePos.x	= scHfSize.x;
			}else
			if( rePos.x < -scHfSize.x ){
				rePos.x	= -scHfSize.x;
			}
			
			if( rePos.y > scHfSize.y ){
				rePos.y	= scHfSize.y;
			}else
			if( rePos.y < -scHfSize.y ){
				rePos.y	= -scHfSize.y;
			}
			
			sprite.transform.localPosition	= rePos;
			
			return true;
		}
		
		/// <summary>
		/// スクリーン画角内に収まる座標に補正して返す.
		/// </summary>
		private Vector3 GetScreenPositionRestrictBounds( Vector3 screenPos )
		{
			// Viewport rect fractions become pixels: with Screen.width 1000, x 0.1 and width 0.8,
			// x is clamped to 100 through 900.
			Rect vpRc		= aeViewPort.GetViewPortRect();
			
			float miX	= ( ( float )Screen.width ) * vpRc.x;
			float miY	= ( ( float )Screen.height ) * vpRc.y;
			float mxX	= ( ( float )Screen.width ) * vpRc.width;
			float mxY	= ( ( float )Screen.height ) * vpRc.height;
			
			Vector3 rePos		= screenPos;
			
			if( rePos.x < miX ){
				rePos.x	= miX;
			}else
			if( rePos.x > miX + mxX ){
				rePos.x	= miX + mxX;
			}
			
			if( rePos.y < miY ){
				rePos.y	= miY;
			}else
			if( rePos.y > miY + mxY ){
				rePos.y	= miY + mxY;
			}
			
			return rePos;
		}
		
		/// <summary>
		/// ローカルポジションが画面内に収まっているか判定.
		/// </summary>
		/// @note	見た目はローカルポジションが指定の位置になっているかで判定している.
		private bool IsScreenAreaLocalPosition( Vector3 pos )
		{
			// Uses the same centred bounds as SetLocalPositionRestrictBounds; points exactly on an
			// edge count as inside.
			Vector2 scHfSize	= new Vector2 
									(
										aeViewPort.GetScreenWidth() * 0.5f,
										aeViewPort.GetScreenHeight() * 0.5f
									);
			
			if( pos.x > scHfSize.x ){
				return false;
			}
			
			if( pos.x < -scHfSize.x ){
				return false;
			}
			
			if( pos.y > scHfSize.y ){
				return false;
			}
			if( pos.y < -scHfSize.y ){
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// スクリーン画角に収まっているか判定.
		/// </summary>
		private bool IsScreenArea( Vector3 pos )
		{
			// Tests against the same pixel rectangle GetScreenPositionRestrictBounds clamps to;
			// edges count as inside.
			Rect vpRc		= aeViewPort.GetViewPortRect();
			
			float miX	= ( ( float )Screen.width ) * vpRc.x;
			float miY	= ( ( float )Screen.height ) * vpRc.y;
			float mxX	= ( ( float )Screen.width ) * vpRc.width;
			float mxY	= ( ( float )Screen.height ) * vpRc.height;
			
			if( pos.x < miX ){
				return false;
			}
			
			if( pos.x > miX + mxX ){
				return false;
			}
			
			if( pos.y < miY ){
				return false;
			}
			
			if( pos.y > miY + mxY ){
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// スクリーン上での画角から、Unitで使用しているワールド座標に見立てたスケールを返す.
		/// </summary>
		/// @return Unitスケール
		private Vector2 GetScreenRate()
		{
			// The x ratio is the viewport's pixel width over aeViewPort's screen width, e.g.
			// Screen.width 1080, full-width viewport and screen width 640 give 1.6875; the y ratio
			// uses the full Screen.height.
			Rect rc		= aeViewPort.GetViewPortRect();
			
			float rmX	= ( ( float )Screen.width ) * rc.x;
			float dfX	= ( ( float )Screen.width ) * rc.width;
			float mxX	= rmX + dfX;
			float wd	= mxX - rmX;
			
			return new Vector2( wd / aeViewPort.GetScreenWidth(), Screen.height / aeViewPort.GetScreenHeight() );
		}
		
		/// <summary>
		/// 登録.
		/// </summary>
		public bool RegistTarget( sFlickTargetSetting setting )
		{
			// Copies the setting, then restarts at WaitPress, dropping any drag or glide in
			// progress; always returns true.
			m_setting.set( setting );
			m_info.clear();
			
			return true;
		}
		
		/// <summary>
		/// 慣性量指定.
		/// </summary>
		/// @param value	指定値.
		public void SetReleaseMomentum( float value )
		{
			// These setters forward momentum values to FlickInput, skipping when no input object
			// exists.
			if( m_input == null ){
				return;
			}
			
			m_input.SetReleaseMomentum( value );
		}
		
		/// <summary>
		/// 慣性量停止値指定.
		/// </summary>
		/// @param value	指定値.
		public void SetReleaseMomentumStop( float value )
		{
			if( m_input == null ){
				return;
			}
			
			m_input.SetReleaseMomentumStop( value );
		}
		
		/// <summary>
		/// 慣性量減衰値指定.
		/// </summary>
		/// @param value	指定値.
		public void SetReleaseFriction( float value )
		{
			if( m_input == null ){
				return;
			}
			
			m_input.SetReleaseFriction( value );
		}

		/// <summary>
		/// 実行可否指定.
		/// </summary>
		public bool SetEnable( bool enable )
		{
			// Returns the value just set.
			m_enable		= enable;
			
			return m_enable;
		}
		
		/// <summary>
		/// 有無を言わせず戻るリクエストを出す.
		/// </summary>
		public void ReqForciblyReleaseReversMode()
		{
			// Stored here and applied in the next enabled Update, whatever the current state.
			m_reqWorkState	= eWorkState.Revers;
			m_isRequest		= true;
		}
	}
	
	/// <summary>
	/// コリジョン情報.
	/// </summary>
	public struct sCollisionInfo
	{
		/// <summary>
		/// When both are set, BoxCollider takes precedence in every hit test here.
		/// </summary>
		public BoxCollider				box;				///< 箱.
		public BoxCollider2D			box2D;				///< 境界箱.
		
		public void set( sCollisionInfo info )
		{
			box			= info.box;
			box2D		= info.box2D;
		}
		
		public void clear()
		{
			box			= null;
			box2D		= null;
		}
	}
	
	/// <summary>
	/// 戻り先情報.
	/// </summary>
	public struct sReversInfo
	{
		public aeNGUISpriteExtend		sprite;				///< 戻り先スプライト.
		public Vector3					wdPos;				///< 戻り先ワールド座標.
		
		public void set( sReversInfo info )
		{
			sprite		= info.sprite;
			wdPos		= info.wdPos;
		}
		
		/// <summary>
		/// Only the sprite is reset; wdPos keeps its old value, which becomes the glide goal when
		/// no sprite is set.
		/// </summary>
		public void clear()
		{
			sprite		= null;
		}
	}
	
	/// <summary>
	/// ドラッグするスプライト情報.
	/// </summary>
	public struct sDragSpriteInfo
	{
		public int						handle;				///< ハンドル.
		public aeNGUISpriteExtend		sprite;				///< ドラッグするスプライト.
		public sReversInfo				reversInfo;			///< 戻り先情報.
		public sCollisionInfo			collision;			///< コリジョン情報.
		/// <summary>
		/// Called with true after a return glide and false after attaching to a target.
		/// </summary>
		public OnFlickDragEnd			prog;				///< ドラッグ終了時のイベント.
		/// <summary>
		/// When true the return glide is skipped; the same flag on a target skips the attach glide.
		/// </summary>
		public bool						releaseNotAttach;	///< 離した時に吸着させない.
		
		public void set( sDragSpriteInfo info )
		{
			handle				= info.handle;
			sprite				= info.sprite;
			reversInfo.set( info.reversInfo );
			collision.set( info.collision );
			prog				= info.prog;
			releaseNotAttach	= info.releaseNotAttach;
		}
		
		public void clear()
		{
			// -1 marks an empty entry.
			handle				= -1;
			sprite				= null;
			reversInfo.clear();
			collision.clear();
			prog				= null;
			releaseNotAttach	= false;
		}
	}
	
	/// <summary>
	/// ターゲット情報.
	/// </summary>
	public struct sTargetInfo
	{
		public int						handle;				///< ハンドル.
		public aeNGUISpriteExtend		sprite;				///< ターゲットのスプライト.
		public sReversInfo				reversInfo;			///< 吸着先情報.
		public sCollisionInfo			collision;			///< コリジョン情報.
		public bool						releaseNotAttach;	///< 離した時に吸着させない.
		
		public void set( sTargetInfo info )
		{
			handle				= info.handle;
			sprite				= info.sprite;
			reversInfo.set( info.reversInfo );
			collision.set( info.collision );
			releaseNotAttach	= info.releaseNotAttach;
		}
		
		public void clear()
		{
			handle				= -1;
			sprite				= null;
			reversInfo.clear();
			collision.clear();
			releaseNotAttach	= false;
		}
	}
	
	/// <summary>
	/// ターゲットグループ情報.
	/// </summary>
	public struct sTargetGroupInfo
	{
		public int						handle;				///< グループハンドル.
		public sTargetInfo[]			targetList;			///< ターゲット一覧.
		public OnFlickTargetAttach		prog;				///< 吸着時のイベント.
		
		/// <summary>
		/// A null source list keeps the current list, an empty one leaves it null, and otherwise a
		/// new array of element copies is built.
		/// </summary>
		public void set( sTargetGroupInfo info )
		{
			handle		= info.handle;
			
			if( info.targetList != null ){
				release();
				
				if( info.targetList.Length > 0 ){
					targetList	= new sTargetInfo[info.targetList.Length];
					for( int i = 0; i < targetList.Length; ++i ){
						targetList[i].set( info.targetList[i] );
					}
				}
			}
			
			prog		= info.prog;
		}
		
		/// <summary>
		/// Resets each element but keeps the array itself, unlike release.
		/// </summary>
		public void clear()
		{
			handle		= -1;
			
			if( targetList != null ){
				for( int i = 0; i < targetList.Length; ++i ){
					targetList[i].clear();
				}
			}
			
			prog		= null;
		}
		
		public void release()
		{
			targetList	= null;
		}
	}
	
	/// <summary>
	/// ターゲットを判定するエリア情報.
	/// </summary>
	public struct sTargetAreaInfo
	{
		public sTargetGroupInfo[]		areaList;			///< グループ一覧.
		
		/// <summary>
		/// Same rules as sTargetGroupInfo.set: a null source keeps the current list, an empty
		/// source leaves it null.
		/// </summary>
		public void set( sTargetAreaInfo info )
		{
			if( info.areaList != null ){
				release();
				
				if( info.areaList.Length > 0 ){
					areaList	= new sTargetGroupInfo[info.areaList.Length];
					for( int i = 0; i < areaList.Length; ++i ){
						areaList[i].set( info.areaList[i] );
					}
				}
			}
		}
		
		public void clear()
		{
			if( areaList != null ){
				for( int i = 0; i < areaList.Length; ++i ){
					areaList[i].clear();
				}
			}
		}
		
		/// <summary>
		/// Drops every group's target list, then the area list itself.
		/// </summary>
		public void release()
		{
			if( areaList != null ){
				for( int i = 0; i < areaList.Length; ++i ){
					areaList[i].release();
				}
				areaList	= null;
			}
		}
	}
	
	/// <summary>
	/// ターゲットへのヒット情報.
	/// </summary>
	public struct sTargetHitInfo
	{
		public int						groupHandle;		///< グループハンドル.
		public int						targetHandle;		///< ターゲットハンドル.
		/// <summary>
		/// Per-axis overlap from IsCollisionBoxAndBox; their sum ranks competing hits.
		/// </summary>
		public Vector2					overlapRate;		///< ヒット率.
		
		public void set( sTargetHitInfo info )
		{
			groupHandle		= info.groupHandle;
			targetHandle	= info.targetHandle;
			overlapRate		= info.overlapRate;
		}
		
		public void clear()
		{
			groupHandle		= -1;
			targetHandle	= -1;
			overlapRate		= Vector2.zero;
		}
	}
}
