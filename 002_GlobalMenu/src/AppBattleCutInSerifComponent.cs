/*
 * Holds the two cut-in text labels and, while a cut-in plays, moves the player and enemy score
 * objects under them. ScoreVIew saves the score objects' original positions and parents once, then
 * reparents and repositions them. NonDisable puts them back and hides the labels.
 */
using UnityEngine;
///////////////////////////////////////////////////////////////////////////////
//! @file  AppBattleCutInSerifComponent.cs
//!
//! @brief カットインセリフクラス
///////////////////////////////////////////////////////////////////////////////
public class AppBattleCutInSerifComponent : aeMonoBehaviourBase {
	[SerializeField]
	private aeNGUILabelExtend	CHARACTER_L;	//!< カットインセリフ左
	[SerializeField]
	private aeNGUILabelExtend	CHARACTER_R;	//!< カットインセリフ右

	/// <summary>
	/// Original score-object positions, saved on the first ScoreVIew call.
	/// </summary>
	private Vector3 m_pos_l;
	private Vector3 m_pos_r;
	private GameObject m_parent_obj_l;
	private GameObject m_parent_obj_r;
	/// <summary>
	/// Guards the save, so later ScoreVIew calls cannot overwrite the original positions and
	/// parents with moved values.
	/// </summary>
	private bool m_update;

	/*************************************************************************
	 * Awake
	 *************************************************************************/
	void Awake() {
		// 初期は表示しない
		SetActive(false);

		m_update = false;
	}

	/*************************************************************************//*!
	 * @brief	セリフ設定
	 * @param	textL	カットインセリフ左
	 * @param	textR	カットインセリフ右
	 * @param	none
	 */
	public void Setup(string textL, string textR)
	{
		// セリフ
		CHARACTER_L.text	= textL;
		CHARACTER_R.text	= textR;

		// Shown with whatever text was given, null included.
		SetActive(true);
	}
	
	/*************************************************************************
	 * 更新
	 *************************************************************************/
	void Update() {
	}
	
	public bool IsUsed()
	{
		return aeGameObject.IsActive(gameObject);
	}

	public void ScoreVIew()
	{
		if (!m_update)
		{
			m_pos_l			= AppBattleObject.GetPlayerScoreObject().transform.localPosition;
			m_pos_r			= AppBattleObject.GetEnemyScoreObject().transform.localPosition;
			m_parent_obj_l	= aeGameObject.GetParentObject(AppBattleObject.GetPlayerScoreObject());
			m_parent_obj_r	= aeGameObject.GetParentObject(AppBattleObject.GetEnemyScoreObject());
			m_update		= true;
		}

		// Score objects become children of the label objects, the same argument order NonDisable
		// uses to put them back under their saved parents.
		aeGameObject.AddChild(CHARACTER_L.gameObject, AppBattleObject.GetPlayerScoreObject());
		aeGameObject.AddChild(CHARACTER_R.gameObject, AppBattleObject.GetEnemyScoreObject());

		// Fixed local offsets under each label: the player score sits below and the enemy score
		// above, both with rotation reset.
		AppBattleObject.GetPlayerScoreObject().transform.localPosition	= new Vector3(200, -120, 0);
		AppBattleObject.GetPlayerScoreObject().transform.localEulerAngles= Vector3.zero;
		AppBattleObject.GetEnemyScoreObject().transform.localPosition	= new Vector3(200, 160, 0);
		AppBattleObject.GetEnemyScoreObject().transform.localEulerAngles= Vector3.zero;
	}

	/*************************************************************************
	 * スコア表示を元に戻して不活性にする
	 *************************************************************************/
	public void NonDisable()
	{
		// Uses the parents and positions saved by the first ScoreVIew; rotation is set to zero
		// rather than to a saved angle.
		aeGameObject.AddChild(m_parent_obj_l, AppBattleObject.GetPlayerScoreObject());
		aeGameObject.AddChild(m_parent_obj_r, AppBattleObject.GetEnemyScoreObject());
		AppBattleObject.GetPlayerScoreObject().transform.localPosition = m_pos_l;
		AppBattleObject.GetPlayerScoreObject().transform.localEulerAngles= Vector3.zero;
		AppBattleObject.GetEnemyScoreObject().transform.localPosition = m_pos_r;
		AppBattleObject.GetEnemyScoreObject().transform.localEulerAngles= Vector3.zero;
		SetActive(false);
	}
}
