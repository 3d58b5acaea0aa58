/// <summary>
/// Empty hooks that aeSceneManager forwards to: StartExecution on registration, EndExecution before
/// a level change, then Execution, OnPaused and OnResumed.
/// </summary>
public class aeSceneBase : aeBase
{
	// 実行フレーム
	public virtual void Execution()
	{

	}

	// この処理が開始されたときに呼ばれる
	public virtual void StartExecution()
	{

	}
	
	// この処理が完全に終了するときに呼ばれる
	public virtual void EndExecution()
	{

	}

	// アプリケーション起動時の中断フレーム
	public virtual void OnPaused()
	{

	}

	// フォーカス開始フレーム
	public virtual void OnResumed()
	{

	}

}
