/*
 * Static pass-throughs to UnityEngine.Random, which draws all values from one shared generator, so
 * the seed set here governs every caller.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace aeUnityEngine
{
    ///-------------------------------------------------------
    /// <summary>
    /// Random用ラッパークラス
    /// </summary>
    /// <remarks>
    /// UnityEngineの内容と違うものはaeを付ける
    /// </remarks>
    public class aeRandom
    {
        #region プロパティ GetterSetter
        public static Vector2 GetInsideUnitCircle()
        {
            return Random.insideUnitCircle;
        }

        public static Vector3 GetInsideUnitSphere()
        {
            return Random.insideUnitSphere;
        }

        public static Vector3 GetOnUnitSphere()
        {
            return Random.onUnitSphere;
        }

        public static Quaternion GetRotation()
        {
            return Random.rotation;
        }

        public static Quaternion GetRotationUniform()
        {
            return Random.rotationUniform;
        }

        public static int GetSeed()
        {
            return Random.seed;
        }
        /// <summary>
        /// Setting the same seed again replays the same sequence of values.
        /// </summary>
        public static void SetSeed( int value )
        {
            Random.seed = value;
        }

        /// <summary>
        /// Returns a value from 0.0 to 1.0, both ends included.
        /// </summary>
        public static float GetValue()
        {
            return Random.value;
        }
        #endregion // プロパティ GetterSetter

        #region メソッド
        /// <summary>
        /// Float form: both min and max can be returned.
        /// </summary>
        public static float Range( float min, float max )
        {
            return Random.Range( min, max );
        }
  
        /// <summary>
        /// Int form: max is excluded, so Range(0, 3) returns 0, 1 or 2.
        /// </summary>
        public static int Range( int min, int max )
        {
            return Random.Range( min, max );
        }
        #endregion // メソッド
    } // aeRandom
}
