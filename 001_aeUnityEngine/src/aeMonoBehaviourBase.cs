using UnityEngine;

/// <summary>
/// フレームワークのコンポーネント基底クラス.
/// 派生クラスは OnDestroy をオーバーライドして後片付けをし、最後に base.OnDestroy() を呼ぶ.
/// </summary>
public class aeMonoBehaviourBase : MonoBehaviour
{
	/// <summary>
	/// 破棄時(エンジンから呼ばれる).
	/// </summary>
	public virtual void OnDestroy()
	{
	}

	/// <summary>
	/// このコンポーネントが付いている GameObject.
	/// </summary>
	public GameObject GetGameObject()
	{
		return gameObject;
	}

	/// <summary>
	/// このコンポーネントが付いている GameObject の Transform.
	/// </summary>
	public Transform GetTransform()
	{
		return transform;
	}

	/// <summary>
	/// このコンポーネントが付いている GameObject の表示を切り替える.
	/// </summary>
	public void SetActive( bool flag )
	{
		aeGameObject.SetActive( gameObject, flag );
	}

	/// <summary>
	/// このコンポーネントが付いている GameObject が表示中か (SetActive で切り替えた状態).
	/// </summary>
	public bool IsActive()
	{
		return gameObject.activeSelf;
	}

	/// <summary>
	/// 同じ GameObject のコンポーネントを取得する. 無ければ null.
	/// </summary>
	public T GetComponentObject<T>()
	{
		return aeGameObject.GetComponent<T>( gameObject );
	}

	/// <summary>
	/// 同じ GameObject にコンポーネントを追加する.
	/// </summary>
	public T AddComponent<T>() where T : Component
	{
		return gameObject.AddComponent<T>();
	}

	public Vector3 GetLocalPosition()
	{
		return transform.localPosition;
	}

	public void SetLocalPosition( Vector3 position )
	{
		transform.localPosition = position;
	}

	public void SetWorldPosition( Vector3 position )
	{
		transform.position = position;
	}

	public void SetLocalScale( Vector3 scale )
	{
		transform.localScale = scale;
	}

	public Vector3 GetLocalScale()
	{
		return transform.localScale;
	}
}
