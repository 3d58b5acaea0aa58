using UnityEngine;

namespace aeInput
{
	/// <summary>
	/// キーボード入力.
	/// </summary>
	public class aeKeyBoard
	{
		/// <summary>
		/// キーコード. 値は UnityEngine.KeyCode と同じ.
		/// </summary>
		public enum eKeyCode
		{
			Escape = KeyCode.Escape,
		}

		/// <summary>
		/// このフレームで押されたか.
		/// </summary>
		public static bool IsTrigerOn(eKeyCode key_code)
		{
			return Input.GetKeyDown((KeyCode)key_code);
		}
	}
}
