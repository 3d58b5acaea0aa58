/*
 * Manages SpriteStudio animation objects keyed by int, all placed under one shared parent that is
 * loaded from a prefab on the first Create. Create registers each object's AppModuleSSComponent
 * and leaves it stopped and inactive. Play sets the shared renderer's depth, activates the object
 * and starts the animation, passing in the one fade sprite read from the parent prefab. Each
 * per-key method does nothing, or returns a neutral default, when the dictionary is gone, the key
 * is absent or its entry is null. Dispose deletes every registered object and then the shared
 * parent.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * @brief SS管理
 * @date 2018.11.01
 */
public class AppModuleSSController : aeBase
{
    // 親オブジェクト
    private GameObject m_parent = null;

    // SSレンダラ
    private AppModuleSSRendererComponent m_component = null;

    // SSコンポーネントの連想配列
    private Dictionary<int, AppModuleSSComponent> m_ss = null;

    // フェード用のスプライト
    private aeNGUISpriteExtend m_fade_com = null;

    public AppModuleSSController()
    {
        // Only the dictionary is made here. The shared parent, renderer and fade sprite stay null
        // until the first Create.
        m_ss = new Dictionary<int, AppModuleSSComponent>();
    }

    // 解放
    public override void Dispose()
    {
        base.Dispose();

        // Every registered object is deleted before the dictionary is dropped. Afterwards m_ss is
        // null, so Create and every per-key method do nothing.
        if (m_ss != null)
        {
            foreach (KeyValuePair<int, AppModuleSSComponent> pair in m_ss)
            {
                if (pair.Value == null) continue;
                aeGameObject.Delete(pair.Value.GetGameObject());
            }
            m_ss.Clear();
            m_ss = null;
        }

        if (m_component != null)
        {
            // The renderer lives on m_parent, so it is removed when m_parent is deleted below;
            // only the reference is cleared here.
            m_component = null;
        }

        if (m_parent != null)
        {
            aeGameObject.Delete(m_parent);
            m_parent = null;
        }
    }

    // SSの破棄
    public virtual void Release(int key)
    {
        // Deletes the object for one key and frees that key, so the key can be passed to Create
        // again.
        if (m_ss == null) return;
        if (!m_ss.ContainsKey(key)) return;
        if (m_ss[key] == null) return;

        aeGameObject.Delete(m_ss[key].GetGameObject());
        m_ss[key] = null;
        m_ss.Remove(key);
    }

    // SSの生成
    public virtual void Create(int key, string path, GameObject parent_obj = null)
    {
        // If the load fails, nothing is created or registered.
        GameObject ss_obj = aeResource.Load<GameObject>(path, true);
        if (ss_obj == null) return;

        Create(key, ss_obj, parent_obj);
    }

    // SSの生成
    public virtual void Create(int key, GameObject ss_obj, GameObject parent_obj = null)
    {
        if (m_ss == null) return;
        // A key already in use is ignored and the existing object is kept, so Release must come
        // first to replace it.
        if (m_ss.ContainsKey(key)) return;

        // The first Create builds the shared parent: it loads the View3D prefab, adds the renderer
        // with shared materials allowed, and takes the fade sprite if the prefab has an
        // AppModuleSSControllerComponent. Later calls reuse all three.
        if (m_parent == null)
        {
            m_parent = aeResource.Load<GameObject>("Prefabs/SS/View3D", true);
            m_component = m_parent.AddComponent<AppModuleSSRendererComponent>();
            m_component.ALLOW_SHARED_MATERIAL = true;

            AppModuleSSControllerComponent component = aeGameObject.GetComponent<AppModuleSSControllerComponent>(m_parent);
            if (component != null) m_fade_com = component.GetFadeSprite();
        }

        // The parent is reattached on every Create, so a different parent_obj moves all registered
        // objects with it; null keeps the current placement.
        ConnectParentObject(parent_obj);

        // A null object still sets up and attaches the shared parent but registers nothing.
        if (ss_obj == null) return;

        aeGameObject.AddChild(m_parent, ss_obj);
        aeGameObject.SetLocalPosition(ss_obj, new Vector3(0.0f, 0.0f, 0));
        aeGameObject.SetLocalScale(ss_obj, Vector3.one);

        AppModuleSSComponent com = aeGameObject.GetComponent<AppModuleSSComponent>(ss_obj);
        // Objects without the component get one added, so every registered key has a component to
        // forward to.
        if (com == null) com = aeGameObject.AddComponent<AppModuleSSComponent>(ss_obj);

        if (m_parent == null) return;
        // New entries are stopped and, once registered, made inactive; they appear only when Play
        // is called.
        com.Stop();

        m_ss.Add(key, com);

        SetActive(key, false);
    }

    // SSオブジェクトを親につなぐ
    public virtual void ConnectParentObject(GameObject parent_obj)
    {
        if (m_parent == null || parent_obj == null) return;

        aeGameObject.AddChild(parent_obj, m_parent);
        aeGameObject.SetLocalPosition(m_parent, new Vector3(0.0f, 0.0f, 0));
        aeGameObject.SetLocalScale(m_parent, Vector3.one);
    }

    // スプライトセット
    public virtual void SetSprite(int key, aeList<stSprite> sprites)
    {
        // The setters below forward their lists to the key's component, which matches the entries
        // to its sprites, labels and hidden parts by index.
        if (m_ss == null) return;
        if (!m_ss.ContainsKey(key)) return;
        if (m_ss[key] == null) return;

        m_ss[key].SetSprite(sprites);
    }

    // ラベルセット
    public virtual void SetLabel(int key, aeList<stLabel> labels)
    {
        if (m_ss == null) return;
        if (!m_ss.ContainsKey(key)) return;
        if (m_ss[key] == null) return;

        m_ss[key].SetLabel(labels);
    }

    // 非表示
    public virtual void SetHide(int key, aeList<bool> hides)
    {
        if (m_ss == null) return;
        if (!m_ss.ContainsKey(key)) return;
        if (m_ss[key] == null) return;

        m_ss[key].SetHide(hides);
    }

    // アクティブをセットする
    public virtual void SetActive(int key, bool active)
    {
        if (m_ss == null) return;
        if (!m_ss.ContainsKey(key)) return;
        if (m_ss[key] == null) return;

        m_ss[key].SetActive(active);
    }

    // 座標を設定
    public virtual void SetLocalPosition(int key, Vector3 position)
    {
        if (m_ss == null) return;
        if (!m_ss.ContainsKey(key)) return;
        if (m_ss[key] == null) return;

        m_ss[key].SetLocalPosition(position);
    }

    // SSが存在しているか
    public virtual bool IsExist(int key)
    {
        if (m_ss == null) return false;
        if (!m_ss.ContainsKey(key)) return false;
        if (m_ss[key] == null) return false;

        return true;
    }

    // フェード用スプライトのアクティブ切替
    public void SetFadeActive(bool flag)
    {
        // Toggles the same fade sprite that Play hands to every component.
        if (m_fade_com != null) aeGameObject.SetActive(m_fade_com.gameObject, flag);
    }

    // 再生
    public virtual void Play(int key, int depth, string animation_name, AppModuleSSComponent.OnEnd call_back = null, Library_SpriteStudio.FunctionCallBackUserData user_call_back = null, int play_count = 1, aeSpeedRate.eType speed_type = aeSpeedRate.eType.SUPER)
    {
        if (m_ss == null) return;
        if (!m_ss.ContainsKey(key)) return;
        if (m_ss[key] == null) return;
        // The depth is set on the one shared renderer, so it applies to all registered objects,
        // and the latest Play's value is the one in effect.
        m_component.depth = depth; 
        // The object is activated before the component's Play, so it is already active when
        // playback and the first-frame setup run.
        SetActive(key, true);
        
        m_ss[key].Play(m_fade_com, animation_name, call_back, user_call_back, play_count, speed_type);
    }

    // スキップ
    public virtual void Skip(int key)
    {
        if (m_ss == null) return;
        if (!m_ss.ContainsKey(key)) return;
        if (m_ss[key] == null) return;

        m_ss[key].Skip();
    }

    // 再生終了しているか
    public virtual bool IsPlayEnd(int key)
    {
        // A missing key counts as finished, so a loop polling IsPlayEnd also ends for it.
        if (m_ss == null) return true;
        if (!m_ss.ContainsKey(key)) return true;
        if (m_ss[key] == null) return true;

        return m_ss[key].IsPlayEnd();
    }

    // 停止
    public virtual void Stop(int key)
    {
        if (m_ss == null) return;
        if (!m_ss.ContainsKey(key)) return;
        if (m_ss[key] == null) return;

        // Stop hides the object as well as stopping playback, undoing the activation done by Play.
        SetActive(key, false);
        m_ss[key].Stop();
    }

    // 一時停止
    public virtual void Pause(int key, bool flag)
    {
        if (m_ss == null) return;
        if (!m_ss.ContainsKey(key)) return;
        if (m_ss[key] == null) return;

        m_ss[key].Pause(flag);
    }

    // 一時停止しているか
    public virtual bool IsPause(int key)
    {
        if (m_ss == null) return false;
        if (!m_ss.ContainsKey(key)) return false;
        if (m_ss[key] == null) return false;

        return m_ss[key].IsPause();
    }

    // 不透明度を取得
    public virtual float GetOpacity(int key)
    {
        // A missing key reports full opacity, the same value a component without a root returns.
        if (m_ss == null) return 1.0f;
        if (!m_ss.ContainsKey(key)) return 1.0f;
        if (m_ss[key] == null) return 1.0f;

        return m_ss[key].GetOpacity();
    }

    // 不透明度を設定
    public virtual void SetOpacity(int key, float opacity)
    {
        if (m_ss == null) return;
        if (!m_ss.ContainsKey(key)) return;
        if (m_ss[key] == null) return;

        m_ss[key].SetOpacity(opacity);
    }

    // SSのコンポーネントを取得
    public virtual AppModuleSSComponent GetSSComponent(int key)
    {
        // Returns the component itself, for calls such as GetRoot that this class does not wrap.
        if (m_ss == null) return null;
        if (!m_ss.ContainsKey(key)) return null;
        if (m_ss[key] == null) return null;

        return m_ss[key];
    }

    /// <summary>
    /// One SetLabel entry for the label at the same index. use_dimensions calls SetDimensions after
    /// the text is set, and use_hyphenation fits the text with AppModuleTextAdjustHelper at the
    /// label's original width.
    /// </summary>
    public struct stLabel
    {
        public string text;
        public bool use_dimensions;
        public bool use_hyphenation;
    }

    /// <summary>
    /// One SetSprite entry for the sprite at the same index. Both fields are assigned whenever
    /// either one differs from the current value.
    /// </summary>
    public struct stSprite
    {
        public UIAtlas atlas;
        public string sprite_name;
    }
}
