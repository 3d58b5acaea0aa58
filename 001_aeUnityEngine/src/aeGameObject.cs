using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲームオブジェクトを操作するクラス
/// </summary>
public static class aeGameObject
{
    // 基本タグ名
    private const string DEFAULT_TAG_NAME = "aeGameObject";

    #region create、is系

    /// <summary>
    /// Create a gameObject with the specified object name.
    /// </summary>
    /// <returns>The create.</returns>
    /// <param name="object_name">Object name.</param>
    public static GameObject Create(string object_name)
    {
        // Objects made through this overload always get the "aeGameObject" tag, which Unity only
        // accepts if that tag is defined in the project's tag settings.
        return Create(object_name, DEFAULT_TAG_NAME);
    }

    /// <summary>
    /// Create a gameObject with the specified object name and tag name.
    /// </summary>
    /// <returns>The create.</returns>
    /// <param name="object_name">Object name.</param>
    /// <param name="tag_name">Tag name.</param>
    public static GameObject Create(string object_name, string tag_name)
    {
        GameObject obj = new GameObject(object_name);
        // Assigning a tag that is not defined in the project's tag settings makes Unity raise an
        // error, so tag_name must name an existing tag.
        SetTagName(obj, tag_name);

        return obj;
    }

    /// <summary>
    /// Determines whether this instance is existence the specified object_name.
    /// </summary>
    /// <returns><c>true</c> if this instance is existence the specified object_name; otherwise, <c>false</c>.</returns>
    /// <param name="object_name">Object name.</param>
    public static bool IsExistence(string object_name)
    {
        // GameObject.Find only sees active objects, so an inactive object with this name reports
        // false.
        return GameObject.Find(object_name) != null;
    }

    #endregion

    #region name系
    public static void SetTagName(GameObject obj, string tag_name)
    {
        obj.tag = tag_name;
    }

    public static void SetTagName(string object_name, string tag_name)
    {
        // A name that finds nothing passes null on, and setting the tag on it then throws.
        SetTagName(GetObject(object_name), tag_name);
    }

    public static string GetName(string object_name)
    {
        // A missing object reaches GetName(GameObject) as null, and reading its name throws.
        return GetName(GetObject(object_name));
    }

    public static string GetName(GameObject obj)
    {
        return obj.name;
    }

    public static void SetName(string object_name, string name)
    {
        SetName(GetObject(object_name), name);
    }

    public static void SetName(GameObject obj, string name)
    {
        obj.name = name;
    }

    /// <summary>
    /// Gets the objects with name.
    /// </summary>
    /// <returns>The objects with name.</returns>
    /// <param name="object_name">Object name.</param>
    /// <param name="name">Name.</param>
    public static GameObject GetObjectWithName(string object_name, string name)
    {
        return GetObjectWithName(GetObject(object_name), name);
    }

    /// <summary>
    /// Gets the objects with name.
    /// </summary>
    /// <returns>The objects with name.</returns>
    /// <param name="obj">Object.</param>
    /// <param name="name">Name.</param>
    public static GameObject GetObjectWithName(GameObject obj, string name)
    {
        // Returns null rather than throwing when the root is missing, so the string overload is
        // safe for names that are not found.
        if (obj == null)
        {
            return null;
        }

        // The search list starts with obj itself, so obj is returned when its own name matches.
        List<GameObject> objects = aeGameObject.GetAllObjects(obj);

        // The list is depth-first in child order, so the first match is the shallowest one along
        // the first branch, not the nearest by depth.
        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i].name == name)
            {
                return objects[i];
            }
        }

        return null;
    }

    public static List<GameObject> GetObjectsWithName(string object_name, string name)
    {
        return GetObjectsWithName(GetObject(object_name), name);
    }

    public static List<GameObject> GetObjectsWithName(GameObject obj, string name)
    {
        // On a null root an empty list comes back, never null, so callers can iterate the result
        // straight away.
        List<GameObject> ret = new List<GameObject>();

        if (obj == null)
        {
            return ret;
        }

        List<GameObject> objects = aeGameObject.GetAllObjects(obj);

        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i].name == name)
            {
                ret.Add(objects[i]);
            }
        }

        return ret;
    }
    #endregion

    #region tag系

    public static GameObject GetObjectWithTag(string object_name, string tag_name)
    {
        return GetObjectWithTag(GetObject(object_name), tag_name);
    }

    public static GameObject GetObjectWithTag(GameObject obj, string tag_name)
    {
        if (obj == null)
        {
            return null;
        }

        List<GameObject> objects = aeGameObject.GetAllObjects(obj);

        for (int i = 0; i < objects.Count; i++)
        {
            // A tag comparison here is plain string equality, unlike CompareTag, so an undefined
            // tag name simply never matches.
            if (objects[i].tag == tag_name)
            {
                return objects[i];
            }
        }

        return null;
    }

    public static List<GameObject> GetObjectsWithTag(string object_name, string tag_name)
    {
        return GetObjectsWithTag(GetObject(object_name), tag_name);
    }

    public static List<GameObject> GetObjectsWithTag(GameObject obj, string tag_name)
    {
        List<GameObject> ret = new List<GameObject>();

        if (obj == null)
        {
            return ret;
        }

        List<GameObject> objects = aeGameObject.GetAllObjects(obj);

        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i].tag == tag_name)
            {
                ret.Add(objects[i]);
            }
        }

        return ret;
    }
    #endregion

    #region GetObject系
    public static GameObject GetObject(string object_name)
    {
        // The tag only matters when an object is created, and this overload never creates, so the
        // default tag has no effect here.
        return GetObject(object_name, DEFAULT_TAG_NAME);
    }

    public static GameObject GetObject(string object_name, bool is_create)
    {
        return GetObject(object_name, is_create, DEFAULT_TAG_NAME);
    }

    /// <summary>
    /// Gets the object.
    /// </summary>
    /// <returns>The object.</returns>
    /// <param name="object_name">Object name.</param>
    /// <param name="is_create">If set to <c>true</c> is create.</param>
    public static GameObject GetObject(string object_name, bool is_create, string tag_name)
    {
        // Find only returns active objects, so an inactive object of this name is treated as
        // absent and, with is_create, a second object of the same name is created.
        GameObject obj = GameObject.Find(object_name);

        // This repeats the Find lookup, so a single call scans the scene twice.
        if (IsExistence(object_name) == false)
        {
            if (is_create)
            {
                obj = Create(object_name, tag_name);
            }
        }

        return obj;
    }

    public static GameObject GetObject(string object_name, string tag_name)
    {
        return GetObject(object_name, false, tag_name);
    }

    /// <summary>
    /// Gets the object child.
    /// </summary>
    /// <returns>The object child.</returns>
    /// <param name="object_name">Object name.</param>
    public static GameObject GetObjectChild(GameObject obj, string object_name)
    {
        if (obj == null)
        {
            return null;
        }

        // FindChild looks at direct children only, or at a slash-separated path such as "a/b"
        // below obj.
        Transform find = obj.transform.FindChild(object_name);

        if (find == null)
        {
            return null;
        }

        return find.gameObject;
    }

    /// <summary>
    /// Gets the child objects.
    /// </summary>
    /// <returns>The child objects.</returns>
    /// <param name="obj">Object.</param>
    public static GameObject[] GetChildObejcts(GameObject obj)
    {
        if (obj == null)
        {
            return null;
        }

        // The array holds direct children only, in sibling order; an object with no children
        // yields an empty array, not null.
        GameObject[] objects = new GameObject[obj.transform.childCount];
        Transform parent = obj.transform;

        for (int i = 0; i < objects.Length; i++)
        {
            objects[i] = parent.GetChild(i).gameObject;
        }

        return objects;
    }

    /// <summary>
    /// Gets the recursive object child.
    /// </summary>
    /// <returns>The recursive object child.</returns>
    /// <param name="obj">Object.</param>
    /// <param name="object_name">Object name.</param>
    public static GameObject GetRecursiveObjectChild(GameObject obj, string object_name)
    {
        // Unlike the other lookups, this method does not check obj for null, so a null obj throws.
        GameObject seek_obj = null;

        // The search is depth-first, and the first match found stops further siblings from being
        // visited.
        foreach (Transform tf in obj.transform)
        {
            if (seek_obj != null)
            {
                break;
            }

            if (object_name == tf.name)
            {
                seek_obj = tf.gameObject;
            }
            else
            {
                // Returns obj itself is never checked; only descendants are compared against
                // object_name.
                seek_obj = GetRecursiveObjectChild(tf.gameObject, object_name);
            }
        }

        return seek_obj;
    }

    /// <summary>
    /// Gets all child objects.
    /// 
    /// objのGameObjectを含む子オブジェクトを取得する
    /// </summary>
    /// <returns>The all child objects.</returns>
    /// <param name="obj">Object.</param>
    public static List<GameObject> GetAllChildObjects(this GameObject obj)
    {
        List<GameObject> objects = new List<GameObject>();

        if (obj == null)
        {
            return objects;
        }

        // The traversal is pre-order: each child comes before its own descendants, and obj itself
        // is left out.
        foreach (Transform tf in obj.transform)
        {
            objects.Add(tf.gameObject);

            if (tf.childCount > 0)
            {
                List<GameObject> child_objects = GetAllChildObjects(tf.gameObject);

                foreach (GameObject o in child_objects)
                {
                    objects.Add(o);
                }
            }
        }

        return objects;
    }

    /// <summary>
    /// Gets all objects.
    /// 
    /// obj自身を含む子オブジェクトを取得する
    /// </summary>
    /// <returns>The all objects.</returns>
    /// <param name="obj">Object.</param>
    public static List<GameObject> GetAllObjects(GameObject obj)
    {
        List<GameObject> objects = new List<GameObject>();
        // obj is added even when null, so GetAllObjects(null) gives a list of one null entry.
        objects.Add(obj);
        objects.AddRange(GetAllChildObjects(obj));

        return objects;
    }

    /// <summary>
    /// Gets the objects with component.
    /// </summary>
    /// <returns>The objects with component.</returns>
    /// <param name="obj">Object.</param>
    public static GameObject[] GetObjectsWithComponent<Type>(GameObject obj) where Type : Component
    {
        // GetComponents searches obj and all its descendants, active ones only, so the result can
        // include objects below obj.
        Type[] components = GetComponents<Type>(obj);

        // A null result means obj was null; an object with no matching component gives an empty
        // array instead.
        if (components == null)
        {
            return null;
        }

        GameObject[] objects = new GameObject[components.Length];

        for (int i = 0; i < components.Length; ++i)
        {
            objects[i] = components[i].gameObject;
        }

        return objects;
    }
    #endregion

    #region Component系

    /// <summary>
    /// Gets the components.
    /// </summary>
    /// <returns>The components.</returns>
    /// <param name="obj">Object.</param>
    public static Type[] GetComponents<Type> (GameObject obj)
    {
        return GetComponents<Type>(obj, false);
    }

    /// <summary>
    /// Gets the components.
    /// </summary>
    /// <returns>The components.</returns>
    /// <param name="obj">Object.</param>
    /// <param name="include_inactive">非アクティブも含める場合は true.</param>
    public static Type[] GetComponents<Type> (GameObject obj, bool include_inactive)
    {
        if (obj == null)
        {
            return null;
        }

        // The cast through object lets the unconstrained type parameter be cast from Component; a
        // Type that is not a Component fails at this point.
        return System.Array.ConvertAll(obj.GetComponentsInChildren(typeof(Type), include_inactive),
                val => (Type)(object)val);
    }

    public static Type AddComponent<Type>(GameObject obj)
    {
        if (obj == null)
        {
            return default(Type);
        }

        // A type that is not a Component makes AddComponent fail inside Unity rather than return
        // default.
        return (Type)(object)obj.AddComponent(typeof(Type));
    }

    public static Type AddComponent<Type>(string object_name)
    {
        return AddComponent<Type>(GetObject(object_name));
    }
    
    public static object AddComponent(string object_name, string component)
    {
        GameObject ret_obj = GetObject(object_name);

        if (ret_obj == null)
        {
            return null;
        }

        // GetObject is looked up a second time instead of reusing ret_obj, which costs a second
        // scene search.
        return GetObject(object_name).AddComponent(component);
    }

    /// <summary>
    /// Determines whether this instance has component the specified component.
    /// </summary>
    /// <returns><c>true</c> if this instance has component the specified component; otherwise, <c>false</c>.</returns>
    /// <param name="component">Component.</param>
    public static bool HasComponent(string object_name, string component)
    {
        return HasComponent(GetObject(object_name), component);
    }

    public static bool HasComponent(GameObject obj, string component)
    {
        if (obj == null)
        {
            return false;
        }

        // Looking up a component by string name needs the type name exactly as Unity knows it; no
        // match gives false.
        return obj.GetComponent(component) != null;
    }

    public static bool HasComponent<Type>(string object_name)
    {
        return HasComponent<Type>(GetObject(object_name, false));
    }

    public static bool HasComponent<Type>(GameObject obj)
    {
        if (obj == null)
        {
            return false;
        }

        return obj.GetComponent(typeof(Type)) != null;
    }

    /// <summary>
    /// Gets the component.
    /// </summary>
    /// <returns>The component.</returns>
    /// <param name="obj">Object.</param>
    public static Type GetComponent<Type>(GameObject obj)
    {
        if (obj == null)
        {
            return default(Type);
        }

        return (Type)(object)obj.GetComponent(typeof(Type));
    }

    public static Type GetComponent<Type>(string object_name)
    {
        return GetComponent<Type>(GetObject(object_name));
    }

    /// <summary>
    /// Gets the parent component.
    /// </summary>
    /// <returns>The parent component.</returns>
    public static Type GetParentComponent<Type>(GameObject obj)
    {
        if (obj == null)
        {
            return default(Type);
        }

        // GetComponentInParent checks obj itself first, then climbs its ancestors.
        return (Type)(object)obj.GetComponentInParent(typeof(Type));
    }

    public static Type GetParentComponent<Type>(string object_name)
    {
        return GetParentComponent<Type>(GetObject(object_name));
    }
    #endregion

    #region Delete、DeleteComponent系
    /// <summary>
    /// Deletes the component.
    /// </summary>
    /// <param name="object_name">Object name.</param>
    public static void DeleteComponent<Type>(string object_name)
    {
        DeleteComponent<Type>(GetObject(object_name));
    }

    /// <summary>
    /// Deletes the component.
    /// </summary>
    /// <param name="obj">Object.</param>
    public static void DeleteComponent<Type>(GameObject obj)
    {
        // Destroy runs at the end of the frame, so the component stays reachable for the rest of
        // this frame.
        UnityEngine.Object.Destroy(obj.GetComponent(typeof(Type)));
    }

    /// <summary>
    /// Deletes the component immediate.
    /// </summary>
    /// <param name="object_name">Object name.</param>
    public static void DeleteComponentImmediate<Type>(string object_name)
    {
        DeleteComponentImmediate<Type>(GetObject(object_name), false);
    }

    /// <summary>
    /// Deletes the component immediate.
    /// </summary>
    /// <param name="obj">Object.</param>
    public static void DeleteComponentImmediate<Type>(GameObject obj)
    {
        DeleteComponentImmediate<Type>(obj, false);
    }

    /// <summary>
    /// Deletes the component immediate.
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="assets_destory">Assets destroy.</param>
    public static void DeleteComponentImmediate<Type>(GameObject obj, bool assets_destory)
    {
        // DestroyImmediate removes the component at once; passing true for assets_destory also
        // allows destroying assets.
        UnityEngine.Object.DestroyImmediate(obj.GetComponent(typeof(Type)), assets_destory);
    }

    /// <summary>
    /// Delete the specified object_name.
    /// </summary>
    /// <param name="object_name">Object name.</param>
    public static void Delete(string object_name)
    {
        // A delay of 0 still waits until the end of the current frame before the object goes.
        Delete(GetObject(object_name), 0.0f);
    }

    /// <summary>
    /// Delete the specified obj.
    /// </summary>
    /// <param name="obj">Object.</param>
    public static void Delete(GameObject obj)
    {
        Delete(obj, 0.0f);
    }

    /// <summary>
    /// Delete the specified object_name.
    /// </summary>
    /// <param name="object_name">Object name.</param>
    /// <param name="time">Time.</param>
    public static void Delete(string object_name, float time)
    {
        // Destroy runs after time seconds; the object stays in the scene and findable until then.
        UnityEngine.Object.Destroy(GetObject(object_name), time);
    }

    /// <summary>
    /// Delete the specified obj.
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="time">Time.</param>
    public static void Delete(GameObject obj, float time)
    {
        UnityEngine.Object.Destroy(obj, time);
    }

    /// <summary>
    /// Deletes the immediate.
    /// </summary>
    /// <param name="object_name">Object name.</param>
    public static void DeleteImmediate(string object_name)
    {
        DeleteImmediate(GetObject(object_name), false);
    }

    /// <summary>
    /// Deletes the immediate.
    /// </summary>
    /// <param name="obj">Object.</param>
    public static void DeleteImmediate(GameObject obj)
    {
        DeleteImmediate(obj, false);
    }

    /// <summary>
    /// Deletes the immediate.
    /// </summary>
    /// <param name="object_name">Object name.</param>
    /// <param name="assets_destory">Assets destroy.</param>
    public static void DeleteImmediate(string object_name, bool assets_destory)
    {
        UnityEngine.Object.DestroyImmediate(GetObject(object_name), assets_destory);
    }

    /// <summary>
    /// Deletes the immediate.
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="assets_destory">Assets destroy.</param>
    public static void DeleteImmediate(GameObject obj, bool assets_destory)
    {
        UnityEngine.Object.DestroyImmediate(obj, assets_destory);
    }

    /// <summary>
    /// Dontes the destroy on load.
    /// </summary>
    /// <param name="obj">Object.</param>
    public static void DontDeleteOnLoad(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }

        // DontDestroyOnLoad only applies to root objects, so a child object is not kept across
        // scene loads by this call.
        UnityEngine.Object.DontDestroyOnLoad(obj);
    }

    /// <summary>
    /// Dontes the destroy on load.
    /// </summary>
    /// <param name="object_name">Object name.</param>
    public static void DontDeleteOnLoad(string object_name)
    {
        DontDeleteOnLoad(GetObject(object_name));
    }
    #endregion

    #region Layer

    public static void SetLayer(string object_name, int layer_index)
    {
        SetLayer(GetObject(object_name), layer_index);
    }

    public static void SetLayer(GameObject obj, int layer_index)
    {
        if (obj == null)
        {
            return;
        }

        obj.layer = layer_index;
    }
    #endregion

    #region RemoveParent、AddChild系

    /// <summary>
    /// Removes the parent.
    /// </summary>
    /// <param name="obj">Object.</param>
    public static void RemoveParent(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }

        // Setting the parent to null keeps the world position, so local values change to match it.
        obj.transform.parent = null;
    }

    /// <summary>
    /// Removes the parent.
    /// </summary>
    /// <param name="object_name">Object name.</param>
    public static void RemoveParent(string object_name)
    {
        RemoveParent(GetObject(object_name));
    }

    /// <summary>
    /// Gets the parent object.
    /// </summary>
    /// <returns>The parent object.</returns>
    /// <param name="obj">Object.</param>
    public static GameObject GetParentObject(GameObject obj)
    {
        // obj is not checked for null here, so a null obj throws.
        if (obj.transform.parent == null)
        {
            return null;
        }

        return obj.transform.parent.gameObject;
    }

    /// <summary>
    /// Adds the child.
    /// </summary>
    /// <param name="parent_object">Parent object.</param>
    /// <param name="child_object">Child object.</param>
    public static void AddChild(this GameObject parent_object, GameObject child_object)
    {
        if (child_object == null || parent_object == null)
        { 
            return;
        }

        // Assigning parent keeps the child's world position, rotation and scale, so its local
        // values are recomputed.
        child_object.transform.parent = parent_object.transform;
    }

    /// <summary>
    /// Adds the child.
    /// </summary>
    /// <param name="parent_object_name">Parent object name.</param>
    /// <param name="child_object_name">Child object name.</param>
    public static void AddChild(string parent_object_name, string child_object_name)
    {
        AddChild(GetObject(parent_object_name), GetObject(child_object_name));
    }
    #endregion

    #region Transform系

    #region Position系

    /// <summary>
    /// Gets the world position.
    /// </summary>
    /// <returns>The world position.</returns>
    /// <param name="object_name">Object name.</param>
    public static Vector3 GetWorldPosition(string object_name)
    {
        return GetWorldPosition(GetObject(object_name));
    }

    public static Vector3 GetWorldPosition(GameObject obj)
    {
        // A null obj, such as a name that matched nothing, gives the zero vector.
        if (obj == null)
        {
            return Vector3.zero;
        }

        return GetWorldPosition(obj.transform);
    }

    public static Vector3 GetWorldPosition(Transform tf)
    {
        if (tf == null)
        {
            return Vector3.zero;
        }

        return tf.position;
    }

    /// <summary>
    /// Sets the world position.
    /// </summary>
    /// <param name="object_name">Object name.</param>
    /// <param name="position">Position.</param>
    public static void SetWorldPosition(string object_name, Vector3 position)
    {
        SetWorldPosition(GetObject(object_name), position);
    }

    public static void SetWorldPosition(GameObject obj, Vector3 position)
    {
        if (obj != null)
        {
            SetWorldPosition(obj.transform, position);
        }
    }

    public static void SetWorldPosition(Transform tf, Vector3 position)
    {
        if (tf != null)
        {
            tf.position = position;
        }
    }

    /// <summary>
    /// Gets the local position.
    /// </summary>
    /// <returns>The local position.</returns>
    /// <param name="object_name">Object name.</param>
    public static Vector3 GetLocalPosition(string object_name)
    {
        return GetLocalPosition(GetObject(object_name));
    }

    public static Vector3 GetLocalPosition(this GameObject obj)
    {
        if (obj == null)
        {
            return Vector3.zero;
        }

        return GetLocalPosition(obj.transform);
    }

    public static Vector3 GetLocalPosition(Transform tf)
    {
        if (tf == null)
        {
            return Vector3.zero;
        }

        return tf.localPosition;
    }

    /// <summary>
    /// Sets the local position.
    /// </summary>
    /// <param name="object_name">Object name.</param>
    /// <param name="position">Position.</param>
    public static void SetLocalPosition(string object_name, Vector3 position)
    {
        SetLocalPosition(GetObject(object_name), position);
    }

    public static void SetLocalPosition(this GameObject obj, Vector3 position)
    {
        if (obj != null)
        {
            SetLocalPosition(obj.transform, position);
        }
    }

    public static void SetLocalPosition(Transform tf, Vector3 position)
    {
        if (tf != null)
        {
            tf.localPosition = position;
        }
    }
    #endregion

    #region Rotation系

    /// <summary>
    /// Gets the world rotation.
    /// </summary>
    /// <returns>The world rotation.</returns>
    /// <param name="object_name">Object name.</param>
    public static Quaternion GetWorldRotation(string object_name)
    {
        return GetWorldRotation(GetObject(object_name));
    }

    public static Quaternion GetWorldRotation(GameObject obj)
    {
        if (obj == null)
        {
            // default(Quaternion) is all zeros, not Quaternion.identity, so it is not a valid
            // rotation.
            return default(Quaternion);
        }

        return GetWorldRotation(obj.transform);
    }

    public static Quaternion GetWorldRotation(Transform tf)
    {
        if (tf == null)
        {
            return default(Quaternion);
        }

        return tf.rotation;
    }

    /// <summary>
    /// Sets the world rotation.
    /// </summary>
    /// <param name="object_name">Object name.</param>
    /// <param name="rotation">Rotation.</param>
    public static void SetWorldRotation(string object_name, Quaternion rotation)
    {
        SetWorldRotation(GetObject(object_name), rotation);
    }

    public static void SetWorldRotation(GameObject obj, Quaternion rotation)
    {
        if (obj != null)
        {
            SetWorldRotation(obj.transform, rotation);
        }
    }

    public static void SetWorldRotation(Transform tf, Quaternion rotation)
    {
        if (tf != null)
        {
            tf.rotation = rotation;
        }
    }

    /// <summary>
    /// Gets the local rotation.
    /// </summary>
    /// <returns>The local rotation.</returns>
    /// <param name="object_name">Object name.</param>
    public static Quaternion GetLocalRotation(string object_name)
    {
        return GetLocalRotation(GetObject(object_name));
    }

    public static Quaternion GetLocalRotation(GameObject obj)
    {
        if (obj == null)
        {
            return default(Quaternion);
        }

        return GetLocalRotation(obj.transform);
    }

    public static Quaternion GetLocalRotation(Transform tf)
    {
        if (tf == null)
        {
            return default(Quaternion);
        }

        return tf.localRotation;
    }

    /// <summary>
    /// Sets the local rotation.
    /// </summary>
    /// <param name="object_name">Object name.</param>
    /// <param name="rotation">Rotation.</param>
    public static void SetLocalRotation(string object_name, Quaternion rotation)
    {
        SetLocalRotation(GetObject(object_name), rotation);
    }

    public static void SetLocalRotation(GameObject obj, Quaternion rotation)
    {
        if (obj != null)
        {
            SetLocalRotation(obj.transform, rotation);
        }
    }

    public static void SetLocalRotation(Transform tf, Quaternion rotation)
    {
        if (tf != null)
        {
            tf.localRotation = rotation;
        }
    }

    /// <summary>
    /// Gets the world euler angles.
    /// </summary>
    /// <returns>The world euler angles.</returns>
    /// <param name="object_name">Object name.</param>
    public static Vector3 GetWorldEulerAngles(string object_name)
    {
        return GetWorldEulerAngles(GetObject(object_name));
    }

    public static Vector3 GetWorldEulerAngles(GameObject obj)
    {
        if (obj == null)
        {
            return Vector3.zero;
        }

        return GetWorldEulerAngles(obj.transform);
    }

    public static Vector3 GetWorldEulerAngles(Transform tf)
    {
        if (tf == null)
        {
            return Vector3.zero;
        }

        return tf.eulerAngles;
    }

    /// <summary>
    /// Sets the world euler angles.
    /// </summary>
    /// <param name="object_name">Object name.</param>
    /// <param name="rotate">Rotate.</param>
    public static void SetWorldEulerAngles(string object_name, Vector3 rotate)
    {
        SetWorldEulerAngles(GetObject(object_name), rotate);
    }

    public static void SetWorldEulerAngles(GameObject obj, Vector3 rotate)
    {
        if (obj != null)
        {
            SetWorldEulerAngles(obj.transform, rotate);
        }
    }

    public static void SetWorldEulerAngles(Transform tf, Vector3 rotate)
    {
        if (tf != null)
        {
            // Euler angles are read back normalised to 0..360, so a value set as -90 comes back as
            // 270.
            tf.eulerAngles = rotate;
        }
    }

    /// <summary>
    /// Gets the local euler angles.
    /// </summary>
    /// <returns>The local euler angles.</returns>
    /// <param name="object_name">Object name.</param>
    public static Vector3 GetLocalEulerAngles(string object_name)
    {
        return GetLocalEulerAngles(GetObject(object_name));
    }

    public static Vector3 GetLocalEulerAngles(GameObject obj)
    {
        if (obj == null)
        {
            return Vector3.zero;
        }

        return GetLocalEulerAngles(obj.transform);
    }

    public static Vector3 GetLocalEulerAngles(Transform tf)
    {
        if (tf == null)
        {
            return Vector3.zero;
        }

        return tf.localEulerAngles;
    }

    /// <summary>
    /// Sets the local euler angles.
    /// </summary>
    /// <param name="object_name">Object name.</param>
    /// <param name="rotate">Rotate.</param>
    public static void SetLocalEulerAngles(string object_name, Vector3 rotate)
    {
        SetLocalEulerAngles(GetObject(object_name), rotate);
    }

    public static void SetLocalEulerAngles(GameObject obj, Vector3 rotate)
    {
        if (obj != null)
        {
            SetLocalEulerAngles(obj.transform, rotate);
        }
    }

    public static void SetLocalEulerAngles(Transform tf, Vector3 rotate)
    {
        if (tf != null)
        {
            tf.localEulerAngles = rotate;
        }
    }
    #endregion

    #region Scale系
    /// <summary>
    /// Gets the local scale.
    /// </summary>
    /// <returns>The local scale.</returns>
    /// <param name="object_name">Object name.</param>
    public static Vector3 GetLocalScale(string object_name)
    {
        return GetLocalScale(GetObject(object_name));
    }

    public static Vector3 GetLocalScale(this GameObject obj)
    {
        if (obj == null)
        {
            // Zero scale is returned for a missing object, which differs from the usual default
            // scale of one.
            return Vector3.zero;
        }

        return GetLocalScale(obj.transform);
    }

    public static Vector3 GetLocalScale(Transform tf)
    {
        if (tf == null)
        {
            return Vector3.zero;
        }

        return tf.localScale;
    }

    public static void SetLocalScale(string object_name, Vector3 scale)
    {
        SetLocalScale(GetObject(object_name), scale);
    }

    public static void SetLocalScale(this GameObject obj, Vector3 scale)
    {
        if (obj != null)
        {
            SetLocalScale(obj.transform, scale);
        }
    }

    public static void SetLocalScale(Transform tf, Vector3 scale)
    {
        if (tf != null)
        {
            tf.localScale = scale;
        }
    }
    #endregion
    #endregion

    #region 配列系

    /// <summary>
    /// Gets the objects with tag.
    /// </summary>
    /// <returns>The objects with tag.</returns>
    /// <param name="tag_name">Tag name.</param>
    public static GameObject[] GetGameObjectsWithTag(string tag_name)
    {
        return GameObject.FindGameObjectsWithTag(tag_name);
    }

    public static GameObject[] GetGameObjectsWithTag(string[] tag_names)
    {
        // Starting from an empty array means an empty tag_names list yields an empty array, not
        // null.
        GameObject[] total_objects = new GameObject[0];

        for (int i = 0; i < tag_names.Length; i++)
        {
            // An object that matches more than one tag in the list is added only once per matching
            // tag, and since an object has one tag, duplicates do not arise.
            total_objects = aeUtillity.ArrayMerge(total_objects, GetGameObjectsWithTag(tag_names[i]));
        }

        return total_objects;
    }

    #endregion

    #region 表示系
    public static bool IsActive(string object_name)
    {
        return IsActive(GetObject(object_name));
    }

    public static bool IsActive(this GameObject obj)
    {
        if (obj == null)
        {
            return false;
        }

        // activeSelf is the object's own flag, so it can read true while an inactive parent hides
        // the object.
        return obj.activeSelf;
    }

    public static void SetActive(string object_name, bool flag)
    {
        SetActive(GetObject(object_name), flag);
    }

    public static void SetActive(GameObject obj, bool flag)
    {
        if (obj == null)
        {
            return;
        }

        obj.SetActive(flag);
    }
    #endregion

    #region Copy系
    /// <summary>
    /// Copy the specified object_name.
    /// </summary>
    /// <param name="obj">Object.</param>
    public static Type Copy<Type>(UnityEngine.Object obj)
    {
        // The copy is placed at scene root with "(Clone)" added to its name.
        return (Type)(object)UnityEngine.Object.Instantiate(obj);
    }

    public static Type Copy<Type>(string object_name)
    {
        // A name that finds nothing passes null to Instantiate, which throws.
        return Copy<Type>(GetObject(object_name));
    }
    #endregion
}
