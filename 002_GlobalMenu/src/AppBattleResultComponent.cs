using UnityEngine;

/// <summary>
/// 戦闘リザルト画面のルートコンポーネント.
/// 入力評価 → トータル → 評価マーク →（PvPならポイント）→ ユーザ → ユニット →（サポートがいればフレンド申請）
/// の順に子の演出を進める. 再生中のタップでその演出をスキップする.
/// </summary>
public class AppBattleResultComponent : aeMonoBehaviourBase
{
	/// <summary>
	/// PvPのポイント内訳（サーバーの結果から設定される）.
	/// </summary>
	public struct stPvPDetail
	{
		public int		base_point;			// 基本ポイント
		public int		con_win_point;		// 連勝ボーナス
		public int		all_point;			// 全滅ボーナス
		public int		perfect_point;		// パーフェクトボーナス
		public int		con_point;			// 連戦ボーナス
		public int		atk_point;			// 攻撃力ボーナス
		public int		total_point;		// 合計ポイント
		public int		player_exp;			// プレイヤー経験値
		public int		coin;				// 獲得ゴールド
		public int[]	unit_exp;			// ユニットごとの経験値
	}

	private enum eState
	{
		None,
		Input,			// 入力評価
		Total,			// トータルスコア
		Mark,			// 評価マーク
		PvP,			// PvPポイント
		User,			// ユーザ（経験値・アイテム）
		Unit,			// ユニット
		Support,		// フレンド申請
		End,
	}

	/***** OBJECT参照宣言 *****/
	[SerializeField] private AppBattleResultPlayCtrlComponent	PLAY_CTRL	= null;		// 入力評価・評価マーク
	[SerializeField] private AppBattleResultTotalComponent		TOTAL		= null;		// トータル
	[SerializeField] private AppBattlePvPResultComponent		PVP			= null;		// PvPポイント
	[SerializeField] private AppBattleResultUserCtrlComponent	USER_CTRL	= null;		// ユーザ
	[SerializeField] private AppBattleResultUnitCtrlComponent	UNIT_CTRL	= null;		// ユニット
	[SerializeField] private AppBattleResultSupportComponent	SUPPORT		= null;		// フレンド申請

	/// <summary>
	/// End has no case in Update, so once it is reached nothing more happens.
	/// </summary>
	private eState			m_state = eState.None;
	private stPvPDetail		m_pvp_detail;

	/// <summary>
	/// 初期化. 子の演出を隠して再生前に戻す.
	/// </summary>
	public void Initialize()
	{
		// PLAY_CTRL is not hidden because it plays first. PlayStart reads it without a null check,
		// so it must be set.
		m_state = eState.None;
		SetChildActive( TOTAL, false );
		SetChildActive( PVP, false );
		SetChildActive( USER_CTRL, false );
		SetChildActive( UNIT_CTRL, false );
		SetChildActive( SUPPORT, false );
	}

	/// <summary>
	/// 再生開始.
	/// </summary>
	public void PlayStart()
	{
		PLAY_CTRL.SetObject();
		PLAY_CTRL.OnActiveInputObject();
		m_state = eState.Input;
	}

	/// <summary>
	/// PvPのポイント内訳を設定.
	/// </summary>
	public void SetDetailData( stPvPDetail detail )
	{
		// The detail is kept even without a PVP child. Its unit_exp array is shared with the
		// caller, not copied.
		m_pvp_detail = detail;
		if( PVP != null ) {
			PVP.SetDetailData( detail );
		}
	}

	public stPvPDetail GetPvPDetailData()
	{
		return m_pvp_detail;
	}

	/// <summary>
	/// 終了したか（フレンド申請がエラーで閉じた場合も終了とする）.
	/// </summary>
	public bool IsEnd()
	{
		if( m_state == eState.End ) {
			return true;
		}
		if( m_state == eState.Support ) {
			// Closing on error counts as ending. Callers use IsMaintenance or IsDiskFull to tell
			// the reason.
			return SUPPORT.IsEnd() || SUPPORT.IsError();
		}
		return false;
	}

	public bool IsMaintenance()
	{
		return m_state == eState.Support && SUPPORT.IsMaintenance();
	}

	public bool IsDiskFull()
	{
		return m_state == eState.Support && SUPPORT.IsDiskFull();
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		// The tap is read once per frame and applies only to the current stage. A skip can end
		// that stage in the same frame.
		bool skip = AppInputHelper.IsTapUp( true );

		switch( m_state )
		{
			case eState.Input:
				if( skip ) {
					PLAY_CTRL.Skip();
				}
				if( PLAY_CTRL.IsInputPlayEnd() ) {
					SetChildActive( TOTAL, true );
					TOTAL.SetObject();
					m_state = eState.Total;
				}
				break;

			case eState.Total:
				if( skip ) {
					TOTAL.Skip();
				}
				if( TOTAL.IsPlayEnd() ) {
					// The mark animation reuses PLAY_CTRL, so Skip in the Mark stage skips the
					// marks.
					PLAY_CTRL.OnPlayMark();
					m_state = eState.Mark;
				}
				break;

			case eState.Mark:
				if( skip ) {
					PLAY_CTRL.Skip();
				}
				if( PLAY_CTRL.IsPlayEnd() ) {
					if( AppBattleData.IsPVP() ) {
						SetChildActive( PVP, true );
						PVP.PlayStart();
						m_state = eState.PvP;
					} else {
						StartUser();
					}
				}
				break;

			case eState.PvP:
				if( skip ) {
					PVP.Skip();
				}
				if( PVP.IsPlayEnd() ) {
					StartUser();
				}
				break;

			case eState.User:
				if( skip ) {
					USER_CTRL.Skip();
				}
				if( USER_CTRL.IsAnimationEnd() ) {
					SetChildActive( UNIT_CTRL, true );
					// Losing is passed on so the unit display can differ after a defeat.
					UNIT_CTRL.SetObject( AppBattleData.IsBattleLose() );
					m_state = eState.Unit;
				}
				break;

			case eState.Unit:
				if( skip ) {
					UNIT_CTRL.Skip();
				}
				if( UNIT_CTRL.IsAnimationEnd() ) {
					UNIT_CTRL.OnEndMvp();
					// サポートユニットがいればフレンド申請へ（PvPには無い）
					if( AppBattleData.IsPVP() == false && AppBattleObject.GetUnitController().GetUnit( ePT.PT2 ) != null ) {
						SetChildActive( SUPPORT, true );
						SUPPORT.Setup();
						m_state = eState.Support;
					} else {
						m_state = eState.End;
					}
				}
				break;
		}
	}

	/// <summary>
	/// ユーザ演出開始.
	/// </summary>
	private void StartUser()
	{
		SetChildActive( USER_CTRL, true );
		USER_CTRL.SetObject();
		m_state = eState.User;
	}

	private static void SetChildActive( aeMonoBehaviourBase child, bool active )
	{
		if( child != null ) {
			aeGameObject.SetActive( child.GetGameObject(), active );
		}
	}
}
