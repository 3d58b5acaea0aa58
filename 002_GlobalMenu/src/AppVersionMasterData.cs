using System;
using System.Collections;
using aeJson;

/// <summary>
/// Versionマスタデータ構造体.
/// </summary>
public class AppVersionMasterData : aeBase , AppIMasterData
{
    private int m_id;
    private AppMasterVersMasterData m_master_vers;

    public AppVersionMasterData()
    {
		// The nested record is created before InnerClear, which calls Clear on it and would throw
		// if it were still null.
		m_master_vers = new AppMasterVersMasterData();
		InnerClear();
    }

	/// <summary>
	/// オブジェクトを破棄
	/// </summary>
	public override void Dispose()
	{
		// Clearing has to come before the reference is dropped, because InnerClear dereferences
		// m_master_vers; after Dispose, Clear or CopyFrom would throw.
		InnerClear();
		m_master_vers = null;
		base.Dispose();
	}

    // -------------------------------------------------
    // AppIMasterData Interface
    // -------------------------------------------------

	/// <summary>
	/// クラス名の取得
	/// </summary>
	public string GetClassName()
	{
		return "Version";
	}

	/// <summary>
	/// キャッシュ用の識別子を取得
	/// </summary>
	public string GetCacheIdentifier()
	{
		// For example, an id of 1 gives the key "Version_1".
		return GetClassName() + "_" + GetId();
	}

	/// <summary>
	/// データのクリア
	/// </summary>
	public void Clear()
	{
		InnerClear();
	}

	// 内部用のクリア
	private void InnerClear()
	{
		m_id = 0;
		m_master_vers.Clear();
	}

	/// <summary>
	/// 指定したオブジェクトとメンバの内容をコピー
	/// </summary>
	public virtual void CopyFrom( object src )
	{
		Type type = src.GetType();
		if ( type.Equals( typeof( AppVersionMasterData ) ) || type.IsSubclassOf( typeof( AppVersionMasterData ) ) )
		{
	        AppVersionMasterData src_data = ( AppVersionMasterData )src;
	        m_id = src_data.GetId();
			// The nested data is copied into the existing object rather than by sharing the
			// reference, so later changes to the source do not show up here.
			m_master_vers.CopyFrom( src_data.GetMasterVers() );
		}
	}

	/// <summary>
	/// JSONへシリアライズ
	/// </summary>
	public aeJsonData SerializeToJson()
	{
		aeJsonData data = aeJsonData.NewObjectJsonData();
        
        AppDataUtil.SetIntValue( data, "id", m_id );

        aeJsonData master_versJson = m_master_vers.SerializeToJson();
        AppDataUtil.SetJsonValue( data, "master_vers", master_versJson );

        return data;
	}

	/// <summary>
	/// JSONデータから読み込み
	/// </summary>
	public void UnserializeFrom( IDictionary src_data, AppDataConst.eMustExists must_exists )
	{
        m_id = AppDataUtil.GetIntValue( src_data, "id", must_exists );

        IDictionary master_versJson = AppDataUtil.GetDictionaryValue( src_data, "master_vers", must_exists );
        // When the key is absent and must_exists is not True, the current nested values are kept
        // as they are, which lets a partial update leave them untouched.
        if ( master_versJson != null )
        {
        	// The nested record is cleared before reading so that fields missing from the JSON do
        	// not keep older values.
        	m_master_vers.Clear();
        	m_master_vers.UnserializeFrom( master_versJson, must_exists );
        }
        else if ( must_exists == AppDataConst.eMustExists.True )
        {
        	m_master_vers.Clear();
        }
	}

    /// <summary>
    /// ID( 値は1固定 )の取得
    /// </summary>
	public int	GetId()
	{
		return m_id;
	}

    /// <summary>
    /// ID( 値は1固定 )の設定
    /// </summary>
	public void	SetId( int id )
	{
		m_id = id;
	}

    /// <summary>
    /// MasterDataのバージョンの取得
    /// 端末内DB: アプリに必要なマスターデータ
    ///  |- 通常は こちらへ保存される
    /// アプリ内DB: パッケージ内のマスターデータ
    ///  |- アプリ内DBにある「バージョン101」が最古バージョン
    ///  |  マスターデータを端末にインストール時は「端末内DBカラム未登録」状態。よって端末内DBにコピーして利用
    ///  |  マスターデータを更新すると 端末内DB=>アプリ内DB へコピーする。
    /// </summary>
	public AppMasterVersMasterData	GetMasterVers()
	{
		return m_master_vers;
	}

    /// <summary>
    /// MasterDataのバージョンの設定
    /// 端末内DB: アプリに必要なマスターデータ
    ///  |- 通常は こちらへ保存される
    /// アプリ内DB: パッケージ内のマスターデータ
    ///  |- アプリ内DBにある「バージョン101」が最古バージョン
    ///  |  マスターデータを端末にインストール時は「端末内DBカラム未登録」状態。よって端末内DBにコピーして利用
    ///  |  マスターデータを更新すると 端末内DB=>アプリ内DB へコピーする。
    /// </summary>
	public void	SetMasterVers( AppMasterVersMasterData master_vers )
	{
		// Unlike CopyFrom, this stores the reference that is passed in, so the caller and this
		// record share one object; a null here makes Clear and Dispose throw.
		m_master_vers = master_vers;
	}

}
