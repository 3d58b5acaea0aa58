using UnityEngine;

/// <summary>
/// UIレンダラーコンポーネント
/// 同じオブジェクトの Renderer(メッシュ・ライン・エフェクトなど)を NGUI のウィジェットとして並べ、
/// パネルの描画順(レンダーキュー)に合わせる.
/// ALLOW_SHARED_MATERIAL が false なら共有マテリアルを複製してから書き換える.
/// </summary>
public class aeUIRendererComponent : UIWidget
{
	public bool ALLOW_SHARED_MATERIAL = false;		//共有マテリアルをそのまま使うか

	protected Material[]	m_materials;			//複製したマテリアル
	protected int			m_render_queue = -1;	//今のレンダーキュー
	private Renderer		m_renderer;

	public Renderer GetRenderer()
	{
		if (m_renderer == null)
		{
			m_renderer = GetComponent<Renderer>();
		}
		return m_renderer;
	}

	protected bool IsExistSharedMaterial0()
	{
		Renderer renderer = GetRenderer();
		return renderer != null && renderer.sharedMaterials != null && renderer.sharedMaterials.Length > 0 && renderer.sharedMaterials[0] != null;
	}

	protected bool IsExistMaterial(Material[] materials)
	{
		if (materials == null)
		{
			return false;
		}
		foreach (Material material in materials)
		{
			if (material != null)
			{
				return true;
			}
		}
		return false;
	}

	public override Material material
	{
		get
		{
			if (!IsExistSharedMaterial0()) return null;
			if (ALLOW_SHARED_MATERIAL)
			{
				return GetRenderer().sharedMaterials[0];
			}
			// The copies are made only while none exist. After that every get returns the same
			// copies.
			if (!IsExistMaterial(m_materials))
			{
				Material[] shared = GetRenderer().sharedMaterials;
				m_materials = new Material[shared.Length];
				for (int i = 0; i < shared.Length; ++i)
				{
					if (shared[i] != null)
					{
						m_materials[i] = new Material(shared[i]);
						// The suffix tells the copies apart from the shared asset by name.
						m_materials[i].name = m_materials[i].name + " (Copy)";
					}
				}
				// The renderer then draws with the copies, so later render queue changes touch
				// only this renderer.
				GetRenderer().materials = m_materials;
			}
			for (int i = 0; i < m_materials.Length; ++i)
			{
				if (m_materials[i] != null)
				{
					return m_materials[i];
				}
			}
			return null;
		}
	}

	/// <summary>
	/// マテリアルのレンダーキューを描画コールに合わせる
	/// </summary>
	protected virtual void OnUpdateRenderQueue()
	{
		if (drawCall == null)
		{
			return;
		}
		// In shared mode the shared materials are written, which changes every renderer that uses
		// them.
		Material[] materials = ALLOW_SHARED_MATERIAL ? (IsExistSharedMaterial0() ? GetRenderer().sharedMaterials : null) : m_materials;
		if (!IsExistMaterial(materials))
		{
			return;
		}
		m_render_queue = drawCall.finalRenderQueue;
		foreach (Material mat in materials)
		{
			// The queue is written only when it differs, to avoid a material change every frame.
			if (mat != null && mat.renderQueue != m_render_queue)
			{
				mat.renderQueue = m_render_queue;
			}
		}
	}

	void LateUpdate()
	{
		OnUpdateRenderQueue();
	}

	protected virtual void OnDestroy()
	{
		// Materials made with new Material are not freed with the GameObject, so the copies are
		// destroyed here. In shared mode m_materials stays null and shared assets are left alone.
		if (m_materials != null)
		{
			foreach (Material mat in m_materials)
			{
				if (mat != null)
				{
					Object.Destroy(mat);
				}
			}
			m_materials = null;
		}
	}
}
