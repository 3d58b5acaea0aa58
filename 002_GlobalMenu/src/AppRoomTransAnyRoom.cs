using UnityEngine;
using System.Collections.Generic;
using GlobalMenu;

/// <summary>
/// どこからでも画面遷移ができる.
/// </summary>
public class AppRoomTransAnyRoom : AppRoomBaseExtend
{
	// ---------------------------------------------.
	// 定数、列挙型.
	// ---------------------------------------------.
	/// <summary>
	/// リクエストID.
	/// </summary>
	public enum eRequestID
	{
		TransRoom,					// 遷移先.
	};

	public const string	REQUEST_NAME = "AppRoomTransAnyRoom";

	// ---------------------------------------------.
	// メンバ変数.
	// ---------------------------------------------.
	private bool	m_isTrans	= false;

	/// <summary>
	/// -1 means no target; any value of 0 or less makes Execution go to the Caution screen instead.
	/// </summary>
	private int		m_transConnectorID = -1;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public AppRoomTransAnyRoom() : base()
	{


	}

	/// <summary>
	/// 解放.
	/// </summary>
	public override void Dispose()
	{
		base.Dispose();
	}

	/// <summary>
	/// 実行.
	/// </summary>
	public override void Execution()
	{

		// m_isTrans limits each fade-in to one room change, even though Execution runs repeatedly.
		if( !m_isTrans )
		{
			m_isTrans = true;
			// Only positive connector IDs count as a valid target, so an ID of 0 also falls
			// through to Caution.
			if( m_transConnectorID > 0 )
			{
				// Uses the global menu's room change when it is initialized, otherwise the room
				// manager directly.
				if( AppGlobalMenu.IsInitialize() )
				{
					AppGlobalMenu.Instance().ChangeRoom( m_transConnectorID );
				}
				else
				{
					aeRoomManager.GetInstance().ChangeRoom( m_transConnectorID );
				}
			}
			else
			{
				AppRoomManager.ChangeScene( AppApplicationManager.eRoom.Caution );
			}
		}
		// 親の処理を実行.
		base.Execution();
	}

	/// <summary>
	/// フェードイン開始の検知処理.
	/// </summary>
	/// <param name="con">Con.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public override void OnFadeInStart( aeRoomConnector con, bool reverse )
	{
		// リクエスト情報の中身を確認して開始.
		List<AppRequestInfoFactory.stRequestInfo>	requestList = AppRequestInfo.Instance().Peek( REQUEST_NAME, (uint)eRequestID.TransRoom );
		// Only the first queued request is used; any further entries are dropped by the Delete
		// below.
		if( requestList.Count > 0 )
		{
			// The request detail data is cast straight to int and taken as the connector ID.
			m_transConnectorID = (int)requestList[0].detail.data;
		}
		else
		{
			m_transConnectorID = -1;
		}

		// The requests are deleted after being read, so a later fade-in without a new request
		// falls back to -1.
		AppRequestInfo.Instance().Delete( REQUEST_NAME );

		// 遷移実行可能.
		m_isTrans = false;
	}
	public override bool IsFadeInEnd()
	{
		// 表示は何もなし.
		return true;
	}

	/// <summary>
	/// フェードアウト開始の検知処理.
	/// </summary>
	/// <param name="con">Con.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public override void OnFadeOutStart( aeRoomConnector con, bool reverse )
	{
		base.OnFadeOutStart( con, reverse );
	}

	/// <summary>
	/// フェードアウトの実行間隔で実行する処理.
	/// </summary>
	/// <param name="con">Con.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public override void OnFadeOutExec( aeRoomConnector con, bool reverse )
	{
		base.OnFadeOutExec( con, reverse );
	}

	/// <summary>
	/// フェードアウト終了の検知処理.
	/// </summary>
	/// <param name="con">Con.</param>
	/// <param name="reverse">If set to <c>true</c> reverse.</param>
	public override void OnFadeOutEnd( aeRoomConnector con, bool reverse )
	{
		// 削除は無しで.
	}
	/// <summary>
	/// No fade-out effect and no teardown, so the fade-out is done at once.
	/// </summary>
	public override bool IsFadeOutEnd()
	{
		return true;
	}
}
