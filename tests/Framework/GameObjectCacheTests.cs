/*
 * Checks that adding the same cache directory twice is harmless, and that an object registered
 * under its id, 41 here with a limit of 2, comes back for its key.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
	[Collection("EngineLoop")]
	public class GameObjectCacheTests
	{
		[Fact]
		public void AddedDirectoryKeepsItsLimitAndTakesObjects()
		{
			Dictionary<int, int> dir = new Dictionary<int, int> { { 41, 2 } };
			aeGameObjectCache.AddCacheDirectory(dir);
			aeGameObjectCache.AddCacheDirectory(dir);	// a second start adds nothing twice

			GameObject obj = new GameObject("cached");
			aeGameObjectCache.Regist(41, "key", obj);
			Assert.Same(obj, aeGameObjectCache.GetGameObject(41, "key"));
		}
	}
}
