/*
 * Shows a unit's skill name, description and add count. Awake collects the GameObjects of the
 * count digit sprites once. SetupData stores the owner and the skill, fills the labels, and then
 * either renders the add number as "uci_get" digits with the plus sign or hides all digits and the
 * plus. AffectSkill forwards to the stored skill's tension gauge effect.
 */
using UnityEngine;

using aeAnimationEngine;

/** スキルカウント */
public class AppBattleUnitSkillCount : aeMonoBehaviourBase
{
	[SerializeField]	private aeNGUILabelExtend	SKILL_NAME_LABEL;
	[SerializeField]	private aeNGUILabelExtend	SKILL_EXPLAIN_LABEL;
	[SerializeField]	private aeNGUISpriteExtend[]	SKILL_COUNT_LEVEL;
	[SerializeField]	private aeNGUISpriteExtend	PLUS;
	
	/** 持ち主 */
	private AppBattleUnit m_owner;

	/// <summary>
	/// GameObjects of the digit sprites, in the same order as SKILL_COUNT_LEVEL, in the form the
	/// digit helper takes.
	/// </summary>
	private GameObject[] SKILL_COUNT_LEVEL_OBJ = null;

	/** スキル */
	private AppSkillBehaviorBase m_skill;
	
	/** 初期化 */
	private void Awake() {
		// Built only once; later Awake calls keep the existing array.
		if(this.SKILL_COUNT_LEVEL != null && this.SKILL_COUNT_LEVEL_OBJ == null) {
			this.SKILL_COUNT_LEVEL_OBJ = new GameObject[this.SKILL_COUNT_LEVEL.Length];
			for(int get_count = 0; get_count < this.SKILL_COUNT_LEVEL_OBJ.Length; ++get_count) {
				this.SKILL_COUNT_LEVEL_OBJ[get_count] = this.SKILL_COUNT_LEVEL[get_count].gameObject;
			}
		}
	}

	/** 破棄 */
	public override void OnDestroy(){
		base.OnDestroy();
	}

	/** データをセットアップする */
	public void SetupData(AppBattleUnit unit, AppSkillBehaviorBase skill) {
		this.m_owner = unit;
		this.m_skill = skill;
		
		// A null skill is still stored, which makes AffectSkill do nothing, and the labels and
		// digits stay as they were.
		if(skill != null) {
			this.SKILL_NAME_LABEL.text = skill.GetSkillUserData().GetName();
			this.SKILL_EXPLAIN_LABEL.text = AppModuleSkillHelper.GetDescription(skill.GetSkillUserData());
			
			int SkillCount = skill.GetSkillUserData().GetAddNum();
			
			// A positive count, such as 3, is drawn with the digit helper together with the plus
			// sign. Zero or a negative count hides every digit sprite and the plus.
			if(SkillCount > 0) {
				AppModuleSpriteHelper.SetDigitsSpriteName(skill.GetSkillUserData().GetAddNum(), SKILL_COUNT_LEVEL_OBJ, "uci_get", false, false, this.PLUS.gameObject, null, true, false);
			} else {
				for(int get_count = 0; get_count < this.SKILL_COUNT_LEVEL.Length; ++get_count) {
					if(this.SKILL_COUNT_LEVEL[get_count] != null) {
						aeGameObject.SetActive(this.SKILL_COUNT_LEVEL[get_count].gameObject, false);
					}
				}
				aeGameObject.SetActive(this.PLUS.gameObject, false);
			}
		}
	}

	public void SetActiveComponent(bool bActive) {
		aeGameObject.SetActive(this.GetGameObject(), bActive);
	}

	/// <summary>
	/// Does nothing until SetupData has stored a non-null skill.
	/// </summary>
	public void AffectSkill() {
		if(this.m_skill != null) {
			this.m_skill.AffectTensionGauge();
		}
	}
	
	// 毎フレーム呼ばれる
	private void Update() {
	}
}
