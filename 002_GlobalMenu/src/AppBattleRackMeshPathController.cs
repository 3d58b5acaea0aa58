/*
 * Forwards appear-skip, visibility and per-frame calls to each mesh path in its array. Reports the
 * reveal as complete only when no path is still revealing.
 */
using UnityEngine;

/// <summary>
/// @file AppBattleRackMeshPathController.cs
/// <summary>フリック操作に使用するラインの表示クラス</summary>
public class AppBattleRackMeshPathController : aeBase
{
    //data///////////////////////////////////////////////////////////////////////////
    private AppBattleRackMeshPath[] m_mesh_path;

    //function///////////////////////////////////////////////////////////////////////
    //! 廃棄
    public override void Dispose()
    {
        base.Dispose();

        // Disposes each path and clears the array, so later calls through the other methods would
        // find no array.
        if (m_mesh_path != null)
        {
            for (int idx = 0; idx < m_mesh_path.Length; idx++)
            {
                if (m_mesh_path[idx] != null)
                {
                    m_mesh_path[idx].Dispose();
                    m_mesh_path[idx] = null;
                }
            }

            m_mesh_path = null;
        }
    }

    //! スキップ有効
    public void AppearSkip()
    {
        for (int idx = 0; idx < m_mesh_path.Length; idx++)
        {
            m_mesh_path[idx].AppearSkip();
        }
    }

    //! スキップ完了したかを確認
    public bool IsAppearComplete()
    {
        // Starts true and stops at the first path still revealing, so an empty array counts as
        // complete.
        bool flg = true;
        for (int idx = 0; idx < m_mesh_path.Length; idx++)
        {
            if (m_mesh_path[idx].IsAppearComplete() == false)
            {
                flg = false;
                break;
            }
        }

        return flg;
    }

    //! 表示切り替え
    public void SetActive(bool bActive)
    {
        for (int idx = 0; idx < m_mesh_path.Length; idx++)
        {
            m_mesh_path[idx].SetActive(bActive);
        }
    }

    //! 実行
    public void Execution()
    {
        for (int idx = 0; idx < m_mesh_path.Length; idx++)
        {
            m_mesh_path[idx].Execution();
        }
    }
}
