/*
 * Static get/set pairs over UnityEngine.Time for frame timing and game-speed control. Values pass
 * through unchanged. The setters change engine-wide timing, so every update that uses these values
 * is affected.
 */
using UnityEngine;

namespace aeUnityEngine
{
    ///-------------------------------------------------------
    /// <summary>
    /// Time用ラッパークラス
    /// </summary>
    /// <remarks>
    /// UnityEngineの内容と違うものはaeを付ける
    /// </remarks>
    public class aeTime
    {
        #region プロパティ GetterSetter
        /// <summary>
        /// キャプチャ時のFPS.
        /// </summary>
        /// <returns>The capture framerate.</returns>
        public static int GetCaptureFramerate()
        {
            return Time.captureFramerate;
        }
        
        /// <summary>
        /// キャプチャ時のFPS.
        /// </summary>
        public static void SetCaptureFramerate( int frame )
        {
            // A non-zero value makes game time advance 1/frame seconds per frame regardless of
            // real time, so 30 gives steps of about 0.0333 seconds. 0 restores real timing.
            Time.captureFramerate = frame;
        }

        /// <summary>
        /// 前フレーム～現在へのデルタ時間（ゲーム倍速操作時にTimeScaleが乗算された倍）.
        /// </summary>
        public static float GetDeltaTime()
        {
            return Time.deltaTime;
        }

        public static float GetFixedDeltaTime()
        {
            return Time.fixedDeltaTime;
        }
        /// <summary>
        /// Interval between FixedUpdate and physics steps, in seconds. For example, 0.02 gives 50
        /// steps per second.
        /// </summary>
        public static void SetFixedDeltaTime( float time )
        {
            Time.fixedDeltaTime = time;
        }

        public static float GetFixedTime()
        {
            return Time.fixedTime;
        }

        /// <summary>
        /// ゲーム開始からのフレーム数.
        /// </summary>
        public static int GetFrameCount()
        {
            return Time.frameCount;
        }

        public static float GetMaximumDeltaTime()
        {
            return Time.maximumDeltaTime;
        }
        public static void SetMaximumDeltaTime( float time )
        {
            // Caps a single frame's deltaTime, limiting how far one slow frame can move the game
            // forward.
            Time.maximumDeltaTime = time;
        }

        public static float GetRealtimeSinceStartup()
        {
            // Real seconds since startup, unaffected by SetTimeScale, so it keeps counting while
            // the game is paused at scale 0.
            return Time.realtimeSinceStartup;
        }
        
        public static int GetRenderedFrameCount()
        {
            return Time.renderedFrameCount;
        }

        public static float GetSmoothDeltaTime()
        {
            return Time.smoothDeltaTime;
        }

        public static float GetTime()
        {
            return Time.time;
        }

        public static float GetTimeScale()
        {
            return Time.timeScale;
        }
        /// <summary>
        /// ゲーム倍速操作
        /// </summary>
        /// <remarks>
        /// 殆どの更新処理はdeltatimeを利用しているため、
        /// 例えば2.0をいれると動きが2倍速になる
        /// もちろん固定時間で更新したいものは例外的に
        /// 2倍速が適用されないため、UpdateからFixedUpdateに
        /// 変更する必要がある
        /// </remarks>
        public static void SetTimeScale( float scale )
        {
            // 0 freezes motion driven by deltaTime, and 0.5 halves its speed.
            Time.timeScale = scale;
        }

        public static float GetTimeSinceLevelLoad()
        {
            return Time.timeSinceLevelLoad;
        }
        #endregion // プロパティ GetterSetter
    } // aeTime
}
