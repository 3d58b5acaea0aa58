/*
 * Exposes UnityEngine.Application through static get, set and call methods. No method keeps state:
 * each getter reads the live Application property at call time, and each setter writes straight
 * through. Each operation forwards its arguments unchanged and returns Unity's result as is. The
 * class has no instance members.
 */
using UnityEngine;
using System;
using System.Security;

namespace aeUnityEngine {
  /// <summary>
  /// Applicationクラス
  /// </summary>
  public class aeApplication {
    // Unityアプリケーション仕様
    public static String  GetAbsoluteURL()          { return Application.absoluteURL; }
    /// <summary>
    /// Getter and setter pairs such as this one, RunInBackground and TargetFrameRate write through,
    /// so reading back after a Set returns whatever Unity then reports rather than a stored copy.
    /// </summary>
    public static ThreadPriority GetBackgroundLoadingPriority(){ return Application.backgroundLoadingPriority; }
    public static void    SetBackgroundLoadingPriority( ThreadPriority priority ){ Application.backgroundLoadingPriority = priority; }
    public static string  GetDataPath()             { return Application.dataPath; }
    public static bool    GetGenuine()              { return Application.genuine; }
    public static bool    GetGenuineCheckAvailable(){ return Application.genuineCheckAvailable; }
    public static NetworkReachability GetInternetReachability() { return Application.internetReachability; }
    public static bool    IsEditor()                { return Application.isEditor; }
    public static bool    IsLoadingLevel()          { return Application.isLoadingLevel; }
    public static bool    IsPlaying()               { return Application.isPlaying; }
    public static bool    IsWebPlayer()             { return Application.isWebPlayer; }
    public static int     GetLevelCount()           { return Application.levelCount; }
    public static int     GetLoadedLevel()          { return Application.loadedLevel; }
    public static string  GetLoadedLevelName()      { return Application.loadedLevelName; }
    /// <summary>
    /// The SecurityCritical attribute applies only to GetPersistentDataPath on the next line; no
    /// other wrapper here carries it.
    /// </summary>
    [SecurityCritical]
    public static string  GetPersistentDataPath()   { return Application.persistentDataPath; }
    /// <summary>
    /// Each platform check tests exactly one RuntimePlatform value, so IsAndroid and IsIOS are both
    /// false on any other platform. The conditional yields the same bool as the comparison alone.
    /// </summary>
    public static bool    IsAndroid()               { return ( Application.platform == RuntimePlatform.Android ? true : false ); }
    public static bool    IsIOS()                   { return ( Application.platform == RuntimePlatform.IPhonePlayer ? true : false ); }
    public static bool    GetRunInBackground()      { return Application.runInBackground; }
    public static void    SetRunInBackground( bool flag ) { Application.runInBackground = flag; }
    public static string  GetSrcValue()             { return Application.srcValue; }
    public static int     GetStreamedBytes()        { return Application.streamedBytes; }
    public static string  GetStreamingAssetsPath()  { return Application.streamingAssetsPath; }
    public static SystemLanguage GetSystemLanguage(){ return Application.systemLanguage; }
    public static int     GetTargetFrameRate()      { return Application.targetFrameRate; }
    public static void    SetTargetFrameRate( int frame_rate ) { Application.targetFrameRate = frame_rate; }
    public static string  GetTemporaryCachePath()   { return Application.temporaryCachePath; }
    public static string  GetUnityVersion()         { return Application.unityVersion; }
    public static bool    GetWebSecurityEnabled()   { return Application.webSecurityEnabled; }
    public static string  GetWebSecurityHostUrl()   { return Application.webSecurityHostUrl; }

    // アプリケーション
    public static void    CancelQuit()                        { Application.CancelQuit(); }
    public static bool    CanStreamedLevelBeLoaded( int level_index )    { return Application.CanStreamedLevelBeLoaded( level_index ); }
    public static bool    CanStreamedLevelBeLoaded( string level_name )  { return Application.CanStreamedLevelBeLoaded( level_name ); }
    public static void    CaptureScreenshot( string file_name )           { Application.CaptureScreenshot( file_name ); }
    public static void    CaptureScreenshot( string file_name, int super_size ) { Application.CaptureScreenshot( file_name, super_size ); }
    /// <summary>
    /// The params array is handed on as args, so callers may pass values one by one or as a single
    /// object[].
    /// </summary>
    public static void    ExternalCall( string function_name, params object[] args ){ Application.ExternalCall( function_name, args ); }
    public static void    ExternalEval( string script )                       { Application.ExternalEval( script ); }
    public static float   GetStreamProgressForLevel( int level_index )    { return Application.GetStreamProgressForLevel( level_index ); }
    public static float   GetStreamProgressForLevel( string level_name )  { return Application.GetStreamProgressForLevel( level_name ); }
    public static bool    HasProLicense()                               { return Application.HasProLicense(); }
    public static bool    HasUserAuthorization( UserAuthorization mode ){ return Application.HasUserAuthorization( mode ); }
    public static void    LoadLevel( int index )                        { Application.LoadLevel( index ); }
    public static void    LoadLevel( string name )                      { Application.LoadLevel( name ); }
    /// <summary>
    /// Async variants return Unity's AsyncOperation untouched, so callers can poll it or yield on
    /// it in a coroutine until the level is loaded.
    /// </summary>
    public static AsyncOperation LoadLevelAsync( int index )            { return Application.LoadLevelAsync( index ); }
    public static AsyncOperation LoadLevelAsync( string level_name )    { return Application.LoadLevelAsync( level_name ); }
    public static void    LoadLevelAdditive( int index )                { Application.LoadLevelAdditive( index ); }
    public static void    LoadLevelAdditive( string name )              { Application.LoadLevelAdditive( name ); }
    public static AsyncOperation LoadLevelAdditiveAsync( int index )    { return Application.LoadLevelAdditiveAsync( index ); }
    public static AsyncOperation LoadLevelAdditiveAsync( string level_name ){ return Application.LoadLevelAdditiveAsync( level_name ); }
    public static void    OpenURL( string url )                         { Application.OpenURL( url ); }
    public static void    Quit()                                        { Application.Quit(); }
    /// <summary>
    /// Both registration methods take the same LogCallback type. The wrapper adds no locking, so a
    /// handler given to the threaded variant must cope with calls from other threads itself.
    /// </summary>
    public static void    RegisterLogCallback( Application.LogCallback handler )    { Application.RegisterLogCallback( handler ); }
    public static void    RegisterLogCallbackThreaded( Application.LogCallback handler )  { Application.RegisterLogCallbackThreaded( handler ); }
    /// <summary>
    /// Returns the AsyncOperation for the request. HasUserAuthorization above reports the outcome
    /// for the same mode once the request completes.
    /// </summary>
    public static AsyncOperation RequestUserAuthorization( UserAuthorization mode ) { return Application.RequestUserAuthorization( mode ); }
  }
}
