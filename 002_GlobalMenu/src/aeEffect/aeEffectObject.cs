/*
 * Runs one effect instance from set-up until it goes back to the cache. Create takes the prefab
 * instance from aeGameObjectCache or loads it, records the authored particle and animation speeds,
 * and places the object under a root, under a panel or in the world. Execution is called each
 * frame and returns true once the life timer, a finished fade-out or having no object ends the
 * effect. Release restores the authored speeds, deactivates the object and registers it back under
 * its path. SetAnimationSpeed fills the two speed arrays and SetPlaySpeed reads them, both walking
 * the hierarchy in the same order.
 */
using UnityEngine;
using aeUnityEngine;

namespace aeEffect
{
	public class aeEffectObject : aeBase
	{
		/// <summary>
		/// 前のポインタ
		/// </summary>
		private int m_prev_id;
		/// <summary>
		/// 次のポインタ
		/// </summary>
		private int m_next_id;
		/// <summary>
		/// フラグ
		/// </summary>
		private aeFlag m_flag;
		/// <summary>
		/// ハンドルID
		/// </summary>
		private long m_handle_id;
		/// <summary>
		/// ゲームオブジェクト
		/// </summary>
		private GameObject m_object;
		/// <summary>
		/// TRANSFORM
		/// </summary>
		private Transform m_transform;
		/// <summary>
		/// データ
		/// </summary>
		private aeEffectData m_data;
		/// <summary>
		/// ビルボード
		/// </summary>
		private Transform m_bii_borad_transform;
		/// <summary>
		/// 命
		/// </summary>
		private float m_life;
		/// <summary>
		/// 一時倍率
		/// </summary>
		private float m_temp_speed_rate;
		/// <summary>
		/// パーティクルの再生速度
		/// </summary>
		private float[] m_particle_speeds;
		/// <summary>
		/// アニメーションの再生速度
		/// </summary>
		private float[] m_animation_speeds;
		/// <summary>
		/// フェード処理
		/// </summary>
		private struct Fade
		{
			/// <summary>
			/// 時間
			/// </summary>
			public float Time;
			/// <summary>
			/// 計測時間
			/// </summary>
			public float Timer;
			/// <summary>
			/// アルファ開始値
			/// </summary>
			public float AlphaStart;
			/// <summary>
			/// アルファ終了値
			/// </summary>
			public float AlphaEnd;
			/// <summary>
			/// 検索対象
			/// </summary>
			public string SerchMaterialName;

		};
		private Fade m_fade_in;
		private Fade m_fade_out;

		public delegate void CallBack();
		/// <summary>
		/// Set by Create and invoked by Release, which then clears it, so it runs at most once per
		/// Create.
		/// </summary>
		public CallBack m_call_back_release;

		/// <summary>
		/// フラグ
		/// </summary>
		private enum eFlag
		{
			/// <summary>
			/// 使用中
			/// </summary>
			Active,
			/// <summary>
			/// 生存時間計測中
			/// </summary>
			LifeTimer,
			/// <summary>
			/// ポーズ
			/// </summary>
			Pause,
			/// <summary>
			/// フェードイン中
			/// </summary>
			FadeIn,
			/// <summary>
			/// フェードアウト中
			/// </summary>
			FadeOut,
			/// <summary>
			/// 最初か終端か
			/// </summary>
			StartOrEnd,
		};

		public aeEffectObject()
		{
			// Release invokes this callback when it is set, so clearing it first keeps
			// construction from running one; Release then sets up the released state, including a
			// speed rate of -1.
			m_call_back_release = null;
			Release();
		}
		/// <summary>
		/// create
		/// </summary>
		public void Create()
		{
			m_flag = new aeFlag();

			// This gives a placeholder with no object and no data: IsActive is true, Execution
			// returns false without touching m_object, Pause fails and IsAutoDelete is false.
			m_flag.On((int)eFlag.StartOrEnd);
		}
		/// <summary>
		/// create
		/// </summary>
		public bool Create(
			long handle_id/*ハンドルID*/,
			aeEffectData data/*データ*/,
			GameObject root_object/*親*/,
			long panel_handle_id/*パネル*/,
			Vector3 position/*座標*/,
			Vector3 rotation/*回転*/,
			Vector3 scale/*挙動*/,
			GameObject bill_bord,/*ビルボード*/
			CallBack release_call_back
		)
		{
			// cache

			m_object = aeGameObjectCache.GetGameObject(
					0,
					data.GetPath()
				);
			// The cache is looked up with key 0 and the path, the same pair Release registers
			// under; only on a miss is the prefab loaded with the entry's cache type.
			if (m_object == null)
			{
				m_object = aeResource.Load<GameObject>(
					data.GetCacheType(),
					data.GetPath(),
					true
				);
			}
			else
			{
				// cache有効
				aeGameObject.SetActive(
						m_object,
						true
					);
			}

			// Returns before the flags, data or handle are set.
			if (m_object == null)
			{
				return false;
			}



			m_transform = m_object.transform;


			m_handle_id = handle_id;

			// flag
			m_flag = new aeFlag();
			// Active must be on before SetAnimationSpeed, which returns at once when IsActive is
			// false.
			m_flag.On((int)eFlag.Active);

			// Records the speeds the instance has now as its base speeds, which every later
			// SetPlaySpeed multiplies.
			SetAnimationSpeed();

			if (data.IsAutoDelete() == false)
			{
				// 壊さない
				aeGameObject.DontDeleteOnLoad(m_object);
			}

			// 生存時間計測開始
			m_life = data.GetLife();
			// A life at or below zero starts no timer, so Execution then reports an end only after
			// a finished fade-out or when the object is gone.
			if (m_life > 0.0f)
			{
				m_flag.On((int)eFlag.LifeTimer);
			}

			m_data = data;

			m_bii_borad_transform = bill_bord != null ? bill_bord.transform : null;

			m_call_back_release = release_call_back;

			bool attach = false;

			// Table offsets add to the caller's position and rotation. Scale multiplies per axis
			// and is skipped when the table scale is one, so a table scale of (2,1,1) with a
			// caller scale of (3,3,3) gives (6,3,3).
			position += m_data.GetPosition();
			rotation += m_data.GetAngle();
			scale = m_data.GetScale() == Vector3.one ? scale : new Vector3(
				scale.x * m_data.GetScale().x,
				scale.y * m_data.GetScale().y,
				scale.z * m_data.GetScale().z
			);
			// Generate param
			if (root_object != null)
			{
				// With no attach name the root itself is the target. Attached effects become its
				// children and take local values. Other effects add the root's local position and
				// angles, multiply by its local scale and are then placed in world space.
				if (m_data.GetAttachName() == string.Empty)
				{
					if (m_data.IsAttach())
					{
						//	add child
						aeGameObject.AddChild(
							root_object,
							m_object
						);
						attach = true;
					}
					else
					{
						position += root_object.transform.localPosition;
						rotation += root_object.transform.localEulerAngles;
						scale = root_object.transform.localScale == Vector3.one ? scale : new Vector3(
							scale.x * root_object.transform.localScale.x,
							scale.y * root_object.transform.localScale.y,
							scale.z * root_object.transform.localScale.z
						);
					}
				}
				else
				{
					// Stops at the first object whose name matches. With no match, nothing is
					// attached or added, and the effect is placed in world space with the values
					// gathered so far.
					foreach (var game_object in aeGameObject.GetAllObjects(root_object))
					{
						if (m_data.GetAttachName() == game_object.name)
						{
							if (m_data.IsAttach())
							{
								//	add child
								aeGameObject.AddChild(
									game_object,
									m_object
								);
								attach = true;
							}
							else
							{
								position += game_object.transform.localPosition;
								rotation += game_object.transform.localEulerAngles;
								scale = game_object.transform.localScale == Vector3.one ? scale : new Vector3(
									scale.x * game_object.transform.localScale.x,
									scale.y * game_object.transform.localScale.y,
									scale.z * game_object.transform.localScale.z
								);
							}
							break;
						}
					}

				}

			}
			else
			{
				// Without a root, a panel handle of -1 means no panel; with neither, the
				// accumulated values go straight to world space.
				if (panel_handle_id != -1)
				{
					if (m_data.IsAttach())
					{
						//	add child
						aeLayerManager.SetGameObjectToPanel(
							panel_handle_id,
							m_object
						);
						attach = true;
					}
					else
					{
						position += aeLayerManager.GetPanelLocalPosition(panel_handle_id);
						rotation += aeLayerManager.GetPanelLocalEulerAngle(panel_handle_id);
						scale = aeLayerManager.GetPanelLocalScale(panel_handle_id) == Vector3.one ? scale : new Vector3(
							scale.x * aeLayerManager.GetPanelLocalScale(panel_handle_id).x,
							scale.y * aeLayerManager.GetPanelLocalScale(panel_handle_id).y,
							scale.z * aeLayerManager.GetPanelLocalScale(panel_handle_id).z
						);

					}
				}
			}
			// Attached effects get local position and angles; detached ones get world position and
			// angles, while scale is set as local in both cases.
			if (attach == true)
			{
				aeGameObject.SetLocalPosition(
					m_transform,
					position
				);
				aeGameObject.SetLocalEulerAngles(
					m_transform,
					rotation
				);
				aeGameObject.SetLocalScale(
					m_transform,
					scale
				);
			}
			else
			{
				aeGameObject.SetWorldPosition(
					m_transform,
					position
				);
				aeGameObject.SetWorldEulerAngles(
					m_transform,
					rotation
				);
				aeGameObject.SetLocalScale(
					m_transform,
					scale
				);
			}

			return true;
		}
		/// <summary>
		/// release
		/// </summary>
		public void Release()
		{
			SetPrevID(-1);
			SetNextID(-1);



			// Runs before the object is deactivated and cached, so the callback still sees it
			// active and in place.
			if (m_call_back_release != null)
			{
				m_call_back_release();
			}

			if (m_object != null)
			{
				// Put the authored speeds back before caching so the next Create records them as base speeds.
				if (m_particle_speeds != null && m_animation_speeds != null)
				{
					SetPlaySpeed(1.0f);
				}
				// cache
				aeGameObject.SetActive(
					m_object,
					false
				);
				// Uses the same key 0 and path that Create looks up, so a later Create of this
				// path can take this instance back.
				aeGameObjectCache.Regist(
					0,
					m_data.GetPath(),
					m_object
				);

				m_object = null;
			}
			m_transform = null;

			if (m_flag != null)
			{
				m_flag.Clear();
				m_flag = null;
			}

			m_handle_id = -1;

			m_life = 0;
			// -1 makes the next SetPlaySpeed apply its rate unless that rate is exactly -1.
			m_temp_speed_rate = -1;

			m_data = null;

			if (m_particle_speeds != null)
			{
				m_particle_speeds = null;
			}
			if (m_animation_speeds != null)
			{
				m_animation_speeds = null;
			}

			m_bii_borad_transform = null;

			m_call_back_release = null;

		}

		private void SetAnimationSpeed()
		{
			// Needs an object and the Active or StartOrEnd flag; when it returns here, both speed
			// arrays stay null.
			if (m_object == null || IsActive() == false)
			{
				return;
			}
			int particle_count = 0;
			int animation_count = 0;


			// 数える
			foreach (var game_object in aeGameObject.GetAllObjects(m_object))
			{
				if (game_object == null)
				{
					continue;
				}

				ParticleSystem particle = aeGameObject.GetComponent<ParticleSystem>(game_object);
				if (particle != null)
				{
					particle_count++;
				}

				Animation anim = aeGameObject.GetComponent<Animation>(game_object);
				if (anim != null)
				{
					// The first pass sizes the arrays with one slot per ParticleSystem and one per
					// clip of each Animation, so two particle objects and one Animation with three
					// clips give lengths 2 and 3.
					animation_count += anim.GetClipCount();
				}
			}

			m_particle_speeds = new float[particle_count];
			m_animation_speeds = new float[animation_count];


			// The second pass fills the slots in the same hierarchy order that SetPlaySpeed walks,
			// so the particle systems and clips under the object must stay the same between Create
			// and Release.
			particle_count = 0;
			animation_count = 0;
			// セットする
			foreach (var game_object in aeGameObject.GetAllObjects(m_object))
			{
				if (game_object == null)
				{
					continue;
				}

				ParticleSystem particle = aeGameObject.GetComponent<ParticleSystem>(game_object);
				if (particle != null)
				{
					m_particle_speeds[particle_count++] = particle.playbackSpeed;
				}

				Animation anim = aeGameObject.GetComponent<Animation>(game_object);
				if (anim != null)
				{
					foreach (AnimationState state in anim)
					{
						m_animation_speeds[animation_count++] = state.speed;
					}
				}
			}
		}

		public bool IsActive()
		{
			return m_flag != null ? m_flag.Check((int)eFlag.Active) || m_flag.Check((int)eFlag.StartOrEnd) : false;
		}
		public long GetHandleID()
		{
			return m_handle_id;
		}

		public int GetPrevID()
		{
			return m_prev_id;
		}
		public void SetPrevID(int prev_id)
		{
			m_prev_id = prev_id;
		}
		public int GetNextID()
		{
			return m_next_id;
		}
		public void SetNextID(int next_id)
		{
			m_next_id = next_id;
		}

		public bool IsAutoDelete()
		{
			return m_data != null && !m_flag.Check((int)eFlag.StartOrEnd) ? m_data.IsAutoDelete() : false;
		}

		public int GetPriority()
		{
			return m_data != null ? m_data.GetPriority() : -1;
		}

		public bool Execution()
		{
			// A placeholder never finishes; false means keep running and true means the effect is
			// done.
			if (m_flag.Check((int)eFlag.StartOrEnd))
			{
				return false;
			}

			// オブジェクトが無かったら終了します
			if (m_object == null)
			{
				return true;
			}

			// Global rate for the entry's rate type times its play speed; at a rate of 0.5 and a
			// play speed of 1, a life of 1.0 lasts two seconds.
			float play_speed = GetPlaySpeed();
			if (m_flag.Check((int)eFlag.LifeTimer) && m_flag.Check((int)eFlag.Pause) == false)
			{
				// Life drains only while not paused; Cut's 0.4 at speed 1 and 60 frames a second
				// ends after about 24 frames.
				m_life -= aeTime.GetDeltaTime() * play_speed;
				if (m_life <= 0)
				{
					return true;
				}
			}

			// パーティクルをとめよう
			SetPlaySpeed(m_flag.Check((int)eFlag.Pause) ? 0.0f : play_speed);


			// フェードアウト
			if (m_flag.Check((int)eFlag.FadeOut))
			{

				// Fades advance even while paused, because play_speed does not include the Pause
				// flag; that flag only drives the rate of 0 passed to SetPlaySpeed.
				m_fade_out.Timer += aeTime.GetDeltaTime() * play_speed;

				// Mathf.Lerp clamps its fraction to 0..1, so Time 0.5, Timer 0.25, start 1 and end
				// 0 give alpha 0.5; a Time of zero or less jumps straight to the end value.
				SetAlpha(Mathf.Lerp(m_fade_out.AlphaStart, m_fade_out.AlphaEnd, m_fade_out.Time > 0.0f ? m_fade_out.Timer / m_fade_out.Time : 1.0f), m_fade_out.SerchMaterialName);

				// Uses >= so that a Time of zero ends the fade, and the effect with it, on the
				// first frame.
				if (m_fade_out.Timer >= m_fade_out.Time)
				{
					//	終了
					m_flag.Off((int)eFlag.FadeOut);
					// Finishing a fade-out ends the effect, so any fade-in running at the same
					// time is not updated this frame. The object goes back to the cache with the
					// alpha the fade started from, so an effect made from it later is visible.
					SetAlpha(m_fade_out.AlphaStart, m_fade_out.SerchMaterialName);
					return true;
				}
			}
			// フェードイン
			if (m_flag.Check((int)eFlag.FadeIn))
			{
				m_fade_in.Timer += aeTime.GetDeltaTime() * play_speed;

				SetAlpha(Mathf.Lerp(m_fade_in.AlphaStart, m_fade_in.AlphaEnd, m_fade_in.Time > 0.0f ? m_fade_in.Timer / m_fade_in.Time : 1.0f), m_fade_in.SerchMaterialName);

				// A finished fade-in only clears its flag; the alpha stays at the end value and
				// the effect keeps running.
				if (m_fade_in.Timer >= m_fade_in.Time)
				{
					//	終了
					m_flag.Off((int)eFlag.FadeIn);
				}
			}


			if (m_bii_borad_transform != null)
			{
				
				m_transform.LookAt(m_bii_borad_transform.position);
			}

			return false;
		}

		private float GetPlaySpeed()
		{
			return aeSpeedRate.GetRate(m_data.GetSpeedRate()) * m_data.GetPlaySpeed();
		}

		public bool Pause()
		{
			// Fails for a placeholder or when the entry's pause level is at or above the task
			// manager's pause value: at a global pause of 10, a level 0 effect pauses and a level
			// 15 input effect does not.
			if (m_flag.Check((int)eFlag.StartOrEnd) || m_data.GetPauseLevel() >= aeObjectTaskManager.GetInstance().GetPause())
			{
				return false;
			}

			m_flag.On((int)eFlag.Pause);
			return true;
		}
		public void Resume()
		{
			m_flag.Off((int)eFlag.Pause);
		}

		private void SetPlaySpeed(float rate)
		{
			// Skips the walk when the rate has not changed, so Execution pays for it only on a
			// pause, a resume or a rate change.
			if (m_temp_speed_rate == rate)
			{
				return;
			}

			int particle_count = 0;
			int animation_count = 0;
			// セットする
			foreach (var game_object in aeGameObject.GetAllObjects(m_object))
			{
				if (game_object == null)
				{
					continue;
				}

				ParticleSystem particle = aeGameObject.GetComponent<ParticleSystem>(game_object);
				if (particle != null)
				{
					// Scales the base speed recorded at Create rather than the current one, so
					// rates do not compound: a base of 2 at rate 0.5 gives 1.
					particle.playbackSpeed = m_particle_speeds[particle_count++] * rate;
				}

				Animation anim = aeGameObject.GetComponent<Animation>(game_object);
				if (anim != null)
				{
					foreach (AnimationState state in anim)
					{
						state.speed = m_animation_speeds[animation_count++] * rate;
					}
				}
			}

			m_temp_speed_rate = rate;
		}

		public Vector3 GetLocalPosition()
		{
			return aeGameObject.GetLocalPosition(m_transform);
		}
		public void SetLocalPosition(Vector3 position)
		{
			aeGameObject.SetLocalPosition(
					m_transform,
					position
				);
		}



		/// <summary>
		/// Set Color
		/// </summary>
		public void SetColor(Color color, string serch_material_name)
		{
			aeMaterial.SetMaterialColor(
					aeMaterial.eType.Effect,
					m_object,
					color,
					serch_material_name
				);
		}

		/// <summary>
		/// Get Alpha
		/// </summary>
		public float GetAlpha(string serch_material_name)
		{
			return aeMaterial.GetMaterialAlpha(
					aeMaterial.eType.Effect,
					m_object,
					serch_material_name
				);
		}


		/// <summary>
		/// Set Alpha
		/// </summary>
		public void SetAlpha(float alpha, string serch_material_name)
		{
			if (alpha < 0.0f)
			{
				alpha = 0.0f;
			}
			else if (alpha > 1.0f)
			{
				alpha = 1.0f;
			}

			aeMaterial.SetMaterialAlpha(
					aeMaterial.eType.Effect,
					m_object,
					alpha,
					serch_material_name
				);
		}

		/// <summary>
		/// Fade In
		/// </summary>
		public void FadeIn(float time, float start_alpha, float end_alpha, string serch_material_name)
		{
			if (start_alpha < 0.0f)
			{
				start_alpha = 0.0f;
			}
			else if (start_alpha > 1.0f)
			{
				start_alpha = 1.0f;
			}

			if (end_alpha < 0.0f)
			{
				end_alpha = 0.0f;
			}
			else if (end_alpha > 1.0f)
			{
				end_alpha = 1.0f;
			}

			// A fade-in never lowers alpha: start 0.8 with end 0.3 becomes a fade from 0.3 to 0.3.
			if (start_alpha > end_alpha)
			{
				start_alpha = end_alpha;
			}

			m_flag.On((int)eFlag.FadeIn);
			m_fade_in.Time = time;
			m_fade_in.Timer = 0.0f;
			m_fade_in.AlphaStart = start_alpha;
			m_fade_in.AlphaEnd = end_alpha;
			m_fade_in.SerchMaterialName = serch_material_name;

		}

		/// <summary>
		/// Fade Out
		/// </summary>
		public void FadeOut(float time, float start_alpha, float end_alpha, string serch_material_name)
		{
			if (start_alpha < 0.0f)
			{
				start_alpha = 0.0f;
			}
			else if (start_alpha > 1.0f)
			{
				start_alpha = 1.0f;
			}

			if (end_alpha < 0.0f)
			{
				end_alpha = 0.0f;
			}
			else if (end_alpha > 1.0f)
			{
				end_alpha = 1.0f;
			}

			// A fade-out never raises alpha: start 0.2 with end 0.9 becomes a fade from 0.2 to
			// 0.2.
			if (end_alpha > start_alpha)
			{
				end_alpha = start_alpha;
			}

			m_flag.On((int)eFlag.FadeOut);
			m_fade_out.Time = time;
			m_fade_out.Timer = 0.0f;
			m_fade_out.AlphaStart = start_alpha;
			m_fade_out.AlphaEnd = end_alpha;
			m_fade_out.SerchMaterialName = serch_material_name;

		}

		/// <summary>
		/// Fade Stop
		/// </summary>
		public void FadeStop()
		{
			// Alpha stays wherever the last frame left it.
			m_flag.Off((int)eFlag.FadeIn);
			m_flag.Off((int)eFlag.FadeOut);
		}

		/// <summary>
		/// Is Fade In
		/// </summary>
		public bool IsFadeIn()
		{
			return m_flag.Check((int)eFlag.FadeIn);
		}

		/// <summary>
		/// Is Fade Out
		/// </summary>
		public bool IsFadeOut()
		{
			return m_flag.Check((int)eFlag.FadeOut);
		}

	}
}
