/*
 * Holds one favmem piece master record of three integers: id, favmem_type and piece_seq. It reads
 * them from and writes them to a server JSON object under those same keys, copies them from
 * another instance of the same type or a subclass, and resets all three to zero through
 * InnerClear. GetCacheIdentifier gives keys such as FavmemPiece_5.
 */
using System;

public class AppFavmemPieceMasterData : aeBase, AppIMasterData {
	private int					m_id;
	private int					m_favmem_type;
	private int					m_piece_seq;
	
	//	コンストラクタ
	public AppFavmemPieceMasterData()
	{
		InnerClear();
	}


	//	デストラクタ
	public override void Dispose()
	{
		InnerClear();
		base.Dispose();
	}


	/**
		インターフェイス関数(AppIMasterData)
	*/
	public string GetClassName()
	{
		return "FavmemPiece";
	}


	//	キャッシュ識別名を返す
	public string GetCacheIdentifier()
	{
		return GetClassName() + "_" + GetId();
	}


	//	クリアする
	public void Clear()
	{
		InnerClear();
	}


	//	クリアする
	private void InnerClear()
	{
		m_id					= 0;
		m_favmem_type			= 0;
		m_piece_seq				= 0;

	}
	

	//	CFWデータ版インスタンスの作成
	public void CopyFrom(object src)
	{
		Type src_type = src.GetType();
		// Non-matching types are ignored and a null src throws at GetType, so the fields change
		// only on a matching copy.
		if (src_type.Equals(typeof(AppFavmemPieceMasterData)) || src_type.IsSubclassOf(typeof(AppFavmemPieceMasterData))){
			AppFavmemPieceMasterData src_data = (AppFavmemPieceMasterData)src;

			// 自分のメンバにコピー
			m_id					= src_data.GetId();
			m_favmem_type			= src_data.GetFavmemType();
			m_piece_seq				= src_data.GetPieceSeq();
		}
	}


	// サーバ用Json出力
	public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData output_data = aeJson.aeJsonData.NewObjectJsonData();
		
		//	Output
		AppDataUtil.SetIntValue(output_data, "id", m_id);
		AppDataUtil.SetIntValue(output_data, "favmem_type", m_favmem_type);
		AppDataUtil.SetIntValue(output_data, "piece_seq", m_piece_seq);
		

		return output_data;
	}


	// サーバ用Json入力(値の式チェックつき)
	public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		
		//	Input
		m_id					= AppDataUtil.GetIntValue(src_data, "id", must_exists);
		// favmem_type and piece_seq, like id, follow the caller's must_exists setting.
		m_favmem_type			= AppDataUtil.GetIntValue(src_data, "favmem_type", must_exists);
		m_piece_seq				= AppDataUtil.GetIntValue(src_data, "piece_seq", must_exists);
		
	}


	//	get
	public int GetId()
	{
		return m_id;
	}


	//	set
	public void SetId(int id)
	{
		m_id = id;
	}


	//	get
	public int GetFavmemType()
	{
		return m_favmem_type;
	}


	//	set
	public void SetFavmemType(int favmem_type)
	{
		m_favmem_type = favmem_type;
	}


	//	get
	public int GetPieceSeq()
	{
		return m_piece_seq;
	}


	//	set
	public void SetPieceSeq(int piece_seq)
	{
		m_piece_seq = piece_seq;
	}

}
