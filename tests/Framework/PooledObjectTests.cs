/*
 * Checks that pooled wrappers act on the object they hold now and start clean when reused, instead
 * of keeping state from the object they held before a Release. The wrappers are animation sprite
 * slots, NGUI sprites, the effect controller and labels. Each test calls EngineLoop.Reset first,
 * then registers game objects in aeGameObjectCache so that Create finds them by path. The class
 * belongs to the EngineLoop collection, so xUnit does not run it alongside other tests in that
 * collection that touch the same engine state.
 */
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
	[Collection("EngineLoop")]
	public class PooledObjectTests
	{
		/// <summary>
		/// Builds animation data whose two path fields both hold the given path, so Create looks up
		/// the object that CachedEffect registered under that name; the other arguments are fixed.
		/// </summary>
		static aeAnimationSprite.aeAnimationSpriteData Data(string path)
		{
			return new aeAnimationSprite.aeAnimationSpriteData(0, path, path, 1, 0, aeSpeedRate.eType.Player, 1f,
				Vector3.zero, Vector3.zero, Vector3.one, 5f, "", true);
		}

		/// <summary>
		/// Registers a parent object under path with tag 1 and returns the UISprite on its child,
		/// so a test can read the colour a slot created from that path sets.
		/// </summary>
		static UISprite CachedEffect(string path)
		{
			GameObject obj = new GameObject(path);
			GameObject child = new GameObject("sprite");
			child.transform.parent = obj.transform;
			UISprite sprite = child.AddComponent<UISprite>();
			aeGameObjectCache.Regist(1, path, obj);
			return sprite;
		}

		[Fact]
		public void ReusedSlotColoursItsOwnObjectNotThePreviousOne()
		{
			EngineLoop.Reset();
			UISprite first = CachedEffect("fx_first");
			UISprite second = CachedEffect("fx_second");
			aeAnimationSprite.aeAnimationSprite slot = new aeAnimationSprite.aeAnimationSprite();

			Assert.True(slot.Create(0, Data("fx_first"), 0, Vector3.zero, Vector3.one, Vector3.zero, null));
			// Release frees the slot, and the second Create gives it a different cached object.
			// SetAlpha must then reach only that object's sprite, so the first sprite keeps alpha
			// 1.
			slot.Release();
			Assert.True(slot.Create(1, Data("fx_second"), 0, Vector3.zero, Vector3.one, Vector3.zero, null));
			slot.SetAlpha(0.25f);

			Assert.Equal(0.25f, second.color.a);
			Assert.Equal(1f, first.color.a);
		}

		[Fact]
		public void ReleasedSpriteWrapperSwitchesTheColliderOfItsNewObject()
		{
			EngineLoop.Reset();
			GameObject first = new GameObject("first");
			BoxCollider2D first_box = first.AddComponent<BoxCollider2D>();
			GameObject second = new GameObject("second");
			BoxCollider2D second_box = second.AddComponent<BoxCollider2D>();
			aeNGUISprite sprite = new aeNGUISprite();

			Assert.True(sprite.Create(first));
			sprite.SetActiveBoxCollider2D(true);
			// After Release the same wrapper is created on the second object, and only that
			// object's collider is switched off; the first stays enabled.
			sprite.Release(0, "first");
			Assert.True(sprite.Create(second));
			sprite.SetActiveBoxCollider2D(false);

			Assert.False(second_box.enabled);
			Assert.True(first_box.enabled);
		}

		[Fact]
		public void EffectPoolReplacementThatFailsToLoadGivesNoHandle()
		{
			EngineLoop.Reset();
			var pool = new aeEffect.aeEffectController(1);
			string excellent = aeEffectFileName.eList.InputExcellent.ToString();
			aeGameObjectCache.Regist(0, aeEffect.aeEffectFile.GetFileData(excellent).GetPath(), new GameObject(excellent));
			// Only the InputExcellent prefab is registered, so that effect is made and occupies
			// the pool.
			pool.Create(excellent, null, -1, Vector3.zero, Vector3.zero, Vector3.one, null);

			// The rank-0 effect would take the rank-10 slot, but its prefab is not here.
			Assert.Equal(-1L, pool.Create("Boil", null, -1, Vector3.zero, Vector3.zero, Vector3.one, null));
			// The count is 0: the failed replacement leaves no active effect, not even the one it
			// was to replace.
			pool.Execution();
			Assert.Equal(0, pool.GetActiveCount());
		}

		[Fact]
		public void EffectPoolDeleteAllKeepsTheListEndsForLaterEffects()
		{
			EngineLoop.Reset();
			var pool = new aeEffect.aeEffectController(1);
			aeGameObjectCache.Regist(0, aeEffect.aeEffectFile.GetFileData("ResultParticle").GetPath(), new GameObject("fx"));
			pool.Create("ResultParticle", null, -1, Vector3.zero, Vector3.zero, Vector3.one, null);
			// Delete with no argument removes every effect. The Delete(-1L) after it passes the
			// handle a failed Create returns and must change nothing.
			pool.Delete();
			pool.Delete(-1L);	// the handle of an effect that was not made
			// A Create after the clear must still find room in the pool and give a handle that
			// IsActive accepts.
			long again = pool.Create("ResultParticle", null, -1, Vector3.zero, Vector3.zero, Vector3.one, null);
			Assert.True(pool.IsActive(again));
			// With these arguments the fade finishes within one Execution, which then releases the
			// effect.
			pool.FadeOut(again, 0f, 1f, 0f, "");
			pool.Execution();	// the faded-out effect is run and released
			Assert.False(pool.IsActive(again));
		}

		[Fact]
		public void EffectFadedOutToZeroIsVisibleWhenMadeAgain()
		{
			EngineLoop.Reset();
			var pool = new aeEffect.aeEffectController(1);
			GameObject obj = new GameObject("fx");
			// The MeshRenderer and its material give the effect a colour whose alpha the fade
			// changes and GetAlpha reads.
			obj.AddComponent<MeshRenderer>().material = new Material((Shader)null);
			aeGameObjectCache.Regist(0, aeEffect.aeEffectFile.GetFileData("ResultParticle").GetPath(), obj);
			long first = pool.Create("ResultParticle", null, -1, Vector3.zero, Vector3.zero, Vector3.one, null);
			pool.FadeOut(first, 0f, 1f, 0f, "");
			pool.Execution();

			// Made again after fading out, the effect must report alpha 1, so the alpha left by
			// the fade is not carried into the new use.
			long again = pool.Create("ResultParticle", null, -1, Vector3.zero, Vector3.zero, Vector3.one, null);
			Assert.Equal(1f, pool.GetAlpha(again, ""));

			UISprite sprite = CachedEffect("fx_fade");
			aeAnimationSprite.aeAnimationSprite slot = new aeAnimationSprite.aeAnimationSprite();
			slot.Create(0, Data("fx_fade"), 0, Vector3.zero, Vector3.one, Vector3.zero, null);
			// Runs the same check for an animation sprite slot: the fade ends in one Execution,
			// and a slot created again on that object shows it at alpha 1.
			slot.FadeOut(0f, 1f, 0f);
			Assert.True(slot.Execution());
			slot.Release();
			slot.Create(1, Data("fx_fade"), 0, Vector3.zero, Vector3.one, Vector3.zero, null);
			Assert.Equal(1f, sprite.color.a);
		}

		[Fact]
		public void NewLabelIsSizedToItsText()
		{
			EngineLoop.Reset();
			aeNGUILabel label = new aeNGUILabel();
			Assert.True(label.Create(new GameObject("label"), "", "abc\nde"));
			// each line counts all its characters: 3 x 16 wide, and a one-character label is 16
			Assert.Equal(new Vector2(48f, 32f), label.GetDimensions());
			label.SetText("A");
			Assert.Equal(new Vector2(16f, 16f), label.GetDimensions());
		}
	}
}
