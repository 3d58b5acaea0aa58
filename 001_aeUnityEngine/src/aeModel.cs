/*
 * Wraps one Unity GameObject as a task. CreateEntity takes the object returned by
 * aeGameObject.Copy for a loaded object, gives it the loaded object's name and passes it to
 * Create. Create caches the object, its transform, its Animator components and its
 * Renderer-bearing objects. The colour, alpha, active-state and transform methods forward those
 * cached references to the aeGameObject and aeMaterial helpers, so Create must run before any of
 * them. Dispose drops the cached references and then runs the base disposal.
 */
using UnityEngine;

/**
 * @file		aeModel.cs
 * @brief		スキンメッシュやアニメーターを操作するタスク
 * 
 * 簡易的なアニメーション操作
 */
public class aeModel : aeObjectTask
{
	protected GameObject	m_game_object;
	protected Transform		m_transform;
	protected Animator []	m_animators;
	protected GameObject [] m_render_objects;
	
	/**
	* ローカルエンティティクローンを作成する
	* @param obj ロードに成功した実体オブジェクト
	*/
	public virtual void CreateEntity( GameObject obj )
	{
        // Create is handed the object returned by Copy, not obj, so m_game_object ends up as that
        // returned object; only the name is taken from obj.
        m_game_object = aeGameObject.Copy<GameObject>( obj );
        aeGameObject.SetName ( m_game_object, obj.name );
  
		Create(m_game_object);
	}
	
	/**
	 * コンポーネント登録
	 */
	public virtual void Create( GameObject obj )
	{
		// Create can also be called directly with an existing object, which skips the copy step;
		// every other method of this class relies on the fields set here.
		m_game_object = obj;
		m_transform = m_game_object.transform;
		m_animators = aeGameObject.GetComponents<Animator>( m_game_object );
        m_render_objects = aeGameObject.GetObjectsWithComponent<Renderer>( m_game_object );
    }
		
	public Animator GetAnimator(string name)
	{	
		// Linear search on the Animator's GameObject name. With duplicate names the first match in
		// array order wins, and null means no Animator had that name.
		for( int i = 0 ; i < m_animators.Length ; i++ )
		{	
			if( m_animators[i].name == name )
			{
				return m_animators[i];
			}
		}

		return null;
	}
	
	public void SetColor( Color color, string serch_material_name )
	{
        aeMaterial.SetMaterialColor( aeMaterial.eType.Model, m_game_object, color, serch_material_name );
	}
    
    public void SetAlpha( float alpha, string serch_material_name )
    {
        // Alpha is clamped into 0..1 before it reaches the material helper: -0.5 becomes 0, 1.3
        // becomes 1.0, and 0.4 passes through unchanged.
        if ( alpha < 0 )
        {
            alpha = 0;
        }
        else if ( alpha > 1.0f )
        {
            alpha = 1.0f;
        }
        
        aeMaterial.SetMaterialAlpha( aeMaterial.eType.Model, m_game_object, alpha, serch_material_name );
    }

	public void SetActive( bool flag )
	{
        aeGameObject.SetActive(m_game_object, flag);
	}
    //----------------------------- Transform

    public Vector3 GetWorldPosition()
    {
        return aeGameObject.GetWorldPosition (m_transform);
    }
    
    public void SetWorldPosition( Vector3 position )
    {
        aeGameObject.SetWorldPosition (m_transform, position);
    }
    
    public Vector3 GetLocalPosition()
    {
        return aeGameObject.GetLocalPosition (m_transform);
    }
    
    public void SetLocalPosition( Vector3 position )
    {
        aeGameObject.SetLocalPosition (m_transform, position);
    }

    public Vector3 GetWorldEulerAngles()
    {
        return aeGameObject.GetWorldEulerAngles (m_transform);
    }
    
    public void SetWorldEulerAngles( Vector3 rotate )
    {
        aeGameObject.SetWorldEulerAngles (m_transform, rotate);
    }

    public Vector3 GetLocalEulerAngles()
    {
        // This getter reads the cached transform directly instead of going through an aeGameObject
        // helper.
        return m_transform.localEulerAngles;
    }
    
    public void SetLocalEulerAngles( Vector3 rotate )
    {
        aeGameObject.SetLocalEulerAngles (m_transform, rotate);
    }
    
    public Vector3 GetLocalScale()
    {
        return aeGameObject.GetLocalScale (m_transform);
    }
    
    public void SetLocalScale( Vector3 scale )
    {
        aeGameObject.SetLocalScale (m_transform, scale);
    }

    // 解放
    public override void Dispose()
    {
        // Clears the cached component references first, then lets the base class release its own
        // state.
        m_animators = null;
        m_render_objects = null;
        m_transform = null;
        
        base.Dispose();
    }
}
