/// <summary>
/// 画面部品(メニュー・ウィンドウなど)用のコンポーネント基底クラス.
/// 処理の段階をリクエスト番号(m_rno0～m_rno2)で持つ.
/// </summary>
public class aeMonoBehaviourBaseExtend : aeMonoBehaviourBase
{
	protected int m_rno0 = 0;
	protected int m_rno1 = 0;
	protected int m_rno2 = 0;

	/// <summary>
	/// リクエスト番号設定. 省略した番号は 0 に戻る.
	/// </summary>
	public void SetRno( int rno0 = 0, int rno1 = 0, int rno2 = 0 )
	{
		m_rno0 = rno0;
		m_rno1 = rno1;
		m_rno2 = rno2;
	}

	/// <summary>
	/// リクエスト番号 m_rno0 だけを設定.
	/// </summary>
	public void SetRno0( int rno0 )
	{
		m_rno0 = rno0;
	}

	/// <summary>
	/// リクエスト番号取得. index は 0～2 (m_rno0～m_rno2).
	/// </summary>
	public int GetRno( int index = 0 )
	{
		switch( index )
		{
		case 1:	return m_rno1;
		case 2:	return m_rno2;
		default:	return m_rno0;
		}
	}
}
