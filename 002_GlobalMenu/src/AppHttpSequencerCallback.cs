/// <summary>
/// AppHttpSequencer にリクエストを依頼したクラスが、その完了を受け取るために実装します。
/// </summary>
public interface AppHttpSequencerCallback {

	/// <summary>
	/// シーケンサでのリクエスト処理(リトライ・メンテナンス確認等を含む)の完了時に呼ばれます。
	/// </summary>
	void RequestDone( string error, object data );

};
