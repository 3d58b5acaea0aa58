/// <summary>
/// NEW表示の為のローカルデータコンテナ.
/// </summary>
public class AppNewmarkDataContainer : aeBase
{
	/// <summary>
	/// ユニットNEW表示データリスト.
	/// </summary>
	private AppNewmarkDicData m_unit_newmark_dic_data;
	/// <summary>
	/// 特性NEW表示データリスト.
	/// </summary>
	private AppNewmarkDicData m_ability_newmark_dic_data;
	/// <summary>
	/// ピースNEW表示データリスト.
	/// </summary>
	private AppNewmarkDicData m_piece_newmark_dic_data;
	/// <summary>
	/// アイテムNEW表示データリスト.
	/// </summary>
	private AppNewmarkDicData m_item_newmark_dic_data;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppNewmarkDataContainer()
	{
		// 各データリスト生成.
		m_unit_newmark_dic_data		= new AppNewmarkDicData();
		m_ability_newmark_dic_data	= new AppNewmarkDicData();
		m_piece_newmark_dic_data	= new AppNewmarkDicData();
		m_item_newmark_dic_data		= new AppNewmarkDicData();
		// データ初期化.
		InnerClear();
		// テーブル名設定.
		m_unit_newmark_dic_data.SetTableName( "unit_newmark_data" );
		m_ability_newmark_dic_data.SetTableName( "ability_newmark_data" );
		m_piece_newmark_dic_data.SetTableName( "piece_newmark_data" );
		m_item_newmark_dic_data.SetTableName( "item_newmark_data" );
	}
	
	/// <summary>
	/// The singleton is created with the type, so the table names are set before any load or save.
	/// </summary>
	static private AppNewmarkDataContainer m_instance = new AppNewmarkDataContainer();
	/// <summary>
	/// インスタンス取得.
	/// </summary>
	/// <returns>インスタンス.</returns>
	static public AppNewmarkDataContainer GetInstance()
	{
		return m_instance;
	}
	
	/// <summary>
	/// 開放.
	/// </summary>
	public override void Dispose()
	{
		// 初期化.
		InnerClear();
		// リスト破棄.
		m_unit_newmark_dic_data = null;
		m_ability_newmark_dic_data = null;
		m_piece_newmark_dic_data = null;
		m_item_newmark_dic_data = null;
		
		// 親の開放処理.
		base.Dispose();
	}
	
	/// <summary>
	/// 内部クリア.
	/// </summary>
	private void InnerClear()
	{
		// リストクリア.
		m_unit_newmark_dic_data.Clear();
		m_ability_newmark_dic_data.Clear();
		m_piece_newmark_dic_data.Clear();
		m_item_newmark_dic_data.Clear();
	}
	
	/// <summary>
	/// キャラクターNEW表示が必要かどうかの取得.
	/// 
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <param name="id"> キャラクターのID </param>
	/// <returns> NEW表示が必要かどうか </returns>
	public bool IsNewUnit(int id)
	{
		return m_unit_newmark_dic_data.IsNew(id);
	}
	/// <summary>
	/// キャラクターNEW象もの破棄.
	/// 単発で破棄となる.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <param name="id"> キャラクターのID </param>
	public void DropUnitNew(int id)
	{
		m_unit_newmark_dic_data.DropNew(id);
	}
	
	/// <summary>
	/// 特性NEW表示が必要かどうかの取得.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <param name="id"> 特性のID </param>
	/// <returns> NEW表示が必要かどうか </returns>
	public bool IsNewAbility(int id)
	{
		return m_ability_newmark_dic_data.IsNew(id);
	}
	/// <summary>
	/// 特性NEW象もの破棄.
	/// 単発で破棄となる.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <param name="id"> 特性のID </param>
	public void DropAbilityNew(int id)
	{
		m_ability_newmark_dic_data.DropNew(id);
	}
	
	/// <summary>
	/// ピースNEW表示が必要かどうかの取得.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <param name="id"> ピースのID </param>
	/// <returns> NEW表示が必要かどうか </returns>
	public bool IsNewPiece(int id)
	{
		return m_piece_newmark_dic_data.IsNew(id);
	}
	/// <summary>
	/// ピースNEW表示をもの破棄.
	/// 単発で破棄となる.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <param name="id"> ピースのID </param>
	public void DropPieceNew(int id)
	{
		m_piece_newmark_dic_data.DropNew(id);
	}
	
	/// <summary>
	/// アイテムNEW表示が必要かどうかの取得.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <param name="id"> アイテムのID </param>
	/// <returns> NEW表示が必要かどうか </returns>
	public bool IsNewItem(int id)
	{
		return m_item_newmark_dic_data.IsNew(id);
	}
	/// <summary>
	/// アイテムNEW象もの破棄.
	/// 単発で破棄となる.
	/// ゲーム中はこちらから引く.
	/// </summary>
	/// <param name="id"> アイテムのID </param>
	public void DropItemNew(int id)
	{
		m_item_newmark_dic_data.DropNew(id);
	}

	/// <summary>
	/// データセーブ.
	/// </summary>
	public void SaveData()
	{
		// Each table is written in its own transaction. A failure in one does not undo the tables
		// already written.
		m_unit_newmark_dic_data		.SaveData();
		m_ability_newmark_dic_data	.SaveData();
		m_piece_newmark_dic_data	.SaveData();
		m_item_newmark_dic_data		.SaveData();
	}
	
	/// <summary>
	/// データロード.
	/// </summary>
	public bool LoadData()
	{
		// ロードできなかったら
		bool _success = true;
		// All four tables are always loaded. The result is false if any one of them failed.
		if(!m_unit_newmark_dic_data.LoadData())
		{
			_success = false;
		}
		if(!m_ability_newmark_dic_data.LoadData())
		{
			_success = false;
		}
		if(!m_piece_newmark_dic_data.LoadData())
		{
			_success = false;
		}
		if(!m_item_newmark_dic_data.LoadData())
		{
			_success = false;
		}
		return _success;
	}
}
