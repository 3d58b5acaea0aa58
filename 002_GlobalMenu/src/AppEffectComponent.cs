/*
 * Shows a tap effect at the screen point where a touch ends or is cancelled. Effect objects are
 * recycled between an active list and an inactive pool. Each Update first runs CreateEffect, then
 * advances every active effect with Execution, then hides finished effects and moves them back to
 * the pool. New objects are copied from a prefab that is loaded the first time one is needed, and
 * they are parented under this object, which is kept across scene loads. OffVisible hides all
 * active effects at once.
 */
using UnityEngine;

public class AppEffectComponent : aeMonoBehaviourBase {
	/* static variables */
	private const int EFFECT_MAX = 3;

	/* private variable members */
	private aeList<aeAnimationEngine.ae2DAnimatorComponent> m_active_effects;
	private aeList<aeAnimationEngine.ae2DAnimatorComponent> m_inactive_effects;

	/// <summary>
	/// エフェクト用オブジェクト 
	/// </summary>
	private GameObject m_effect_object;

	/// <summary> 
	/// 親のカメラ
	/// </summary>
	private Camera m_camera;

	/* private function members */
	void Awake(){
		m_active_effects = new aeList<aeAnimationEngine.ae2DAnimatorComponent>(EFFECT_MAX);
		m_inactive_effects = new aeList<aeAnimationEngine.ae2DAnimatorComponent>(EFFECT_MAX);
		// The parent object must carry a Camera, because CreateEffect uses it to turn touch screen
		// positions into world positions.
		m_camera = aeGameObject.GetParentObject( this.GetGameObject() ).GetComponent<Camera>();
		aeGameObject.DontDeleteOnLoad( this.GetGameObject() );
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		if (m_active_effects != null)
		{
			m_active_effects.Dispose();
			m_active_effects = null;
		}

		if (m_inactive_effects != null)
		{
			m_inactive_effects.Dispose();
			m_inactive_effects = null;
		}

		if (m_effect_object != null)
		{
			m_effect_object = null;
		}
	}

	public void OffVisible()
	{
		// Walks backwards so that RemoveAt does not shift entries that are still to be visited.
		for (int i = m_active_effects.GetCount() - 1; i >= 0; --i )
		{
			aeGameObject.SetActive(m_active_effects[i].GetGameObject(), false);
			m_inactive_effects.Add(m_active_effects[i]);
			m_active_effects.RemoveAt(i);
		}
	}
	
	/// <summary>
	/// メインアップデート
	/// </summary>
	void Update () {
		// エフェクト生成チェック
		this.CreateEffect();

		for ( int i = 0 ; i < m_active_effects.GetCount() ; i++ ){
			m_active_effects[i].Execution();
		}
		
		// After each removal the scan starts again from index 0, because RemoveAt shifts the later
		// entries. The loop ends on a pass that finds no finished effect.
		while( true ){
			bool check = false;
			for ( int i = 0 ; i < m_active_effects.GetCount() ; i++ ){
				if ( m_active_effects[i].IsPlayEnd() ){
					check = true;
					aeGameObject.SetActive( m_active_effects[i].GetGameObject(), false );
					m_inactive_effects.Add( m_active_effects[i] );
					m_active_effects.RemoveAt( i );
					break;
				}
			}
			if ( !check ){ break; }
		}
	}

	/// <summary>
	/// 出現させるかどうか
	/// </summary>
	private void CreateEffect()
	{
		bool isCreate = false;
		Vector2 pos = Vector2.zero;

		// タップ終了 or タップキャンセル
		for ( int i = 0 ; i < aeInput.aeTouch.GetCount() ; ++i ){
			switch ( aeInput.aeTouch.GetTouches()[i].phase ){
				case TouchPhase.Ended:
				case TouchPhase.Canceled:{
					isCreate = true;
					pos = aeInput.aeTouch.GetTouches()[i].position;
				}break;
			}
		}

		if ( !isCreate ){ return; }

		// エフェクト取得（エフェクトが貼り付けられたモデルを取得）
		if ( m_effect_object == null ){
			m_effect_object	= aeResource.Load<GameObject>( "Prefabs/UI/EffectTap" );
		}

		// 使用中エフェクト数が、２つ以上なら削除
		if ( m_active_effects.GetCount() >= 2 ){
			while ( m_active_effects.GetCount() >= EFFECT_MAX ){
				aeGameObject.SetActive( m_active_effects[ 0 ].GetGameObject(), false );
				m_inactive_effects.Add( m_active_effects[ 0 ] );
				m_active_effects.RemoveAt( 0 );
			}
		}

		// 未使用エフェクトがある場合
		if ( m_inactive_effects.GetCount() > 0 ){
			// アクティブ化
			aeGameObject.SetActive( m_inactive_effects[0].GetGameObject(), true );
			// 位置設定
			aeGameObject.SetLocalPosition( m_inactive_effects[0].GetGameObject(), base.GetTransform().InverseTransformPoint( m_camera.ScreenToWorldPoint( pos ) ) );
			// The pooled object is reused at the new position, and its "TapEffect" animation is
			// played again.
			m_inactive_effects[0].RePlay( "TapEffect" , false );
			
			// 使用中リストに追加
			m_active_effects.Add( m_inactive_effects[0] );
			// 未使用リストから削除
			m_inactive_effects.RemoveAt( 0 );
		}else{
			// 未使用エフェクトを作成
			GameObject effectObject = aeGameObject.Copy<GameObject>(m_effect_object);
			// The copy becomes a child of this object so that the point from this transform's
			// InverseTransformPoint is correct as its local position. Its scale and rotation are
			// reset after parenting.
			aeGameObject.AddChild( this.GetGameObject(), effectObject );
			// 位置設定
			aeGameObject.SetLocalPosition( effectObject, base.GetTransform().InverseTransformPoint( m_camera.ScreenToWorldPoint( pos ) ) );
			aeGameObject.SetLocalScale( effectObject, Vector3.one );
			aeGameObject.SetLocalEulerAngles( effectObject, Vector3.zero );

			aeAnimationEngine.ae2DAnimatorComponent script = aeGameObject.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>( effectObject );
			script.RePlay( "TapEffect" , false );

			// 使用中リストに追加
			m_active_effects.Add( script );
		}
	}
}
