/*
 * Shows a numeric badge for a count: zero or negative hides the whole object, and counts above 99
 * show a localized prefix followed by 99. SetCount skips all work when the value is unchanged, so
 * the label and size are rebuilt only on real changes. Create loads the badge prefab under a
 * parent and returns its component.
 */
using UnityEngine;


public class AppBatchComponent : aeMonoBehaviourBase
{
	private enum eDigits{
		Digits3,
		Digits2,
		Digits1,
	};

	/*
	 * メンバ変数
	 */
	private int m_count = -1;

	[SerializeField] private aeNGUISpriteExtend BG;
	[SerializeField] private aeNGUILabelExtend NUMBER;

	public AppBatchComponent() {

	}

	public static AppBatchComponent Create( GameObject parent_obj ) {
		GameObject res = aeResource.Load<GameObject>( (int)aeResource.eTag.None, "Prefabs/Menu/Common/Batch", true );
		aeGameObject.AddChild(parent_obj, res);
		aeGameObject.SetLocalScale(res, Vector3.one);
		// The count is set to 0 here, which hides the badge for a new one (m_count starts at -1).
		aeGameObject.GetComponent<AppBatchComponent>(res).SetCount(0);
		return aeGameObject.GetComponent<AppBatchComponent>(res);
	}
	
	/// <summary>
	/// The label is drawn one depth above the background so the number always renders on top of it.
	/// </summary>
	public void SetStartDepth( int depth ) {
		BG.depth = depth;
		NUMBER.depth = depth + 1;
	}

	public int GetCount() {
		return m_count;
	}

	/// <summary>
	/// Example: SetCount(150) shows the message 206 text plus "99", while SetCount(7) shows "7";
	/// SetCount(0) or SetCount(-3) deactivates the badge but still stores the value, so GetCount
	/// returns it.
	/// </summary>
	public void SetCount( int count ) {
		if ( m_count == count ) {
			return;
		}

		m_count = count;
		if ( count <= 0 ) {
			SetActive( false );
			return;
		}
		SetActive( true );

		if ( m_count > 99 ) {
			BG.SetDimensions( 1.0f );
			NUMBER.text = AppLocalize.GetInstance().GetMsg(206) + 99;
			NUMBER.SetDimensions();
			aeGameObject.SetActive( NUMBER.gameObject, true );
		} else {
			BG.SetDimensions( 1.0f );
			NUMBER.text = "" + m_count;
			NUMBER.SetDimensions();
			aeGameObject.SetActive( NUMBER.gameObject, true );
		}
	}
}
