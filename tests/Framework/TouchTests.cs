/*
 * Feeds scripted touches through Input.SetTouches into aeTouchManager, into the lower-level
 * aeInput.aeTouchData and, via the frame loop, into a UI button. The touch data has a fixed number
 * of slots and marks a touch Start on its first read, Stay afterwards, and Drag only for a large
 * enough move. On Ended or Canceled it reports that state once with the id cleared to -1, then the
 * slot returns to None. The last test presses and releases at the screen centre under a UICamera
 * and expects exactly one button action.
 */
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
	[Collection("EngineLoop")]
	public class TouchTests
	{
		/// <summary>
		/// dx and dy give the reported move delta and default to zero for touches that stay put.
		/// </summary>
		static Touch At(int id, float x, float y, TouchPhase phase, float dx = 0f, float dy = 0f)
		{
			return new Touch { fingerId = id, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy), phase = phase };
		}

		[Fact]
		public void TouchManagerReadsAStartedTouch()
		{
			EngineLoop.Reset();
			aeTouchManager manager = aeTouchManager.GetInstance();
			Input.SetTouches(At(3, 10f, 20f, TouchPhase.Began));
			manager.Execution();

			Assert.Equal(1, manager.GetTouchCount());
			aeTouchManager.TouchData data = manager.GetTouchData()[0];
			Assert.Equal(3, data.touch_id);
			Assert.Equal(aeTouchManager.eTouchState.Start, data.status);
			Assert.Equal(new Vector2(10f, 20f), data.position);
			manager.Dispose();
		}

		[Fact]
		public void MovesOverTwoPixelsDragAndEndedTouchesDropTheirId()
		{
			EngineLoop.Reset();
			aeInput.aeTouchData touches = new aeInput.aeTouchData(2);
			Input.SetTouches(At(1, 10f, 10f, TouchPhase.Began), At(2, 0f, 0f, TouchPhase.Began), At(5, 0f, 0f, TouchPhase.Began));
			touches.Execution();
			Assert.Equal(2, touches.GetTouchCount());	// a third finger has no slot

			Input.SetTouches(At(1, 11f, 11f, TouchPhase.Moved, 1f, 1f), At(2, 0f, 0f, TouchPhase.Stationary));
			touches.Execution();
			Assert.Equal(aeTouchManager.eTouchState.Stay, touches.GetTouchData()[0].status);	// jitter is no drag, and the start is past
			Assert.Equal(aeTouchManager.eTouchState.Stay, touches.GetTouchData()[1].status);

			// Finger 1 moved 1 pixel each way last frame and stayed Stay; now it moves 3 on x,
			// above the two pixels the test name states, so it turns Drag.
			Input.SetTouches(At(1, 14f, 11f, TouchPhase.Moved, 3f, 0f), At(2, 0f, 0f, TouchPhase.Canceled));
			touches.Execution();
			Assert.Equal(aeTouchManager.eTouchState.Drag, touches.GetTouchData()[0].status);
			Assert.Equal(aeTouchManager.eTouchState.Cancel, touches.GetTouchData()[1].status);
			Assert.Equal(-1, touches.GetTouchData()[1].touch_id);

			Input.SetTouches(At(1, 14f, 11f, TouchPhase.Ended));
			touches.Execution();
			Assert.Equal(aeTouchManager.eTouchState.End, touches.GetTouchData()[0].status);
			Assert.Equal(-1, touches.GetTouchData()[0].touch_id);
			// Finger 2 was cancelled the frame before and is absent now, so its slot falls back to
			// None, while finger 1's End still counts as a touch.
			Assert.Equal(aeTouchManager.eTouchState.None, touches.GetTouchData()[1].status);
			Assert.Equal(1, touches.GetTouchCount());
		}

		[Fact]
		public void ATouchOverAButtonsColliderUnderAUICameraRunsItsAction()
		{
			EngineLoop.Reset();
			GameObject camera = new GameObject("camera");
			camera.AddComponent<Camera>();
			camera.AddComponent<UICamera>();
			// A second collider further along z with no button on it, behind the button's
			// collider.
			new GameObject("behind").AddComponent<BoxCollider>().transform.position = new Vector3(0f, 0f, 20f);
			GameObject button = new GameObject("button");
			button.transform.position = new Vector3(0f, 0f, 10f);
			button.AddComponent<BoxCollider>();
			int actions = 0;
			button.AddComponent<aeUIButtonComponent>().RegistrButtonActionEvent(b => actions++);

			// The screen centre, where the colliders on the z axis are expected to be hit.
			Input.SetTouches(At(0, Screen.width / 2f, Screen.height / 2f, TouchPhase.Began));
			EngineLoop.RunFrame();
			Input.SetTouches(At(0, Screen.width / 2f, Screen.height / 2f, TouchPhase.Ended));
			EngineLoop.RunFrame();
			Assert.Equal(1, actions);
		}
	}
}
