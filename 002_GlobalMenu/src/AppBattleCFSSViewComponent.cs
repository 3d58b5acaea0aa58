/*
 * Keeps a set of animations keyed by int, each created under this object's GameObject through one
 * AppModuleSSController, with m_list recording which keys were registered so that Release, Play
 * and the loops only touch known keys. Create registers each key once and ignores duplicates or a
 * null object. Play replays a key only after it has finished, and first stops every other
 * unfinished animation so the requested one runs alone. Update pauses or resumes the unfinished
 * ones to follow the battle pause menu, and IsPlayEnd reports whether all have finished while
 * pausing the finished ones.
 */
using UnityEngine;

/// <summary>
/// Awake and Create both build the controller and list on demand, so Create works even before
/// Awake; Update, Play and IsPlayEnd expect both to exist already.
/// </summary>
public class AppBattleCFSSViewComponent : aeMonoBehaviourBase
{
	// コントローラ.
	private AppModuleSSController	m_controller;
	// リスト.
	private aeList< int >	m_list;

	/// <summary>
	/// 開始.
	/// </summary>
	private void Awake()
	{
		// コントローラが無い場合は生成.
		if( m_controller == null )	{	m_controller = new AppModuleSSController();	}
		// リストが無い場合は生成.
		if( m_list == null )		{	m_list = new aeList< int >( 32 );	}
	}

	/// <summary>
	/// 破棄.
	/// </summary>
	public override void OnDestroy()
	{
		// 親を破棄.
		base.OnDestroy();

		// リスト.
		if( m_list != null )
		{
			m_list.Dispose();
			// With the fields null after destruction, Release returns at its first check and a
			// later Create builds fresh objects.
			m_list = null;
		}
		// コントローラ.
		if( m_controller != null )
		{
			m_controller.Dispose();
			m_controller = null;
		}
	}

	// 読み込み.
	public void Create(int key, GameObject obj)
	{
		// コントローラが無い場合は生成.
		if( m_controller == null )	{	m_controller = new AppModuleSSController();	}
		// リストが無い場合は生成.
		if( m_list == null )		{	m_list = new aeList< int >( 32 );	}
		// 登録がある場合か、オブジェクトが無い場合は終了.
		if( m_list.Contains( key ) || obj == null )	{	return;	}
		// リストに追加.
		m_list.Add( key );
		// 生成.
		m_controller.Create(key, obj, base.GetGameObject());
	}

	// 破棄.
	public void Release(int key)
	{
		// コントローラが無い場合か、登録が無い場合は終了.
		if( m_controller == null || m_list.Contains( key ) == false )	{	return;	}
		// 削除.
		m_controller.Release(key);

		// リストから削除.
		m_list.Remove(key);
	}

	/// <summary>
	/// 処理.
	/// </summary>
	private void Update()
	{
		// ポーズメニューの場合.
		if (AppBattleObject.IsPauseMenu())
		{
			// ポーズ処理.
			for( int i = 0; i < m_list.GetCount(); i++ )
			{
				// 存在チェック.
				if( !m_controller.IsExist( m_list[ i ] ) )	{	continue;	}
				// 再生終了チェック.
				if( m_controller.IsPlayEnd( m_list[ i ] ) )	{	continue;	}
				// ポーズチェック.
				if( m_controller.IsPause( m_list[ i ] ) )	{	continue;	}
				// ポーズ.
				m_controller.Pause(m_list[i], true);
			}
		}
		else
		{
			// ポーズ解除処理.
			for( int i = 0; i < m_list.GetCount(); i++ )
			{
				// 存在チェック.
				if( !m_controller.IsExist( m_list[ i ] ) )	{	continue;	}
				// 再生終了チェック.
				if( m_controller.IsPlayEnd( m_list[ i ] ) )	{	continue;	}
				// ポーズチェック.
				if( !m_controller.IsPause( m_list[ i ] ) )	{	continue;	}
				// ポーズ解除.
				m_controller.Pause(m_list[i], false);
			}
		}
	}

	/// <summary>
	/// 再生.
	/// </summary>
	public void Play( int key )
	{
		// リストからキーを検索
		if( !m_list.Contains( key ) )	{	return;	}
		// 再生チェック.
		if( !m_controller.IsPlayEnd( key ) )	{	return;	}

		// 他の再生中のアニメーションを停止.
		for( int i = 0; i < m_list.GetCount(); i++ )
		{
			// 再生終了チェック.
			if( !m_controller.IsPlayEnd( m_list[ i ] ) )
			{
				// ストップ.
				m_controller.Stop( m_list[ i ] );
			}
		}
		// 再生.
		this.m_controller.Play( key, 10, "anime_1", null, null, 1, aeSpeedRate.eType.WAVE_DEMO );
	}

	// 終端のチェック.
	public bool IsPlayEnd()
	{
		// リスト分回す.
		for( int i = 0; i < m_list.GetCount(); i++ )
		{
			// 再生が終了していない場合は falseを返す.
			if( !m_controller.IsPlayEnd( m_list[ i ] ) )
			{	return false;	}
			// ポーズがセットされていない場合はポーズをセット.
			if( !m_controller.IsPause( m_list[ i ] ) )
			{	m_controller.Pause( m_list[ i ], true );	}
		}
		// 全て終了の場合は trueを返す.
		return true;
	}
}
