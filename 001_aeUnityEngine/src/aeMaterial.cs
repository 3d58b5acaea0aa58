/*
 * Static helpers that recolour, fade, read alpha from or swap materials on the Renderers of one
 * game object. A material is chosen when the search name is empty or appears anywhere in the
 * material's name. The colour goes to the first property from m_color_property_names[type] that
 * the material has. A null object or search name makes each method return without effect, or
 * return 0 in the alpha getter; the two swap methods also require a material.
 */
using UnityEngine;
using System.Collections.Generic;

public class aeMaterial
{
	public enum eType
	{
		Effect,
		Model,
	}

	/// <summary>
	/// Candidate colour property names for each material type, tried in array order. Every eType
	/// needs an entry, or the lookups below throw KeyNotFoundException.
	/// </summary>
	private static Dictionary<eType, string[]>	m_color_property_names = new Dictionary<eType, string[]>{
		{eType.Effect, new string[]{"_Color"}},
		{eType.Model,  new string[]{"_Color"}},
	};
	
	// 色を設定
	public static void SetMaterialColor(eType type, GameObject obj, Color color, string serch_material_name)
	{
		if(obj == null || serch_material_name == null){
			return;
		}
		
		Renderer[] renderers = aeGameObject.GetComponents<Renderer>(obj);
		if(renderers == null){
			return;
		}
		
		foreach(Renderer renderer in renderers){
			// Reading renderer.materials gives this renderer its own material instances, so the
			// change does not reach other objects that share the same asset.
			if(renderer.materials != null){
				foreach(Material material in renderer.materials){
					if(serch_material_name == "" || material.name.IndexOf(serch_material_name) != -1){
						// Only the first listed name that the material has is set; the break stops
						// later names from being written too.
						for(int j = 0; j < m_color_property_names[type].Length; ++j){
							if(material.HasProperty(m_color_property_names[type][j])){
								material.SetColor(m_color_property_names[type][j], color);
								break;
							}
						}
					}
				}
			}
		}
	}
	
	// 透明度を設定
	public static void SetMaterialAlpha(eType type, GameObject obj, float alpha, string serch_material_name)
	{
		if(obj == null || serch_material_name == null){
			return;
		}
		
		Renderer[] renderers = aeGameObject.GetComponents<Renderer>(obj);
		if(renderers == null){
			return;
		}
		
		foreach(Renderer renderer in renderers){
			if(renderer.materials != null){
				foreach(Material material in renderer.materials){
					if(serch_material_name == "" || material.name.IndexOf(serch_material_name) != -1){
						for(int j = 0; j < m_color_property_names[type].Length; ++j){
							if(material.HasProperty(m_color_property_names[type][j])){
								// Only alpha changes: the existing colour is read back first, so
								// its RGB is kept.
								Color color = material.GetColor(m_color_property_names[type][j]);
								color.a = alpha;
								material.SetColor(m_color_property_names[type][j], color);
								break;
							}
						}
					}
				}
			}
		}
	}

	// 透明度を取得
	public static float GetMaterialAlpha(eType type, GameObject obj, string serch_material_name)
	{
		if(obj == null || serch_material_name == null){
			return 0.0f;
		}

		Renderer[] renderers = aeGameObject.GetComponents<Renderer>(obj);
		if(renderers == null){
			return 0.0f;
		}

		// Returns the alpha of the first matching material that has a listed property, in renderer
		// order and then slot order. Later matches are ignored, and 0 is returned when nothing
		// matches.
		foreach(Renderer renderer in renderers){
			if(renderer.materials != null){
				foreach(Material material in renderer.materials){
					if(serch_material_name == "" || material.name.IndexOf(serch_material_name) != -1){
						for(int j = 0; j < m_color_property_names[type].Length; ++j){
							if(material.HasProperty(m_color_property_names[type][j])){
								return material.GetColor(m_color_property_names[type][j]).a;
							}
						}
					}
				}
			}
		}
		
		return 0.0f;
	}

	// マテリアルを変更
	public static void SetMaterial(	GameObject	obj,
									Material	material,
									string serch_material_name)
	{
		if(obj == null || material == null || serch_material_name == null){
			return;
		}
		
		Renderer[] renderers = aeGameObject.GetComponents<Renderer>(obj);
		if(renderers == null){
			return;
		}

		foreach(Renderer renderer in renderers){
			// Only the renderer's first material is compared and replaced; other slots are left
			// unchanged.
			if(serch_material_name == "" || renderer.material.name.IndexOf(serch_material_name) != -1){
				renderer.material = material;
			}
		}
	}
	
	// マテリアルとテクスチャを変更
	public static void SetMaterialAndTexture(	GameObject		obj,
												Material		material,
												Texture			texture,
												string serch_material_name)
	{
		if(obj == null || material == null || serch_material_name == null){
			return;
		}
		
		Renderer[] renderers = aeGameObject.GetComponents<Renderer>(obj);
		if(renderers == null){
			return;
		}
		
		foreach(Renderer renderer in renderers){
			// A null texture keeps the matched slot's current main texture. The matched slot i
			// is replaced with the new material, then the texture goes into that slot.
			for(int i = 0; i < renderer.materials.Length; ++i){
				// Example: a search for "Body" on slots "Body" and "Eye" replaces slot 0 only,
				// while an empty search puts the same material in both slots.
				if(serch_material_name == "" || renderer.materials[i].name.IndexOf(serch_material_name) != -1){
					Texture set_texture = texture;
					if(set_texture == null){
						set_texture = renderer.materials[i].mainTexture;
					}				

					// renderer.materials returns a copy of the array, so the slot is changed in
					// the copy and the array is assigned back; changing an element of the getter's
					// result alone would not take effect.
					Material[] set_materials = renderer.materials;
					set_materials[i] = material;
					renderer.materials = set_materials;
					renderer.materials[i].mainTexture = set_texture;
				}
			}
		}
	}
}
