/*
 * Static mouse queries for three buttons and a position; every button query returns false and the
 * position is always Vector3.zero.
 */
using UnityEngine;

namespace aeInput
{
	public class aeMouse
	{
		public enum eButton
		{
			Left,
			Right,
			Middle,
		}

		public static bool IsDown( eButton button )
		{
			return false;
		}

		public static bool IsUp( eButton button )
		{
			return false;
		}

		public static bool IsOn( eButton button )
		{
			return false;
		}

		public static Vector3 GetPosition()
		{
			return Vector3.zero;
		}
	}
}
