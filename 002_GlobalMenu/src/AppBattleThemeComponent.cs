/*
 * Holds the battle theme UI and the examiner icon that shares its panel. SetExaminerInOperation
 * hides the theme background, title, text and icon box, and also hides the examiner icon. It then
 * loads the current wave examiner's cut-in sprite into EXAMINER at 320 by 230, so
 * SetActiveExaminerIcon(true) is still needed to show it.
 */
using UnityEngine;

public class AppBattleThemeComponent : aeMonoBehaviourBase
{
	[SerializeField]
    aeNGUISpriteExtend EXAMINER;
	
    [SerializeField]
    GameObject THEME_BG;
    
    [SerializeField]
    GameObject THEME_TITLE;
    
    [SerializeField]
    aeNGUILabelExtend THEME_TEXT;

    [SerializeField]
    Transform EXAMINER_SERIF_TRANSFORM;

    [SerializeField]
    GameObject ICON_BOX;

    [SerializeField]
    aeNGUISpriteExtend[] FOODS;

    [SerializeField]
    GameObject[] LIGHTS;

    // Use this for initialization
    void Awake()
    {
               
    }
    
    public void SetExaminerInOperation()
    {
		// 一時的に非表示。
        aeGameObject.SetActive( THEME_BG, false );
    	aeGameObject.SetActive( THEME_TITLE , false );
        aeGameObject.SetActive( THEME_TEXT.gameObject , false );
        aeGameObject.SetActive( ICON_BOX , false );
        this.SetActiveExaminerIcon(false);
        if (EXAMINER != null) {
            // The atlas comes from the live examiner object, while the sprite name comes from
            // master data for the current wave.
            EXAMINER.atlas = AppBattleObject.GetExaminer().GetCurrentAtlas();
            EXAMINER.spriteName = AppModuleExaminerHelper.GetCutInSpriteName(AppBattleData.GetExaminerMasterDataOfCurrentWave());
            EXAMINER.width = 320;
            EXAMINER.height = 230;
        }
    }

    /// <summary>
    /// Both examiner icon methods do nothing when EXAMINER is not assigned.
    /// </summary>
    public void SetActiveExaminerIcon(bool active)
    {
        if (this.EXAMINER != null) {
            aeGameObject.SetActive(this.EXAMINER.gameObject, active);
        }
        
    }

    public void SetExaminerIconPosition(Vector3 position)
    {
        if (this.EXAMINER != null)
        {
            this.EXAMINER.GetTransform().localPosition = position;
        }
    }

    public Transform GetExaminerSerifTransform()
    {
        return this.EXAMINER_SERIF_TRANSFORM;
    }
}
