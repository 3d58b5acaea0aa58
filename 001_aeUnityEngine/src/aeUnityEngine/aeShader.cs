/*
 * Static pass-throughs to UnityEngine.Shader for finding shaders, toggling global keywords and
 * setting global shader properties. Each global setter has an int-id form and a string form.
 * PropertyToID turns a property name into that id, so a caller can compute it once and reuse it
 * instead of passing the string on every call. A global value reaches shaders that declare a
 * property with that name and type.
 */
using UnityEngine;

namespace aeUnityEngine
{
    ///-------------------------------------------------------
    /// <summary>
    /// Shader用ラッパークラス
    /// </summary>
    /// <remarks>
    /// UnityEngineの内容と違うものはaeを付ける
    /// </remarks>
    public class aeShader
    {
        #region プロパティ GetterSetter
        /// <summary>
        /// Only a getter is provided. Subshaders with a LOD above this value are not used.
        /// </summary>
        public static int GetGlobalMaximumLOD()
        {
            return Shader.globalMaximumLOD;
        }
        #endregion // プロパティ GetterSetter

        #region メソッド
        /// <summary>
        /// Keywords are global: toggling one switches shader variants for every material using it,
        /// until it is changed again.
        /// </summary>
        public static void DisableKeyword( string keyword )
        {
            Shader.DisableKeyword( keyword );
        }

        public static void EnableKeyword( string keyword )
        {
            Shader.EnableKeyword( keyword );
        }

        /// <summary>
        /// Returns null when no shader with that name is available, for example one not included in
        /// the build.
        /// </summary>
        public static Shader Find( string name )
        {
            return Shader.Find( name );
        }
        
        /// <summary>
        /// The id stays the same for the session. For example, PropertyToID("_Color") can be
        /// computed once and passed to SetGlobalColor every frame.
        /// </summary>
        public static int PropertyToID( string name )
        {
            return Shader.PropertyToID( name );
        }

        /// <summary>
        /// Binds a compute buffer globally under name, for shaders that read a buffer property with
        /// that name.
        /// </summary>
        public static void SetGlobalBuffer( string name, ComputeBuffer buffer )
        {
            Shader.SetGlobalBuffer( name, buffer );
        }
        
        public static void SetGlobalColor( int name_id, Color color )
        {
            Shader.SetGlobalColor( name_id, color );
        }
        
        public static void SetGlobalColor( string name, Color color )
        {
            Shader.SetGlobalColor( name, color );
        }
        
        public static void SetGlobalFloat( int name_id, float value )
        {
            Shader.SetGlobalFloat( name_id, value );
        }
        
        public static void SetGlobalFloat( string name, float value )
        {
            Shader.SetGlobalFloat( name, value );
        }

        public static void SetGlobalInt( int name_id, int value )
        {
            Shader.SetGlobalInt( name_id, value );
        }
        
        public static void SetGlobalInt( string name, int value )
        {
            Shader.SetGlobalInt( name, value );
        }

        public static void SetGlobalMatrix( int name_id, Matrix4x4 mat )
        {
            Shader.SetGlobalMatrix( name_id, mat );
        }
        
        public static void SetGlobalMatrix( string name, Matrix4x4 mat )
        {
            Shader.SetGlobalMatrix( name, mat );
        }
        
        public static void SetGlobalTexGenMode( string name, TexGenMode mode )
        {
            Shader.SetGlobalTexGenMode( name, mode );
        }
        
        public static void SetGlobalTexture( int name_id, Texture texture )
        {
            Shader.SetGlobalTexture( name_id, texture );
        }
        
        public static void SetGlobalTexture( string name, Texture texture )
        {
            Shader.SetGlobalTexture( name, texture );
        }
   
        public static void SetGlobalTextureMatrixName( string property_name, string matrix_name )
        {
            // Links a texture property to the name of a global matrix used with it.
            Shader.SetGlobalTextureMatrixName( property_name, matrix_name );
        }
        
        public static void SetGlobalVector( int name_id, Vector4 vector )
        {
            Shader.SetGlobalVector( name_id, vector );
        }
        
        public static void SetGlobalVector( string name, Vector4 vector )
        {
            Shader.SetGlobalVector( name, vector );
        }

        public static void WarmupAllShaders()
        {
            // Prepares every shader variant up front to avoid a hitch on first use, so the call
            // itself can take noticeable time.
            Shader.WarmupAllShaders();
        }
        #endregion // メソッド
    } // aeShader
}
