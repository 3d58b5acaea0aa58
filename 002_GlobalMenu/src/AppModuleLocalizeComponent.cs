/*
 * On Awake, writes the localized message for LOCALIZE_ID into this object's label extension and
 * resizes it. The component then removes itself, whether or not a label was found, so the text is
 * set only once.
 */
using UnityEngine;

public class AppModuleLocalizeComponent : aeMonoBehaviourBase
{
	public int LOCALIZE_ID;

	public AppModuleLocalizeComponent()
	{
	}

	void Awake()
	{
		bool isError	=	false;

		//ローカライズメッセージ取得
		aeNGUILabelExtend	labelExtend		=	base.GetComponentObject<aeNGUILabelExtend>();
		if( labelExtend != null )
		{
			labelExtend.text	=	AppLocalize.GetInstance().GetMsg( LOCALIZE_ID , ref isError );
			labelExtend.SetDimensions();
		}

		aeGameObject.DeleteComponent<AppModuleLocalizeComponent>( base.GetGameObject() );
	}
}
