using aeAnimationEngine;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
	[Collection("EngineLoop")]
	public class AnimationTests
	{
		/// <summary>
		/// One SetPosition key at the given time, with an offset of y on the Y axis only.
		/// </summary>
		static ae2DAnimationSequenceCommand Key(float time, float y)
		{
			return new ae2DAnimationSequenceCommand { COMMAND = ae2DAnimationSequenceCommand.eCommand.SetPosition, BEGIN_TIME = time, POSITION = new Vector3(0f, y, 0f) };
		}

		[Fact]
		public void TurnedArrowMovesAlongItsDirectionFromWhereItStands()
		{
			EngineLoop.Reset();
			ae2DAnimationSequenceScriptable idling = ScriptableObject.CreateInstance<ae2DAnimationSequenceScriptable>();
			// Keys at 0 and 0.05 seconds with offsets 0 and 20; the assertions expect the three
			// frames below to get past the second key.
			idling.SEQUENCES = new[] { Key(0f, 0f), Key(0.05f, 20f) };
			ae2DAnimationListScriptable list = ScriptableObject.CreateInstance<ae2DAnimationListScriptable>();
			list.NAMES = new[] { "Idling" };
			list.ANIMATIONS = new[] { idling };
			GameObject arrow = new GameObject("arrow");
			arrow.AddComponent<ae2DAnimationListComponent>().SetAnimationList(list);
			ae2DAnimatorComponent animator = arrow.AddComponent<ae2DAnimatorComponent>();
			animator.m_keys = new[] { "Idling" };
			animator.m_animators = new[] { new ae2DAnimatorComponent.AnimationInfos { info = new[] { new ae2DAnimatorComponent.AnimationInfo { obj = arrow, animation_name = "Idling" } } } };

			// placed and turned as the quest button's arrow
			aeGameObject.SetLocalPosition(arrow, new Vector3(0f, 100f, 0f));
			// Turns the arrow by -90 degrees, so the key's Y offset should come out along X.
			arrow.GetComponent<ae2DAnimationComponent>().SetDirect(-90f);
			animator.Play("Idling");
			animator.Sampling(0f);
			// Each pass advances the engine clock one frame and then steps the animator.
			for (int i = 0; i < 3; i++) { EngineLoop.RunFrame(); animator.Execution(); }

			// Worked through: the offset (0, 20) turned by -90 degrees is (20, 0), and added to
			// the placed (0, 100) it gives x 20 and y 100, so the move starts from where the arrow
			// stands rather than from the origin.
			Assert.Equal(20f, arrow.transform.localPosition.x, 3);
			Assert.Equal(100f, arrow.transform.localPosition.y, 3);
		}

		[Fact]
		public void CachedSpriteAnimationReplaysFromItsFirstFrame()
		{
			EngineLoop.Reset();
			GameObject obj = new GameObject("fx_frames");
			UISprite sprite = obj.AddComponent<UISprite>();
			obj.AddComponent<aeAnimationSprite.aeAnimationSpriteComponent>().SPRITE_NAMES = new[] { "f0", "f1", "f2" };
			obj.GetComponent<aeAnimationSprite.aeAnimationSpriteComponent>().FRAME_TIME = 0.1f;
			// Registered in cache group 1 under the name the sprite data below refers to.
			aeGameObjectCache.Regist(1, "fx_frames", obj);
			aeAnimationSprite.aeAnimationSpriteData data = new aeAnimationSprite.aeAnimationSpriteData(0, "fx_frames", "fx_frames", 1, 0,
				aeSpeedRate.eType.Player, 1f, Vector3.zero, Vector3.zero, Vector3.one, 5f, "", true);
			aeAnimationSprite.aeAnimationSprite slot = new aeAnimationSprite.aeAnimationSprite();

			Assert.True(slot.Create(0, data, 0, Vector3.zero, Vector3.one, Vector3.zero, null));
			EngineLoop.Run(10);
			// Ten frames carry the three names through to the last one.
			Assert.Equal("f2", sprite.spriteName);
			slot.Release();
			Assert.True(slot.Create(1, data, 0, Vector3.zero, Vector3.one, Vector3.zero, null));
			EngineLoop.Run(1);

			// After Release, the same slot is created again with a new id; one frame later the
			// first name must show, not the f2 left over from the first run.
			Assert.Equal("f0", sprite.spriteName);
		}
	}
}
