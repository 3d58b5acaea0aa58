// Stand-in for the SpriteStudio player asset (Library_SpriteStudio, Script_SpriteStudio_Root,
// Script_SpriteStudio_DataAnimation). An animation keeps its frame, speed, play count and
// play/pause state and advances with the frame loop (Update); while it advances it calls the
// user-data callback for each user-data key it passes and the play-end callback when the last
// loop ends. The animation data (animations, parts, user-data keys) is what the root is given;
// nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public static class Library_SpriteStudio
{
	/// <summary>Called when play ends; returning false destroys the root's object.</summary>
	public delegate bool FunctionCallBackPlayEnd(Script_SpriteStudio_Root root, GameObject obj);

	/// <summary>Called for each user-data key the play passes.</summary>
	public delegate void FunctionCallBackUserData(
		Script_SpriteStudio_Root root,
		string partsName, int partsIndex,
		int animationNo,
		int frameNoDecode, int frameNoKeyData,
		Data.AttributeUserData data,
		bool flagWayBack, bool isSkip);

	public static class Data
	{
		public class AttributeUserData
		{
			public string Text;

			public bool IsText { get { return Text != null; } }
		}

		/// <summary>User-data keys of one part: key i is at frame ListStatus[i] with ListValue[i].</summary>
		public class ListAttributeUserData
		{
			public int[] ListStatus = new int[0];
			public AttributeUserData[] ListValue = new AttributeUserData[0];

			/// <summary>Index into ListValue of key index, and its frame.</summary>
			public int IndexGetForce(out int frameNo, int index)
			{
				frameNo = ListStatus[index];
				return index;
			}
		}

		public class Animation
		{
			public string Name = string.Empty;
			public int FrameStart = 0;
			public int FrameEnd = 0;
			public int FramePerSecond = 60;
		}

		public class AnimationParts
		{
			public string Name = string.Empty;
			public ListAttributeUserData UserData;
		}
	}

	public static class Control
	{
		public class Parts
		{
			public Data.AnimationParts DataAnimationParts;
			public bool Hide = false;
			public int FrameNoUpdated = -1;

			/// <summary>Brings the part's object to the given frame (nothing is drawn).</summary>
			public void UpdateGameObject(int frameNo)
			{
				FrameNoUpdated = frameNo;
			}
		}
	}
}

/// <summary>The animations and parts a root plays.</summary>
public class Script_SpriteStudio_DataAnimation
{
	public List<Library_SpriteStudio.Data.Animation> ListInformationAnimation = new List<Library_SpriteStudio.Data.Animation>();
	public List<Library_SpriteStudio.Data.AnimationParts> ListDataAnimationParts = new List<Library_SpriteStudio.Data.AnimationParts>();

	public int CountGetParts()
	{
		return ListDataAnimationParts.Count;
	}
}

public class Script_SpriteStudio_Root : MonoBehaviour
{
	public enum PlayStyle
	{
		NO_CHANGE = -1,
		NORMAL = 0,
		PINGPONG = 1,
	}

	public Script_SpriteStudio_DataAnimation DataAnimation = new Script_SpriteStudio_DataAnimation();
	public Library_SpriteStudio.Control.Parts[] ListControlParts = new Library_SpriteStudio.Control.Parts[0];

	public Library_SpriteStudio.FunctionCallBackPlayEnd FunctionPlayEnd;
	public Library_SpriteStudio.FunctionCallBackUserData FunctionUserData;

	public float RateOpacity = 1.0f;
	public float RateTime = 1.0f;

	public int FrameNoStart = 0;
	public int FrameNoEnd = 0;
	public int FrameNoNow = 0;

	private int m_index_animation = -1;
	private int m_times_play_remain = 1;
	private bool m_playing = false;
	private bool m_paused = false;
	private float m_time = 0f;

	/// <summary>Makes a part controller for each part of the data.</summary>
	private void BootUpParts()
	{
		int count = DataAnimation.CountGetParts();
		if (ListControlParts.Length == count) {
			return;
		}
		ListControlParts = new Library_SpriteStudio.Control.Parts[count];
		for (int i = 0; i < count; ++i) {
			ListControlParts[i] = new Library_SpriteStudio.Control.Parts();
			ListControlParts[i].DataAnimationParts = DataAnimation.ListDataAnimationParts[i];
		}
	}

	public int IndexGetAnimation(string name)
	{
		List<Library_SpriteStudio.Data.Animation> list = DataAnimation.ListInformationAnimation;
		for (int i = 0; i < list.Count; ++i) {
			if (list[i].Name == name) {
				return i;
			}
		}
		return -1;
	}

	public int IDGetParts(string name)
	{
		List<Library_SpriteStudio.Data.AnimationParts> list = DataAnimation.ListDataAnimationParts;
		for (int i = 0; i < list.Count; ++i) {
			if (list[i].Name == name) {
				return i;
			}
		}
		return -1;
	}

	public Library_SpriteStudio.Control.Parts ControlGetParts(int id)
	{
		BootUpParts();
		if (id < 0 || id >= ListControlParts.Length) {
			return null;
		}
		return ListControlParts[id];
	}

	public bool HideSetForce(int id, bool flagHide, bool flagSetChild)
	{
		Library_SpriteStudio.Control.Parts parts = ControlGetParts(id);
		if (parts == null) {
			return false;
		}
		parts.Hide = flagHide;
		return true;
	}

	/// <summary>
	/// Starts animation indexAnimation. timesPlay: 0 loops for ever, -1 keeps the last count;
	/// frameInitial -1 starts at the first frame; rateTime 0 keeps the speed. The labels are not
	/// used: the whole animation, moved by the frame offsets within its range, is played.
	/// </summary>
	public bool AnimationPlay(int indexAnimation, int timesPlay, int frameInitial, float rateTime, PlayStyle kindStylePlay, string labelStart, int frameOffsetStart, string labelEnd, int frameOffsetEnd)
	{
		List<Library_SpriteStudio.Data.Animation> list = DataAnimation.ListInformationAnimation;
		if (indexAnimation < 0 || indexAnimation >= list.Count) {
			return false;
		}
		BootUpParts();
		Library_SpriteStudio.Data.Animation anim = list[indexAnimation];
		m_index_animation = indexAnimation;
		FrameNoStart = Mathf.Clamp(anim.FrameStart + (frameOffsetStart == int.MinValue ? 0 : frameOffsetStart), anim.FrameStart, anim.FrameEnd);
		FrameNoEnd = Mathf.Clamp(anim.FrameEnd + (frameOffsetEnd == int.MaxValue ? 0 : frameOffsetEnd), FrameNoStart, anim.FrameEnd);
		if (timesPlay >= 0) {
			m_times_play_remain = timesPlay;
		}
		if (rateTime != 0f) {
			RateTime = rateTime;
		}
		FrameNoNow = (frameInitial < 0) ? FrameNoStart : Mathf.Clamp(FrameNoStart + frameInitial, FrameNoStart, FrameNoEnd);
		m_time = 0f;
		m_playing = true;
		m_paused = false;
		CallUserData(FrameNoNow - 1, FrameNoNow, false);
		return true;
	}

	public void SetSpeedRate(float rate)
	{
		RateTime = rate;
	}

	public bool AnimationCheckPlay()
	{
		return m_playing;
	}

	public void AnimationStop()
	{
		m_playing = false;
	}

	public bool AnimationPause(bool flagSwitch)
	{
		if (!m_playing) {
			return false;
		}
		m_paused = flagSwitch;
		return true;
	}

	public bool AnimationCheckPause()
	{
		return m_playing && m_paused;
	}

	/// <summary>Jumps to the end of the play, passing the keys on the way as skipped, and ends it.</summary>
	public void Skip()
	{
		if (!m_playing) {
			return;
		}
		int from = FrameNoNow;
		FrameNoNow = FrameNoEnd;
		CallUserData(from, FrameNoEnd, true);
		EndPlay();
	}

	void Update()
	{
		if (!m_playing || m_paused || m_index_animation < 0) {
			return;
		}
		Library_SpriteStudio.Data.Animation anim = DataAnimation.ListInformationAnimation[m_index_animation];
		m_time += Time.deltaTime * anim.FramePerSecond * RateTime;
		int steps = (int)m_time;
		if (steps <= 0) {
			return;
		}
		m_time -= steps;
		for (int i = 0; i < steps && m_playing; ++i) {
			if (FrameNoNow < FrameNoEnd) {
				++FrameNoNow;
				CallUserData(FrameNoNow - 1, FrameNoNow, false);
				continue;
			}
			// The last frame was shown: one play is done.
			if (m_times_play_remain == 1) {
				EndPlay();
				return;
			}
			if (m_times_play_remain > 1) {
				--m_times_play_remain;
			}
			FrameNoNow = FrameNoStart;
			CallUserData(FrameNoStart - 1, FrameNoStart, false);
		}
	}

	private void EndPlay()
	{
		m_playing = false;
		m_paused = false;
		if (FunctionPlayEnd != null) {
			if (!FunctionPlayEnd(this, gameObject)) {
				Destroy(gameObject);
			}
		}
	}

	/// <summary>Calls FunctionUserData for each key in frames (from, to].</summary>
	private void CallUserData(int from, int to, bool isSkip)
	{
		if (FunctionUserData == null) {
			return;
		}
		for (int p = 0; p < ListControlParts.Length; ++p) {
			Library_SpriteStudio.Control.Parts parts = ListControlParts[p];
			if (parts == null || parts.DataAnimationParts == null || parts.DataAnimationParts.UserData == null) {
				continue;
			}
			Library_SpriteStudio.Data.ListAttributeUserData ud = parts.DataAnimationParts.UserData;
			for (int k = 0; k < ud.ListStatus.Length; ++k) {
				int frame;
				int index = ud.IndexGetForce(out frame, k);
				if (frame > from && frame <= to) {
					FunctionUserData(this, parts.DataAnimationParts.Name, p, m_index_animation, frame, frame, ud.ListValue[index], false, isSkip);
				}
			}
		}
	}
}
