/// <summary>
/// Runs the piece-drop presentation on the battle panel scene and tracks when it is over.
/// PlayAscensionPieceGet starts the examiner's piece-drop voice and keeps its handle in
/// m_handle_id. It then creates and plays the drop with PlayEnd as the completion callback and
/// moves to Playing; with no panel scene it goes straight to PlayEnd. OnSkipButton skips the drop,
/// stops the voice and calls PlayEnd itself, so either path ends the state, and callers poll
/// IsPlaying to wait for that end.
/// </summary>
public class AppBattleAscensionComponent : aeMonoBehaviourBaseExtend
{
	private enum eState
	{
		/// <summary>
		/// None is the default value of m_state, so IsPlaying is false before the first
		/// PlayAscensionPieceGet.
		/// </summary>
		None,

		// 再生中.
		Playing,
		// 再生終了.
		PlayEnd,
	};

	// 無効なハンドル.
	private const long INVALID_HANDLE_ID = -1L;

	// ステート.
	private AppBattleAscensionComponent.eState	m_state;
	// ハンドル.
	private long	m_handle_id;

	/// <summary>
	/// 開始.
	/// </summary>
	private void Awake()
	{
	}

	/// <summary>
	/// 破棄.
	/// </summary>
	public override void OnDestroy()
	{
		// 親を破棄.
		base.OnDestroy();
	}

	/// <summary>
	/// スキップボタン入力.
	/// </summary>
	public bool OnSkipButton()
	{
		// ピースシーンが存在する場合.
		if (AppBattleObject.GetPanelSSComponent() != null)
		{
			// スキップ.
			AppBattleObject.GetPanelSSComponent().SkipPieceDrop();
			// ハンドルが存在する場合.
			if (this.m_handle_id != AppBattleAscensionComponent.INVALID_HANDLE_ID)
			{
				// ストップ.
				aeSoundManager.GetVoice().Stop(this.m_handle_id);
				// 無効に設定.
				this.m_handle_id	= AppBattleAscensionComponent.INVALID_HANDLE_ID;
			}
		}
		// 終了.
		this.PlayEnd();
		// Returns true even when no panel scene exists, so the skip input is always reported as
		// handled.
		return true;
	}

	/// <summary>
	/// 終了.
	/// </summary>
	public void PlayEnd()
	{
		// The state changes before the component checks, so IsPlaying turns false even when the
		// skip button cannot be hidden.
		this.m_state    = eState.PlayEnd;
		// ピースシーンとスキップボタンオブジェクトが存在する場合.
		if (AppBattleObject.GetPanelSSComponent() != null &&
			AppBattleObject.GetSkipButtonComponent() != null)
		{
			// スキップボタンを隠す.
			AppBattleObject.GetSkipButtonComponent().HideSkipButton();
		}
	}

	/// <summary>
	/// リリース.
	/// </summary>
	public void ReleasePieceDrop()
	{
		if (AppBattleObject.GetPanelSSComponent() != null)
		{
			// リリース.
			AppBattleObject.GetPanelSSComponent().ReleasePieceDrop();
		}
	}

	/// <summary>
	/// ピース取得再生.
	/// </summary>
	public void PlayAscensionPieceGet(AppPieceMasterData piece_master)
	{
		// ハンドルを初期化.
		this.m_handle_id    = AppBattleAscensionComponent.INVALID_HANDLE_ID;
		// ピースシーンが存在する場合.
		if (AppBattleObject.GetPanelSSComponent() != null)
		{
			// ボイスを取得.
			var data	= AppBattleObject.GetVoiceData(AppAssetBundleManager.eExaminerVoiceType.PieceDrop);
			// データが存在する場合.
			if (data != null)
			{
				// 再生.
				this.m_handle_id	= aeSoundManager.GetVoice().Play(data);
			}
			// 再生.
			AppBattleObject.GetPanelSSComponent().CreatePieceDrop();
			AppBattleObject.GetPanelSSComponent().PlayPieceDrop(piece_master, this.PlayEnd);
			this.m_state    = eState.Playing;
		}
		else
		{
			// 終了.
			this.m_state    = eState.PlayEnd;
		}
	}

	/// <summary>
	/// 再生中チェック.
	/// </summary>
	public bool IsPlaying()
	{
		return (this.m_state	== eState.Playing);
	}
}
