/*
 * Places one badge under a chosen parent at a set position and depth, building it in Awake. It
 * forwards count reads and writes to that badge and deletes the badge's object when it is itself
 * destroyed.
 */
using UnityEngine;

public class AppBatchSettingComponent : aeMonoBehaviourBase
{
	/*
	 * メンバ変数
	 */
	[SerializeField] private GameObject PARENT_OBJECT;
	[SerializeField] private Vector3 POSITION;
	[SerializeField] private int DEPTH;

	// バッジコンポーネント
	private AppBatchComponent m_batch = null;

	private void Awake()
	{
		Create();
	}

	/// <summary>
	/// prefabを生成する
	/// </summary>
	void Create() {
		if ( m_batch == null ) {
			m_batch = AppBatchComponent.Create( PARENT_OBJECT );
			m_batch.SetStartDepth( DEPTH );
			aeGameObject.SetLocalPosition( m_batch.GetGameObject(), POSITION );
		}
	}

	/// <summary>
	/// オブジェクト破棄.
	/// </summary>
	public override void OnDestroy()
	{
		if ( m_batch != null ) {
			aeGameObject.Delete( m_batch.GetGameObject() );
			m_batch = null;
		}
	}

	/// <summary>
	/// バッジの表示数を変更する
	/// </summary>
	public void SetCount( int count ) {
		// Create runs again here so a badge exists even if SetCount is called before Awake or
		// after OnDestroy has cleared m_batch.
		Create();
		m_batch.SetCount( count );
	}

	public int GetCount() {
		return m_batch.GetCount();
	}
}
