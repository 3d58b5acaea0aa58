/*
 * Tests the per-frame task manager and the coroutine helper. Registered tasks run once per manager
 * Execution, the smaller priority number first whatever the registration order, until they
 * unregister, even from inside their own step. A coroutine lives on a __aeCoroutine GameObject and
 * advances one step per engine frame. That object is gone after a normal finish but still present
 * after Abort, and a finished coroutine accepts a new routine. One test checks that a speed rate
 * set before Play reaches the Unity clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
	[Collection("EngineLoop")]
	public class TaskTests
	{
		/// <summary>
		/// Runs the base step first, then counts and logs its name, so tests can read both run
		/// order and run count.
		/// </summary>
		class CountTask : aeObjectTask
		{
			public List<string> log;
			public string name;
			public int count;
			public override void Execution()
			{
				base.Execution();
				count++;
				log.Add(name);
			}
		}

		[Fact]
		public void TasksRunEachFrameInPriorityOrderUntilUnregistered()
		{
			aeObjectTaskManager manager = aeObjectTaskManager.GetInstance();
			List<string> log = new List<string>();
			CountTask late = new CountTask { log = log, name = "late" };
			CountTask early = new CountTask { log = log, name = "early" };
			manager.RegistTask(late, 2000);
			// Registered after late but with the smaller number, early still runs first each
			// frame.
			manager.RegistTask(early, 1000);

			for (int frame = 0; frame < 3; frame++) manager.Execution();

			Assert.Equal(3, early.count);
			Assert.Equal(new[] { "early", "late", "early", "late", "early", "late" }, log);

			Assert.True(late.UnRegistFromManager());
			Assert.True(early.UnRegistFromManager());
			manager.Execution();
			manager.Execution();
			// Still 3: after both unregister, two more Execution calls step nothing.
			Assert.Equal(3, early.count);
		}

		class SelfRemovingTask : CountTask
		{
			public override void Execution()
			{
				base.Execution();
				UnRegistFromManager();
			}
		}

		[Fact]
		public void ATaskThatUnregistersItselfInItsStepLetsTheFrameGoOn()
		{
			aeObjectTaskManager manager = aeObjectTaskManager.GetInstance();
			List<string> log = new List<string>();
			CountTask once = new SelfRemovingTask { log = log, name = "once" };
			CountTask after = new CountTask { log = log, name = "after" };
			manager.RegistTask(once, 1000);
			manager.RegistTask(after, 2000);

			manager.Execution();
			Assert.False(once.UnRegistFromManager());	// already on its way out
			manager.Execution();

			// once logs only in the first frame and after still runs in that same frame, so
			// removing a task during the pass neither skips the next task nor repeats it.
			Assert.Equal(new[] { "once", "after", "after" }, log);
			Assert.True(after.UnRegistFromManager());
			manager.Execution();
		}

		/// <summary>
		/// Logs 0, 1 and 2 with a yield after each, so ten frames are more than enough to finish.
		/// </summary>
		static IEnumerator Steps(List<int> log)
		{
			for (int i = 0; i < 3; i++)
			{
				log.Add(i);
				yield return null;
			}
		}

		[Fact]
		public void CoroutineRunsOneStepPerFrameThenDeletesItself()
		{
			EngineLoop.Reset();
			List<int> log = new List<int>();
			aeCoroutine co = aeCoroutine.Execution(Steps(log));
			Assert.True(co.IsRunning());
			Assert.NotNull(GameObject.Find("__aeCoroutine"));

			EngineLoop.Run(10);

			Assert.Equal(new[] { 0, 1, 2 }, log);
			// A normal finish removes the holder object; in the abort test it stays.
			Assert.Null(GameObject.Find("__aeCoroutine"));
		}

		[Fact]
		public void AFinishedCoroutineReportsItsEndAndRunsANewlyRegisteredRoutine()
		{
			EngineLoop.Reset();
			List<int> log = new List<int>();
			aeCoroutine co = aeCoroutine.Execution(Steps(log));
			EngineLoop.Run(10);
			Assert.True(co.IsEnd());

			// Regist on an ended coroutine starts the new routine, so the log gets a second 0, 1,
			// 2.
			Assert.True(co.Regist(Steps(log)));
			EngineLoop.Run(10);
			Assert.Equal(new[] { 0, 1, 2, 0, 1, 2 }, log);
		}

		[Fact]
		public void AnimationSpeedRateSetBeforePlayIsApplied()
		{
			EngineLoop.Reset();
			Animation animation = new GameObject("anim").AddComponent<Animation>();
			animation.AddClip(new AnimationClip(), "walk");
			aeUnityEngine.aeAnimation player = new aeUnityEngine.aeAnimation();
			player.SetAnimation(animation);
			player.SetSpeedRate(0.5f);
			player.Play("walk");
			// The expected speed is the set 0.5 times the rate for the player's speed type, so a
			// rate set before Play is not lost.
			Assert.Equal(0.5f * aeSpeedRate.GetRate(player.GetSpeedType()), animation["walk"].speed);
		}

		[Fact]
		public void AbortedCoroutineStopsAdvancing()
		{
			EngineLoop.Reset();
			List<int> log = new List<int>();
			aeCoroutine co = aeCoroutine.Execution(Steps(log), false);
			EngineLoop.Run(2);
			Assert.True(co.Abort());
			EngineLoop.Run(5);
			Assert.True(co.IsAbort());
			Assert.True(co.IsEnd());
			// Only two frames ran before Abort, so fewer than all three steps logged.
			Assert.True(log.Count < 3);
			// A second Abort on an already aborted coroutine returns false.
			Assert.False(co.Abort());
			Assert.NotNull(GameObject.Find("__aeCoroutine"));
		}
	}
}
