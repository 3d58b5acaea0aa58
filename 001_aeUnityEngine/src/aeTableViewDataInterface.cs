using UnityEngine;

/// <summary>
/// テーブルビューのデータインターフェイス.
/// </summary>
public interface aeTableViewDataInterface {

    /// <summary>
    /// テーブルアイテムのオブジェクト取得
    /// </summary>
    GameObject GetTableItemObject( int index, aeUITableViewComponent tableView );

    /// <summary>
    /// テーブルアイテムのサイズ取得.
    /// </summary>
    Vector2 GetTableItemSize( int index, aeUITableViewComponent tableView );
    
    /// <summary>
    /// テーブルアイテムの拡大率取得.
    /// </summary>
    Vector2 GetTableItemScale( int index, aeUITableViewComponent tableView );

    /// <summary>
    /// テーブルアイテムの総数取得.
    /// </summary>
    int GetTableItemCount( aeUITableViewComponent tableView );

    /// <summary>
    /// テーブルアイテムのキャッシュ種類取得.
    /// </summary>
    int GetTableItemCacheType( int index, aeUITableViewComponent tableView );
    
    /// <summary>
    /// テーブルアイテムのキャッシュ名前を取得します.
    /// </summary>
    string GetTableItemCacheName( int index, aeUITableViewComponent table_view );

    /// <summary>
    /// テーブルアイテムのキャッシュオブジェクトの初期化.
    /// </summary>
    void InitTableItemCacheObject( int index, GameObject obj, aeUITableViewComponent tableView );

    /// <summary>
    /// テーブルアイテムのオブジェクト削除処理.
    /// </summary>
    void OnDeleteTableItemObject( int index,  GameObject obj, aeUITableViewComponent tableView );
}
