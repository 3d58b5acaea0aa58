/*
 * Gathers small game utilities: a growable list on a plain array, degree-based trigonometry and
 * decay helpers, a plane side test for spheres and boxes, per-category time scaling, multi-word
 * bit flags and array helpers. aeFlag keeps its 32-bit words in an aeList<int> and grows it on
 * demand. aeSpeedRate holds one static rate per category, shared by every caller until SetRate or
 * Initialize changes it. TimeDecayLerp builds on TimeDecay, which samples Sin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Security.Cryptography;
using UnityEngine;

#region aeList
/// <summary>
///	aeLIST<valueType> 独自リスト
/// </summary>
public class aeList<T> : aeBase {
	public delegate int CompareFunc(T left, T right);

	/// <summary>
	/// m_buffer is the storage and m_pointer is both the count and the next free slot; slots from
	/// m_pointer up to capacity hold defaults or stale entries.
	/// </summary>
	T[] m_buffer;
	int m_pointer;

	public aeList(int size = 32)
	{
		m_buffer = new T[size];
	}

	public override void Dispose()
	{
		base.Dispose();
		m_buffer = null;
		m_pointer = 0;
	}

	public int GetCount()
	{
		return m_pointer;
	}

	public void Clear() { m_pointer = 0; }

	[System.Diagnostics.DebuggerStepThrough]
	[System.Diagnostics.DebuggerHidden]
	public IEnumerator<T> GetEnumerator ()
	{
		// After Dispose, or ToArray on an empty list, the buffer is null and enumeration yields
		// nothing.
		if (m_buffer != null)
		{
			for (var index = 0; index < m_pointer; index++) yield return m_buffer[index];
		}
	}

	[System.Diagnostics.DebuggerHidden]
	public T this[int index]
	{
		get
		{
			return m_buffer[index];
		}
		set
		{
			m_buffer[index] = value;
		}
	}

	void Malloc()
	{
		// Capacity doubles with a floor of 32: 1 grows to 32, 32 to 64, 64 to 128.
		var new_buffer = (m_buffer != null) ? new T[Mathf.Max(m_buffer.Length << 1, 32)] : new T[32];
		if (m_buffer != null && m_pointer > 0) m_buffer.CopyTo(new_buffer, 0);
		m_buffer = new_buffer;
	}

	public void Add(T item)
	{
		if (m_buffer == null || m_pointer == m_buffer.Length) Malloc();
		m_buffer[m_pointer++] = item;
	}

	public void Insert (int index, T item)
	{
		if (m_buffer == null || m_pointer == m_buffer.Length) Malloc();
		// Any index outside 0 to count minus one, including count itself or a negative value,
		// appends at the end instead.
		if (-1 < index && index < m_pointer) {
			// Shifts from the end down to index so nothing is overwritten before it moves; the
			// growth above ensures the extra slot.
			for (int i = m_pointer; i > index; --i) m_buffer[i] = m_buffer[i-1];
			m_buffer[index] = item;
			m_pointer++;
		} else Add(item);
	}

	public bool Contains(T item)
	{
		if (m_buffer == null) return false;
		for (var i = 0; i < m_pointer; ++i) if (EqualityComparer<T>.Default.Equals(m_buffer[i], item)) return true;
		return false;
	}

	public int IndexOf(T item)
	{
		if (m_buffer == null) return -1;
		for (var i = 0; i < m_pointer; ++i) if (EqualityComparer<T>.Default.Equals(m_buffer[i], item)) return i;
		return -1;
	}

	public bool Remove(T item)
	{
		if (m_buffer != null)
		{
			EqualityComparer<T> comp = EqualityComparer<T>.Default;
			for (int i = 0; i < m_pointer; ++i)
			{
				if (comp.Equals(m_buffer[i], item))
				{
					// Only the first equal element is removed; the vacated last slot is reset to
					// default so the buffer keeps no reference to it.
					--m_pointer;
					m_buffer[i] = default(T);
					for (var j = i; j < m_pointer; ++j) m_buffer[j] = m_buffer[j+1];
					m_buffer[m_pointer] = default(T);
					return true;
				}
			}
		}
		return false;
	}

	public void RemoveAt(int index)
	{
		if (m_buffer != null && -1 < index && index < m_pointer)
		{
			--m_pointer;
			m_buffer[index] = default(T);
			for (var i = index; i < m_pointer; ++i) m_buffer[i] = m_buffer[i+1];
			m_buffer[m_pointer] = default(T);
		}
	}

	public T Pop()
	{
		if (m_buffer != null && m_pointer != 0)
		{
			// On an empty list default(T) comes back, which cannot be told apart from a stored
			// default value.
			T val = m_buffer[--m_pointer];
			m_buffer[m_pointer] = default(T);
			return val;
		}
		return default(T);
	}

	public T[] ToArray()
	{
		// Returns the list's own trimmed buffer, not a copy: indexer writes show in the returned
		// array until a later Add replaces the buffer, and an empty list returns null.
		Trim();
		return m_buffer;
	}

	void Trim()
	{
		if (m_pointer > 0)
		{
			if (m_pointer < m_buffer.Length)
			{
				T[] array = new T[m_pointer];
				for (var i = 0; i < m_pointer; ++i) array[i] = m_buffer[i];
				m_buffer = array;
			}
		}
		else m_buffer = null;
	}

	[System.Diagnostics.DebuggerHidden]
	[System.Diagnostics.DebuggerStepThrough]
	public void Sort (CompareFunc comparer)
	{
		// Bubble sort that swaps only on a positive comparer result, so equal elements keep their
		// order. Each pass moves start back to near its first swap, skipping the ordered prefix.
		// Example: 1,2,4,3 swaps 4 and 3 in pass one, then pass two finds no swap and stops.
		int start = 0;
		int end = m_pointer - 1;
		bool changed = true;
		while (changed)
		{
			changed = false;
			for (int i = start; i < end; ++i)
			{
				if (comparer(m_buffer[i], m_buffer[i+1]) > 0)
				{
					var temp = m_buffer[i];
					m_buffer[i] = m_buffer[i+1];
					m_buffer[i+1] = temp;
					changed = true;
				}
				else if (!changed) start = (i == 0) ? 0 : i - 1;
			}
		}
	}
}
#endregion

/// <summary>
/// すべての単位は度（degree）で計算する
/// </summary>
#region aeMath
public class aeMath {

	public delegate float GetTimeDecayProgressRate(int count);
	/// <summary>
	/// Sub-steps per simulated second in TimeDecay and VelocityTimeDecay; it is static, so changing
	/// it alters every caller's results.
	/// </summary>
	public static float resolutionTime = 1000.0f;

	/// <summary>
	/// sinを求める（速度優先）
	/// </summary>
	public static float Sin(float angle)
	{
		// Only these exact angles bypass Mathf.Sin, whose float result at 180 degrees is not
		// exactly zero; 360 or -90 still go through it.
		if (angle == 0.0f || angle == 180.0f) return 0.0f;
		else if (angle == 90.0f) return 1.0f;
		else if (angle == 270.0f) return -1.0f;
		return Mathf.Sin(Mathf.Deg2Rad * angle);
	}

	/// <summary>
	///	指定の振幅、サイクル、位相での、その時点の座標を取得
	/// </summary>
	public static float Sin(float amplitude, float cycle, float phase = 0.0f)
	{
		// cycle + phase goes to Mathf.Sin unconverted, so this overload works in radians, unlike
		// the one-argument version.
		return amplitude * Mathf.Sin(cycle + phase);
	}

	/// <summary>
	/// Cosを求める（速度優先）
	/// </summary>
	public static float Cos(float angle)
	{
		if (angle == 90.0f || angle == 270.0f) return 0.0f;
		else if (angle == 0.0f) return 1.0f;
		else if (angle == 180.0f) return -1.0f;
		return Mathf.Cos(Mathf.Deg2Rad * angle);
	}

	/// <summary>
	///	指定の振幅、サイクル、位相での、その時点の座標を取得
	/// </summary>
	public static float Cos(float amplitude, float cycle, float phase = 0.0f)
	{
		return amplitude * Mathf.Cos(cycle + phase);
	}

	public static int RoundToInt(float value)
	{
		// Adds 0.5 and truncates toward zero: 2.5 gives 3, but -1.2 gives 0 and -2.5 gives -2.
		return (int)(value+0.5f);
	}

	/// <summary>
	///	指数関数的減衰を行った場合に求められる重力と時間から位置の差を取得する
	/// </summary>
	public static float TimeDecay(float strength, float deltaTime, GetTimeDecayProgressRate prg = null)
	{
		float secon = deltaTime;
		if (secon > 1.0f) secon = 1.0f;
		int frmax = RoundToInt(secon * resolutionTime);
		float power = (1.0f / resolutionTime) * strength;
		float offset = 0.0f;
		if (prg == null)
		{
			float pi_half = Mathf.PI / 2.0f;
			float coef = pi_half / resolutionTime;
			// Sin(1, pi/2 + x) equals cos x, falling from 1 toward 0 over one second, and each
			// call restarts at i = 0. Example: deltaTime 0.016 gives 16 steps near rate 1, so
			// offset is about 0.016 times strength; a full second at strength 1 gives about 0.64.
			for (int i = 0; i < frmax; i++) offset += (Sin (1.0f, pi_half + (coef * i), 0.0f) * power);
		}
		else
		{
			for (int i = 0; i < frmax; i++) offset += prg(i) * power;
		}
		return offset;
	}

	/// <summary>
	///	指数関数的減衰を行った場合に求められる重力と時間から2座標間を補完する
	/// </summary>
	public static Vector3 TimeDecayLerp(Vector3 from, Vector3 to, float strength, float deltaTime, GetTimeDecayProgressRate prg = null)
	{
		// Vector3.Lerp clamps its factor to 0..1, so a TimeDecay result above 1 lands exactly on
		// to.
		return Vector3.Lerp(from, to, TimeDecay(strength, deltaTime, prg));
	}

	/// <summary>
	/// 指数関数的減衰を行った場合に求められる減速と時間から位置の差を取得する
	/// </summary>
	public static Vector3 VelocityTimeDecay(ref Vector3 velocity, float strength, float deltaTime, float timeVelRate = 1.0f / 1000.0f)
	{
		float secon = deltaTime;
		if (secon > 1.0f) secon = 1.0f;

		float power = 1.0f / resolutionTime;
		int frmax = RoundToInt(secon * resolutionTime);
		Vector3 mov = Vector3.zero;
		// At the default resolution each sub-step keeps 1 - strength/1000 of the velocity:
		// strength 1 over one second leaves 0.999^1000, about 0.37, written back through ref.
		float ds = 1.0f - (strength * power);
		for (int i = 0; i < frmax; i++)
		{
			mov += velocity * timeVelRate;
			velocity = velocity * ds;
		}
		return mov;
	}

	/// <summary>
	/// ベジェ曲線
	/// </summary>
	public static Vector3 BezierPosition(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		// t is clamped, so t 0 returns p0, t 1 returns p3, and values outside that range stay at
		// the ends.
		t = Mathf.Clamp01(t);
		float s = (1.0f - t);
		return (s * s * s) * p0 + 3.0f * s * s * t * p1 + 3.0f * s * t * t * p2 + t * t * t * p3;
	}

	/// <summary>
	/// 小数部を持つか確認する
	/// </summary>
	public static bool IsDecimal(float value)
	{
		// Negatives work through Floor: -1.5 minus -2 is 0.5, so true; NaN and infinities compare
		// false.
		if (value - Mathf.Floor(value) > 0.0f) return true;
		return false;
	}
}
#endregion

/// <summary>
/// 2平面にまたがるかどうか判定するクラス
/// 主に視線と当たり判定のカリンングに使用する
/// </summary>
#region aePlaneExtension
public class aePlaneExtension
{
	public enum eSide
	{
		Negative= 0,	// 内側（マイナス）
		Positive,		// 外側（プラス）
		Both,			// 外（プラス）側と内側（マイナス）両方
	}

	static public float AbsDotProduct(Vector3 left, Vector3 right)
	{
		// Sum of absolute component products, the half-extent of a box projected onto the normal:
		// normal (0,1,0) with extents (2,3,4) gives 3.
		return Mathf.Abs(left.x * right.x) + Mathf.Abs(left.y * right.y) + Mathf.Abs(left.z * right.z);
	}

	static public eSide GetSide(Plane plane, Vector3 center, float radius)
	{
		float distance = plane.GetDistanceToPoint(center);
		// GetDistanceToPoint is signed, positive on the normal's side; a distance of exactly plus
		// or minus radius counts as Both.
		if (distance < -radius) return eSide.Negative;
		else if (distance > radius) return eSide.Positive;
		return eSide.Both;
	}

	static public eSide GetSide(Plane plane, Bounds bounds)
	{
		return GetSide(plane, bounds.center, AbsDotProduct(plane.normal, bounds.extents));
	}
}
#endregion

/// <summary>
/// 独自速度レートクラス
/// </summary>
#region aeSpeedRate
public class aeSpeedRate
{
	public enum eType
	{
		Player,		// player
		Enemy,		// player以外
		AutoMode,	// オートモード
		Anything,
		// ゲーム側の速度種別
		APP, BATTLE, BATTLE_SYSTEM, BATTLE_SYSTEM_VIRTUAL_2, Demo, DownLate, EFFECT, Fix, GAME, GAME_20,
		GAME_MARKER, HpReduceLarge, Ingame, LOCAL_PLAYER, NORMAL, NonEffectSystem, ProcessResult,
		PvpSlow, Result, SUPER, System, UI, UI_PRIOR, WAVE_DEMO, eGameSpeed,
		Max,
	}

	static float[] m_rates = NewRates();
	static float[] NewRates()
	{
		// One slot per enum value before Max, so a new type must be declared above Max to get a
		// slot.
		float[] rates = new float[(int)eType.Max];
		for (int i=0; i<rates.Length; ++i) rates[i] = 1.0f;
		return rates;
	}

	static public float GetDeltaTime(eType type, bool correction)
	{
		float dt = Time.deltaTime;
		// With correction, dt is capped at one target frame before scaling: at 30 frames per
		// second a 0.1 s frame becomes about 0.033 s, then times the rate.
		if (correction && dt > (1.0f / aeUnityEngine.aeApplication.GetTargetFrameRate())) dt = (1.0f / aeUnityEngine.aeApplication.GetTargetFrameRate());
		return dt * m_rates[(int)type];
	}

	static public float GetDeltaTime(eType type)
	{
		return Time.deltaTime * m_rates[(int)type];
	}

	static public void SetRate(eType type, float rate) { m_rates[(int)type] = rate; }
	static public float GetRate(eType type) { return m_rates[(int)type]; }

	static public void Initialize()
	{
		for (int i=0; i<m_rates.Length; ++i) m_rates[i] = 1.0f;
	}
}
#endregion

/// <summary>
/// 所持フラグク
/// numberを使用することで32bitを超えて流用可
/// </summary>
#region aeFlag
public class aeFlag
	: aeBase
{
	/// <summary>
	/// Each int holds flags 0 to 31, and number selects which int.
	/// </summary>
	aeList<int> m_data;

	public aeFlag() : this(1) {}
	public aeFlag(int number)
	{
		m_data = new aeList<int>(1);
		// Adds number zero words; with 0 or less the list starts empty and CheckListRange grows it
		// on first use.
		for (int i = 0; i < number; ++i) m_data.Add(0);
		Clear();
	}

	public override void Dispose()
	{
		base.Dispose();
		m_data.Dispose();
		m_data = null;
	}

	public int Set(int flag, bool is_set) { return Set(0, flag, is_set); }
	public int Set(int number, int flag, bool is_set)
	{
		if (is_set) return On(number, flag); // セットする場合はオン　
		return Off(number, flag);
	}

	public int On(int flag) { return On(0, flag); }
	public int On(int number, int flag)
	{
		// IsOutOfBitRange is true for flags outside 0..31. In that case On, Off and Reverse return 0
		// with no change, and Check returns false.
		if (IsOutOfBitRange(flag)) return 0; // BITでないなら動かさない
		CheckListRange(number);
		// Flag 31 sets the sign bit, so the returned word can be negative.
		m_data[number] = m_data[number] | (1 << flag);
		return m_data[number];
	}

	public int Off(int flag) { return Off(0, flag); }
	public int Off(int number, int flag)
	{
		if (IsOutOfBitRange(flag)) return 0; // BITでないなら動かさない
		CheckListRange(number);
		m_data[number] = m_data[number] & ~(1 << flag);
		return m_data[number];
	}

	public bool Check(int flag) { return Check(0, flag); }
	public bool Check(int number, int flag)
	{
		if (IsOutOfBitRange(flag)) return false; // BITでないなら動かさない
		CheckListRange(number);
		return ((m_data[number] & (1 << flag)) == 0) ? false : true;
	}

	public int Reverse(int flag) { return Reverse(0, flag); }
	public int Reverse(int number, int flag)
	{
		if (IsOutOfBitRange(flag)) return 0; // BITでないなら動かさない
		CheckListRange(number);
		m_data[number] = m_data[number] ^ (1 << flag);
		return m_data[number];
	}

	public int Clear()
	{
		for(int i=0; i<m_data.GetCount(); ++i) m_data[i] = 0;
		return 0;
	}

	public int SetEntity(int data) { return SetEntity(0, data); }
	public int SetEntity(int number, int data)
	{
		CheckListRange(number);
		m_data[number] = data;
		return m_data[number];
	}

	public int GetEntity() { return GetEntity(0); }
	public int GetEntity(int number)
	{
		CheckListRange(number);
		return m_data[number];
	}

	// 指定のデータと論理積をとる
	public int GetAND(int data) { return GetAND(0, data); }
	public int GetAND(int number, int data)
	{
		CheckListRange(number);
		// GetAND, GetXOR and GetOR only return the combined value; the stored word stays
		// unchanged.
		return (m_data[number] & data);
	}

	// 指定のデータと排他論理和をとる
	public int GetXOR(int data) { return GetXOR(0, data); }
	public int GetXOR(int number, int data)
	{
		CheckListRange(number);
		return (m_data[number] ^ data);
	}

	// 指定のデータと論理和をとる
	public int GetOR(int data) { return GetOR(0, data); }
	public int GetOR(int number, int data)
	{
		CheckListRange(number);
		return (m_data[number] | data);
	}

	void CheckListRange(int number)
	{
		// Appends zero words until index number exists, so even Check and GetEntity grow the list:
		// Check(5, 0) on a one-word flag adds five words.
		if (number >= m_data.GetCount()) while(true) {if (m_data.GetCount() > number) break; m_data.Add(0);} // データ不足

	}

	bool IsOutOfBitRange(int flag) { return ((flag<0) || (flag>31)) ? true : false; }
}
#endregion

/// <summary>
/// 配列操作の多数を補助するクラス
/// </summary>
#region aeUtillity
public class aeUtillity
{
	public static Type[] ArrayMerge<Type>(Type[] source, Type[] copy)
	{
		Type[] list = new Type[source.Length + copy.Length];
		Array.Copy(source, list, source.Length);
		Array.Copy(copy, 0, list, source.Length, copy.Length);
		return list;
	}

	public static Type[] ArrayInsert<Type>(Type[] source, Type[] copy, int index)
	{
		List<Type> list = new List<Type>();
		for (int i = 0; i < source.Length; i++)
		{
			// copy goes before source[index]: [a,b] with [x] at index 1 gives [a,x,b], while an
			// index outside 0 to Length-1 leaves copy out of the result.
			if (index == i) for (var j = 0; j < copy.Length; j++) list.Add(copy[j]);
			list.Add(source[i]);
		}
		return list.ToArray();
	}

	/// <summary>
	/// 上にずらす（Indexが逆転する）
	/// </summary>
	public static Type[] Up<Type>(int index, Type[] list)
	{
		// Swaps in place and returns the same array; index 0 has nothing above it and is left as
		// is.
		if (list == null || index <= 0) return list;
		Type temp = list[index-1];
		list[index-1] = list[index];
		list[index] = temp;
		return list;
	}

	/// <summary>
	/// 下にずらす（Indexが逆転する）
	/// </summary>
	public static Type[] Down<Type>(int index, Type[] list)
	{
		// The last index has nothing below it and is left unchanged.
		if (list == null || index >= (list.Length-1)) return list;
		Type temp = list[index+1];
		list[index+1] = list[index];
		list[index] = temp;
		return list;
	}

	public static Type[] Delete<Type>(int index, Type[] list)
	{
		// Returns a new array one element shorter; an index at or past the end returns the input
		// array itself.
		if (list == null || list.Length <= index) return list;
		List<Type> temp = new List<Type>(list);
		temp.RemoveAt(index);
		return temp.ToArray();
	}
}
#endregion

#region aeProfiler
public class aeProfiler
{
	public delegate void ProfileFunction();
	static public void Run(string name, ProfileFunction function)
	{
		// Calls function once on the calling thread and returns when it does.
		function();
	}
}
#endregion
