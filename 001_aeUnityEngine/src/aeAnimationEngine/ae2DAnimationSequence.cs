/*
 * Plays named 2D animation sequences. AddSequence registers arrays of timed commands, Play selects
 * one, and it advances either each frame through Execution or by jumping to a time through Skip
 * and Sampling. All three set m_time and call UpdateCommand, which runs every not-yet-run command
 * whose BEGIN_TIME has been reached and applies sprite, transform, NGUI widget, flag, sound and
 * camera-shake effects to the object given to SetObject. Sound and sprite-change commands go to
 * per-instance callbacks, falling back to static defaults shared by all instances. SetObject and
 * Play must come before Execution, and Play also creates the shared random generator that shaking
 * uses.
 */
using UnityEngine;
using System.Collections.Generic;

namespace aeAnimationEngine
{
    /// <summary>
    /// 2Dアニメーションシーケンス
    /// </summary>
    public class ae2DAnimationSequence : aeBase
    {
        #region  定数
        #region プロパテイ
        /// <summary>
        /// Serves as the mask for the low five bits (0 to 31) of a Flag command's data. It is also
        /// the count of executed commands after which m_current_param moves on to the next
        /// flag_point.
        /// </summary>
        private const int FLAG_BIT_MAX = 32 - 1;       ///< フラグ最大ビット数
        #endregion
        #endregion
        #region デリゲート

        /// <summary>
        /// Receives the target sprite component, which is null when the object has none, plus the
        /// atlas name and sprite name from a SpriteChangeOnScript command.
        /// </summary>
        public delegate void SpriteChangeFunc(aeNGUISpriteExtend sprite, string atlas, string sprite_name);

        /// <summary>
        /// The float argument receives the command's FADE_TIME.
        /// </summary>
        public delegate void BGMPlay(string sound_name, float fate_time);
        public delegate void SoundPlay(string sound_name);

        #endregion

        #region 変数

        /// <summary>
        /// Sequences are keyed by animation name, and AddSequence keeps the first array registered
        /// for a key.
        /// </summary>
        protected Dictionary<string, ae2DAnimationSequenceCommand[]> m_commands;            ///< アニメーションデータ群

        /// <summary>
        /// Records the index of the next command to examine, plus the counters used to address
        /// m_command_flag.
        /// </summary>
        protected stCurrent						m_current_param;            ///< 現在のコマンド情報

        /// <summary>
        /// Playback time in the same units as BEGIN_TIME, advanced each frame by a delta scaled by
        /// both speed rates.
        /// </summary>
        protected float							m_time;                     ///< 時間

        /// <summary>
        /// Bit eState.PlayEnd is set once every command has run and no shake remains.
        /// </summary>
        protected aeFlag						m_state_flag;               ///< 状態フラグ

        protected string						m_animation_name = "";      ///< アニメーション名

        protected float							m_speed_rate = 1.0f;        ///< 速度率
        protected aeSpeedRate.eType				m_speed_type = aeSpeedRate.eType.Anything;  ///< 速度率種別

        /// <summary>
        /// Marks the commands already run during this play, and Skip consults it to pass over them.
        /// </summary>
        protected aeFlag						m_command_flag;             ///< コマンド実行フラグ
        /// <summary>
        /// Holds the bits switched by Flag commands and read by IsFlagOn, addressed as word = index
        /// / 32 and bit = index % 32.
        /// </summary>
        protected aeFlag						m_flag;                     ///< コマンド汎用フラグ

        protected stShake						m_shake;                    ///< シェイクデータ

        protected GameObject					m_object;                   ///< オブジェクト

        protected aeNGUISpriteExtend			m_sprite;                   ///< スプライト

        protected UIWidget						m_widget;                   ///< NGUIウィジェット

        /// <summary>
        /// This is static, so every sequence shares one generator. It is created on the first Play
        /// and ShakeCamera depends on it.
        /// </summary>
        protected static aeRandom.aeXorShiftGenerator m_random;             ///< 乱数

        /// <summary>
        /// Found lazily on the first CameraShake and kept until Dispose.
        /// </summary>
        protected Transform						m_camera_transform;         ///< カメラトランスフォーム


        /// <summary>
        /// A per-instance callback takes priority over the static default, and when neither is set
        /// the command does nothing.
        /// </summary>
        protected SpriteChangeFunc				OnSpriteChange;             ///< スプライト変更コールバック
        protected static SpriteChangeFunc		OnDefaultSpriteChange;      ///< スプライト変更デフォルトコールバック

        protected static BGMPlay				OnDefaultBGMPlay;           ///< BGM用デフォルトコールバック
        protected static SoundPlay				OnDefaultSEPlay;            ///< SE用デフォルトコールバック

        protected static SoundPlay				OnDefaultVoicePlay;         ///< 音声用デフォルトコールバック

        /// <summary>
        /// The sound callbacks follow the same rule: the instance callback is used if set,
        /// otherwise the static default, otherwise nothing happens.
        /// </summary>
        protected BGMPlay						OnBGMPlay;                  ///< 個別アニメーション用BGMコールバック

        protected SoundPlay						OnSEPlay;                   ///< 個別アニメーション用SEコールバック

        protected SoundPlay						OnVoicePlay;                ///< 個別アニメーション用音声コールバック
        
        #endregion

        #region 列挙型

        /// <summary>
        /// 状態フラグ
        /// </summary>
        protected enum eState
        {
            /// <summary>
            /// Bit position within m_state_flag.
            /// </summary>
            PlayEnd         = 0,
        };

        #endregion

        #region 構造体

        protected struct stCurrent
        {
            /// <summary>
            /// Every command before this index has already run, and UpdateCommand resumes from
            /// here.
            /// </summary>
            public int				index;              ///< 現在のインデックス
            /// <summary>
            /// command_count rises to FLAG_BIT_MAX, then resets to 0 while flag_point increments.
            /// For example, after 31 commands flag_point is 1.
            /// </summary>
            public int				command_count;      ///< 現在のコマンド実行数
            public int				flag_point;         ///< 現在のコマンド実行フラグ位置

            /// <summary>
            /// Field-by-field copy, which Skip uses to scan ahead without changing the live
            /// position.
            /// </summary>
            public static stCurrent Clone(stCurrent src)
            {
                stCurrent set = new stCurrent();

                set.index = src.index;
                set.command_count = src.command_count;
                set.flag_point = src.flag_point;

                return (set);
            }

            public void Clear()
            {
                index = 0;
                command_count = 0;
                flag_point = 0;
            }
        }

        protected struct stShake
        {
            /// <summary>
            /// The offset currently added to the camera, which is taken back before the next offset
            /// is applied and when the shake ends.
            /// </summary>
            public Vector2					shake_move;         ///< 振動移動
            public aeAnimationSequenceCommand.eShakeType	shake_type;         ///< 振動種別
            public Vector2					shake_power;        ///< 振動威力
            /// <summary>
            /// shake_time is the full length and shake_timer is the time remaining; ShakeCamera
            /// uses both to compute progress.
            /// </summary>
            public float					shake_time;         ///< 振動全体時間
            public float					shake_timer;        ///< 振動現在時間
            public bool						shake_attenuation;  ///< 振動減衰フラグ
        }

        #endregion

        #region 関数

        /// <summary>
		/// コンストラクタ
		/// </summary>
		public ae2DAnimationSequence()
		{
            m_commands = new Dictionary<string, ae2DAnimationSequenceCommand[]>();

			m_state_flag     = new aeFlag();
			m_command_flag   = new aeFlag();
			m_flag           = new aeFlag();
		}

        /// <summary>
        /// Releases references and flags but leaves the static callbacks and the shared generator
        /// untouched. The instance must not be played or executed afterwards, because m_commands
        /// and the flags are null.
        /// </summary>
        public override void Dispose()
        {
            if (m_commands != null)
            {
                m_commands.Clear();
                m_commands = null;
            }
            if (m_state_flag != null)
            {
                m_state_flag.Dispose();
                m_state_flag = null;
            }
            if (m_command_flag != null)
            {
                m_command_flag.Dispose();
                m_command_flag = null;
            }
            if (m_flag != null)
            {
                m_flag.Dispose();
                m_flag = null;
            }
            if (m_camera_transform != null)
            {
                m_camera_transform = null;
            }
            if (OnSpriteChange != null)
            {
                OnSpriteChange = null;
            }
            if (OnBGMPlay != null)
            {
                OnBGMPlay = null;
            }
            if (OnSEPlay != null)
            {
                OnSEPlay = null;
            }
            if (OnVoicePlay != null)
            {
                OnVoicePlay = null;
            }
            if (m_sprite != null)
            {
                m_sprite = null;
            }
        }

		/// <summary>
		/// 速度種別を得る
		/// </summary>
		public aeSpeedRate.eType GetSpeedType()
		{
			return (m_speed_type);
		}

		/// <summary>
		/// 速度種別を設定する
		/// </summary>
		public void SetSpeedType(aeSpeedRate.eType type)
		{
			m_speed_type = type;
		}

		/// <summary>
		/// 速度率を設定する
		/// </summary>
		public void SetSpeedRate(float speed)
		{
			m_speed_rate = speed;
		}

        /// <summary>
        /// スプライト変更コールバックを設定する
        /// </summary>
        public void SetSpriteChangeFunc(SpriteChangeFunc func)
        {
            OnSpriteChange = func;
        }

        /// <summary>
        /// デフォルトスプライト変更コールバックを設定する
        /// </summary>
        public static void SetDefaultSpriteChangeFunc(SpriteChangeFunc func)
        {
            OnDefaultSpriteChange = func;
        }

        /// <summary>
        /// デフォルトBGMコールバックを設定する
        /// </summary>
        public static void SetDefaultBGMFunc(BGMPlay func)
        {
            OnDefaultBGMPlay = func;
        }

        /// <summary>
        /// デフォルトSEコールバックを設定する
        /// </summary>
        public static void SetDefaultSEFunc(SoundPlay func)
        {
            OnDefaultSEPlay = func;
        }

        /// <summary>
        /// デフォルト音声コールバックを設定する
        /// </summary>
        public static void SetDefaultVoiceFunc(SoundPlay func)
        {
            OnDefaultVoicePlay = func;
        }

        /// <summary>
        /// 個別BGMコールバックを設定する
        /// </summary>
        public void SetBGMFunc(BGMPlay func)
        {
            OnBGMPlay = func;
        }

        /// <summary>
        /// 個別SEコールバックを設定する
        /// </summary>
        public void SetSEFunc(SoundPlay func)
        {
            OnSEPlay = func;
        }

        /// <summary>
        /// 個別音声コールバックを設定する
        /// </summary>
        public void SetVoiceFunc(SoundPlay func)
        {
            OnVoicePlay = func;
        }

        /// <summary>
        /// アニメーションオブジェクトを設定する
        /// </summary>
        public void SetObject(GameObject obj)
        {
            // Caches the sprite and UIWidget components of obj. Either may be null, and the sprite
            // and widget commands check for that before use.
            m_object = obj;
            m_sprite = aeGameObject.GetComponent<aeNGUISpriteExtend>(m_object);
			m_widget = aeGameObject.GetComponent<UIWidget>(m_object);
        }

        /// <summary>
        /// アニメーションを再生する
        /// </summary>
        public void Play(string animation_name)
        {
            // Resets time, shake state, position and all flags so the named sequence starts from
            // its first command. The name need not be registered, in which case IsPlayEnd reports
            // true.
            m_time = 0.0f;
            m_animation_name = animation_name;
            m_shake.shake_time = 0.0f;
            m_shake.shake_timer = 0.0f;
            m_shake.shake_move = Vector2.zero;

            m_current_param.Clear();

            m_state_flag.Clear();
            m_command_flag.Clear();
            m_flag.Clear();

            if (m_random == null)
            {
                m_random = new aeRandom.aeXorShiftGenerator();
            }
        }

        /// <summary>
        /// アニメーションをシークエンスに追加する
        /// </summary>
        public void AddSequence(string key, ae2DAnimationSequenceCommand[] sequence)
        {
            // A duplicate key is ignored, so the first array stays registered. After Dispose this
            // does nothing.
            if (m_commands == null || m_commands.ContainsKey(key)) {
                return;
            }

            m_commands.Add(key, sequence);
        }

        /// <summary>
        /// アニメーション終了を判定する
        /// </summary>
        public bool IsPlayEnd()
        {
            // Also true when the current name has no registered sequence, which makes Execution do
            // nothing until a valid Play.
            return (!m_commands.ContainsKey(m_animation_name) || m_state_flag.Check((int)eState.PlayEnd));
        }

        /// <summary>
        /// アニメーション実行を更新する
        /// </summary>
        public void Execution()
        {
            if (IsPlayEnd()) {
                return;
            }

			// The frame delta is scaled by the instance rate and by the global rate for
			// m_speed_type. For example, delta 0.016, rate 2 and global rate 1 advance time by
			// 0.032.
			m_time += aeUnityEngine.aeTime.GetDeltaTime() * m_speed_rate * aeSpeedRate.GetRate(m_speed_type);

			// This is the normal update, so sound commands are played.
			UpdateCommand(false);

            // The timer is reduced by the same scaled delta. On the frame it reaches zero,
            // ShakeCamera is still called and removes the last offset.
            if (m_shake.shake_timer > 0.0f)
            {
                m_shake.shake_timer -= aeUnityEngine.aeTime.GetDeltaTime() * m_speed_rate * aeSpeedRate.GetRate(m_speed_type);

                ShakeCamera();
            }

            //終了チェック
            m_state_flag.Set((int)eState.PlayEnd, (m_current_param.index >= m_commands[m_animation_name].Length && m_shake.shake_timer <= 0.0f));
        }

        /// <summary>
        /// アニメーションをスキップして実行する
        /// </summary>
        public float Skip(float time)
        {
            // Returns -1 when no registered animation is selected.
            if (m_animation_name == null || m_commands.ContainsKey(m_animation_name) == false) {
                return (-1.0f);
            }

            ae2DAnimationSequenceCommand[] sequence = m_commands[m_animation_name];

            // Works on a copy, so the live position is advanced only by UpdateCommand below.
            stCurrent work = stCurrent.Clone(m_current_param);
            int i = work.index;
            float skip_time = time;
            // Scans the remaining commands for the first unrun SetPosition or SetPositionPivot
            // with a nonzero BEGIN_TIME, and that time replaces the requested one even if it lies
            // beyond it. For example, time 5 with such a command at 2 yields 2, and with one at 8
            // yields 8. If none is found, the requested time is used.
            for (; i < sequence.Length; i++)
            {
                // Commands already marked in m_command_flag are passed over.
                if (m_command_flag.Check(work.flag_point, i))
                    continue;

                switch(sequence[i].COMMAND)
                {
                    case ae2DAnimationSequenceCommand.eCommand.SetPosition:
                    case ae2DAnimationSequenceCommand.eCommand.SetPositionPivot:
                        if (sequence[i].BEGIN_TIME != 0.0f)
                        {
                            skip_time = sequence[i].BEGIN_TIME;
                        }
                        break;
                }

                if (skip_time != time)
                {
                    break;
                }

                if (++work.command_count >= FLAG_BIT_MAX)
                {
                    work.flag_point++;
                    work.command_count = 0;
                }
            }

            float old_time = m_time;    //時間を退避

            // Runs every command up to skip_time with sounds suppressed, while visual commands
            // still apply.
            m_time = skip_time;
            UpdateCommand(true);

            if (m_shake.shake_timer > 0.0f)
            {
                m_shake.shake_timer -= (time - (old_time * m_speed_rate * aeSpeedRate.GetRate(m_speed_type)));
                ShakeCamera();
            }

            //終了チェック
            m_state_flag.Set((int)eState.PlayEnd, (m_current_param.index >= m_commands[m_animation_name].Length && m_shake.shake_timer <= 0.0f));

            // Returns the time actually reached, so callers can see when it differs from the one
            // they requested.
            return (skip_time);
        }

        /// <summary>
        /// アニメーションを指定時間で実行を更新する
        /// </summary>
        public void Sampling(float time)
        {
            // Same guard as Skip, but without a return value.
            if (m_animation_name == null || m_commands.ContainsKey(m_animation_name) == false) {
                return;
            }

            float old_time = m_time * m_speed_rate;     //時間を退避

            // Jumps straight to time. Commands already run are not run again because UpdateCommand
            // starts at the saved index, so sampling an earlier time changes nothing.
            m_time = time;
            UpdateCommand(true);

            if (m_shake.shake_timer > 0.0f)
            {
                m_shake.shake_timer -= (time - (old_time * m_speed_rate * aeSpeedRate.GetRate(m_speed_type)));
                ShakeCamera();
            }
        }

        /// <summary>
        /// コマンドフラグがオンかどうか判定する
        /// </summary>
        public bool IsFlagOn(int index)
        {
            // Uses the same encoding as the Flag command, so index 37 reads word 1, bit 5.
            int point = index / 32;
            int bit = index % 32;

            return (m_flag.Check(point, bit));
        }
        #endregion
        #region ヘルパ関数

        /// <summary>
        /// コマンドを更新する
        /// </summary>
        private void UpdateCommand(bool skip)
		{
			// Throws if the current name is not registered, which is why every caller checks
			// first.
			ae2DAnimationSequenceCommand[] sequence = m_commands[m_animation_name];

			int i = m_current_param.index;

			for(; i < sequence.Length; i++)
			{
				// The loop stops at the first command still in the future, so the array must be
				// ordered by BEGIN_TIME. Otherwise a later entry with an earlier time waits for
				// the one before it.
				if (m_time < sequence[i].BEGIN_TIME) {
					break;
				}
				// Every command whose time has come runs in this one call, so a large time step
				// executes several at once.
				switch(sequence[i].COMMAND)
				{
					case ae2DAnimationSequenceCommand.eCommand.Bgm:             //BGM再生
						{
							// Sound commands are suppressed during Skip and Sampling, so jumping
							// ahead does not replay audio.
							if (skip == false) {
								if (OnBGMPlay != null)
									OnBGMPlay(sequence[i].SOUND_FILE, sequence[i].FADE_TIME);
								else if (OnDefaultBGMPlay != null)
									OnDefaultBGMPlay(sequence[i].SOUND_FILE, sequence[i].FADE_TIME);
							}
						}
						break;

					case ae2DAnimationSequenceCommand.eCommand.Se:              //SE再生
						{
							if (skip == false) {
								if (OnSEPlay != null)
									OnSEPlay(sequence[i].SOUND_FILE);
								else if (OnDefaultSEPlay != null)
									OnDefaultSEPlay(sequence[i].SOUND_FILE);
							}
						}
						break;

					case ae2DAnimationSequenceCommand.eCommand.Voice:           //音声再生
						{
							if (skip == false) {
								if (OnVoicePlay != null)
									OnVoicePlay(sequence[i].SOUND_FILE);
								else if (OnDefaultVoicePlay != null)
									OnDefaultVoicePlay(sequence[i].SOUND_FILE);
							}
						}
						break;

					// Hands the change to a callback, passing the atlas name rather than the ATLAS
					// reference.
					case ae2DAnimationSequenceCommand.eCommand.SpriteChangeOnScript:    //スプライト差し替え
						{
							if (OnSpriteChange != null)
								OnSpriteChange(m_sprite, sequence[i].ATLAS_FILE, sequence[i].SPRITE_FILE);
							else if (OnDefaultSpriteChange != null)
								OnDefaultSpriteChange(m_sprite, sequence[i].ATLAS_FILE, sequence[i].SPRITE_FILE);
						}
						break;

					// Sets both the ATLAS reference and the sprite name, whereas SpriteChange
					// below only changes the name.
					case ae2DAnimationSequenceCommand.eCommand.AtlasChange:
						{
							if (m_sprite != null) {
								m_sprite.atlas = sequence[i].ATLAS;
								m_sprite.spriteName = sequence[i].SPRITE_FILE;
							}
						}
						break;
						
					case ae2DAnimationSequenceCommand.eCommand.SpriteChange:
						{
							if (m_sprite != null) {
								m_sprite.spriteName = sequence[i].SPRITE_FILE;
							}
						}
						break;
						
					// Overwrites the whole shake state, so a new shake replaces one still running.
					case ae2DAnimationSequenceCommand.eCommand.CameraShake:     //カメラ振動
						{
							// The camera is looked up only once per instance.
							SetCameraTransform();
                            m_shake.shake_time = sequence[i].SHAKE_TIME;
                            m_shake.shake_timer = sequence[i].SHAKE_TIME;

                            m_shake.shake_type = sequence[i].SHAKE_TYPE;
                            m_shake.shake_attenuation = sequence[i].SHAKE_ATTENUATION;
                            m_shake.shake_move = Vector2.zero;
                            // Power is applied only on the axes the type names. For None no case
                            // matches, and shake_power keeps its earlier values.
                            switch (m_shake.shake_type)
                            {
                                case aeAnimationSequenceCommand.eShakeType.Horizon:     //横だけ
                                    m_shake.shake_power.x = sequence[i].SHAKE_POWER;
                                    m_shake.shake_power.y = 0.0f;
                                    break;

                                case aeAnimationSequenceCommand.eShakeType.Vertical:    //縦だけ
                                    m_shake.shake_power.x = 0.0f;
                                    m_shake.shake_power.y = sequence[i].SHAKE_POWER;
                                    break;

                                case aeAnimationSequenceCommand.eShakeType.Both:        //縦横
                                    m_shake.shake_power.x = sequence[i].SHAKE_POWER;
                                    m_shake.shake_power.y = sequence[i].SHAKE_POWER;
                                    break;
                            }
						}
						break;

					case ae2DAnimationSequenceCommand.eCommand.SetPosition:     //位置設定
						{
							Vector3 pos = sequence[i].POSITION;
							// SCREEN_ADJUST bits: 1 subtracts and 2 adds the horizontal screen
							// adjust, with 1 winning if both are set; 4 adds and 8 subtracts the
							// vertical one, with 4 winning. For example, the value 5 moves x by
							// -adjust.x and y by +adjust.y.
							if ((sequence[i].SCREEN_ADJUST & 1) != 0) {
								pos.x -= aeViewPort.GetScreenAdjust().x;
							} else if ((sequence[i].SCREEN_ADJUST & 2) != 0) {
								pos.x += aeViewPort.GetScreenAdjust().x;
							}
							if ((sequence[i].SCREEN_ADJUST & 4) != 0) {
								pos.y += aeViewPort.GetScreenAdjust().y;
							} else if ((sequence[i].SCREEN_ADJUST & 8) != 0) {
								pos.y -= aeViewPort.GetScreenAdjust().y;
							}
							aeGameObject.SetLocalPosition(m_object, pos);
						}
						break;

					// Same as SetPosition, except that it first sets the widget pivot when a
					// widget exists.
					case ae2DAnimationSequenceCommand.eCommand.SetPositionPivot:     //位置・ピボット設定
						{
							if (m_widget != null) {
								m_widget.pivot = sequence[i].PIVOT;
							}

							Vector3 pos = sequence[i].POSITION;
							if ((sequence[i].SCREEN_ADJUST & 1) != 0) {
								pos.x -= aeViewPort.GetScreenAdjust().x;
							} else if ((sequence[i].SCREEN_ADJUST & 2) != 0) {
								pos.x += aeViewPort.GetScreenAdjust().x;
							}
							if ((sequence[i].SCREEN_ADJUST & 4) != 0) {
								pos.y += aeViewPort.GetScreenAdjust().y;
							} else if ((sequence[i].SCREEN_ADJUST & 8) != 0) {
								pos.y -= aeViewPort.GetScreenAdjust().y;
							}
							aeGameObject.SetLocalPosition(m_object, pos);
						}
						break;

					case ae2DAnimationSequenceCommand.eCommand.SetEulerAngle:
						{
							aeGameObject.SetLocalEulerAngles(m_object, sequence[i].EULER_ANGLE);
						}
						break;

					case ae2DAnimationSequenceCommand.eCommand.SetScale:        //スケール設定
						{
                            aeGameObject.SetLocalScale(m_object, sequence[i].SCALE);
						}
						break;

                    case ae2DAnimationSequenceCommand.eCommand.SetPivot:
                        {
                            if (m_widget != null)
                            {
                                m_widget.pivot = sequence[i].PIVOT;
                            }
                        }
                        break;

                    case ae2DAnimationSequenceCommand.eCommand.Active:
                        {
                            aeGameObject.SetActive(m_object, sequence[i].ACTIVE_FLAG);
                        }
                        break;

                    case ae2DAnimationSequenceCommand.eCommand.SetColor:
                        {
                            if(m_widget != null)
                            {
                                m_widget.color		= sequence[i].COLOR;
								// Also passes the colour to an ae2DAnimationComponent on the
								// widget's object, when one is present.
								ae2DAnimationComponent comp = aeGameObject.GetComponent<ae2DAnimationComponent>(m_widget.gameObject);
								if(comp != null)
								{
									comp.SetColor(m_widget.color);
								}
                            }
                        }
                        break;

					case ae2DAnimationSequenceCommand.eCommand.Flag:            //フラグ
						{
							// int.MinValue is the sign bit, which chooses on or off; the remaining
							// bits give the word (>> 5) and the bit (& 31). For example, the sign
							// bit plus 37 turns on word 1, bit 5, while plain 37 turns that bit
							// off.
							int point = int.MinValue;
							int set_point = (sequence[i].FLAG_DATA & ~point) >> 5;
							int bit = sequence[i].FLAG_DATA & FLAG_BIT_MAX;
							if ((sequence[i].FLAG_DATA & point) != 0) {
								m_flag.On(set_point, bit);
							} else {
								m_flag.Off(set_point, bit);
							}
						}
						break;

                    case ae2DAnimationSequenceCommand.eCommand.SetDepth:
						{
                            if (m_widget != null)
                            {
                                m_widget.depth = sequence[i].DEPTH;
                            }
						}
						break;

                    case ae2DAnimationSequenceCommand.eCommand.SetDimensions:
						{
                            if (m_widget != null)
                            {
                                // The casts truncate, so 100.7 becomes 100.
                                m_widget.width = (int)sequence[i].DIMENSIONS.x;
                                m_widget.height = (int)sequence[i].DIMENSIONS.y;
                            }
						}
						break;

                }

                // Marks command i as run by setting bit i at the current flag_point.
                m_command_flag.On(m_current_param.flag_point, i);

                m_current_param.index++;

				// After every FLAG_BIT_MAX (31) commands, the word position advances and the count
				// restarts.
				if (++m_current_param.command_count >= FLAG_BIT_MAX)
				{
					m_current_param.flag_point++;
					m_current_param.command_count = 0;
				}
			}
		}

		/// <summary>
		/// カメラをシェイクする
		/// </summary>
		private void ShakeCamera()
		{
            // Once the timer has run out, the last random offset is taken back so the camera
            // returns to where it was.
            if (m_shake.shake_timer <= 0.0f)
            {
                if (m_camera_transform != null) {
                    m_camera_transform.localPosition = new Vector3(m_camera_transform.localPosition.x - m_shake.shake_move.x, m_camera_transform.localPosition.y - m_shake.shake_move.y, m_camera_transform.localPosition.z);
                }
				return;
            }

            // Progress runs from 0 to 1. For example, shake_time 1 and a timer of 0.75 give 0.25.
            float rate = (m_shake.shake_time - m_shake.shake_timer) / m_shake.shake_time;

            // Attenuation lerps the stored power toward zero on each call, so the decay compounds:
            // power 8 at rate 0.25 becomes 6, and the next call starts from 6.
            if (m_shake.shake_attenuation)
            {
                m_shake.shake_power.x = Mathf.Lerp(m_shake.shake_power.x, 0, rate);
                m_shake.shake_power.y = Mathf.Lerp(m_shake.shake_power.y, 0, rate);
            }

            // Uses the shared generator, so Play must have run at least once.
            float x_set = m_random.Range(-m_shake.shake_power.x, m_shake.shake_power.x);
            float y_set = m_random.Range(-m_shake.shake_power.y, m_shake.shake_power.y);

            // Removes the previous offset before adding the new one, so offsets do not accumulate.
            if (m_camera_transform != null) {
                m_camera_transform.localPosition = new Vector3(m_camera_transform.localPosition.x - m_shake.shake_move.x + x_set, m_camera_transform.localPosition.y - m_shake.shake_move.y + y_set, m_camera_transform.localPosition.z);
            }

            m_shake.shake_move.x = x_set;
            m_shake.shake_move.y = y_set;
		}

		/// <summary>
		/// カメラのトランスフォームをセットする
		/// </summary>
		private void SetCameraTransform()
		{
			// Keeps the first camera found. If none is found, the shake still times out but moves
			// nothing.
			if (m_camera_transform != null) return;

            // Searches the parents of m_object for an NGUI UICamera.
            UICamera camera = aeGameObject.GetParentComponent<UICamera>(m_object);
			if (camera != null)
			{
				m_camera_transform = camera.transform;
			}
		}

		#endregion
	}
}
