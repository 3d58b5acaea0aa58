/*
 * Shows a message box with one OK button that opens the store web page. Pressing it sets m_repeat,
 * so the next Update calls Start again and the box is shown once more. Show creates a single
 * VersionUp object holding this component, and returns true at once if the object already exists.
 */
using UnityEngine;

public class AppModuleVersionUp : MonoBehaviour
{
	static GameObject m_obj = null;	// このシングルトンの実態

	bool			m_repeat		= false;

	void Start()
	{
		AppMessageBox.ShowShort(
			string.Empty,
			AppSubtleMessage.Get(27),
			new AppMessageBox.stButton[] {new AppMessageBox.stButton(OnSelWin, AppMessageBox.stButton.eType.OK)},
			new AppMessageBox.stBoxState(string.Empty),
			false );
		m_repeat	= false;
    }

	void Update()
	{
		if ( m_repeat )
		{
			Start();
		}
	}

	
	public static bool Show()
	{
		if ( m_obj != null ) return true;	// 生成しようとしたときはもう存在してた

		m_obj = aeGameObject.Create("VersionUp");
		// Failure to create the object or to add the component throws instead of returning false.
		if (m_obj == null) throw new System.ApplicationException();
		if (aeGameObject.AddComponent<AppModuleVersionUp>(m_obj) == null) throw new System.ApplicationException();
		

		return true;
	}

    void OnSelWin()
    {
		Application.OpenURL(AppModuleURLHelper.GetStoreWebURL());
		m_repeat	= true;
	}
}
