/*
 * Static get/set pairs over UnityEngine.Screen for display size, resolution, orientation, cursor
 * and sleep settings of the running player. Each method forwards directly, with no validation or
 * caching. Members marked Obsolete cause a compiler warning at each call site, with the message
 * that they are not for mobile devices.
 */
using System;
using UnityEngine;

namespace aeUnityEngine
{
    ///-------------------------------------------------------
    /// <summary>
    /// Screen用ラッパークラス
    /// </summary>
    /// <remarks>
    /// UnityEngineの内容と違うものはaeを付ける
    /// </remarks>
    public class aeScreen
    {
        #region プロパティ GetterSetter
        /// <summary>
        /// The autorotate flags decide which orientations the screen may turn to while orientation
        /// is AutoRotation.
        /// </summary>
        public static bool GetAutorotateToLandscapeLeft()
        {
            return Screen.autorotateToLandscapeLeft;
        }
        public static void SetAutorotateToLandscapeLeft( bool flag )
        {
            Screen.autorotateToLandscapeLeft = flag;
        }


        public static bool GetAutorotateToLandscapeRight()
        {
            return Screen.autorotateToLandscapeRight;
        }
        public static void SetAutorotateToLandscapeRight( bool flag )
        {
            Screen.autorotateToLandscapeRight = flag;
        }

        public static bool GetAutorotateToPortrait()
        {
            return Screen.autorotateToPortrait;
        }
        public static void SetAutorotateToPortrait( bool flag )
        {
            Screen.autorotateToPortrait = flag;
        }

        public static bool GetAutorotateToPortraitUpsideDown()
        {
            return Screen.autorotateToPortraitUpsideDown;
        }
        public static void SetAutorotateToPortraitUpsideDown( bool flag )
        {
            Screen.autorotateToPortraitUpsideDown = flag;
        }

        /// <summary>
        /// Reports the display's current mode, which can differ from the player window size given
        /// by GetWidth and GetHeight.
        /// </summary>
        public static Resolution GetCurrentResolution()
        {
            return Screen.currentResolution;
        }

        /// <summary>
        /// Can return 0 when the platform reports no density, so check for zero before dividing by
        /// it.
        /// </summary>
        public static float GetDpi()
        {
            return Screen.dpi;
        }
        
        [System.Obsolete("Not Use Mobile Device")]
        public static bool GetFullScreen()
        {
            return Screen.fullScreen;
        }
        [System.Obsolete("Not Use Mobile Device")]
        public static void SetFullScreen( bool flag )
        {
            Screen.fullScreen = flag;
        }

        /// <summary>
        /// Height and width are measured in pixels.
        /// </summary>
        public static int GetHeight()
        {
            return Screen.height;
        }

        public static bool GetLockCursor()
        {
            return Screen.lockCursor;
        }
        public static void SetLockCursor( bool flag )
        {
            Screen.lockCursor = flag;
        }

        public static ScreenOrientation GetOrientation()
        {
            return Screen.orientation;
        }
        /// <summary>
        /// A fixed orientation turns the screen to it, while AutoRotation hands the choice to the
        /// autorotate flags.
        /// </summary>
        public static void SetOrientation( ScreenOrientation orientation )
        {
            Screen.orientation = orientation;
        }

        public static Resolution[] GetResolutions()
        {
            return Screen.resolutions;
        }

        [System.Obsolete("Not Use Mobile Device")]
        public static bool GetShowCursor()
        {
            return Screen.showCursor;
        }
        /// <summary>
        /// Only the getter carries the Obsolete attribute, so calls to this setter compile without
        /// a warning.
        /// </summary>
        public static void SetShowCursor( bool flag )
        {
            Screen.showCursor = flag;
        }
 
        public static int GetSleepTimeout()
        {
            return Screen.sleepTimeout;
        }
        /// <summary>
        /// Takes seconds or a SleepTimeout constant such as SleepTimeout.NeverSleep.
        /// </summary>
        public static void SetSleepTimeout( int time )
        {
            Screen.sleepTimeout = time;
        }

        public static int GetWidth()
        {
            return Screen.width;
        }
        #endregion // プロパティ GetterSetter

        #region メソッド
        [System.Obsolete("Not Use Mobile Device")]
        public static void SetResolution( int width, int height, bool fullscreen )
        {
            // Unity applies the new resolution after the current frame rather than inside this
            // call.
            Screen.SetResolution( width, height, fullscreen );
        }
        [System.Obsolete("Not Use Mobile Device")]
        public static void SetResolution( int width, int height, bool fullscreen, int refresh_rate )
        {
            // A refresh_rate of 0 leaves the refresh rate to the display's default.
            Screen.SetResolution( width, height, fullscreen, refresh_rate );
        }
        #endregion // メソッド
    } // aeScreen
}
