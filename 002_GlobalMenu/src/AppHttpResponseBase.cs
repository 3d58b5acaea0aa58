/// <summary>
/// AppHttpRequestBase の通信完了を受け取るクラスが実装します。
/// </summary>
public interface AppHttpResponseBase {

	/// <summary>
	/// 通信完了時に呼ばれます。error は aeHttpResult.eCode の文字列(成功時 S0000)、
	/// data は復号・展開済みの aeJson.aeJsonData (失敗時 null) です。
	/// </summary>
	void Done( string error, object data );

};
