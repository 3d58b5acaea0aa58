/*
 * Sound-effect group built on aeSoundGroupBase: Create sets up its channels, then every public
 * Play, FadeIn, FadeOut and Fader overload funnels into one of four base calls. Each family
 * forwards in steps: an aeSoundFileName.eList value becomes its string name through ToString, a
 * missing position becomes Vector3.zero, a missing callback becomes null, and a GameObject becomes
 * its transform or null. The final overloads build a sound data set with GetSoundDataSet, always
 * passing 1.0f and the group's m_group_volume_rate as it is at call time. That set goes to
 * PlayBase, FadeInBase, FadeOutBase or FaderBase, and that call's long is returned unchanged.
 */
using UnityEngine;


namespace aeSound
{
	/// <summary>
	/// Holds no fields of its own beyond constants; the m_group_volume_rate read by every play path
	/// and the Generate call used by Create are inherited from aeSoundGroupBase.
	/// </summary>
	public class aeSoundGroupSE : aeSoundGroupBase
	{
#region constant
		/// <summary>
		/// Channel count handed to Generate in Create; changing it changes the count the base
		/// receives for this group, 6 as written.
		/// </summary>
		private const int	CHANNEL_MAX				= 6;
		/// <summary>
		/// Object name handed to Generate together with CHANNEL_MAX; only Create reads it.
		/// </summary>
		private const string GROUP_OBJECT_NAME		= "__aeSE";
		/// <summary>
		/// Being a public const, the value 1.0f is copied into other assemblies' compiled code at
		/// build time, so a change here needs those callers rebuilt to take effect.
		/// </summary>
		public 	const float	MASTER_VOLUME_RATE		= 1.0f;
#endregion

#region function
		/// <summary>
		/// Does no setup; channels are only made once Create is called with a master object.
		/// </summary>
		public aeSoundGroupSE()
		{
		}
		
		override public void Dispose()
		{
			// The resources to release are held by the base, so the override only delegates;
			// dropping this call would skip the base cleanup.
			base.Dispose();
		}

		public override void Create( GameObject master_object )
		{
			// With the constants above this becomes Generate(master_object, 6, "__aeSE");
			// master_object is passed through without a null check here.
			Generate( master_object, CHANNEL_MAX, GROUP_OBJECT_NAME );
		}
#endregion

#region Play
		public long Play( aeSoundFileName.eList name )
		{
			// Each Play overload without a position defaults it to Vector3.zero and then moves to
			// the version that adds a null callback.
			return	Play( name, Vector3.zero );
		}

		public long Play( string name )
		{
			return	Play( name, Vector3.zero );
		}

		public long Play( aeSoundData data )
		{
			return	Play( data, Vector3.zero );
		}


		public long Play( aeSoundFileName.eList name, Vector3 position )
		{
			// The enum name is not resolved here; it reaches the string overload only at the
			// callback-taking step.
			return	Play( name, position, null );
		}

		public long Play( string name, Vector3 position )
		{
			return	Play( name, position, null );
		}

		public long Play( aeSoundData data, Vector3 position )
		{
			return	Play( data, position, null );
		}


		public long Play( aeSoundFileName.eList name, Vector3 position, aeSoundData.CallBack call_back )
		{
			// ToString hands the string path the member's identifier exactly as declared, so
			// renaming an enum member changes the name that is looked up.
			return	Play( name.ToString(), position, call_back );
		}

		public long Play( string name, Vector3 position, aeSoundData.CallBack call_back )
		{
			// Position path: the given position is used and the transform slot is null;
			// m_group_volume_rate is read now, so a later change to it affects only later calls.
			return	PlayBase( GetSoundDataSet( name, 1.0f, m_group_volume_rate, position, null, call_back ) );
		}

		public long Play( aeSoundData data, Vector3 position, aeSoundData.CallBack call_back )
		{
			// Same as the string version but with an aeSoundData already in hand, so no name
			// conversion is involved.
			return	PlayBase( GetSoundDataSet( data, 1.0f, m_group_volume_rate, position, null, call_back ) );
		}


		public long Play( aeSoundFileName.eList name, GameObject obj )
		{
			return	Play( name, obj, null );
		}

		public long Play( string name, GameObject obj )
		{
			return	Play( name, obj, null );
		}

		public long Play( aeSoundData data, GameObject obj )
		{
			return	Play( data, obj, null );
		}


		public long Play( aeSoundFileName.eList name, GameObject obj, aeSoundData.CallBack call_back )
		{
			// Routes through the string GameObject overload rather than straight to the base, so
			// the null-safe transform step below is shared by all GameObject calls.
			return	Play( name.ToString(), obj, call_back );
		}

		public long Play( string name, GameObject obj, aeSoundData.CallBack call_back )
		{
			// A null GameObject becomes a null transform instead of throwing, and the position is
			// fixed at Vector3.zero, so this call then matches the Transform overload with a null
			// transform.
			return	PlayBase( GetSoundDataSet( name, 1.0f, m_group_volume_rate, Vector3.zero, obj == null ? null : obj.transform, call_back ) );
		}

		public long Play( aeSoundData data, GameObject obj, aeSoundData.CallBack call_back )
		{
			return	PlayBase( GetSoundDataSet( data, 1.0f, m_group_volume_rate, Vector3.zero, obj == null ? null : obj.transform, call_back ) );
		}


		public long Play( aeSoundFileName.eList name, Transform transform )
		{
			return	Play( name, transform, null );
		}

		public long Play( string name, Transform transform )
		{
			return	Play( name, transform, null );
		}

		public long Play( aeSoundData data, Transform transform )
		{
			return	Play( data, transform, null );
		}


		public long Play( aeSoundFileName.eList name, Transform transform, aeSoundData.CallBack call_back )
		{
			// Goes through the string Transform overload so all Transform calls end in the same
			// GetSoundDataSet arguments.
			return	Play( name.ToString(), transform, call_back );
		}

		public long Play( string name, Transform transform, aeSoundData.CallBack call_back )
		{
			// Transform path: position is Vector3.zero and the given transform, possibly null, is
			// passed as is.
			return	PlayBase( GetSoundDataSet( name, 1.0f, m_group_volume_rate, Vector3.zero, transform, call_back ) );
		}

		public long Play( aeSoundData data, Transform transform, aeSoundData.CallBack call_back )
		{
			return	PlayBase( GetSoundDataSet( data, 1.0f, m_group_volume_rate, Vector3.zero, transform, call_back ) );
		}
#endregion

#region FadeIn
		/// <summary>
		/// FadeIn overloads mirror the Play chain step for step, adding a time that is forwarded
		/// untouched to FadeInBase.
		/// </summary>
		public long FadeIn( aeSoundFileName.eList name, float time )
		{
			return	FadeIn( name, time, Vector3.zero );
		}

		public long FadeIn( string name, float time )
		{
			return	FadeIn( name, time, Vector3.zero );
		}

		public long FadeIn( aeSoundData data, float time )
		{
			return	FadeIn( data, time, Vector3.zero );
		}


		public long FadeIn( aeSoundFileName.eList name, float time, Vector3 position )
		{
			return	FadeIn( name, time, position, null );
		}

		public long FadeIn( string name, float time, Vector3 position )
		{
			return	FadeIn( name, time, position, null );
		}

		public long FadeIn( aeSoundData data, float time, Vector3 position )
		{
			return	FadeIn( data, time, position, null );
		}


		public long FadeIn( aeSoundFileName.eList name, float time, Vector3 position, aeSoundData.CallBack call_back )
		{
			return	FadeIn( name.ToString(), time, position, call_back );
		}

		public long FadeIn( string name, float time, Vector3 position, aeSoundData.CallBack call_back )
		{
			// No range check is applied to time here; zero or negative values reach FadeInBase as
			// given.
			return	FadeInBase( GetSoundDataSet( name, 1.0f, m_group_volume_rate, position, null, call_back ), time );
		}

		public long FadeIn( aeSoundData data, float time, Vector3 position, aeSoundData.CallBack call_back )
		{
			return	FadeInBase( GetSoundDataSet( data, 1.0f, m_group_volume_rate, position, null, call_back ), time );
		}


		public long FadeIn( aeSoundFileName.eList name, float time, GameObject obj )
		{
			return	FadeIn( name, time, obj, null );
		}

		public long FadeIn( string name, float time, GameObject obj )
		{
			return	FadeIn( name, time, obj, null );
		}

		public long FadeIn( aeSoundData data, float time, GameObject obj )
		{
			return	FadeIn( data, time, obj, null );
		}


		public long FadeIn( aeSoundFileName.eList name, float time, GameObject obj, aeSoundData.CallBack call_back )
		{
			return	FadeIn( name.ToString(), time, obj, call_back );
		}

		public long FadeIn( string name, float time, GameObject obj, aeSoundData.CallBack call_back )
		{
			// Unity's overloaded == also reports a destroyed GameObject as null, so a destroyed
			// object yields a null transform here rather than an exception.
			return	FadeInBase( GetSoundDataSet( name, 1.0f, m_group_volume_rate, Vector3.zero, obj == null ? null : obj.transform, call_back ), time );
		}

		public long FadeIn( aeSoundData data, float time, GameObject obj, aeSoundData.CallBack call_back )
		{
			return	FadeInBase( GetSoundDataSet( data, 1.0f, m_group_volume_rate, Vector3.zero, obj == null ? null : obj.transform, call_back ), time );
		}


		public long FadeIn( aeSoundFileName.eList name, float time, Transform transform )
		{
			return	FadeIn( name, time, transform, null );
		}

		public long FadeIn( string name, float time, Transform transform )
		{
			return	FadeIn( name, time, transform, null );
		}

		public long FadeIn( aeSoundData data, float time, Transform transform )
		{
			return	FadeIn( data, time, transform, null );
		}


		public long FadeIn( aeSoundFileName.eList name, float time, Transform transform, aeSoundData.CallBack call_back )
		{
			return	FadeIn( name.ToString(), time, transform, call_back );
		}

		public long FadeIn( string name, float time, Transform transform, aeSoundData.CallBack call_back )
		{
			return	FadeInBase( GetSoundDataSet( name, 1.0f, m_group_volume_rate, Vector3.zero, transform, call_back ), time );
		}

		public long FadeIn( aeSoundData data, float time, Transform transform, aeSoundData.CallBack call_back )
		{
			// Data-based Transform variant; apart from the base call it builds exactly the same
			// set as the matching Play overload.
			return	FadeInBase( GetSoundDataSet( data, 1.0f, m_group_volume_rate, Vector3.zero, transform, call_back ), time );
		}
#endregion
	
#region FadeOut
		/// <summary>
		/// FadeOut builds a fresh sound data set just as Play does, then hands it with time to
		/// FadeOutBase; its overloads match Play one for one.
		/// </summary>
		public long FadeOut( aeSoundFileName.eList name, float time )
		{
			return	FadeOut( name, time, Vector3.zero );
		}

		public long FadeOut( string name, float time )
		{
			return	FadeOut( name, time, Vector3.zero );
		}

		public long FadeOut( aeSoundData data, float time )
		{
			return	FadeOut( data, time, Vector3.zero );
		}


		public long FadeOut( aeSoundFileName.eList name, float time, Vector3 position )
		{
			return	FadeOut( name, time, position, null );
		}

		public long FadeOut( string name, float time, Vector3 position )
		{
			return	FadeOut( name, time, position, null );
		}

		public long FadeOut( aeSoundData data, float time, Vector3 position )
		{
			return	FadeOut( data, time, position, null );
		}


		public long FadeOut( aeSoundFileName.eList name, float time, Vector3 position, aeSoundData.CallBack call_back )
		{
			return	FadeOut( name.ToString(), time, position, call_back );
		}

		public long FadeOut( string name, float time, Vector3 position, aeSoundData.CallBack call_back )
		{
			// time is forwarded unchanged, and this method applies no check to it.
			return	FadeOutBase( GetSoundDataSet( name, 1.0f, m_group_volume_rate, position, null, call_back ), time );
		}

		public long FadeOut( aeSoundData data, float time, Vector3 position, aeSoundData.CallBack call_back )
		{
			return	FadeOutBase( GetSoundDataSet( data, 1.0f, m_group_volume_rate, position, null, call_back ), time );
		}


		public long FadeOut( aeSoundFileName.eList name, float time, GameObject obj )
		{
			return	FadeOut( name, time, obj, null );
		}

		public long FadeOut( string name, float time, GameObject obj )
		{
			return	FadeOut( name, time, obj, null );
		}

		public long FadeOut( aeSoundData data, float time, GameObject obj )
		{
			return	FadeOut( data, time, obj, null );
		}


		public long FadeOut( aeSoundFileName.eList name, float time, GameObject obj, aeSoundData.CallBack call_back )
		{
			return	FadeOut( name.ToString(), time, obj, call_back );
		}

		public long FadeOut( string name, float time, GameObject obj, aeSoundData.CallBack call_back )
		{
			// Same null-safe transform step as the Play and FadeIn GameObject overloads, with
			// position fixed at Vector3.zero.
			return	FadeOutBase( GetSoundDataSet( name, 1.0f, m_group_volume_rate, Vector3.zero, obj == null ? null : obj.transform, call_back ), time );
		}

		public long FadeOut( aeSoundData data, float time, GameObject obj, aeSoundData.CallBack call_back )
		{
			return	FadeOutBase( GetSoundDataSet( data, 1.0f, m_group_volume_rate, Vector3.zero, obj == null ? null : obj.transform, call_back ), time );
		}


		public long FadeOut( aeSoundFileName.eList name, float time, Transform transform )
		{
			return	FadeOut( name, time, transform, null );
		}

		public long FadeOut( string name, float time, Transform transform )
		{
			return	FadeOut( name, time, transform, null );
		}

		public long FadeOut( aeSoundData data, float time, Transform transform )
		{
			return	FadeOut( data, time, transform, null );
		}


		public long FadeOut( aeSoundFileName.eList name, float time, Transform transform, aeSoundData.CallBack call_back )
		{
			return	FadeOut( name.ToString(), time, transform, call_back );
		}

		public long FadeOut( string name, float time, Transform transform, aeSoundData.CallBack call_back )
		{
			return	FadeOutBase( GetSoundDataSet( name, 1.0f, m_group_volume_rate, Vector3.zero, transform, call_back ), time );
		}

		public long FadeOut( aeSoundData data, float time, Transform transform, aeSoundData.CallBack call_back )
		{
			// Last FadeOut variant; the aeSoundData is passed on without any name lookup.
			return	FadeOutBase( GetSoundDataSet( data, 1.0f, m_group_volume_rate, Vector3.zero, transform, call_back ), time );
		}
#endregion

#region Fader
		/// <summary>
		/// in_time and out_time are passed unchanged to FaderBase, which handles
		/// both the fade-in and the fade-out of one sound.
		/// </summary>
		public long Fader( aeSoundFileName.eList name, float in_time, float out_time )
		{
			// Fader chains use the same order as the others: default the position, then add a null
			// callback, then convert the enum to a string.
			return	Fader( name, in_time, out_time, Vector3.zero );
		}

		public long Fader( string name, float in_time, float out_time )
		{
			return	Fader( name, in_time, out_time, Vector3.zero );
		}

		public long Fader( aeSoundData data, float in_time, float out_time )
		{
			return	Fader( data, in_time, out_time, Vector3.zero );
		}


		public long Fader( aeSoundFileName.eList name, float in_time, float out_time, Vector3 position )
		{
			return	Fader( name, in_time, out_time, position, null );
		}

		public long Fader( string name, float in_time, float out_time, Vector3 position )
		{
			return	Fader( name, in_time, out_time, position, null );
		}

		public long Fader( aeSoundData data, float in_time, float out_time, Vector3 position )
		{
			return	Fader( data, in_time, out_time, position, null );
		}


		public long Fader( aeSoundFileName.eList name, float in_time, float out_time, Vector3 position, aeSoundData.CallBack call_back )
		{
			return	Fader( name.ToString(), in_time, out_time, position, call_back );
		}

		public long Fader( string name, float in_time, float out_time, Vector3 position, aeSoundData.CallBack call_back )
		{
			// The prepared sound data set and both times go to FaderBase, which plays one sound
			// with its fade-in and fade-out.
			return	FaderBase( GetSoundDataSet( name, 1.0f, m_group_volume_rate, position, null, call_back ), in_time, out_time );
		}

		public long Fader( aeSoundData data, float in_time, float out_time, Vector3 position, aeSoundData.CallBack call_back )
		{
			// in_time and out_time keep their order, fade-in first then fade-out, so swapping them
			// at a call site swaps the two durations.
			return	FaderBase( GetSoundDataSet( data, 1.0f, m_group_volume_rate, position, null, call_back ), in_time, out_time );
		}


		public long Fader( aeSoundFileName.eList name, float in_time, float out_time, GameObject obj )
		{
			return	Fader( name, in_time, out_time, obj, null );
		}

		public long Fader( string name, float in_time, float out_time, GameObject obj )
		{
			return	Fader( name, in_time, out_time, obj, null );
		}

		public long Fader( aeSoundData data, float in_time, float out_time, GameObject obj )
		{
			return	Fader( data, in_time, out_time, obj, null );
		}


		public long Fader( aeSoundFileName.eList name, float in_time, float out_time, GameObject obj, aeSoundData.CallBack call_back )
		{
			return	Fader( name.ToString(), in_time, out_time, obj, call_back );
		}

		public long Fader( string name, float in_time, float out_time, GameObject obj, aeSoundData.CallBack call_back )
		{
			// The null-safe transform lookup happens only at this last step, so every shorter
			// GameObject Fader overload shares it.
			return	FaderBase( GetSoundDataSet( name, 1.0f, m_group_volume_rate, Vector3.zero, obj == null ? null : obj.transform, call_back ), in_time, out_time );
		}

		public long Fader( aeSoundData data, float in_time, float out_time, GameObject obj, aeSoundData.CallBack call_back )
		{
			return	FaderBase( GetSoundDataSet( data, 1.0f, m_group_volume_rate, Vector3.zero, obj == null ? null : obj.transform, call_back ), in_time, out_time );
		}


		public long Fader( aeSoundFileName.eList name, float in_time, float out_time, Transform transform )
		{
			return	Fader( name, in_time, out_time, transform, null );
		}

		public long Fader( string name, float in_time, float out_time, Transform transform )
		{
			return	Fader( name, in_time, out_time, transform, null );
		}

		public long Fader( aeSoundData data, float in_time, float out_time, Transform transform )
		{
			return	Fader( data, in_time, out_time, transform, null );
		}


		public long Fader( aeSoundFileName.eList name, float in_time, float out_time, Transform transform, aeSoundData.CallBack call_back )
		{
			return	Fader( name.ToString(), in_time, out_time, transform, call_back );
		}

		public long Fader( string name, float in_time, float out_time, Transform transform, aeSoundData.CallBack call_back )
		{
			return	FaderBase( GetSoundDataSet( name, 1.0f, m_group_volume_rate, Vector3.zero, transform, call_back ), in_time, out_time );
		}

		public long Fader( aeSoundData data, float in_time, float out_time, Transform transform, aeSoundData.CallBack call_back )
		{
			// Last of the Fader chain; like every terminal overload here it passes 1.0f and
			// m_group_volume_rate and returns FaderBase's long unchanged.
			return	FaderBase( GetSoundDataSet( data, 1.0f, m_group_volume_rate, Vector3.zero, transform, call_back ), in_time, out_time );
		}
#endregion
	}
}
