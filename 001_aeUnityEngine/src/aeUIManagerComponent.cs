using UnityEngine;

/// <summary>
/// UIマネージャーコンポーネント
/// </summary>
public class aeUIManagerComponent : aeMonoBehaviourBase {
	
    public UIPanel[] UI_PANEL_LIST;

    // Use this for initialization
    protected void Awake ()
    {
        // Creates the manager even when there are no panels.
        aeUIManager manager = aeUIManager.GetInstance();

        if (UI_PANEL_LIST == null)
        {
            return;
        }

        // Registers each direct child of each panel as a managed object. Empty or destroyed
        // entries in the list are skipped.
        for (int i = 0; i < UI_PANEL_LIST.Length; i++)
        {
            if (UI_PANEL_LIST[i] == null)
            {
                continue;
            }
            for (int j = 0, j_cnt = UI_PANEL_LIST[i].transform.childCount; j < j_cnt; j++)
            {
                if(UI_PANEL_LIST[i] != null)
                {
                    if(UI_PANEL_LIST[i].transform != null)
                    {
                        Transform target = UI_PANEL_LIST[i].transform.GetChild(j);
                        if (target != null)
                        {
                            manager.CreateUIObjectFromInstanceObject<aeUIObject>(target.gameObject);
                        }
                    }
                }
            }
        }
	}
    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
