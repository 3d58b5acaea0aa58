/*
 * Builds NGUI sprites, NGUI labels and 2D animation components at runtime from data arrays filled
 * in on the component. SetData reads the public arrays in a fixed order: sprites, then labels,
 * then one animator on this object, then animation lists on each target object. Sprite entries
 * point into ATLAS by index, and animation-object entries point into ANIMATION_LIST by index.
 * GetAtlas turns an ATLAS entry into a usable atlas, preferring a direct reference over a name
 * lookup in the list passed to SetData.
 */
using UnityEngine;
using aeAnimationEngine;

public class AppAnimatorComponent : aeMonoBehaviourBase {
    /// <summary>
    /// アニメーションのデータ
    /// </summary>
    [System.Serializable]
    public class AnimationData {
        /// <summary>
        /// Copied into AnimationInfo.obj by SetData together with time and animation_name.
        /// </summary>
        public GameObject obj;          // 対象のオブジェクト
        public float time;              // 再生開始時間
        public string animation_name;   // AnimationListComponentに登録されたアニメーション名
    }

    /// <summary>
    /// アニメーターごとのデータ
    /// </summary>
    [System.Serializable]
    public class AnimatorData {
        public string name;                     // アニメーション名
        /// <summary>
        /// Copied unchanged into the matching AnimationInfos.play_time_rate.
        /// </summary>
        public float play_time_rate;            // 再生時間
        public AnimationData[] data;    // 各アニメーション情報
    }
    /// <summary>
    /// Each entry becomes one key and one AnimationInfos slot on the animator, both at the same
    /// index.
    /// </summary>
    public AnimatorData[] ANIMATORS;

    /// <summary>
    /// アニメーションリストのオブジェクトごとの情報
    /// </summary>
    [System.Serializable]
    public class AnimationListObjectData {
        public GameObject obj;              // 対象のゲームオブジェクト
        /// <summary>
        /// Index into ANIMATION_LIST, where -1 means no list is set.
        /// </summary>
        public int animation_index;         // 登録するアニメーションリストのインデックス
    }
    public AnimationListObjectData[] ANIMATION_OBJECTS;

    /// <summary>
    /// SpriteObjectのオブジェクト情報
    /// </summary>
    [System.Serializable]
    public class SpriteObjectData {
        public GameObject obj;              // 対象のオブジェクト
        /// <summary>
        /// Index into ATLAS, where -1 gives the sprite a null atlas.
        /// </summary>
        public int atlas_index;             // アトラスのインデックス
        public string sprite_name;          // 対象のstring
        /// <summary>
        /// Cast to int when applied, so a width of 120.9 becomes 120.
        /// </summary>
        public Vector2 dimension;           // サイズ
        public Color color;                 // カラー
        public int depth;                   // 描画順
        /// <summary>
        /// Cast to UIWidget.Pivot, so it must be a valid value of that enum.
        /// </summary>
        public int pivot;                   // pivot位置
    }
    public SpriteObjectData[] SPRITE_OBJECTS;

    /// <summary>
    /// Labelオブジェクトの情報
    /// </summary>
    [System.Serializable]
    public class LabelObjectData {
        public GameObject obj;              // 対象のボジェクト
        public int font_size;               // フォントサイズ
        /// <summary>
        /// Cast to NGUIText.Alignment. effect_type is cast the same way to UILabel.Effect.
        /// </summary>
        public int alignment;               // 揃え
        public int effect_type;             // エフェクトの種類
        public Vector2 effect_size;         // エフェクトのサイズ
        public Color effect_color;          // エフェクトの色
        /// <summary>
        /// Chooses whether spacing goes to the float spacing fields or is truncated into the int
        /// ones.
        /// </summary>
        public bool is_float_spacing;       // 幅と高さの感覚が小数点が可能か
        public Vector2 spacing;             // 幅と高さの間隔
        public Vector2 dimension;           // サイズ
        public Color color;                 // カラー
        public int depth;                   // 描画順
        public int pivot;                   // pivot位置
    }
    public LabelObjectData[] LABEL_OBJECTS;     

    /// <summary>
    /// アトラスのデータ
    /// </summary>
    [System.Serializable]
    public class AtlasData {
        public UIAtlas atlas;
        /// <summary>
        /// Used only when atlas is null. It is then compared with the name of each atlas in the
        /// list passed to SetData.
        /// </summary>
        public string path;
    }
    public AtlasData[] ATLAS;

    /// <summary>
    /// アニメーションリストのデータ
    /// </summary>
    [System.Serializable]
    public class AnimationListData {
        public ae2DAnimationListScriptable animation_list;
        public string path;
    }
    public AnimationListData[] ANIMATION_LIST;

    /// <summary>
    /// アニメーションのデータをセットする。
    /// </summary>
    /// <param name="atlas_list">アトラスのリスト</param>
	public void SetData(aeList<UIAtlas> atlas_list) {
        // SpriteObjectを登録する
        if(SPRITE_OBJECTS != null) {
            // Each entry gets a newly added aeNGUISpriteExtend on its own object.
            for(int i = 0; i < SPRITE_OBJECTS.Length; ++i) {
                // コンポーネントを追加する
                var sprite = aeGameObject.AddComponent<aeNGUISpriteExtend>(SPRITE_OBJECTS[i].obj);
                // 情報をセットする
                sprite.atlas = (SPRITE_OBJECTS[i].atlas_index == -1) ? null : GetAtlas( atlas_list, ATLAS[SPRITE_OBJECTS[i].atlas_index] );
                sprite.spriteName = SPRITE_OBJECTS[i].sprite_name;
                sprite.width = (int)SPRITE_OBJECTS[i].dimension.x;
                sprite.height = (int)SPRITE_OBJECTS[i].dimension.y;
                sprite.depth = SPRITE_OBJECTS[i].depth;
                sprite.color = SPRITE_OBJECTS[i].color;
                // The local position is read before the pivot is set and written back afterward,
                // so the object keeps the position it had before the pivot change, whatever the
                // pivot setter does to the transform.
                var trans = SPRITE_OBJECTS[i].obj.transform;
                var pos = trans.localPosition;
                sprite.pivot = (UIWidget.Pivot)SPRITE_OBJECTS[i].pivot;
                aeGameObject.SetLocalPosition( trans, pos );
            }
        }

        // Labelを登録する
        if(LABEL_OBJECTS != null) {
            for(int i = 0; i < LABEL_OBJECTS.Length; ++i) {
                // コンポーネントを追加する
                var label = aeGameObject.AddComponent<aeNGUILabelExtend>(LABEL_OBJECTS[i].obj);
                // 情報をセットする
                label.bitmapFont = aeResource.Load<UIFont>( (int)aeResource.eTag.UIFont, "NGUI/Font/Default" );
                label.width = (int)LABEL_OBJECTS[i].dimension.x;
                label.height = (int)LABEL_OBJECTS[i].dimension.y;
                label.depth = LABEL_OBJECTS[i].depth;
                label.color = LABEL_OBJECTS[i].color;
                label.fontSize = LABEL_OBJECTS[i].font_size;
                label.alignment = (NGUIText.Alignment)LABEL_OBJECTS[i].alignment;
                label.effectStyle = (UILabel.Effect)LABEL_OBJECTS[i].effect_type;
                label.effectDistance = LABEL_OBJECTS[i].effect_size;
                label.effectColor = LABEL_OBJECTS[i].effect_color;
                // When this is false, spacing is truncated to int, so a spacing.x of 1.7 becomes a
                // spacingX of 1.
                if(LABEL_OBJECTS[i].is_float_spacing) {
                    label.floatSpacingX = LABEL_OBJECTS[i].spacing.x;
                    label.floatSpacingY = LABEL_OBJECTS[i].spacing.y;
                }
                else {
                    label.spacingX = (int)LABEL_OBJECTS[i].spacing.x;
                    label.spacingY = (int)LABEL_OBJECTS[i].spacing.y;
                }

                // Same capture-and-restore of the local position around the pivot change as for
                // sprites.
                var trans = LABEL_OBJECTS[i].obj.transform;
                var pos = trans.localPosition;
                label.pivot = (UIWidget.Pivot)LABEL_OBJECTS[i].pivot;
                aeGameObject.SetLocalPosition( trans, pos );
            }
        }
        // AnimatorComponentを追加する
        var animator = AddComponent<ae2DAnimatorComponent>();
        // m_keys and m_animators are parallel arrays, so index i in one matches index i in the
        // other.
        animator.m_keys = new string[ANIMATORS.Length];
        animator.m_animators = new ae2DAnimatorComponent.AnimationInfos[ANIMATORS.Length];

        for(int i = 0; i < ANIMATORS.Length; ++i) {
            // 情報をセットする
            animator.m_keys[i] = ANIMATORS[i].name;
            animator.m_animators[i] = new ae2DAnimatorComponent.AnimationInfos( );
            animator.m_animators[i].play_time_rate = ANIMATORS[i].play_time_rate;

            animator.m_animators[i].info = new ae2DAnimatorComponent.AnimationInfo[ANIMATORS[i].data.Length];
            for(int id = 0; id < ANIMATORS[i].data.Length; ++id) {
                animator.m_animators[i].info[id] = new ae2DAnimatorComponent.AnimationInfo( );
                animator.m_animators[i].info[id].obj = ANIMATORS[i].data[id].obj;
                animator.m_animators[i].info[id].time = ANIMATORS[i].data[id].time;
                animator.m_animators[i].info[id].animation_name = ANIMATORS[i].data[id].animation_name;
                // Each info gets its own new flag, so no state is shared between infos.
                animator.m_animators[i].info[id].flag = new aeFlag( );
            }
        }

        // AnimationListComponentを追加する
        if(ANIMATION_OBJECTS != null) {
            for(int i = 0; i < ANIMATION_OBJECTS.Length; ++i) {
                // コンポーネントを追加する
                var animation_list = aeGameObject.AddComponent<ae2DAnimationListComponent>(ANIMATION_OBJECTS[i].obj);
                // アニメーションリストをセットする
                animation_list.SetAnimationList( ANIMATION_OBJECTS[i].animation_index == -1 ? null : ANIMATION_LIST[ANIMATION_OBJECTS[i].animation_index].animation_list );
                // データをセットする
                aeGameObject.GetComponent<ae2DAnimationComponent>( ANIMATION_OBJECTS[i].obj ).SetAnimationList( );
            }
        }
    }

    /// <summary>
    /// Resolves an atlas. A direct reference wins; otherwise it returns the first atlas in
    /// atlas_list whose name equals path. It returns null if atlas_list is null or nothing matches.
    /// For example, with a null atlas and a path of "Common", a list holding "Menu" and "Common"
    /// returns the second atlas.
    /// </summary>
    private UIAtlas GetAtlas(aeList<UIAtlas> atlas_list, AtlasData atlas_data) {
        if(atlas_data.atlas != null) {
            return atlas_data.atlas;
        }
        else {
            if(atlas_list != null) {
                for(int i = 0; i < atlas_list.GetCount( ); ++i) {
                    if(atlas_list[i].name == atlas_data.path) {
                        return atlas_list[i];
                    }
                }
            }
        }

        return null;
    }
}
