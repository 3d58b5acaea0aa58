/*
 * Read-only static accessors over UnityEngine.SystemInfo that report the device, operating system,
 * processor, graphics hardware and feature support of the running machine. Each method forwards
 * one property unchanged. Nothing is cached, computed or written. The Supports getters let callers
 * choose a feature path, for example skipping compute-shader work when GetSupportsComputeShaders
 * returns false. SupportsRenderTextureFormat checks one format before a render texture is created
 * with it.
 */
using UnityEngine;

namespace aeUnityEngine
{
    ///-------------------------------------------------------
    /// <summary>
    /// SystemInfo用ラッパークラス
    /// </summary>
    /// <remarks>
    /// UnityEngineの内容と違うものはaeを付ける
    /// </remarks>
    public class aeSystemInfo
    {
        #region プロパティ GetterSetter
        public static string GetDeviceModel()
        {
            return SystemInfo.deviceModel;
        }

        public static string GetDeviceName()
        {
            return SystemInfo.deviceName;
        }

        public static DeviceType GetDeviceType()
        {
            return SystemInfo.deviceType;
        }

        /// <summary>
        /// Returns the identifier string the platform provides. How it is derived depends on the
        /// platform.
        /// </summary>
        public static string GetDeviceUniqueIdentifier()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        /// <summary>
        /// Numeric ID of the graphics adapter, reported next to GetGraphicsDeviceVendorID.
        /// </summary>
        public static int GetGraphicsDeviceID()
        {
            return SystemInfo.graphicsDeviceID;
        }

        public static string GetGraphicsDeviceName()
        {
            return SystemInfo.graphicsDeviceName;
        }

        public static string GetGraphicsDeviceVendor()
        {
            return SystemInfo.graphicsDeviceVendor;
        }

        public static int GetGraphicsDeviceVendorID()
        {
            return SystemInfo.graphicsDeviceVendorID;
        }

        /// <summary>
        /// A descriptive string naming the graphics API, not a number to compare.
        /// </summary>
        public static string GetGraphicsDeviceVersion()
        {
            return SystemInfo.graphicsDeviceVersion;
        }

        /// <summary>
        /// Memory sizes here and in GetSystemMemorySize are in megabytes.
        /// </summary>
        public static int GetGraphicsMemorySize()
        {
            return SystemInfo.graphicsMemorySize;
        }

        public static int GetGraphicsPixelFillrate()
        {
            return SystemInfo.graphicsPixelFillrate;
        }

        /// <summary>
        /// Shader capability level as an integer, e.g. 30 for Shader Model 3.0.
        /// </summary>
        public static int GetGraphicsShaderLevel()
        {
            return SystemInfo.graphicsShaderLevel;
        }

        /// <summary>
        /// Largest texture width or height in pixels that the device accepts.
        /// </summary>
        public static int GetMaxTextureSize()
        {
            return SystemInfo.maxTextureSize;
        }

        /// <summary>
        /// Tells whether textures whose sizes are not powers of two are unsupported, restricted or
        /// fully supported.
        /// </summary>
        public static NPOTSupport GetNpotSupport()
        {
            return SystemInfo.npotSupport;
        }

        public static string GetOperatingSystem()
        {
            return SystemInfo.operatingSystem;
        }

        /// <summary>
        /// Number of logical processors the system reports.
        /// </summary>
        public static int GetProcessorCount()
        {
            return SystemInfo.processorCount;
        }
        
        public static string GetProcessorType()
        {
            return SystemInfo.processorType;
        }

        /// <summary>
        /// How many render targets can be drawn to at once.
        /// </summary>
        public static int GetSupportedRenderTargetCount()
        {
            return SystemInfo.supportedRenderTargetCount;
        }

        public static bool GetSupports3DTextures()
        {
            return SystemInfo.supports3DTextures;
        }

        public static bool GetSupportsAccelerometer()
        {
            return SystemInfo.supportsAccelerometer;
        }

        public static bool GetSupportsComputeShaders()
        {
            return SystemInfo.supportsComputeShaders;
        }

        public static bool GetSupportsGyroscope()
        {
            return SystemInfo.supportsGyroscope;
        }

        public static bool GetSupportsImageEffects()
        {
            return SystemInfo.supportsImageEffects;
        }

        public static bool GetSupportsInstancing()
        {
            return SystemInfo.supportsInstancing;
        }

        public static bool GetSupportsLocationService()
        {
            return SystemInfo.supportsLocationService;
        }

        public static bool GetSupportsRenderTextures()
        {
            return SystemInfo.supportsRenderTextures;
        }

        public static bool GetSupportsRenderToCubemap()
        {
            return SystemInfo.supportsRenderToCubemap;
        }

        public static bool GetSupportsShadows()
        {
            return SystemInfo.supportsShadows;
        }

        /// <summary>
        /// Unlike the other Supports getters, this returns an int, where 0 means no stencil buffer.
        /// </summary>
        public static int GetSupportsStencil()
        {
            return SystemInfo.supportsStencil;
        }

        public static bool GetSupportsVertexPrograms()
        {
            return SystemInfo.supportsVertexPrograms;
        }

        public static bool GetSupportsVibration()
        {
            return SystemInfo.supportsVibration;
        }

        public static int GetSystemMemorySize()
        {
            return SystemInfo.systemMemorySize;
        }
        #endregion // プロパティ GetterSetter

        #region メソッド
        /// <summary>
        /// Checks one format per call and returns false for any format the device cannot render to.
        /// </summary>
        public static bool SupportsRenderTextureFormat( RenderTextureFormat format )
        {
            return SystemInfo.SupportsRenderTextureFormat( format );
        }
        #endregion // メソッド
    } // aeSystemInfo
}
