// Stands in for the Unity engine's API: UnityEngine.Object (name, Destroy at the end of the frame,
// Instantiate as a deep copy, DontDestroyOnLoad, == and bool treating a destroyed object as null) and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		internal bool m_Destroyed;
		string m_Name = "";
		HideFlags m_HideFlags;

		/// A component's name is its GameObject's name.
		public string name
		{
			get { Component c = this as Component; return c != null && c.m_GameObject != null ? c.m_GameObject.name : m_Name; }
			set { Component c = this as Component; if (c != null && c.m_GameObject != null) c.m_GameObject.name = value; else m_Name = value; }
		}
		public HideFlags hideFlags { get { return m_HideFlags; } set { m_HideFlags = value; } }

		public static implicit operator bool(Object exists) { return !ReferenceEquals(exists, null) && !exists.m_Destroyed; }
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = ReferenceEquals(x, null) || x.m_Destroyed;
			bool yNull = ReferenceEquals(y, null) || y.m_Destroyed;
			if (xNull && yNull) return true;
			if (xNull || yNull) return false;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null && !(other is Object)) return false;
			return this == o;
		}
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// Destroyed at the end of the current frame (or after t seconds).
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null)) return;
			EngineLoop.QueueDestroy(obj, t);
		}

		/// The engine's older name for Destroy.
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// In this stub allowDestroyingAssets is ignored and any object is destroyed at once,
		/// whereas Unity refuses to destroy an asset unless this flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (ReferenceEquals(obj, null)) return;
			EngineLoop.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null) && target is Component) go = ((Component)target).gameObject;
			if (ReferenceEquals(go, null)) return;
			// Unity warns and does nothing when the target is not a root GameObject; this stub
			// instead marks the root of the target's hierarchy, so the whole tree is kept.
			go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, false, Vector3.zero, Quaternion.identity);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, null, true, position, rotation);
		}
		public static Object Instantiate(Object original, Transform parent)
		{
			return Cloner.Clone(original, parent, false, Vector3.zero, Quaternion.identity);
		}
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null, false, Vector3.zero, Quaternion.identity);
		}

	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Unity calls Awake and OnEnable on a ScriptableObject made by CreateInstance; here the
		/// instance is only constructed, so neither message runs.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	/// Deep copy of a GameObject tree (or a lone asset object), as Instantiate makes it: the serialized
	/// fields (public or [SerializeField]) are copied; references to objects inside the copied tree are
	/// remapped to their copies; [Serializable] classes, arrays and lists are copied member by member.
	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
		{
			if (ReferenceEquals(original, null) || original.m_Destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			Component srcComp = original as Component;
			if (srcGo == null && srcComp == null)
			{
				// A lone asset object is copied with MemberwiseClone, so its unserialized private
				// fields are copied too and its reference fields share their targets, whereas
				// Unity copies only the serialized data into the new object.
				Object copy = (Object)CloneLoose(original);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			if (srcGo == null) srcGo = srcComp.gameObject;

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CreateTree(srcGo, map);
			root.name = srcGo.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			}
			Transform rt = root.transform;
			Transform st = srcGo.transform;
			if (parent != null)
			{
				rt.SetParentInternal(parent);
				if (placed) { rt.position = position; rt.rotation = rotation; }
			}
			else if (placed) { rt.localPosition = position; rt.localRotation = rotation; }
			else { rt.localPosition = st.position; rt.localRotation = st.rotation; rt.localScale = st.localScale; }

			EngineLoop.Register(root, true);
			GameObject.ActivateTree(root);
			return srcComp != null ? map[srcComp] : root;
		}

		static GameObject CreateTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name, false);
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.layer = src.layer;
			dst.m_Tag = src.m_Tag;
			dst.hideFlags = src.hideFlags;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_GameObject = dst;
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)nc).m_Enabled = b.m_Enabled;
				dst.m_Components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform.m_Children)
			{
				if (child.m_Destroyed) continue;
				GameObject cc = CreateTree(child.gameObject, map);
				cc.transform.m_Parent = dst.transform;
				dst.transform.m_Children.Add(cc.transform);
			}
			return dst;
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				if (IsEngineBase(t)) continue;
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsStatic || f.IsLiteral) continue;
					if (!engineType && !IsSerialized(f)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			Object uo = value as Object;
			if (!ReferenceEquals(uo, null))
			{
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : uo;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || value is decimal) return value;
			if (t.IsArray)
			{
				Array a = (Array)value;
				// Unity does not serialize arrays of more than one dimension, so its copy keeps
				// the field's initial value; this stub hands back a shallow clone of the array
				// instead.
				if (a.Rank != 1) return a.Clone();
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)value;
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object e in l) nl.Add(CopyValue(e, map));
				return nl;
			}
			if (t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = t.IsValueType ? value : CreateBlank(t);
				if (t.IsValueType) copy = RuntimeCopy(value);
				foreach (FieldInfo f in AllFields(t))
				{
					if (t.IsValueType ? f.IsStatic : !IsSerialized(f)) continue;
					f.SetValue(copy, CopyValue(f.GetValue(value), map));
				}
				return copy;
			}
			// Dictionaries and instances of classes without [Serializable] end up here and are
			// shared with the original, whereas Unity does not serialize them and leaves the
			// copy's field at its initialized value.
			return value;
		}

		static object RuntimeCopy(object boxedStruct)
		{
			return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(boxedStruct, null);
		}

		static object CreateBlank(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
		}

		static IEnumerable<FieldInfo> AllFields(Type t)
		{
			for (; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static object CloneLoose(Object original)
		{
			return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
		}
	}
}
