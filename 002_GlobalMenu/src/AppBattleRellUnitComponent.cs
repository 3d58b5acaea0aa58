/*
 * Manages a row of unit portraits that the player drags or flicks to switch the controlled unit.
 * Setup picks the first selectable unit, fills each portrait and result marker, and registers menu
 * open and close callbacks. Drag input moves a state machine from None to Drag, then to Forward or
 * Back, which Update advances until it returns to None. The drag is a 0..1 rate used to sample a
 * direction-specific clip. Crossing 0.3 switches the selected unit, which updates player data, the
 * tension gauge and the clickable collider. GetSelectedIndex reports a settled, clicked selection.
 */
using UnityEngine;

/// <summary>
/// ユニット切り替え.
/// </summary>
public class AppBattleRellUnitComponent : aeMonoBehaviourBase {
	/// <summary>
	/// Drag rate at which the selection flips to the neighbouring unit. Above 0.3 during a drag
	/// selects it, and releasing at 0.3 or more completes the move.
	/// </summary>
	private const float DRAG_CHARA_CHANGE_RATE = 0.3f;

	// 切り替え対象のユニット
	[SerializeField]
	private GameObject[] UNITS;
	// 操作不能時表示
	[SerializeField]
	private GameObject[] RESULTS;	// WIN/LOSEの結果

	// 2Dアニメーション
	private aeAnimationEngine.ae2DAnimatorComponent m_animator;

	// 現在選択中のインデックス
	private int m_select_index;
	// 遷移先
	private int m_reserve_select_index;
	// コントロールメニューが開いている
	private bool m_on_menu = false;

	/// <summary>
	/// ドラッグキャラ切り替えシステム
	/// </summary>
	private enum eDragProc {
		/// <summary>
		/// None is idle, Drag follows the pointer, and Forward and Back animate on their own toward
		/// rate 1 or 0 after release.
		/// </summary>
		None,
		Drag,
		Forward,
		Back,
	}
	// ドラッグの進捗度合い
	private eDragProc m_drag_proc;
	// 最初にドラッグで使用したアニメーション名
	private string m_drag_anime;
	// アニメーションの再生率
	private float m_drag_rate;
	// 進行方向
	private int   m_move_dir;
	// ドラッグ開始位置.
	private int   m_drag_start_select_index;

	/// <summary>
	/// Awake.
	/// </summary>
	void Awake()
	{
		m_animator = GetComponent<aeAnimationEngine.ae2DAnimatorComponent>();
		m_select_index = 0;
		m_reserve_select_index = 0;

		// 操作不能時表示
		for(int i=0; i<RESULTS.Length; i++)
		{
			// Result markers start hidden; Setup and ApplyDragAnimation show them for units that
			// cannot be selected.
			aeGameObject.SetActive( RESULTS[i], false );
		}
	}

	/// <summary>
	/// 削除.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();

		// 2Dアニメーション削除
		if(m_animator != null)
		{
			m_animator.OnDestroy();
			m_animator = null;
		}
	}

	/// <summary>
	/// 切り替え可能なユニットかどうか.
	/// </summary>
	bool CanSelect( AppBattleUnit unit )
	{
		bool can_select = unit.CanSelect();
		return can_select;
	}

	/// <summary>
	/// リザルトの表示を切り替え関数.
	/// </summary>
	void SetResultActive(int index, bool bActive)
	{
		// ユニットが操作可能なら表示させない.
		if(AppBattleObject.GetUnitController().GetUnit(index).CanSelect())
		{
			// Markers stay hidden for any unit that can still be selected, whatever the caller
			// asks.
			bActive = false;
		}

		aeGameObject.SetActive( RESULTS[index], bActive );
	}

	/// <summary>
	/// キャラクター切り替え.
	/// </summary>
	void ChangeCharacter(bool bDisableCollision = true) {
		// When the reserved index equals the current one, colliders and player data are left
		// untouched, so repeated calls with no change do nothing.
		if(m_select_index == m_reserve_select_index)
		{
			// 変わってないから無視.
			return;
		}

		m_select_index = m_reserve_select_index;
		int list_index = 0;
		for(int i=0;i<AppBattleObject.GetUnitController().GetUnitCount();i++)
		{
			// 選択時入場可能のみ.
			if(CanSelect(AppBattleObject.GetUnitController().GetUnit(i)))
			{
				// With the default argument every collider ends up disabled, so no portrait can be
				// clicked while a drag is moving the selection.
				aeGameObject.GetComponent<BoxCollider2D>( UNITS[list_index] ).enabled = !bDisableCollision && (m_select_index == list_index);
			}
			else
			{
				aeGameObject.GetComponent<BoxCollider2D>( UNITS[list_index] ).enabled = false;
			}
			// list_index advances for every unit, so it always equals i and UNITS is indexed in
			// unit order.
			if(m_select_index == list_index)
			{
				// ユニットデータ切り替え.
				AppBattleObject.SetPlayerDataOfUnitSelect(AppBattleObject.GetUnitController().GetUnit(i).GetAtlas(), AppBattleObject.GetUnitController().GetUnit(i));
				AppBattleObject.GetPlayerTensionGaugeController().SetFillAmount( AppBattleObject.GetUnitController().GetUnit(i).GetTensionRate(), false );
			}
			++list_index;
		}
	}

	/// <summary>
	/// 毎フレーム呼ばれる更新
	/// </summary>
	void Update()
	{
		UpdateDragAnimation();
	}

	/// <summary>
	/// 初期設定.
	/// </summary>
	public void Setup()
	{
		// 選択を初期値に.
		int index = 0;
		{
			for(int i=0;i<AppBattleObject.GetUnitController().GetUnitCount();i++)
			{
				AppBattleUnit unit = AppBattleObject.GetUnitController().GetUnit(i);

				// 選択可能かどうか.
				if(unit != null && CanSelect(unit))
				{
					// The first selectable unit becomes both current and reserved. If no unit is
					// selectable, both keep their previous values (0 after Awake).
					m_select_index = i;
					m_reserve_select_index = i;
					break;
				}
			}
		}

		m_drag_rate             = 0.0f;
		m_drag_proc             = eDragProc.None;
		m_drag_start_select_index = m_reserve_select_index;

		// 切り替え可能キャラ設定.
		index = 0;
		for(int i=0;i<AppBattleObject.GetUnitController().GetUnitCount();i++)
		{
			// 切り替え画像設定.
			aeGameObject.GetComponent<aeNGUISpriteExtend>( UNITS[index] ).atlas = AppBattleObject.GetUnitController().GetUnit(i).GetAtlas();
			aeGameObject.GetComponent<aeNGUISpriteExtend>( UNITS[index] ).spriteName = AppModuleUnitHelper.GetDetailSpriteName(AppBattleObject.GetUnitController().GetUnit(i).GetUnitUserData().GetMasterData());
			aeGameObject.GetComponent<aeNGUISpriteExtend>( UNITS[index] ).ResetClickTrigger();

			// 切り替え設定.
			if(CanSelect(AppBattleObject.GetUnitController().GetUnit(i)))
			{
				// 選択時入場可能のみ.
				aeGameObject.GetComponent<BoxCollider2D>( UNITS[index] ).enabled = (m_select_index == index);
				aeGameObject.GetComponent<aeNGUISpriteExtend>( UNITS[index] ).color = Color.white;
			}
			else
			{
				aeGameObject.GetComponent<BoxCollider2D>( UNITS[index] ).enabled = false;
				aeGameObject.GetComponent<aeNGUISpriteExtend>( UNITS[index] ).color = Color.gray;

				// 操作不能時表示
				bool bWinnerFlag = false;
				if(AppBattleData.IsWinUnit(i, out bWinnerFlag))
				{
					// IsWinUnit decides whether a marker is shown at all; bWinnerFlag then picks
					// between the two result sprites.
					aeGameObject.GetComponent<aeNGUISpriteExtend>( RESULTS[i] ).spriteName = bWinnerFlag ? "uhe_chwi" : "uhe_chlo";
					SetResultActive(i, true);
				}
			}
			if(m_select_index == index)
			{
				// ユニットデータ切り替え.
				AppBattleObject.SetPlayerDataOfUnitSelect(AppBattleObject.GetUnitController().GetUnit(i).GetAtlas(), AppBattleObject.GetUnitController().GetUnit(i));

				// テンションゲージ設定.
				AppBattleObject.GetPlayerTensionGaugeController().SetFillAmount( AppBattleObject.GetUnitController().GetUnit(i).GetTensionRate(), false );
			}
			++index;

		}
		// Samples the left-direction clip at rate 0, so the row shows its resting pose for the
		// current selection.
		m_drag_anime = GetAnimationName(new Vector2(-1.0f, 0.0f));
		ApplyDragAnimation();

		// メニュー開閉時の処理を登録.
		AppBattleObject.GetMenuController().SetOnMenu(this.SetOnMenu);
		AppBattleObject.GetMenuController().SetOffMenu(this.SetOffMenu);
	}

	/// <summary>
	/// 終了処理.
	/// </summary>
	public void SetEnd()
	{
		// メニュー開閉時の処理を解除.
		AppBattleObject.GetMenuController().SetOnMenu(null);
		AppBattleObject.GetMenuController().SetOffMenu(null);
	}

	/// <summary>
	/// ドラッグアニメーション名取得.
	/// </summary>
	string GetAnimationName(Vector2 dir)
	{
		string anim = null;
		string dir_string = string.Empty;
		if(dir.x > 0.0f)
		{
			dir_string = "R";
		}
		else if(dir.x < 0.0f)
		{
			dir_string = "L";
		}
		else
		{
			// A dir.x of exactly 0 yields null, which PlayDragAnimation treats as no drag.
			return anim;
		}
		// Example: 3 portraits, the second unit selected and a rightward drag give "Ch3Unit2R".
		anim = string.Format("Ch{0}Unit{1}{2}", UNITS.Length, m_select_index + 1, dir_string);
		return anim;
	}

	/// <summary>
	/// ドラッグアニメーション更新.
	/// </summary>
	void UpdateDragAnimation()
	{
		switch(m_drag_proc) {
		case eDragProc.Forward:
			// Both phases pass a positive direction only so the dir.x check in PlayDragAnimation
			// passes. bReturn true lets the release animation advance.
			PlayDragAnimation( Vector2.one, true );
			break;
		case eDragProc.Back:
			PlayDragAnimation( Vector2.one, true );
			break;
		}
	}

	/// <summary>
	/// キャラ選択値更新.
	/// </summary>
	int ChangeCharacterIndex(int dir, int index)
	{
		// A positive direction steps back one slot and a negative one steps forward, with
		// wrap-around. Example: with 3 portraits, index 0 and dir +1 give (-1+3)%3 = 2.
		if(dir == 0)
		{
			return index;
		}
		if(dir > 0)
		{
			index--;
		}
		else
		{
			index++;
		}
		index = (index + UNITS.Length) % UNITS.Length;
		return index;
	}

	/// <summary>
	/// ドラッグアニメーションの反映.
	/// </summary>
	void ApplyDragAnimation()
	{
		// The clip length times the 0..1 rate gives the sample time. Example: a 2-second clip at
		// rate 0.25 shows the frame at 0.5.
		float beginTime = m_animator.GetAnimatorLength( m_drag_anime );
		m_animator.RePlay( m_drag_anime );
		m_animator.Sampling( beginTime * m_drag_rate );

		for(int i=0; i<UNITS.Length; ++i)
		{
			if(CanSelect(AppBattleObject.GetUnitController().GetUnit(i)))
			{
				// 切り替え可能色.
				aeGameObject.GetComponent<aeNGUISpriteExtend>( UNITS[i] ).color = Color.white;
			}
			else
			{
				// 切り替え不可能色.
				aeGameObject.GetComponent<aeNGUISpriteExtend>( UNITS[i] ).color = Color.gray;

				// 操作不能表示を見えるように.
				SetResultActive(i, true );
			}
		}
		// 微動だにさせない(＞_＜)
		m_animator.Pause();
	}

	/// <summary>
	/// ドラッグによるアニメーションの再生.
	/// </summary>
	public void PlayDragAnimation(Vector2 dir, bool bReturn = false)
	{
		if(m_animator == null)
		{
			return;
		}		
		// コントロールメニューが開いている間は何もしない.
		if(m_on_menu)
		{
			return;
		}

		// Input with no horizontal part is ignored in every phase.
		if(dir.x == 0.0f)
		{
			return;
		}

		bool to_right = dir.x > 0.0f;
		switch(m_drag_proc) {
		// The first horizontal input starts a drag. It fixes the clip for this direction, clears
		// pending clicks on every portrait and records where the drag began.
		case eDragProc.None:
		{
			m_drag_anime = GetAnimationName(dir);
			if(string.IsNullOrEmpty(m_drag_anime))
			{
				return;
			}
			for(int i = 0; i < UNITS.Length; ++i)
			{
				aeGameObject.GetComponent<aeNGUISpriteExtend>( UNITS[i] ).ResetClickTrigger();
			}

			m_drag_proc   = eDragProc.Drag;
			// m_move_dir remembers the clip's direction; later input against it lowers the rate
			// instead of raising it.
			m_move_dir    = to_right ? +1 : -1;
			m_drag_rate   = 0.0f;

			// ドラッグ開始位置.
			m_drag_start_select_index = m_reserve_select_index;

			ApplyDragAnimation();
		}
		break;
		case eDragProc.Drag:
		{
			// The rate changes by |dir.x| times 150/22500, capped at 0.05. Example: dir.x = 3 adds
			// 0.02, and any |dir.x| above 7.5 hits the cap.
			const float speed = 150.0f / 22500.0f;
			float speed_range = Mathf.Abs(dir.x) * speed;
			if(speed_range > 0.05f)
			{
				speed_range = 0.05f;
			}

			float calc_speed_range = 0.0f;
			bool  is_next_anime    = false;
			bool  is_flip          = false;
			if(m_move_dir < 0)
			{
				calc_speed_range =  to_right ? -speed_range : +speed_range;
			}
			else
			{
				calc_speed_range =  to_right ? +speed_range : -speed_range;
			}

			m_drag_rate += calc_speed_range;
			// Crossing 0.3 reserves the neighbour in the move direction, and falling back below
			// restores the starting unit.
			if(m_drag_rate > DRAG_CHARA_CHANGE_RATE)
			{
				m_reserve_select_index = ChangeCharacterIndex(m_move_dir, m_drag_start_select_index);
				ChangeCharacter();
			}
			else
			{
				m_reserve_select_index = m_drag_start_select_index;
				ChangeCharacter();
			}
			// Reaching 1 commits the neighbour and restarts the rate from 0 with a new clip from
			// that unit. Going below 0 instead reverses m_move_dir and restarts from the starting
			// unit.
			if(m_drag_rate >= 1.0f)
			{
				is_next_anime = true;
				is_flip       = true;
			}
			else if(m_drag_rate < 0.0f)
			{
				is_next_anime = true;
				m_move_dir    = (m_move_dir >= 0) ? -1 : +1;
			}
			if(is_flip)
			{
				m_reserve_select_index = ChangeCharacterIndex(m_move_dir, m_drag_start_select_index);
				ChangeCharacter();
			}
			if(is_next_anime)
			{
				m_drag_rate = 0.0f;
				// The new clip follows the current input direction and the just-selected unit,
				// since GetAnimationName reads m_select_index.
				m_drag_anime = GetAnimationName(dir);
				m_drag_start_select_index = m_reserve_select_index;
			}
			ApplyDragAnimation();
		}
		break;
		case eDragProc.Forward:
		case eDragProc.Back:
		{
			// ドラッグ終了後のアニメーション.
			// ユーザー起因の動作は省く.
			if(!bReturn)
			{
				// Calls with bReturn false do nothing here; the release animation advances through
				// Update.
				break;
			}
			bool is_disable_anim = false;
			bool is_negative = false;
			float drag_dir = (m_drag_proc == eDragProc.Forward) ? 1.0f : -1.0f;
			// The rate moves at three times the UI delta time, so a full run from 0 to 1 needs
			// delta times summing to 1/3.
			m_drag_rate += drag_dir * aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.UI) * 3.0f;
			if(m_drag_rate >= 1.0f)
			{
				is_disable_anim = true;
			}
			else if(m_drag_rate < 0.0f)
			{
				is_disable_anim = true;
				is_negative     = true;
			}
			// Clamping leaves the last sample exactly at the clip's start or end before finishing.
			m_drag_rate = Mathf.Clamp01(m_drag_rate);
			ApplyDragAnimation();

			// フィニッシュ.
			if(is_disable_anim)
			{
				// A Back finish keeps the starting unit, while a Forward finish commits the
				// neighbour in the move direction.
				if(!is_negative)
				{
					m_reserve_select_index = ChangeCharacterIndex(m_move_dir, m_drag_start_select_index);
					ChangeCharacter();
				}
				int list_index = 0;
				for( int i = 0; i < AppBattleObject.GetUnitController().GetUnitCount(); ++i )
				{
					// 選択時入場可能のみ.
					if(CanSelect(AppBattleObject.GetUnitController().GetUnit(i)))
					{
						// Re-enables the collider of the settled selection, since each drag step
						// disabled it through ChangeCharacter.
						aeGameObject.GetComponent<BoxCollider2D>( UNITS[list_index] ).enabled = (m_select_index == list_index);
					}
					++list_index;
				}
				m_drag_proc = eDragProc.None;
			}
		}
		break;
		}
	}

	/// <summary>
	/// ドラッグ終了.
	/// </summary>
	public void EndDragAnimation()
	{
		if(m_drag_proc == eDragProc.Drag)
		{
			// たくさんドラッグされていたら成功、アニメーションを元に戻すだけなら失敗.
			m_drag_proc = (m_drag_rate < DRAG_CHARA_CHANGE_RATE) ? eDragProc.Back : eDragProc.Forward;
		}
	}

	/// <summary>
	/// フリックによるアニメーションの再生.
	/// </summary>
	public void PlayRellAnimation(Vector2 dir)
	{
		// A flick always finishes the drag as Forward, whatever the current rate, unlike
		// EndDragAnimation.
		if(m_drag_proc == eDragProc.Drag)
		{
			// フリック中のものはそのまま.
			m_drag_proc = eDragProc.Forward;
		}
	}

	/// <summary>
	/// 決定ボタンで選択されたユニットインデックス.
	/// </summary>
	public int GetSelectedIndex()
	{
		// Returns -1 while a change is still pending or while the selected portrait has not
		// registered a click.
		if(m_select_index != m_reserve_select_index)
		{
			return -1;
		}

		if(!aeGameObject.GetComponent<aeNGUISpriteExtend>( UNITS[ m_select_index] ).IsClickTrigger())
		{
			return -1;
		}

		// キャラロックのため.
		int list_index = 0;
		// Maps the portrait slot back to a unit index, returning -1 when that unit cannot be
		// selected.
		for(int i=0;i<AppBattleObject.GetUnitController().GetUnitCount();i++)
		{
			// 選択時入場可能のみ.
			if(CanSelect(AppBattleObject.GetUnitController().GetUnit(i)))
			{
				if(list_index == m_select_index)
				{
					return i;
				}
			}
			++list_index;
		}

		return -1;
	}
	/// <summary>
	/// 現在選択中のインデックス.
	/// </summary>
	public int GetCurrentSelectIndex()
	{
		return m_select_index;
	}

	/// <summary>
	/// 与えられたオブジェクトがユニット切り替えのものか.
	/// </summary>
	public bool IsContainUnit(GameObject obj)
	{
		bool is_contain = false;
		// The loop does not stop at the first match; the result is true if any slot holds obj.
		for(int i = 0; i < UNITS.Length; ++i)
		{
			if(UNITS[i] == obj)
			{
				is_contain = true;
			}
		}
		return is_contain;
	}

	/// <summary>
	/// ユニット切り替えを許可.
	/// </summary>
	public void ReqEnableCollision(bool bEnable)
	{
		// Requests are ignored while the control menu is open, so colliders the menu disabled are
		// not reopened.
		if(m_on_menu)
		{
			return;
		}
		SetEnableCollision( bEnable );
	}

	/// <summary>
	/// バトルの状態で切り替えを許可.
	/// </summary>
	private void SetEnableCollision(bool bEnable)
	{
		// キャラロックのため.
		int list_index = 0;
		for(int i=0;i<AppBattleObject.GetUnitController().GetUnitCount();i++)
		{
			// 選択時入場可能のみ.
			if(CanSelect(AppBattleObject.GetUnitController().GetUnit(i)))
			{
				// Disabling turns off every selectable unit's collider, and enabling turns on the
				// selected one only. Units that cannot be selected are left as they are.
				if(!bEnable)
				{
					aeGameObject.GetComponent<BoxCollider2D>( UNITS[list_index] ).enabled = false;
				}
				else
				{
					aeGameObject.GetComponent<BoxCollider2D>( UNITS[list_index] ).enabled = (m_select_index == list_index);
				}
			}
			++list_index;
		}
	}

	/// <summary>
	/// メニューが見えなくなった.
	/// </summary>
	private void SetOffMenu()
	{
		// While m_on_menu is set, drags and collision requests are ignored, so colliders are
		// restored before the flag clears.
		SetEnableCollision(true);
		m_on_menu = false;
	}

	/// <summary>
	/// メニューが出現した
	/// </summary>
	private void SetOnMenu()
	{
		SetEnableCollision(false);
		m_on_menu = true;
	}
}
