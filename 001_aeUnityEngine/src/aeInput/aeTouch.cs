/*
 * Static pass-throughs to Unity's Input: touch count, touch array and the multi-touch switch, read
 * or written directly.
 */
using UnityEngine;

namespace aeInput
{
	public class aeTouch
	{
		public static int GetCount()
		{
			return Input.touchCount;
		}

		public static Touch[] GetTouches()
		{
			return Input.touches;
		}

		public static bool GetMultiTouchFlag()
		{
			return Input.multiTouchEnabled;
		}

		public static void SetMultiTouchFlag( bool flag )
		{
			Input.multiTouchEnabled = flag;
		}
	}
}
