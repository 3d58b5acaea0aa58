/**
*	@file	AppBattleSectionController.cs
*	2013-07-09
*/

using UnityEngine;


/**
*	バトルセクションコントローラ
*/
public class AppBattleSectionController : aeSectionController {
	
	/** セクションの定義 */
	public enum eSection
	{
		/// <summary>
		/// Each value is an index into m_section, and Max is the count, with no section of its own.
		/// A new value needs a matching case in Initialize, because Initialize is called on every
		/// slot below Max.
		/// </summary>
		Load = 0,				// ロードセクション
		DemoStart,				// スタートデモ
		Theme,					// テーマ
		VS,						// ＶＳ
		ProcessStart,			// 処理開始
		Skill,					// スキル
		OperationStart,			// 操作開始
		Operation,				// 操作
		ProcessEnd,				// 処理終了
		WaveResult,				// ウェーブリザルト
		RequestResult,			// リザルトリクエスト
		RequestSkipBattle,		// バトルスキップリクエスト
		DemoEnd,				// エンドデモ
		Result,					// リザルト
		LoadResult,				// リザルト読み込み
		
		GameOver,				// ゲームオーバー
		Continue,				// コンテニュー
		Retire,					// リタイヤ
		Giveup,					// あきらめる
		Exit,					// 終了セクション
		ExitError,				// エラー終了
		ExitMaintenance,		// メンテ終了
		ExitDiskFull,			// ディスクフル終了
		Max,					// 最大数
	};

	/// <summary>
	/// This is static so that GetAppInput works without an instance. Dispose only disposes it,
	/// while Terminate unregisters it and sets it to null.
	/// </summary>
	private static AppInput m_input;
	
	
	/**
	*	コンストラクタ
	*/
	public AppBattleSectionController()
	{
	}
	
	/**
	*	初期化
	*/
	public override void Initialize() 
	{
		base.Initialize();
		
		
		// セクションの作成
		m_section = new aeSectionBase[(int)eSection.Max];
		// Each index is cast to eSection and gets its own section object. The order of the cases
		// in the switch does not matter.
		for( int i = 0 ; i < (int)eSection.Max ; i++ ) 
		{
			switch( (eSection)i ) 
			{
				case eSection.Load:
					m_section[i] = new AppBattleSectionLoad();
					break;
				
				case eSection.DemoStart:
					m_section[i] = new AppBattleSectionDemoStart();
					break;
				
				case eSection.Theme:
					m_section[i] = new AppBattleSectionTheme();
					break;
					
				case eSection.VS:
					m_section[i] = new AppBattleSectionVS();
					break;

				case eSection.ProcessStart:
					m_section[i] = new AppBattleSectionProcessStart();
					break;
					
				case eSection.Skill:
					m_section[i] = new AppBattleSectionSkill();
					break;
					
				case eSection.OperationStart:
					m_section[i] = new AppBattleSectionOperationStart();
					break;
					
				case eSection.Operation:
					m_section[i] = new AppBattleSectionOperation();
					break;
					
				case eSection.ProcessEnd:
					m_section[i] = new AppBattleSectionProcessEnd();
					break;
					
				case eSection.RequestResult:
					m_section[i] = new AppBattleSectionRequestResult();
					break;
					
				case eSection.RequestSkipBattle:
					m_section[i] = new AppBattleSectionRequestSkipBattle();
					break;

				case eSection.DemoEnd:
					m_section[i] = new AppBattleSectionDemoEnd();
					break;

				case eSection.Result:
					m_section[i] = new AppBattleSectionResult();
					break;
					
				case eSection.LoadResult:
					m_section[i] = new AppBattleSectionResultLoad();
					break;

				case eSection.WaveResult:
					m_section[i] = new AppBattleSectionWaveResult();
					break;

				case eSection.GameOver:
					m_section[i] = new AppBattleSectionGameOver();
					break;
				
				case eSection.Continue:
					m_section[i] = new AppBattleSectionContinue();
					break;

				case eSection.Retire:
					m_section[i] = new AppBattleSectionRetire();
					break;
				
				case eSection.Giveup:
					m_section[i] = new AppBattleSectionGiveup();
					break;
				
				case eSection.Exit:
					m_section[i] = new AppBattleSectionExit();
					break;
				
				case eSection.ExitError:
					m_section[i] = new AppBattleSectionExitError();
					break;
				
				case eSection.ExitMaintenance:
					m_section[i] = new AppBattleSectionExitMaintenance();
					break;
				
				case eSection.ExitDiskFull:
					m_section[i] = new AppBattleSectionExitDiskFull();
					break;
			}
			// Every slot must have been filled by the switch above. An index with no case would
			// leave the slot null, and this call would throw.
			m_section[i].Initialize();
		}
		
		// 現在のセクションをセット
		m_current_section = (int)eSection.Load;
		
		// 入力登録
		// Update中のチェック処理の阻害を防ぐためにフレームドリブンから登録
		m_input = new AppInput( 200 );
		// Every input handler is bound to a controller method that forwards the event to whichever
		// section is current at that moment.
		m_input.OnTouchStart = this.OnTouchStart;
		m_input.OnTouch = this.OnTouch;
		m_input.OnTouchEnd  = this.OnTouchEnd;
		m_input.OnTap       = this.OnTap;
		m_input.OnFlick     = this.OnFlick;
		m_input.OnLongTapStart = this.OnLongTapStart;
		}
	
	/**
	 * 	現在のセクションインデックスを取得
	 */
	 public int GetCurrentSectionIndex()
	 {
		 // The result is an eSection value as an int, and it changes whenever the base controller
		 // switches sections.
		 return m_current_section;
	 }
	 
	/**
	 *	入力取得
	 */
	public static AppInput GetAppInput()
	{
		return m_input;
	}
		
	/**
	*	実行
	*/
	public override void Execution()
	{
		base.Execution();
	}
	
	/**
	*	終了チェック
	*/
	public virtual bool IsExit()
	{
		// The `as` cast yields null if the current section does not derive from
		// AppBattleSectionBase, and the call would then throw.
		return (m_section[m_current_section] as AppBattleSectionBase).IsExit();
	}
	
	/**
	*	破棄
	*/
	public override void Dispose()
	{
		base.Dispose();
		
		// 入力登録解除
		if( m_input != null )
		{
			// The reference is kept here. Terminate, which is meant for when the controller will
			// never be initialized again, unregisters the input and sets it to null.
			m_input.Dispose();
		}
	}
	
	/**
	 * 	終了時（二度と初期化されない場合に限る）
	 */
	public override void Terminate()
	{
		base.Terminate();

		// 入力登録解除
		if( m_input != null )
		{
			m_input.UnRegist();
			m_input = null;
		}
	}
	
	/**
	* スキップバトル処理（メニュー用）
	*/
	public void SkipBattle()
	{
		 (m_section[m_current_section] as AppBattleSectionBase).SkipBattle();
	}
	
	/**
	 * 	スキップウェーブ（メニュー用）
	 */
	public void SkipWave()
	{
		 (m_section[m_current_section] as AppBattleSectionBase).SkipWave();
	}

	/// <summary>
	/// Each handler below forwards the event unchanged to the current section's virtual handler,
	/// which is empty unless the section overrides it.
	/// </summary>
	public void OnTouchStart( int touch_id, Vector2 position )
	{
		(m_section[m_current_section] as AppBattleSectionBase).OnTouchStart( touch_id, position );
    }

    public void OnTouch( int touch_id, Vector2 position )
	{
		(m_section[m_current_section] as AppBattleSectionBase).OnTouch( touch_id, position );
    }

    public void OnTouchEnd( int touch_id, Vector2 position )
	{
		(m_section[m_current_section] as AppBattleSectionBase).OnTouchEnd( touch_id, position );
    }

    public void OnTap( int touch_id, float tap_time, Vector2 position )
	{
		(m_section[m_current_section] as AppBattleSectionBase).OnTap( touch_id, tap_time, position );
    }

    public void OnFlick( int touch_id, float flick_time, Vector2 position, Vector2 dir, float length )
	{
		(m_section[m_current_section] as AppBattleSectionBase).OnFlick( touch_id, flick_time, position, dir, length );
    }

    public void OnLongTapStart( int touch_id, float tap_time, Vector2 position )
	{
		(m_section[m_current_section] as AppBattleSectionBase).OnLongTapStart( touch_id, tap_time, position );
    }
}
