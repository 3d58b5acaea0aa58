/*
 * Keeps a fixed pool of UI animation sprites and runs them each frame. aeAnimationSpriteController
 * owns an array of aeAnimationSprite slots whose first two entries are head and tail sentinels.
 * Live slots are chained between the sentinels through previous and next array indices stored on
 * each sprite, in the order they were added. A sprite's Create takes a GameObject from the cache
 * or the resource loader, places it on a layer panel and starts its child animations. The
 * controller's Execution then walks the chain, advancing life timers and fades, and unlinks any
 * sprite whose own Execution returns true. Release hands the GameObject back to the cache and
 * clears the slot, so IsActive reports false and the slot can be reused.
 */
using UnityEngine;

namespace aeAnimationSprite {
    /// <summary>
    /// One pooled slot: it holds a placed GameObject, its Animation and aeAnimationSpriteComponent
    /// children, a life timer and two fades, plus the chain links that the controller sets.
    /// </summary>
    public class aeAnimationSprite : aeBase
    {
        /// <summary>
        /// Invoked when the sprite ends by life expiry or by a finished fade-out, just before
        /// Execution reports it for deletion.
        /// </summary>
        public delegate void CallBack();

        /// <summary>
        /// Progress of one fade: Timer counts up in scaled time until it reaches Time, and alpha is
        /// lerped from AlphaStart to AlphaEnd by Timer/Time.
        /// </summary>
        private struct Fade
        {
            public float Time;      
            public float Timer;     
            public float AlphaStart;
            public float AlphaEnd;  
        };

        private GameObject m_game_object = null;        
        private Animation[] m_animation_list = null; 
        private aeAnimationSpriteComponent[] m_animation_sprite_list = null;   
        /// <summary>
        /// One entry per element of m_animation_list, holding the state that AnimationStart started
        /// for it; the entry stays null where the Animation component is null.
        /// </summary>
        private AnimationState[] m_animation_state_list;
        /// <summary>
        /// When set, Execution moves the object each frame to this model's screen position,
        /// projected through m_camera.
        /// </summary>
        private Transform m_target_model = null;
                
        private aeAnimationSpriteData m_data = null;

        private CallBack m_on_play_end = null;
        /// <summary>
        /// Remaining life in scaled time; it is counted down only while the LifeTimer flag is on.
        /// </summary>
        private float m_life = 0.0f;             
                
		/// <summary>
		/// Handle the controller returned for this sprite; GetEffectIndex matches on it, and
		/// Release sets it to -1.
		/// </summary>
		private long m_handle_id = 0;		
		/// <summary>
		/// Array indices of the neighbouring slots in the controller's chain; -1 marks an end of
		/// the chain.
		/// </summary>
		private int m_previous_id = -1;         
		/// <summary>
		/// The shown code sets this only for the head and tail sentinels.
		/// </summary>
		private int m_my_id = -1;               
        private int m_next_id = -1;             
		/// <summary>
		/// Fallback for GetPriority when no data is attached: 0 for the head, int.MaxValue for the
		/// tail and -1 after Release.
		/// </summary>
		private int m_priority = -1;			
		
		private aeFlag m_flag= new aeFlag();	    // スプライトの状態
		/// <summary>
		/// Bit indices into m_flag. Active marks a created slot, LifeTimer enables the countdown,
		/// Pause holds the timer and both fades, and FadeIn and FadeOut run the fades in Execution.
		/// </summary>
		private enum eFlag {
			Active,
      		LifeTimer,
			Pause,
            FadeIn,
            FadeOut,
      }
    
        //ＵＩ色操作用
        private UIWidget[] m_widgets = null;
        private Fade m_fade_in;    
        private Fade m_fade_out;    
        /// <summary>
        /// Camera found by the data's camera name in SetTargetModel; it is used to project the
        /// target model to screen.
        /// </summary>
        private Camera m_camera;

        private Transform m_transform = null;

        ///<summary>
        ///エフェクト生成
        ///</summary>
        ///<param name="handle_id">エフェクト割り振りID</param>
        ///<param name="data">データファイル名</param>
        ///<param name="layer_handle_id">アニメーションスプライトを配置するレイヤーのハンドルID</param>
        ///<param name="offset">エフェクトの座標オフセットベクトル</param>
        ///<param name="scale">エフェクトの拡大率オフセットベクトル</param>
        ///<param name="angle">エフェクトの回転オフセットベクトル</param>
        ///<param name="release_call_back">エフェクトの消失タイミングで実行するコールバック関数</param>
        public bool Create(long handle_id, aeAnimationSpriteData data, long layer_handle_id, Vector3 offset, Vector3 scale, Vector3 angle, CallBack release_call_back)
        {
            // Reuses an inactive object that Release stored under the same tag and path; otherwise
            // a fresh object is loaded with the data's cache type.
            m_game_object = aeGameObjectCache.GetGameObject((int)aeGameObjectCache.eTag.UIAnimation, data.GetPath());                                 //キャッシュからゲームオブジェクト探す
            if (m_game_object == null) { // キャッシュ中に無かったなら、新しく作る。
                m_game_object = aeResource.Load<GameObject>(data.GetCacheType(), data.GetPath(), true);
            }
            else {
                // A cached object was deactivated by Release, so it has to be switched back on.
                aeGameObject.SetActive(m_game_object, true);
            }
            // Returns false with the slot still inactive when neither the cache nor the loader
            // yields an object.
            if (m_game_object == null) {
                return false;
            }
            m_transform = m_game_object.transform;
			m_handle_id = handle_id;
            // Release nulls m_flag, so a reused slot needs a new flag object before Active can be
            // set.
            if (m_flag == null) {
                m_flag = new aeFlag();
            }
            m_flag.On((int)eFlag.Active);
            // Objects flagged for auto delete stay bound to the scene; the controller also removes
            // them when the loaded level name changes.
            if (data.IsAutoDelete() == false) {
			    aeGameObject.DontDeleteOnLoad(m_game_object);   //シーン遷移しても破棄しないようにフラグを付ける
			}
            m_data = data;
            m_on_play_end = release_call_back;
            m_priority = data.GetPriority();

            // These component arrays are gathered from the current object; Release clears them so
            // a reused slot does not keep the lists of an earlier object.
            if (m_animation_list == null) {
                m_animation_list = aeGameObject.GetComponents<Animation>(m_game_object);                             //子供アニメーション群を取ってくる
            }

            if (m_animation_sprite_list == null) {
                m_animation_sprite_list = aeGameObject.GetComponents<aeAnimationSpriteComponent>(m_game_object);     //子供アニメーション配置専用スクリプト群を取ってくる
            }

            // Each component receives the combined speed from GetPlaySpeed, the same factor
            // applied to the Animation states and to the life countdown.
            foreach (aeAnimationSpriteComponent asc in m_animation_sprite_list) {
                asc.SetPlaySpeed(GetPlaySpeed());                                                                   //それぞれ再生速度を渡してやる
            }

            if (m_widgets == null) {
                m_widgets = aeGameObject.GetComponents<UIWidget>(m_game_object);                                    //子供WidgetUI配置コンポーネントを取ってくる。
            }

            // layer_handle_id is the handle the controller's caller passed in, while handle_id is
            // the controller's own counter.
            aeLayerManager.SetGameObjectToPanel(layer_handle_id, m_game_object);
            // Position is the data position plus offset. Scale is multiplied per axis, so data
            // (2,2,1) with scale (0.5,1,1) gives (1,2,1). The angle is added to the data angle and
            // written as world eulerAngles.
            m_transform.localPosition = m_data.GetPosition() + offset;
            {
                Vector3 scale_temp = m_data.GetScale();
                m_transform.localScale = new Vector3(scale_temp.x*scale.x, scale_temp.y*scale.y, scale_temp.z*scale.z);
            }
            m_transform.eulerAngles = m_data.GetAngle() + angle;

            // This has to run before the life is resolved, because GetAnimationPlayEndTime reads
            // the state list that AnimationStart fills.
            AnimationStart();

            //生存時間が指定されているか？
            m_life = data.GetLife();
            // Life 0 means run until the longest child animation ends, and a positive life is a
            // fixed scaled time. A negative life leaves LifeTimer off, so only a fade-out or a
            // controller delete ends the sprite.
            if (m_life == 0.0f) { //自動設定
                // If no child reports any length this yields 0, and the first Execution then ends
                // the sprite at once.
                m_life = GetAnimationPlayEndTime();                 //全アニメーションが終わるまで
                m_flag.On((int)eFlag.LifeTimer);
            }
            else if (m_life > 0.0f) {
                m_flag.On((int)eFlag.LifeTimer);
            }
            return true;
        }

        //この下真面目に仕事するメソッドたち

        public bool Execution() {
            //すでに破棄したものに対して何かあったのかも知れない
            if (m_game_object == null) {
                // A slot with no object has already been released; returning true lets the
                // controller unlink it.
                return true;
            }

            //寿命が0より小さくなったら、もしくはフェードアウトで０以下になったら、破棄。
            float play_speed = GetPlaySpeed(); 
            // Life is consumed in scaled time: at play speed 2, a life of 2.0 ends after 1.0 of
            // delta time. A paused sprite skips this step and both fades.
            if (m_flag.Check((int)eFlag.LifeTimer) && m_flag.Check((int)eFlag.Pause) == false) {
                m_life -= aeUnityEngine.aeTime.GetDeltaTime()*play_speed;
                if (m_life <= 0) {
                    if (m_on_play_end != null) {
                        m_on_play_end();
                    }
                    // Expiry returns before the fade steps run, so a fade-out still in progress
                    // never reaches its end or resets its alpha.
                    return true;  //「近いうちに破棄せよ」とコントローラに告げます。
                }
            }
            //フェード
            if (m_flag.Check((int)eFlag.FadeOut) && m_flag.Check((int)eFlag.Pause) == false) {
                m_fade_out.Timer += aeUnityEngine.aeTime.GetDeltaTime()*play_speed;
                // A Time of 0 or less jumps straight to the end alpha. Example: with Time 2, start
                // 1, end 0 and play speed 1, alpha is 0.75 after 0.5 of delta time.
                SetAlpha(Mathf.Lerp(m_fade_out.AlphaStart, m_fade_out.AlphaEnd, m_fade_out.Time > 0 ? m_fade_out.Timer /m_fade_out.Time : 1));
                if (m_fade_out.Timer >= m_fade_out.Time) {
                    m_flag.Off((int)eFlag.FadeOut);
                    SetAlpha(m_fade_out.AlphaStart); // back to the fade's start alpha for the cached object's next use
                    if (m_on_play_end != null) {
                        m_on_play_end();
                    }
                    // A finished fade-out ends the sprite the same way as life expiry, and the
                    // callback runs once here.
                    return true;
                }
            }
            // Fade-in runs after fade-out, so when both are on, its alpha is the one left on the
            // widgets for that frame. It only clears its own flag and never ends the sprite.
            if (m_flag.Check((int)eFlag.FadeIn) && m_flag.Check((int)eFlag.Pause) == false) {
                m_fade_in.Timer += aeUnityEngine.aeTime.GetDeltaTime()*play_speed;
                SetAlpha(Mathf.Lerp(m_fade_in.AlphaStart, m_fade_in.AlphaEnd, m_fade_in.Time > 0 ? m_fade_in.Timer /m_fade_in.Time : 1));
                if (m_fade_in.Timer >= m_fade_in.Time) {
                    m_flag.Off((int)eFlag.FadeIn);
                }
            }
        

            //モデルに追従
            if (m_target_model != null) {
                // Rewritten every frame so the sprite tracks the model.
                m_transform.localPosition = aeScreenHelper.GetPositionToScreen(m_camera, m_target_model.position);
            }

            return false;
        }

        public void AnimationStart() {
            // Reallocated on every start and sized to match m_animation_list index for index.
            m_animation_state_list = new AnimationState[m_animation_list.Length];
            float play_speed = GetPlaySpeed(); 
            for(int animation_index=0;animation_index<m_animation_list.Length;animation_index++) {
                if (m_animation_list[animation_index] != null) {
                    // Only the first state each Animation enumerates is played, because the break
                    // skips the rest; PlayNow starts that state immediately.
                    foreach (AnimationState state in m_animation_list[animation_index]) {
                        m_animation_state_list[animation_index] = m_animation_list[animation_index].PlayQueued(state.clip.name, QueueMode.PlayNow);//子供モーションを再生させる
                        m_animation_state_list[animation_index].speed = play_speed;
                        break;
                    }
                }
            }

            foreach(aeAnimationSpriteComponent asc in m_animation_sprite_list) {
                asc.SetUpdateFlag(true);                                    //子供コンポーネントを動かす
            }
        }
        /// <summary>
        /// Does nothing unless the Pause flag is on. It re-enables the states that Pause disabled
        /// and restarts the components.
        /// </summary>
        public void Resume() {
            if (m_flag.Check((int)eFlag.Pause)) {
                foreach (AnimationState state in m_animation_state_list) {
                    if (state != null && state.enabled == false) {
                        state.enabled = true;                               //子供アニメーションを動かす
                    }
                }
                foreach (aeAnimationSpriteComponent asc in m_animation_sprite_list) {
                    asc.SetUpdateFlag(true);                                //子供コンポーネントを動かす
                }
                m_flag.Off((int)eFlag.Pause);
            }
        }
        public bool Pause() {
            // Pauses only when the global pause level has reached this sprite's pause level. With
            // a data level of 2, a global level of 1 leaves the sprite running and returns false.
            if (aeObjectTaskManager.GetInstance().GetPause() >= m_data.GetPauseLevel()) {
                foreach (AnimationState state in m_animation_state_list) {
                    if (state != null) {
                        state.enabled = false;                              //子供アニメーションを止める
                    }
                }
                foreach (aeAnimationSpriteComponent asc in m_animation_sprite_list) {
                    asc.SetUpdateFlag(false);                               //子供コンポーネントを止める。
                }
                m_flag.On((int)eFlag.Pause);
                return true;
            }
            return false;
        }

        private float GetPlaySpeed() {
            // Product of the rate looked up for the data's speed rate type and the data's own play
            // speed; rate 0.5 with play speed 2 gives 1.
            return aeSpeedRate.GetRate(m_data.GetSpeedRate()) * m_data.GetPlaySpeed();
        }

        public void SetTargetModel(GameObject target_model)
        {
            // A null model is ignored. The camera is looked up by the data's camera name, and
            // m_camera keeps its old value when no object or camera component is found.
            if(target_model != null && target_model.transform != null)
            {
                m_target_model = target_model.transform;

                GameObject camera = aeGameObject.GetObject(m_data.GetCameraName());
                if(camera != null && camera.camera != null)
                {
                    m_camera = camera.camera;
                }
            }
        }

        public GameObject GetGameObject() {
            return m_game_object;
        }

        //配置したものを破棄します。
        public void Release() {

            if (m_game_object != null) {
                aeGameObject.SetActive(m_game_object, false);
                // Stored under the same tag and path that Create looks up, so the next Create for
                // this path can reuse the object.
                aeGameObjectCache.Regist((int)aeGameObjectCache.eTag.UIAnimation, m_data.GetPath(), m_game_object);       //キャッシュにゲームオブジェクトを登録する
                m_game_object = null;
            }
            if (m_flag != null) {
                // Dropping the flag object makes IsActive return false, which is how the
                // controller recognises a free slot. The chain indices are left as they are, and
                // the controller relinks them on reuse.
                m_flag.Clear();
                m_flag = null;
            }

            m_handle_id = -1;
            m_life = 0;
            m_data = null;
            m_priority = -1;
            if (m_animation_list != null) m_animation_list = null;
            if (m_animation_state_list != null) m_animation_state_list = null;
            m_animation_sprite_list = null;
            m_widgets = null;
            m_on_play_end = null;
        }

        //データからもってくる（アニメーションスプライトコントローラがホントに使いたいもの）
        public int GetPriority() { 
            // When data is attached, the data's priority wins over any value set through
            // SetPriority.
            if (m_data == null) return m_priority; 
            return m_data.GetPriority();
        }

        //個別情報
        public bool IsActive() { 
            if (m_flag == null) return false;
            return m_flag.Check((int)eFlag.Active);
        }
        public long GetHandleID() { return m_handle_id; }
        public bool IsAutoDelete() { 
            if (m_data == null) return false;
            return m_data.IsAutoDelete();
        }

        /***********************************************/
        //  パネルにアタッチされてるサブライトを全部取ってきて、数珠つなぎに列案する。
        //  色操作用のメソッド
        /***********************************************/

        public void SetColor(Color color) {
            // Every widget is cast to UISprite, so a widget of any other type throws
            // InvalidCastException.
            foreach(UIWidget widget in m_widgets) {
                UISprite sprite = (UISprite)widget;
                sprite.color = color;
            }
        }
        public void SetAlpha(float alpha)
        {
            // Clamped to 0..1 before use. Only the alpha channel is replaced, and RGB keeps its
            // current value.
            if (alpha < 0) { alpha = 0;}
            else if (alpha > 1) { alpha = 1;}
            foreach(UIWidget widget in m_widgets) {
                UISprite sprite = (UISprite)widget;
                Color temp = sprite.color;
                temp.a = alpha;
                sprite.color = temp;
            }
        }
        public void FadeIn(float time, float start_alpha, float end_alpha) {
            if (start_alpha < 0) { start_alpha = 0;}
            else if (start_alpha > 1) { start_alpha = 1;}
            if (end_alpha < 0) { end_alpha = 0;}
            else if (end_alpha > 1) { end_alpha = 1;}
            // A fade-in never lowers alpha: a start above the end is pulled down to the end, so
            // FadeIn(1, 0.8, 0.3) holds alpha at 0.3.
            if (start_alpha > end_alpha) { start_alpha = end_alpha;}
            // Turning the flag on restarts the fade from Timer 0, even if one is already running.
            m_flag.On((int)eFlag.FadeIn);
            m_fade_in.Time = time;
            m_fade_in.Timer= 0.0f;
            m_fade_in.AlphaStart = start_alpha;
            m_fade_in.AlphaEnd = end_alpha;
        }
        public void FadeOut(float time, float start_alpha, float end_alpha) {
            if (start_alpha < 0) { start_alpha = 0;}
            else if (start_alpha > 1) { start_alpha = 1;}
            if (end_alpha < 0) { end_alpha = 0;}
            else if (end_alpha > 1) { end_alpha = 1;}
            // A fade-out never raises alpha: an end above the start is pulled down to the start,
            // so FadeOut(1, 0.2, 0.9) holds alpha at 0.2.
            if (end_alpha > start_alpha) { end_alpha = start_alpha;}
            m_flag.On((int)eFlag.FadeOut);
            m_fade_out.Time = time;
            m_fade_out.Timer= 0.0f;
            m_fade_out.AlphaStart = start_alpha;
            m_fade_out.AlphaEnd = end_alpha;
        }

        /// <summary>
        /// Returns the longest of the started state lengths and the components' end times; a clip
        /// of 1.5 and a component of 2.0 give 2.0. State lengths are clip lengths not divided by
        /// speed, which matches a life counted in scaled time.
        /// </summary>
        protected float GetAnimationPlayEndTime() {
            //アニメーションの中で一番長いやつに合わせる。
            float end_time = 0.0f;

            //Animationの最大値をとる
            foreach (AnimationState state in m_animation_state_list) {
                if (state != null && end_time < state.length) {
                    end_time = state.length;
                }
            }
            //AnimationSpriteComponentの最大値をとる
            {
                float temp_time = 0;
                foreach(aeAnimationSpriteComponent asc in m_animation_sprite_list) {
                    if (asc != null) {
                        float temp_end_time = asc.GetPlayEndTime();
                        if (temp_time < temp_end_time) {
                            temp_time = temp_end_time;      //１番長いものを探す
                        }
                    }
                }
                //比較
                if (temp_time <= end_time) {
                    return end_time;
                }
                return temp_time;
            }

        }


		//
		// 格納トレイ関連
		//

		public int GetNextID() {
			// Chain accessors used by aeAnimationSpriteController; the values are slot indices
			// into its array.
			return m_next_id;
		}
		public void SetNextID(int next_id) {
			m_next_id = next_id;
		}
		public int GetPreviousID() {
			return m_previous_id;
		}
		public void SetPreviousID(int m_previous) {
			m_previous_id = m_previous;
        }
        public int GetTaskID() {
            return m_my_id;
        }
        public void SetTaskID(int my_id) {
            m_my_id = my_id;
        }
        public void SetPriority(int priority) {
            m_priority = priority;
        }
    }

// クラス分け
// ・アニメーションスプライト
//　-アニメーションスプライトバンク　アニメーションスプライトを格子状態に並べて格納しておく部分
//　-アニメーションスプライトコントローラ　実行したり、検索したり、作成したり、削除したりする

/*******************************************************************************/
//　アニメーション・スプライトコントローラー
// 
//　アニメーション・スプライト・バンクをコントロールするスクリプト。
//　
//　注意事項：バンクの初期化は生成時になされるので、コンストラクタを使える状態にしておいてください
//  
//　実行クラス：
//　・アニメーションスプライトマネージャ
//
//　参照クラス：
//　・アニメーションスプライトバンク
//　
/*******************************************************************************/

    public class aeAnimationSpriteController : aeBase 
    {
        /// <summary>
        /// Slot 0 is the head sentinel and slot 1 the tail, and real sprites use indices from
        /// SYSTEM_RESERVE up. ERROR (-1) serves both as the no-neighbour link and as the
        /// failed-handle result.
        /// </summary>
        private const int FIRST_OBJECT_ID = 0;
        private const int LAST_OBJECT_ID = 1;
        private const int SYSTEM_RESERVE = 2;
		private const int ERROR = -1;
		
		
        /// <summary>
        /// Sized create_count + SYSTEM_RESERVE. In normal use, slots are released and reused rather
        /// than replaced.
        /// </summary>
        protected aeAnimationSprite[] m_effects = null;//ここにアニメーションスプライトが入る
        /// <summary>
        /// Incremented on each Create, decremented by each SortForDelete, and set to 0 by
        /// DeleteEffect().
        /// </summary>
        protected int m_active_count = 0;		
        /// <summary>
        /// Next handle to give out; it is post-incremented on each successful Create and reset to 0
        /// by DeleteEffect().
        /// </summary>
        protected long m_handle_id = 0;
        /// <summary>
        /// Level name seen last; Execution compares against it to detect a level change.
        /// </summary>
        protected string m_sense_name;              //初期化。現レベル

        public aeAnimationSpriteController(int create_count) {

			if (create_count > 0) {				
                // All slots are allocated up front, so a create_count of 50 gives an array of 52.
                m_effects = new aeAnimationSprite[create_count + SYSTEM_RESERVE];

                for (int i = 0; i < create_count + SYSTEM_RESERVE; i++) {
                    m_effects[i] = new aeAnimationSprite();
                } 
            }
			m_active_count = 0;
			m_handle_id = 0;
            m_sense_name = aeUnityEngine.aeApplication.GetLoadedLevelName();
            // Empty chain: head(0).next is tail(1), tail.prev is head, and both outer links are
            // -1.
            CreateHeadOrTail(FIRST_OBJECT_ID, ERROR, LAST_OBJECT_ID, 0);
            CreateHeadOrTail(LAST_OBJECT_ID, FIRST_OBJECT_ID, ERROR, int.MaxValue);
		}             


		///<summary>エフェクトの現在の有効数を取得します</summary>   
		public int GetEffectActiveCount()
        {
			return m_active_count;
        }

		///<summary>破棄するときの解放処理</summary>   
		public override void Dispose()
		{
			base.Dispose();
			if(m_effects != null) {
				for(int i=0;i<m_effects.Length;i++) {
					if(m_effects[i].IsActive()) {
						m_effects[i].Release();
						m_effects[i] = null;
					}
				}
				m_effects = null;
			}
		}

        public long Create(string file_name, long handle_id, Vector3 offset, Vector3 scale, Vector3 angle, aeAnimationSprite.CallBack release_call_back)
		{
            // An unknown name returns ERROR without touching any slot.
            aeAnimationSpriteData data = aeAnimationSpriteFile.GetFileData(file_name);
            if (data == null) {
                return ERROR;     //ファイルがデータ化されていない
            }

            //リストの空きスペースをチェック
            int index = GetNonActiveIndex();
            if (index != ERROR) { //空いてるところがでよかったよかった
                // The free slot is linked just before the tail, so the chain keeps creation order.
                SortForAdd(index, data.GetPriority());
                m_effects[index].Create(m_handle_id, data, handle_id, offset, scale, angle, release_call_back);
                m_active_count ++;
                // Returns the current counter and then advances it: the first sprite gets 0 and
                // the next gets 1.
                return (m_handle_id ++);  //呼び出し側に成果を報告
            }

            //無かったら優先度を比べて、最も優先度が低いやつの上書きを狙う
            index = GetLowPriorityIndex(data.GetPriority());
            if (0 <= index) { //あった！
                // Releases and unlinks the old sprite and decrements the count, which the
                // increment below restores.
                SortForDelete(index);
                m_effects[index].Create(m_handle_id, data, handle_id, offset, scale, angle, release_call_back);
                SortForAdd(index, data.GetPriority());
                m_active_count ++;
                return (m_handle_id ++);  //呼び出し側に成果を報告
            }
            //無かった・・・・
            return ERROR;
		}

        /// 空いているインデックスを探します
        private int GetNonActiveIndex()
        {
            // Starts past the sentinels and returns the lowest free index.
            for (int i=SYSTEM_RESERVE; i<m_effects.Length; i++) {
                if (m_effects[i].IsActive() == false) {
                    return i;
                }
            }
            aeDebug.Warning(new object[] { "アニメーションスプライト格納上限に達しました" });
            return ERROR;
        }
        private int GetLowPriorityIndex(int priority)
        {
            for (int i=SYSTEM_RESERVE; i<m_effects.Length; i++) {
                if (m_effects[i].GetPriority() < priority){
                    return i;
                }
            }
            aeDebug.Warning(new object[] { "アニメーションスプライト格納上限に達した上に上書きできる優先度のスプライトが無いです。" });
            return ERROR;
        }

        /// オブジェクトをリストの挿入
        private void SortForAdd(int index, int priority)
        {
            // Appends between the tail's previous slot and the tail. Example: with chain 0→5→1,
            // adding 7 sets 7.prev=5, 7.next=1, 5.next=7 and 1.prev=7.
            if (SYSTEM_RESERVE <= index  && index < m_effects.Length) {
                int prev_id = m_effects[LAST_OBJECT_ID].GetPreviousID();
                int next_id = LAST_OBJECT_ID;
                m_effects[index].SetPreviousID(prev_id);
                m_effects[index].SetNextID(next_id);
                if (0 <= prev_id && prev_id < m_effects.Length) {
                    m_effects[prev_id].SetNextID(index);
                }
                if (0 <= next_id && next_id < m_effects.Length) {
                    m_effects[next_id].SetPreviousID(index);
                }
            }
        }
        /// オブジェクトをリストから破棄する
        private void SortForDelete(int index)
        {
            if (0 <= index  && index < m_effects.Length) {
                // Neighbours are read before Release. The range checks turn an ERROR index into a
                // no-op and skip -1 links.
                int prev_id = m_effects[index].GetPreviousID();
                int next_id = m_effects[index].GetNextID();
                m_effects[index].Release();
                m_active_count--;

                if (0 <= prev_id && prev_id < m_effects.Length) {
                    m_effects[prev_id].SetNextID(next_id);
                }
                if (0 <= next_id && next_id < m_effects.Length) {
                    m_effects[next_id].SetPreviousID(prev_id);
                }
            }
        }

        ///リストのヘッドとテイルを作る
        private void CreateHeadOrTail(int index, int prev_id, int next_id, int priority)
        {

            m_effects[index].SetPreviousID(prev_id);
            // The task ID is set only for the two sentinels.
            m_effects[index].SetTaskID(index);
            m_effects[index].SetNextID(next_id);
            m_effects[index].SetPriority(priority);
        }



		
		
		///<summary>エフェクトを破棄するときに呼ばれるメソッド</summary>   
		public void DeleteEffect(long handle_id)
        {
			int ndx = GetEffectIndex(handle_id);
			// Only an active slot with this handle is unlinked; unknown handles are ignored.
			if (ndx != ERROR && m_effects[ndx].IsActive())
            {
                SortForDelete(ndx);
			}
        }
        public void Delete(long handle_id) {
            int index = GetEffectIndex(handle_id);
            // GetEffectIndex returns ERROR for an unknown handle, and SortForDelete's range check
            // then does nothing.
            SortForDelete(index);
        }

		///<summary>すべてのエフェクトを破棄します</summary>   
		public void DeleteEffect()
		{
			for (int ndx = SYSTEM_RESERVE; ndx < m_effects.Length; ndx ++)
			{
				if (m_effects[ndx].IsActive())
				{
                    SortForDelete(ndx);
				}
			}
			// The count and the handle counter restart from 0, so a handle kept from before this
			// call may later match a new sprite.
			m_active_count = 0;
			m_handle_id = 0;
		}

        ///<summary>指定のエフェクトを検索する</summary>   
        private int GetEffectIndex(long handle_id)
        {
			for (int ndx = SYSTEM_RESERVE; ndx < m_effects.Length; ndx ++)
            {
				// Linear scan over active slots only; a released slot also has handle -1.
				if (m_effects[ndx].IsActive() && m_effects[ndx].GetHandleID() == handle_id)
				{
					return ndx;
				}
			}
			return ERROR;
        }


        ///<summary>
        ///模擬リストを巡回して、ポーズを掛けられるものは掛けてゆく。
        ///</summary>   
        public void PauseInitializeProcess()
        {
            // Walks the chain from the head. The tail (1) is inactive and its next is -1, which
            // ends the loop.
            int index = m_effects[FIRST_OBJECT_ID].GetNextID();
            for (;;) {
                if (index <= 0) {
                    break;
                }
                if (m_effects.Length <= index) {
                    return;
                }
                int next = m_effects[index].GetNextID(); //並び替え分を加味する前に、次のデータを探してしまう。
                if (m_effects[index].IsActive()) {     //あったら
                    // Pause may refuse, which leaves a sprite with a higher pause level running.
                    m_effects[index].Pause();
                }
                index = next;
            }
        }
        public void PauseTerminateProcess()
        {
            int index = m_effects[FIRST_OBJECT_ID].GetNextID();
            for (;;) {
                if (index <= 0) {
                    break;
                }
                if (m_effects.Length <= index) {
                    return;
                }
                int next = m_effects[index].GetNextID(); //並び替え分を加味する前に、次のデータを探してしまう。
                if (m_effects[index].IsActive()) {     //あったら
                    m_effects[index].Resume();
                }
                index = next;
            }
        }

		///<summary>エフェクトを実行するメソッド</summary>   
   		public void Execution()
		{
            //レベルが変わった時
            if (m_sense_name != aeUnityEngine.aeApplication.GetLoadedLevelName()) {
				// Scans every slot; sentinels and released slots report false because they hold no
				// data.
				for (int i=0;i<m_effects.Length;i++) {
                    if (m_effects[i].IsAutoDelete()) {  //auto_deleteフラグがついてるやつは、消す
                        DeleteEffect(m_effects[i].GetHandleID());
                    }
				}
                // Updated after the sweep, so the deletion happens once per level change.
                m_sense_name = aeUnityEngine.aeApplication.GetLoadedLevelName();
			}

            int index = m_effects[FIRST_OBJECT_ID].GetNextID();
            for (;;) {
                //おわった or きてはいけない
                if (index <= 0) {
                    break;
                }
                if (m_effects.Length <= index) {
                    return;
                }

                int next = m_effects[index].GetNextID(); //並び替え分を加味する前に、次のデータを探してしまう。

                // Skips the tail, which is the last index visited before its -1 link ends the
                // walk.
                if (SYSTEM_RESERVE <= index) { //SYSTEM_RESERVEを下回るなら、それは先頭とか終端だからどーでもいんじゃね
					if(m_effects[index].IsActive()){     //あったら
						if(m_effects[index].Execution()) {//処理をして・・・
                            SortForDelete(index);         //trueが帰ってきたら、破棄する。
                        }
					}
                    else
                    {
                        // A slot that is linked but inactive is unlinked as well.
                        SortForDelete(index);
                    }
                }

                index = next;
			}
		}
		
		///<summary>特定のエフェクトのカラーを設定するメソッド</summary>   
		public void SetEffectColor(long handle_id, Color color)
		{
			int ndx = GetEffectIndex(handle_id);
			if (ndx != ERROR)
			{
                // These forwarders silently ignore handles that are not found.
                m_effects[ndx].SetColor(color);
			}
		}
		///<summary>特定のエフェクトのアルファを設定するメソッド</summary>   
		public void SetEffectAlpha(long handle_id, float alpha)
		{
			int ndx = GetEffectIndex(handle_id);
			if (ndx != ERROR)
			{
                m_effects[ndx].SetAlpha(alpha);
			}
		}
		///<summary>特定のエフェクトのフェードインを設定するメソッド</summary>   
		public void FadeInEffect(long handle_id, float time, float start_alpha, float end_alpha)
		{
			int ndx = GetEffectIndex(handle_id);
			if (ndx != ERROR)
			{
                m_effects[ndx].FadeIn(time, start_alpha, end_alpha);
			}
		}
		///<summary>特定のエフェクトのフェードアウトを設定するメソッド</summary>   
		public void FadeOutEffect(long handle_id, float time, float start_alpha, float end_alpha)
		{
			int ndx = GetEffectIndex(handle_id);
			if (ndx != ERROR)
			{
                m_effects[ndx].FadeOut(time, start_alpha, end_alpha);
			}
		}

        public void SetTargetModel(long handle_id, GameObject target_model)
        {
			int ndx = GetEffectIndex(handle_id);
			if (ndx != ERROR && m_effects[ndx].IsActive())
			{
                m_effects[ndx].SetTargetModel(target_model);
			}
        }
	}
}
