/*
 * Gives the voice sound group many overloads for starting a clip: plain play, fade in, fade out,
 * and Fader with both an in time and an out time. Each overload reduces its arguments to a clip
 * name string or an aeSoundData. It fills in a position or a Transform and an optional callback.
 * It then passes these, with MASTER_VOLUME_RATE and the group's current m_group_volume_rate, to
 * the inherited GetSoundDataSet. The result goes to PlayBase, FadeInBase, FadeOutBase or
 * FaderBase, and every entry returns the long those base calls give back. ChangePlay takes such a
 * long as the handle of the sound to stop.
 */
using UnityEngine;

namespace aeSound
{
  public class aeSoundGroupVoice : aeSoundGroupBase
  {
    /// <summary>
    /// Number passed to the inherited Generate as this group's channel count. Changing it changes
    /// only what Create requests from the base class.
    /// </summary>
    private const int CHANNEL_MAX = 8;
    /// <summary>
    /// Object name handed to Generate along with the master object.
    /// </summary>
    private const string GROUP_OBJECT_NAME = "__aeVoice";

    /// <summary>
    /// Master rate put into every sound data this class builds, both in GetSoundData and in each
    /// GetSoundDataSet call. Because it is a const, its value is compiled into any caller that
    /// reads it.
    /// </summary>
    public const float MASTER_VOLUME_RATE = 1.0f;

    public aeSoundGroupVoice()
    {
    }

    /// <summary>
    /// Only forwards to base.Dispose. This class declares no instance fields of its own to release.
    /// </summary>
    public override void Dispose()
    {
      base.Dispose();
    }

    /// <summary>
    /// aeSoundManager.Make calls this with the shared master object. It forwards that object,
    /// CHANNEL_MAX and GROUP_OBJECT_NAME to the inherited Generate.
    /// </summary>
    public override void Create(GameObject master_object)
    {
      Generate(master_object, CHANNEL_MAX, GROUP_OBJECT_NAME);
    }

    /// <summary>
    /// Builds a standalone aeSoundData for a clip with defaults: priority 0, no loop, pitch 1, pan
    /// 0, zero pause and replay times, the origin as position, no Transform and no callback. The
    /// group rate is copied as a float at this moment, so a later change to m_group_volume_rate
    /// does not reach data already built. The result can go to the aeSoundData overloads below or
    /// to ChangePlay.
    /// </summary>
    public aeSoundData GetSoundData(AudioClip audio, float volume = 100.0f)
    {
      aeSoundData data = new aeSoundData();
      data.SetClip(audio);
      data.SetVolume(volume);
      data.SetMasterGroupVolumeRate(MASTER_VOLUME_RATE);
      data.SetGroupVolumeRate(m_group_volume_rate);
      data.SetPriority(0);
      data.SetLoop(false);
      data.SetPitch(1.0f);
      data.SetPan(0.0f);
      data.SetPauseTime(0);
      data.SetRePlayTime(0);
      data.SetPosition(Vector3.zero);
      data.SetTransform(null);
      data.SetCallBack(null);
      
      return(data);
    }

    /// <summary>
    /// Play overloads without a position pass Vector3.zero, and those without a callback pass null.
    /// Every chain ends at one of the three-argument forms that call PlayBase.
    /// </summary>
    public long Play(aeSoundFileName.eList name)
    {
      return(Play(name, Vector3.zero));
    }
    
    public long Play(string name)
    {
      return(Play(name, Vector3.zero));
    }

    public long Play(aeSoundData data)
    {
      return(Play(data, Vector3.zero));
    }
    
    public long Play(aeSoundFileName.eList name, Vector3 position)
    {
      return(Play(name, position, (aeSoundData.CallBack)null));
    }

    public long Play(string name, Vector3 position)
    {
      return(Play(name, position, (aeSoundData.CallBack)null));
    }

    public long Play(aeSoundData data, Vector3 position)
    {
      return(Play(data, position, (aeSoundData.CallBack)null));
    }

    public long Play(aeSoundFileName.eList name, Vector3 position, aeSoundData.CallBack call_back)
    {
      // Enum overloads pass name.ToString(), so the enum member's identifier becomes the clip name
      // handed to the string overload. Renaming a member changes which name is requested.
      return(Play(name.ToString(), position, call_back));
    }

    public long Play(string name, Vector3 position, aeSoundData.CallBack call_back)
    {
      // Position-based play passes a null Transform, so the sound is placed only by the given
      // position. The long from PlayBase is returned unchanged as the handle.
      return(PlayBase(GetSoundDataSet(name, MASTER_VOLUME_RATE, m_group_volume_rate, position, (Transform)null, call_back)));
    }

    public long Play(aeSoundData data, Vector3 position, aeSoundData.CallBack call_back)
    {
      // Same path as the string form but starts from caller-built data. The master rate, the
      // group's current rate and the position are handed to GetSoundDataSet here, even if
      // GetSoundData already set rates on the data.
      return(PlayBase(GetSoundDataSet(data, MASTER_VOLUME_RATE, m_group_volume_rate, position, (Transform)null, call_back)));
    }
    
    public long Play(aeSoundFileName.eList name, GameObject obj)
    {
      return(Play(name, obj, (aeSoundData.CallBack)null));
    }
    
    public long Play(string name, GameObject obj)
    {
      return(Play(name, obj, (aeSoundData.CallBack)null));
    }

    public long Play(aeSoundData data, GameObject obj)
    {
      return(Play(data, obj, (aeSoundData.CallBack)null));
    }
    
    public long Play(aeSoundFileName.eList name, GameObject obj, aeSoundData.CallBack call_back)
    {
      return(Play(name.ToString(), obj, call_back));
    }

    public long Play(string name, GameObject obj, aeSoundData.CallBack call_back)
    {
      // A null GameObject becomes a null Transform instead of throwing, and the position is
      // Vector3.zero. Because the comparison uses UnityEngine.Object's == operator, a destroyed
      // object also takes the null branch.
      return(PlayBase(GetSoundDataSet(name, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, (null == obj) ? null : obj.transform, call_back)));
    }

    public long Play(aeSoundData data, GameObject obj, aeSoundData.CallBack call_back)
    {
      return(PlayBase(GetSoundDataSet(data, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, (null == obj) ? null : obj.transform, call_back)));
    }
    
    public long Play(aeSoundFileName.eList name, Transform transform)
    {
      return(Play(name, transform, (aeSoundData.CallBack)null));
    }

    public long Play(string name, Transform transform)
    {
      return(Play(name, transform, (aeSoundData.CallBack)null));
    }
    
    public long Play(aeSoundData data, Transform transform)
    {
      return(Play(data, transform, (aeSoundData.CallBack)null));
    }
    
    public long Play(aeSoundFileName.eList name, Transform transform, aeSoundData.CallBack call_back)
    {
      return(Play(name.ToString(), transform, call_back));
    }

    public long Play(string name, Transform transform, aeSoundData.CallBack call_back)
    {
      // Transform overloads pass the Transform as given, null included, with Vector3.zero as the
      // position.
      return(PlayBase(GetSoundDataSet(name, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, transform, call_back)));
    }

    public long Play(aeSoundData data, Transform transform, aeSoundData.CallBack call_back)
    {
      return(PlayBase(GetSoundDataSet(data, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, transform, call_back)));
    }
    
    /// <summary>
    /// FadeIn overloads mirror the Play chains: position, GameObject and Transform forms reduce in
    /// the same way. The time is carried through untouched to FadeInBase.
    /// </summary>
    public long FadeIn(aeSoundFileName.eList name, float time)
    {
      return(FadeIn(name, time, Vector3.zero));
    }

    public long FadeIn(string name, float time)
    {
      return(FadeIn(name, time, Vector3.zero));
    }

    public long FadeIn(aeSoundData data, float time)
    {
      return(FadeIn(data, time, Vector3.zero));
    }

    public long FadeIn(aeSoundFileName.eList name, float time, Vector3 position)
    {
      return(FadeIn(name, time, position, (aeSoundData.CallBack)null));
    }

    public long FadeIn(string name, float time, Vector3 position)
    {
      return(FadeIn(name, time, position, (aeSoundData.CallBack)null));
    }

    public long FadeIn(aeSoundData data, float time, Vector3 position)
    {
      return(FadeIn(data, time, position, (aeSoundData.CallBack)null));
    }

    public long FadeIn(aeSoundFileName.eList name, float time, Vector3 position, aeSoundData.CallBack call_back)
    {
      return(FadeIn(name.ToString(), time, position, call_back));
    }

    public long FadeIn(string name, float time, Vector3 position, aeSoundData.CallBack call_back)
    {
      // The time is passed to FadeInBase after the data is built. This class does no check on a
      // zero or negative time.
      return(FadeInBase(GetSoundDataSet(name, MASTER_VOLUME_RATE, m_group_volume_rate, position, (Transform)null, call_back), time));
    }

    public long FadeIn(aeSoundData data, float time, Vector3 position, aeSoundData.CallBack call_back)
    {
      return(FadeInBase(GetSoundDataSet(data, MASTER_VOLUME_RATE, m_group_volume_rate, position, (Transform)null, call_back), time));
    }
    
    public long FadeIn(aeSoundFileName.eList name, float time, GameObject obj)
    {
      return(FadeIn(name, time, obj, (aeSoundData.CallBack)null));
    }
    
    public long FadeIn(string name, float time, GameObject obj)
    {
      return(FadeIn(name, time, obj, (aeSoundData.CallBack)null));
    }

    public long FadeIn(aeSoundData data, float time, GameObject obj)
    {
      return(FadeIn(data, time, obj, (aeSoundData.CallBack)null));
    }

    public long FadeIn(aeSoundFileName.eList name, float time, GameObject obj, aeSoundData.CallBack call_back)
    {
      return(FadeIn(name.ToString(), time, obj, call_back));
    }
    
    public long FadeIn(string name, float time, GameObject obj, aeSoundData.CallBack call_back)
    {
      // As with Play, a null or destroyed GameObject becomes a null Transform here.
      return(FadeInBase(GetSoundDataSet(name, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, (null == obj) ? null : obj.transform, call_back), time));
    }

    public long FadeIn(aeSoundData data, float time, GameObject obj, aeSoundData.CallBack call_back)
    {
      return(FadeInBase(GetSoundDataSet(data, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, (null == obj) ? null : obj.transform, call_back), time));
    }
    
    public long FadeIn(aeSoundFileName.eList name, float time, Transform transform)
    {
      return(FadeIn(name, time, transform, (aeSoundData.CallBack)null));
    }

    public long FadeIn(string name, float time, Transform transform)
    {
      return(FadeIn(name, time, transform, (aeSoundData.CallBack)null));
    }
    
    public long FadeIn(aeSoundData data, float time, Transform transform)
    {
      return(FadeIn(data, time, transform, (aeSoundData.CallBack)null));
    }

    public long FadeIn(aeSoundFileName.eList name, float time, Transform transform, aeSoundData.CallBack call_back)
    {
	  // Enum name is converted to its identifier string, as in the Play chains.
	  return(FadeIn(name.ToString(), time, transform, call_back));
    }
    
    public long FadeIn(string name, float time, Transform transform, aeSoundData.CallBack call_back)
    {
      return(FadeInBase(GetSoundDataSet(name, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, transform, call_back), time));
    }

    public long FadeIn(aeSoundData data, float time, Transform transform, aeSoundData.CallBack call_back)
    {
      return(FadeInBase(GetSoundDataSet(data, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, transform, call_back), time));
    }
    
    /// <summary>
    /// FadeOut overloads follow the same chains and end in FadeOutBase with the time. They take a
    /// name or data rather than a handle and pass freshly set data, so what is faded out is decided
    /// inside FadeOutBase.
    /// </summary>
    public long FadeOut(aeSoundFileName.eList name, float time)
    {
      return(FadeOut(name, time, Vector3.zero));
    }

    public long FadeOut(string name, float time)
    {
      return(FadeOut(name, time, Vector3.zero));
    }

    public long FadeOut(aeSoundData data, float time)
    {
      return(FadeOut(data, time, Vector3.zero));
    }

    public long FadeOut(aeSoundFileName.eList name, float time, Vector3 position)
    {
      return(FadeOut(name, time, position, (aeSoundData.CallBack)null));
    }

    public long FadeOut(string name, float time, Vector3 position)
    {
      return(FadeOut(name, time, position, (aeSoundData.CallBack)null));
    }

    public long FadeOut(aeSoundData data, float time, Vector3 position)
    {
      return(FadeOut(data, time, position, (aeSoundData.CallBack)null));
    }

    public long FadeOut(aeSoundFileName.eList name, float time, Vector3 position, aeSoundData.CallBack call_back)
    {
      return(FadeOut(name.ToString(), time, position, call_back));
    }

    public long FadeOut(string name, float time, Vector3 position, aeSoundData.CallBack call_back)
    {
      // Position form: null Transform plus the given position, with the group's rate read at this
      // call.
      return(FadeOutBase(GetSoundDataSet(name, MASTER_VOLUME_RATE, m_group_volume_rate, position, (Transform)null, call_back), time));
    }

    public long FadeOut(aeSoundData data, float time, Vector3 position, aeSoundData.CallBack call_back)
    {
      return(FadeOutBase(GetSoundDataSet(data, MASTER_VOLUME_RATE, m_group_volume_rate, position, (Transform)null, call_back), time));
    }
    
    public long FadeOut(aeSoundFileName.eList name, float time, GameObject obj)
    {
      return(FadeOut(name, time, obj, (aeSoundData.CallBack)null));
    }

    public long FadeOut(string name, float time, GameObject obj)
    {
      return(FadeOut(name, time, obj, (aeSoundData.CallBack)null));
    }

    public long FadeOut(aeSoundData data, float time, GameObject obj)
    {
      return(FadeOut(data, time, obj, (aeSoundData.CallBack)null));
    }

    public long FadeOut(aeSoundFileName.eList name, float time, GameObject obj, aeSoundData.CallBack call_back)
    {
      return(FadeOut(name.ToString(), time, obj, call_back));
    }

    public long FadeOut(string name, float time, GameObject obj, aeSoundData.CallBack call_back)
    {
      // A null GameObject again yields a null Transform with Vector3.zero as position.
      return(FadeOutBase(GetSoundDataSet(name, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, (null == obj) ? null : obj.transform, call_back), time));
    }

    public long FadeOut(aeSoundData data, float time, GameObject obj, aeSoundData.CallBack call_back)
    {
      return(FadeOutBase(GetSoundDataSet(data, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, (null == obj) ? null : obj.transform, call_back), time));
    }
    
    public long FadeOut(aeSoundFileName.eList name, float time, Transform transform)
    {
      return(FadeOut(name, time, transform, (aeSoundData.CallBack)null));
    }

    public long FadeOut(string name, float time, Transform transform)
    {
      return(FadeOut(name, time, transform, (aeSoundData.CallBack)null));
    }
    
    public long FadeOut(aeSoundData data, float time, Transform transform)
    {
      return(FadeOut(data, time, transform, (aeSoundData.CallBack)null));
    }

    public long FadeOut(aeSoundFileName.eList name, float time, Transform transform, aeSoundData.CallBack call_back)
    {
      return(FadeOut(name.ToString(), time, transform, call_back));
    }
    
    public long FadeOut(string name, float time, Transform transform, aeSoundData.CallBack call_back)
    {
      return(FadeOutBase(GetSoundDataSet(name, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, transform, call_back), time));
    }

    public long FadeOut(aeSoundData data, float time, Transform transform, aeSoundData.CallBack call_back)
    {
      return(FadeOutBase(GetSoundDataSet(data, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, transform, call_back), time));
    }
    
    /// <summary>
    /// Fader overloads take both an in_time and an out_time and pass the pair, in that order, to
    /// FaderBase.
    /// </summary>
    public long Fader(aeSoundFileName.eList name, float in_time, float out_time)
    {
      return(Fader(name, in_time, out_time, Vector3.zero));
    }

    public long Fader(string name, float in_time, float out_time)
    {
      return(Fader(name, in_time, out_time, Vector3.zero));
    }

    public long Fader(aeSoundData data, float in_time, float out_time)
    {
      return(Fader(data, in_time, out_time, Vector3.zero));
    }

    public long Fader(aeSoundFileName.eList name, float in_time, float out_time, Vector3 position)
    {
      return(Fader(name, in_time, out_time, position, (aeSoundData.CallBack)null));
    }

    public long Fader(string name, float in_time, float out_time, Vector3 position)
    {
      return(Fader(name, in_time, out_time, position, (aeSoundData.CallBack)null));
    }

    public long Fader(aeSoundData data, float in_time, float out_time, Vector3 position)
    {
      return(Fader(data, in_time, out_time, position, (aeSoundData.CallBack)null));
    }

    public long Fader(aeSoundFileName.eList name, float in_time, float out_time, Vector3 position, aeSoundData.CallBack call_back)
    {
      return(Fader(name.ToString(), in_time, out_time, position, call_back));
    }

    public long Fader(string name, float in_time, float out_time, Vector3 position, aeSoundData.CallBack call_back)
    {
      // Keep in_time before out_time. Both are floats, so swapping them at a call site still
      // compiles.
      return(FaderBase(GetSoundDataSet(name, MASTER_VOLUME_RATE, m_group_volume_rate, position, (Transform)null, call_back), in_time, out_time));
    }

    public long Fader(aeSoundData data, float in_time, float out_time, Vector3 position, aeSoundData.CallBack call_back)
    {
      return(FaderBase(GetSoundDataSet(data, MASTER_VOLUME_RATE, m_group_volume_rate, position, (Transform)null, call_back), in_time, out_time));
    }
    
    public long Fader(aeSoundFileName.eList name, float in_time, float out_time, GameObject obj)
    {
      return(Fader(name, in_time, out_time, obj, (aeSoundData.CallBack)null));
    }

    public long Fader(string name, float in_time, float out_time, GameObject obj)
    {
      return(Fader(name, in_time, out_time, obj, (aeSoundData.CallBack)null));
    }

    public long Fader(aeSoundData data, float in_time, float out_time, GameObject obj)
    {
      return(Fader(data, in_time, out_time, obj, (aeSoundData.CallBack)null));
    }

    public long Fader(aeSoundFileName.eList name, float in_time, float out_time, GameObject obj, aeSoundData.CallBack call_back)
    {
      return(Fader(name.ToString(), in_time, out_time, obj, call_back));
    }

    public long Fader(string name, float in_time, float out_time, GameObject obj, aeSoundData.CallBack call_back)
    {
      // GameObject form of Fader: a null or destroyed object gives a null Transform and the origin
      // as position.
      return(FaderBase(GetSoundDataSet(name, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, (null == obj) ? null : obj.transform, call_back), in_time, out_time));
    }

    public long Fader(aeSoundData data, float in_time, float out_time, GameObject obj, aeSoundData.CallBack call_back)
    {
      return(FaderBase(GetSoundDataSet(data, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, (null == obj) ? null : obj.transform, call_back), in_time, out_time));
    }
    
    public long Fader(aeSoundFileName.eList name, float in_time, float out_time, Transform transform)
    {
      return(Fader(name, in_time, out_time, transform, (aeSoundData.CallBack)null));
    }

    public long Fader(string name, float in_time, float out_time, Transform transform)
    {
      return(Fader(name, in_time, out_time, transform, (aeSoundData.CallBack)null));
    }
    
    public long Fader(aeSoundData data, float in_time, float out_time, Transform transform)
    {
      return(Fader(data, in_time, out_time, transform, (aeSoundData.CallBack)null));
    }

    public long Fader(aeSoundFileName.eList name, float in_time, float out_time, Transform transform, aeSoundData.CallBack call_back)
    {
      return(Fader(name.ToString(), in_time, out_time, transform, call_back));
    }

    public long Fader(string name, float in_time, float out_time, Transform transform, aeSoundData.CallBack call_back)
    {
      return(FaderBase(GetSoundDataSet(name, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, transform, call_back), in_time, out_time));
    }

    public long Fader(aeSoundData data, float in_time, float out_time, Transform transform, aeSoundData.CallBack call_back)
    {
      return(FaderBase(GetSoundDataSet(data, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, transform, call_back), in_time, out_time));
    }
    
    /// <summary>
    /// Stops the sound with the given handle, then sends data straight to PlayBase without
    /// GetSoundDataSet. So no position, Transform, callback or rate is set here, and the data must
    /// already carry them, for example from GetSoundData.
    /// </summary>
    public long ChangePlay(long handle_id, aeSoundData data)
    {
      Stop(handle_id);
      // Returns the long PlayBase gives for the new sound, so callers tracking a handle should
      // replace the old one with it.
      return(PlayBase(data));
    }
  }
}
