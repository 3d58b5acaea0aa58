/*
 * Routes the Escape key, which Unity also reports for the Android back button, to one registered
 * handler on each frame the key is released. Screens register either a delegate or a button under
 * an eProcessPriId. The list is kept sorted by that ID's numeric value, and only the entry with
 * the smallest value is run. Key handling is skipped while the app is paused, while the on-screen
 * keyboard is visible, or while SetActiveProcess(false) is in effect. ReleaseCallback and the
 * Reset overloads remove entries when screens go away.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace AppBackKey
{
    public class AppReturn : aeMonoBehaviourBase
    {
        /// <summary>
        /// Button target for a back-key entry; isMost picks which of the two AppButtonEventManager
        /// registries gpPri and obj are checked against and pressed through.
        /// </summary>
        private struct sButtonInfo
        {
            public bool             isMost;
            public int              gpPri;
            public GameObject       obj;
        }

        /// <summary>
        /// One registered entry: either prg or btnInfo is filled, depending on which RegistCallback
        /// overload created it, and Callback tries prg first.
        /// </summary>
        private struct sInfo
        {
            public eProcessPriId    id;
            public sButtonInfo      btnInfo;
            public OnBackKey        prg;
        }

        private bool                m_input;
        private bool                m_inputWebView;
        private bool                m_appPause;
        private bool                m_process;
        private bool                m_reqProcess;
        /// <summary>
        /// Sorted ascending by (int)id and holding at most one entry per id, so index 0 is the
        /// entry a back press runs.
        /// </summary>
        private List<sInfo>         m_callbackList;

        private static Comparison<sInfo> di =
            delegate( sInfo a, sInfo b )
            {
                return( int )a.id - ( int )b.id;
            };

        //----------
        // メソッド
        //----------

        /// <summary>
        /// この関数は、オブジェクトインスタンスが有効になされたとき、呼ばれる.
        /// </summary>
        private void Awake()
        {
            m_input             = true;
            m_inputWebView      = true;
            m_appPause          = false;
            // m_process is overwritten from m_reqProcess at each key release, so SetActiveProcess
            // takes effect on the next release rather than immediately.
            m_process = m_reqProcess = true;
            m_callbackList      = new List<sInfo>();
        }

        /// <summary>
        /// この関数は、すべてのフレームに対して呼ばれます.
        /// これは、あらゆるカメラ角度のレンダリングの前にすべての更新関数が呼び出されたあとに
        /// 呼ばれるレイトアップデート関数.
        /// </summary>
        private void LateUpdate()
        {
            // GetKeyUp is true only on the frame of release, and LateUpdate runs after every
            // Update, so handlers registered or released during this frame's Update are already in
            // the list.
            if( !m_appPause && Input.GetKeyUp( KeyCode.Escape ) )
            {
                Execution();
            }
        }

        /// <summary>
        /// アプリ”一時”停止.
        /// </summary>
        private void OnApplicationPause( bool status )
        {
            m_appPause = status;
        }

        /// <summary>
        /// 実行.
        /// </summary>
        private void Execution()
        {
            m_process = m_reqProcess;

            if( CheckWebView() )            return;
            // While the software keyboard is open, a back press runs no handler.
            if( TouchScreenKeyboard.visible ) return;
            if( !m_input )                  return;
            if( !m_process )                return;

            if( m_callbackList.Count == 0 )
            {
                return;
            }

            CallbackTop();
        }

        /// <summary>
        /// WebViewの動作確認.
        /// </summary>
        private bool CheckWebView()
        {
            return ( !m_inputWebView && false );
        }

        /// <summary>
        /// コールバック登録.
        /// </summary>
        /// <param name="prg">実行するメソッド.</param>
        public void RegistCallback( eProcessPriId id, OnBackKey prg )
        {
            sInfo info = new sInfo();

            info.id = id;
            info.prg = prg;

            // btnInfo stays default with obj null, so Callback can only run this entry through
            // prg.
            RegistCallback( id, info );
        }

        /// <summary>
        /// コールバック(ボタン)登録.
        /// </summary>
        public bool RegistCallbackButton( eProcessPriId id, bool isMost, int gpPri, GameObject obj )
        {
            bool status = false;
                 // Refuses a button that is not currently registered in the chosen
                 // AppButtonEventManager registry; it returns false with a warning and leaves the
                 // list unchanged.
                 if( isMost )   status = AppButtonEventManager.Instance().IsRegistMostButton( gpPri, obj );
            else                status = AppButtonEventManager.Instance().IsRegistButton( gpPri, obj );

            if( !status )
            {
                aeDebug.Warning( "未登録のボタンを登録しようとしました " + id.ToString() );
                return( false );
            }

            sInfo info = new sInfo();

            info.id                 = id;
            info.btnInfo.isMost     = isMost;
            info.btnInfo.gpPri      = gpPri;
            info.btnInfo.obj        = obj;

            // prg stays null here, so Callback falls through to the forced button press.
            RegistCallback( id, info );

            return( true );
        }

        private void RegistCallback( eProcessPriId id, sInfo info )
        {
            // Replacing in place keeps the list sorted because the id, and so its position, is
            // unchanged; only a new id triggers a re-sort.
            int index = GetCallbackListIndex( id );
            if( index == -1 )
            {
                m_callbackList.Add( info );
                SortCallbackList();
            }
            else
            {
                sInfo item = m_callbackList[ index ];
                item = info;
                m_callbackList[ index ] = item;
            }
        }

        /// <summary>
        /// コールバック解除.
        /// </summary>
        /// <param name="id">解除するID.</param>
        public void ReleaseCallback( eProcessPriId id )
        {
            int index = GetCallbackListIndex( id );
            if( index == -1 )
            {
                return;
            }

            m_callbackList.RemoveAt( index );
        }

        private void SortCallbackList()
        {
            // Orders by enum value, ascending; e.g. ids with values 30, 10, 20 end up as 10, 20,
            // 30, and a back press then runs the entry for 10.
            m_callbackList.Sort( 
                delegate( sInfo a, sInfo b )
                {
                    return (int)a.id - (int)b.id;
                }
            );
        }

        private int GetCallbackListIndex( eProcessPriId id )
        {
            for( int i = 0; i < m_callbackList.Count; i++ )
            {
                if( m_callbackList[ i ].id != id )
                {
                    continue;
                }
                return( i );
            }
            return( -1 );
        }

        /// <summary>
        /// コールバック実行.
        /// </summary>
        private void CallbackTop()
        {
            if( m_callbackList.Count == 0 )
            {
                return;
            }

            Callback( m_callbackList[ 0 ] );
        }

        /// <summary>
        /// コールバック実行.
        /// </summary>
        private void CallbackProcess( eProcessPriId id )
        {
            int index = GetCallbackListIndex( id );
            if( index == -1 )
            {
                return;
            }

            Callback( m_callbackList[ index ] );
        }

        private void Callback( sInfo info )
        {
            // A button entry is re-checked at press time, so a button unregistered since
            // RegistCallbackButton is skipped silently instead of being force-pressed.
            if( AppUIHelper.IsActiveDelegate( info.prg ) )
            {
                info.prg();
            }
            else if( info.btnInfo.obj != null && ( info.btnInfo.isMost ? AppButtonEventManager.Instance().IsRegistMostButton( info.btnInfo.gpPri, info.btnInfo.obj ) : AppButtonEventManager.Instance().IsRegistButton( info.btnInfo.gpPri, info.btnInfo.obj ) ) )
            {
                     if( info.btnInfo.isMost )  AppButtonEventManager.Instance().SetForcePressMostButton( info.btnInfo.gpPri, info.btnInfo.obj );
                else                            AppButtonEventManager.Instance().SetForcePressButton( info.btnInfo.gpPri, info.btnInfo.obj );
            }
        }

        //----------

        /// <summary>
        /// 動作登録.
        /// </summary>
        public void SetActiveProcess( bool status )
        {
            // Only stores the request; Execution copies it into m_process on the next key release.
            m_reqProcess = status;
        }

        /// <summary>
        /// 動作ステータス.
        /// </summary>
        public bool IsActiveProcess()
        {
            return( m_reqProcess );
        }

        /// <summary>
        /// リセット処理.
        /// </summary>
        public void Reset()
        {
            // Drops every entry, so back presses do nothing until something registers again.
            m_callbackList.Clear();
        }

        /// <summary>
        /// リセット処理.
        /// </summary>
        public void Reset( eProcessPriId[] list )
        {
            // Keeps only the entries whose id appears in list and removes the rest. i advances
            // only when an entry is kept, because RemoveAt shifts the next entry into slot i. E.g.
            // entries 10, 20, 30 with list {20} leave just 20.
            for( int i = 0; i < m_callbackList.Count; )
            {
                bool flag = true;
                for( int j = 0; j < list.Length; j++ )
                {
                    if( m_callbackList[i].id != list[j] )
                    {
                        continue;
                    }

                    flag = false;
                    break;
                }

                if( flag )
                {
                    m_callbackList.RemoveAt( i );
                }
                else
                {
                    i++;
                }
            }
        }
    }
}
