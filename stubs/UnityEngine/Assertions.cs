// Stands in for the Unity engine's API: UnityEngine.Assertions. The scripts only name the namespace
// (`using UnityEngine.Assertions;`) and call none of its members, so its class stays empty.
using System;

namespace UnityEngine.Assertions
{
	public static class Assert
	{
	}
}
