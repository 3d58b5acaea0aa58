/*_
    aeHttpResponse を実装するクラスから呼び出されます。
_*/
public interface aeHttpResponseBase {

    /// <summary>
    /// Takes the result as aeJson.aeJsonData, while OnError takes only a string.
    /// </summary>
    void OnSuccess( aeJson.aeJsonData data );
    void OnError( string error );

};
