/*
 * Builds clipping-capable copies of a set of base materials for a renderer under an NGUI UIPanel,
 * then feeds the panel's clip data into those copies each time the object renders. SetBaseMaterial
 * stores the base materials and calls RebuildMaterial, which goes to CreateMaterial; that method
 * picks a clip shader variant by name and clip count and copies properties and keywords from each
 * base. OnWillRenderObject calls UpdateMaterials, which rebuilds when the panel's clip count or
 * mode has changed, then writes clip ranges, softness and rotation into each copy. The shader
 * property IDs are static, created by the first Awake and shared by every instance. LateUpdate
 * copies the draw call's render queue onto the renderer's materials.
 */
using UnityEngine;

public class AppModuleSSRendererComponent : aeUIRendererComponent
{
	UIPanel m_panel;
	/// <summary>
	/// Materials given to SetBaseMaterial; index i is the source for m_material[i] and m_shader[i].
	/// </summary>
	Material[] m_base_material;
	/// <summary>
	/// Clipping copies owned by this component, destroyed in OnDestroy or when SetBaseMaterial and
	/// CreateMaterial replace them.
	/// </summary>
	Material[] m_material;
	bool m_is_texture_clip;
	int m_clip_count;
	Shader[] m_shader;
	/// <summary>
	/// Set when only the single-clip " (SoftClip)" shader was found; OnWillRenderObject then writes
	/// clipping through texture offset and scale instead of indexed properties.
	/// </summary>
	bool m_is_legacy_shader;
	/// <summary>
	/// Slot n holds the ID of _ClipRange{n}, so at most four clipping panels are written.
	/// </summary>
	static int[] m_clipRange;
	static int[] m_clipArgs;
	/// <summary>
	/// Set by the first SetBaseMaterial call and consumed by OnUpdate.
	/// </summary>
	bool m_is_start;
	int m_clip_material;

	//
	// Constructor.
	//
	public AppModuleSSRendererComponent()
	{
	}
	static AppModuleSSRendererComponent()
	{
	}


	//
	// Monobehaviour methods.
	//
	protected override void Awake()
	{
		base.Awake();

		// Null checks let only the first instance to wake compute the IDs.
		if (m_clipRange == null)
		{
			m_clipRange = new int[4] { Shader.PropertyToID("_ClipRange0"), Shader.PropertyToID("_ClipRange1"), Shader.PropertyToID("_ClipRange2"), Shader.PropertyToID("_ClipRange3") };
		}
		if (m_clipArgs == null)
		{
			m_clipArgs = new int[4] { Shader.PropertyToID("_ClipArgs0"), Shader.PropertyToID("_ClipArgs1"), Shader.PropertyToID("_ClipArgs2"), Shader.PropertyToID("_ClipArgs3") };
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// The clipping copies are made here with DontSave, so they are destroyed with the component.
		if (m_material != null)
		{
			for (int i = 0; i < m_material.Length; i++)
			{
				NGUITools.DestroyImmediate (m_material[i]);
			}
			m_material = null;
		}
	}

	/// <summary>
	/// With shared materials disallowed, clones each shared material once, gives the clones to the
	/// renderer while playing, and returns the first non-null clone; otherwise returns shared
	/// material 0.
	/// </summary>
	public override Material material {
		get {
			if (!IsExistSharedMaterial0()) return null;
			if (!ALLOW_SHARED_MATERIAL)
			{
				if (!IsExistMaterial(m_materials))
				{
					m_materials = new Material[GetRenderer().sharedMaterials.Length];
					for (int i = 0; i < GetRenderer().sharedMaterials.Length; ++i)
					{
						m_materials[i] = new Material(GetRenderer().sharedMaterials[i]);
						m_materials[i].name = m_materials[i].name + " (Copy)";
					}
				}
				if (IsExistMaterial(m_materials) && Application.isPlaying && GetRenderer().materials != m_materials)
				{
					GetRenderer().materials = m_materials;
				}
				for (int i = 0; i < m_materials.Length; ++i) {
					if (m_materials[i] != null) {
						return m_materials[i];
					}
				}
				return null;
			}
			else
			{
				return GetRenderer().sharedMaterials[0];
			}
		}
		set {
			throw new System.NotImplementedException (GetType().ToString() + " has no material setter");
		}
	}

	public void SetBaseMaterial(Material[] mat)
	{
		// CreateMaterial reads m_panel without a null check, so the object must sit under a
		// UIPanel.
		m_panel = aeGameObject.GetParentComponent<UIPanel>(gameObject);
		if (m_material != null && m_shader != null)
		{
			bool mat_lost = false;
			Material[] material = new Material[mat.Length];
			Shader[] shader = new Shader[mat.Length];
			// Example: old bases [A, B], new [B, C] gives copies [copy of old m_material[1], null]
			// and sets mat_lost; CreateMaterial later builds the null slot.
			for (int i = 0; i < mat.Length; i++)
			{
				bool lost = true;
				for (int j = 0; j < m_base_material.Length; j++)
				{
					// Matches by main texture and shader, not by reference, so existing clip
					// properties carry over.
					if (m_base_material[j].mainTexture == mat[i].mainTexture && m_base_material[j].shader == mat[i].shader)
					{
						material[i] = new Material(m_material[j]);
						material[i].CopyPropertiesFromMaterial(m_material[j]);
						shader[i] = m_shader[j];
						lost = false;
						break;
					}
				}
				if (lost)
				{
					mat_lost = true;
				}
			}
			// Old copies are destroyed only after the loop above has copied from them.
			for (int i = 0; i < m_material.Length; i++)
			{
				NGUITools.DestroyImmediate (m_material[i]);
			}
			m_material = material;
			m_shader = shader;
			if (mat_lost)
			{
				aeGameObject.SetActive(gameObject, false);
				aeGameObject.SetActive(gameObject, true);
			}
		}
		else
		{
			m_is_start = true;
		}
		m_base_material = mat;
		// A null or empty array is still stored but skips the rebuild.
		if (m_base_material != null && m_base_material.Length > 0)
		{
			RebuildMaterial ();
		}
	}

	public Material[] GetMaterial()
	{
		// Never returns null: before any build it caches and returns an empty array.
		if (m_material == null)
		{
			m_material = new Material[] { };
		}
		return m_material;
	}

	void OnWillRenderObject()
	{
		if (m_material == null) return;
		UpdateMaterials ();
		for (int i = 0; i < m_material.Length; ++i) {
			if (onRender != null) {
				onRender (m_material[i] ?? m_base_material[i]);
			}

			// This returns rather than continues, ending the pass for all later materials for this
			// render.
			if (m_panel == null || m_material [i] == null || m_panel.clipCount == 0)
			{
				return;
			}

			if (m_is_texture_clip)
			{
				Vector4 drawCallClipRange = m_panel.drawCallClipRange;
				Vector2 clipSoftness = m_panel.clipSoftness;
				Vector2 sharpness = new Vector2(1000f, 1000f);
				if (clipSoftness.x > 0f)
				{
					sharpness.x = drawCallClipRange.z / clipSoftness.x;
				}
				if (clipSoftness.y > 0f)
				{
					sharpness.y = drawCallClipRange.w / clipSoftness.y;
				}
				// Example: range (100, 50, 200, 100) gives (-0.5, -0.5, 0.005, 0.01), so a point
				// maps to (p - x) / z.
				m_material [i].SetVector (m_clipRange [0], new Vector4 (-drawCallClipRange.x / drawCallClipRange.z, -drawCallClipRange.y / drawCallClipRange.w, 1f / drawCallClipRange.z, 1f / drawCallClipRange.w));
				m_material [i].SetTexture ("_ClipTex", m_panel.clipTexture);
			}
			else
			{
				if (!m_is_legacy_shader)
				{
					m_clip_material = i;
					UIPanel uIPanel = m_panel;
					int clipIndex = 0;
					// Walks from this panel up through its parents; each panel with clipping takes
					// the next slot.
					while (uIPanel != null)
					{
						if (uIPanel.hasClipping)
						{
							float angle = 0f;
							Vector4 clipRange = uIPanel.drawCallClipRange;
							// A parent's range is shifted by this panel's position in the parent's
							// space, and the z-rotation difference becomes the clip angle.
							if (uIPanel != m_panel)
							{
								Vector3 panelPos = uIPanel.cachedTransform.InverseTransformPoint (m_panel.cachedTransform.position);
								clipRange.x -= panelPos.x;
								clipRange.y -= panelPos.y;
								Quaternion rotation = m_panel.cachedTransform.rotation;
								Vector3 eulerAngles = rotation.eulerAngles;
								Vector3 parentEulerAngles = uIPanel.cachedTransform.rotation.eulerAngles;
								Vector3 eulerDiff = parentEulerAngles - eulerAngles;
								eulerDiff.x = NGUIMath.WrapAngle (eulerDiff.x);
								eulerDiff.y = NGUIMath.WrapAngle (eulerDiff.y);
								eulerDiff.z = NGUIMath.WrapAngle (eulerDiff.z);
								angle = eulerDiff.z;
							}
							SetClipping (clipIndex++, clipRange, uIPanel.clipSoftness, angle);
						}
						uIPanel = uIPanel.parentPanel;
					}
				}
				else
				{
					Vector2 clipSoftness = m_panel.clipSoftness;
					Vector4 drawCallClipRange = m_panel.drawCallClipRange;
					Vector2 clipOffset = new Vector2 (-drawCallClipRange.x / drawCallClipRange.z, -drawCallClipRange.y / drawCallClipRange.w);
					Vector2 clipScale = new Vector2 (1f / drawCallClipRange.z, 1f / drawCallClipRange.w);
					// Sharpness is size over softness, 1000 for a hard edge; z 200 with softness
					// 20 gives 10.
					Vector2 sharpness = new Vector2 (1000f, 1000f);
					if (clipSoftness.x > 0f)
					{
						sharpness.x = drawCallClipRange.z / clipSoftness.x;
					}
					if (clipSoftness.y > 0f)
					{
						sharpness.y = drawCallClipRange.w / clipSoftness.y;
					}
					m_material [i].mainTextureOffset = clipOffset;
					m_material [i].mainTextureScale = clipScale;
					m_material [i].SetVector ("_ClipSharpness", sharpness);
				}
			}
		}
	}

	/// <summary>
	/// Converts the angle from degrees to radians with a sign flip. Example: range (0, 0, 200,
	/// 100), softness (20, 0), angle 90 gives args (10, 1000, -1, about 0). Slots past the static
	/// arrays' length are skipped.
	/// </summary>
	private void SetClipping (int index, Vector4 cr, Vector2 soft, float angle)
	{
		angle *= -0.017453292f;
		Vector2 sharpness = new Vector2 (1000f, 1000f);
		if (soft.x > 0f)
		{
			sharpness.x = cr.z / soft.x;
		}
		if (soft.y > 0f)
		{
			sharpness.y = cr.w / soft.y;
		}
		if (index < m_clipRange.Length)
		{
			// The range centre is offset by this object's position inside the panel.
			Vector3 localPos = m_panel.transform.InverseTransformPoint(transform.position);
			Vector2 relativeScale = new Vector2 (transform.lossyScale.x / m_panel.transform.lossyScale.x, transform.lossyScale.y / m_panel.transform.lossyScale.y);

			m_material [m_clip_material].SetVector(m_clipRange [index], new Vector4((-cr.x + localPos.x) / cr.z, (-cr.y + localPos.y) / cr.w, 1f / (cr.z / relativeScale.x), 1f / (cr.w / relativeScale.y)));
			m_material [m_clip_material].SetVector(m_clipRange [index], new Vector4((-cr.x + localPos.x) / cr.z, (-cr.y + localPos.y) / cr.w, 1f / cr.z, 1f / cr.w));

			m_material [m_clip_material].SetVector (m_clipArgs [index], new Vector4(sharpness.x, sharpness.y, Mathf.Sin(angle), Mathf.Cos(angle)));
		}
	}

	void RebuildMaterial ()
	{
		CreateMaterial ();
	}

	void CreateMaterial ()
	{
		bool is_texture_clip = m_panel.clipping == UIDrawCall.Clipping.TextureMask;
		// A change in clip count or mode forces every copy to be rebuilt and clears the legacy
		// flag.
		bool changed = m_clip_count != m_panel.clipCount || m_is_texture_clip != is_texture_clip;
		m_is_texture_clip = is_texture_clip;
		if (changed) m_is_legacy_shader = false;
		m_clip_count = m_panel.clipCount;
		// A length mismatch reallocates, leaving every slot null, so all are rebuilt.
		if (m_material == null || m_material.Length != m_base_material.Length)
		{
			m_material = new Material[m_base_material.Length];
		}
		if (m_shader == null || m_shader.Length != m_base_material.Length)
		{
			m_shader = new Shader[m_base_material.Length];
		}
		for (int i = 0; i < m_base_material.Length; ++i)
		{
			if (m_base_material[i] != null && (m_material[i] == null || changed))
			{
				if (m_material[i] != null) NGUITools.DestroyImmediate (m_material[i]);
				string name = (!(m_base_material[i] != null)) ? "Unlit/Transparent Colored" : m_base_material[i].shader.name;
				name = name.Replace ("GUI/Text Shader", "Unlit/Text");
				// Strips a trailing space plus digit 1 to 9, so "Unlit/Transparent Colored 2"
				// becomes "Unlit/Transparent Colored".
				if (name.Length > 2 && name[name.Length - 2] == ' ')
				{
					int num = (int)name[name.Length - 1];
					if (num > 48 && num <= 57)
					{
						name = name.Substring (0, name.Length - 2);
					}
				}
				if (name.StartsWith ("Hidden/"))
				{
					name = name.Substring (7);
				}
				// With the prefix and clip suffixes removed, the name is the plain shader name
				// used to build each variant lookup below.
				name = name.Replace (" (SoftClip)", string.Empty);
				name = name.Replace (" (TextureClip)", string.Empty);
				if (m_panel.clipping == UIDrawCall.Clipping.TextureMask)
				{
					m_is_texture_clip = true;
					m_shader[i] = Shader.Find ("Hidden/" + name + " (TextureClip)");
				}
				else
				{
					if (m_clip_count != 0)
					{
						// Lookup order is "Hidden/name N", then "name N", then, for one clip only,
						// "name (SoftClip)", which marks the legacy path.
						m_shader[i] = Shader.Find ("Hidden/" + name + " " + m_clip_count);
						if (m_shader[i] == null)
						{
							m_shader[i] = Shader.Find (name + " " + m_clip_count);
						}
						if (m_shader[i] == null && m_clip_count == 1)
						{
							m_is_legacy_shader = true;
							m_shader[i] = Shader.Find (name + " (SoftClip)");
						}
					}
					else
					{
						m_shader[i] = Shader.Find (name);
					}
				}
				if (m_base_material[i] != null)
				{
					m_material[i] = new Material (m_shader[i]);
					m_material[i].name = "[NGUI] " + m_base_material[i].name;
					// DontSave keeps the copy out of the scene, so this component destroys it
					// itself.
					m_material[i].hideFlags = HideFlags.DontSave | HideFlags.NotEditable;
					m_material[i].CopyPropertiesFromMaterial (m_base_material[i]);
					string[] shaderKeywords = m_base_material[i].shaderKeywords;
					for (int j = 0; j < shaderKeywords.Length; j++)
					{
						m_material[i].EnableKeyword (shaderKeywords [j]);
					}
					// The base's properties and keywords are copied first; the found clip shader
					// then replaces the shader.
					if (m_shader[i] != null)
					{
						m_material[i].shader = m_shader[i];
					}
				}
				else
				{
					m_material[i] = new Material (m_shader[i]);
					m_material[i].name = "[NGUI] " + m_shader[i].name;
					m_material[i].hideFlags = HideFlags.DontSave | HideFlags.NotEditable;
				}
			}
		}
	}

	void UpdateMaterials()
	{
		for (int i = 0; i < m_material.Length; ++i)
		{
			// Rebuilds when a copy is missing or the panel's clip count or mode differs from the
			// cached values; otherwise assigns the copies to the renderer when a slot differs.
			if (m_material[i] == null || m_clip_count != panel.clipCount || m_is_texture_clip != (panel.clipping == UIDrawCall.Clipping.TextureMask))
			{
				RebuildMaterial();
			}
			else if (renderer.sharedMaterials[i] != m_material[i])
			{
				renderer.sharedMaterials = m_material;
			}
		}
	}

	protected override void OnUpdate ()
	{
		base.OnUpdate ();
		// Runs once after the first SetBaseMaterial, toggling the object inactive then active.
		if (m_is_start)
		{
			m_is_start = false;
			aeGameObject.SetActive(gameObject, false);
			aeGameObject.SetActive(gameObject, true);
		}
	}

	void LateUpdate ()
	{
		OnUpdateRenderQueue();
	}

	protected override void OnUpdateRenderQueue ()
	{
		// Updates m_materials or the renderer's shared materials, not m_material, to the draw
		// call's final render queue.
		if (!ALLOW_SHARED_MATERIAL)
		{
			if (IsExistMaterial(m_materials) && drawCall != null)
			{
				m_render_queue = drawCall.finalRenderQueue;
				for (int i = 0; i < m_materials.Length; ++i)
				{
					if (m_materials[i] != null && m_materials[i].renderQueue != m_render_queue)
					{
						m_materials[i].renderQueue = m_render_queue;
					}
				}
			}
		}
		else
		{
			if (IsExistSharedMaterial0() && drawCall != null)
			{
				m_render_queue = drawCall.finalRenderQueue;
				for (int i = 0; i < GetRenderer().sharedMaterials.Length; ++i)
				{
					if (GetRenderer().sharedMaterials[i] != null)
					{
						GetRenderer().sharedMaterials[i].renderQueue = m_render_queue;
					}
				}
			}
		}
	}
}
