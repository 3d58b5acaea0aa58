/*
 * Shows a quest chapter tab as usable or greyed out by switching its button style between Normal
 * and Negative colours and enabling or disabling the button.
 */
using UnityEngine;

/**
 * クエスト章ボタンコンポーネント
 */
public class AppMenuQuestChapterTabButtonComponent : AppModuleTab
{
	[SerializeField]
	private AppButtonStyleComponent BUTTON_STYLE;		// ボタンスタイル

	public void ButtonActive( bool state )
	{
		// A tab without an assigned style is left unchanged.
		if( BUTTON_STYLE == null ) { return; }
		if( state )
		{
			BUTTON_STYLE.SetSpriteColor( AppButtonStyleComponent.eButtonMode.Normal,false );
			BUTTON_STYLE.SetLabelColor( AppButtonStyleComponent.eButtonMode.Normal,false );
			BUTTON_STYLE.SetEnableButton( true );
		}
		else
		{
			BUTTON_STYLE.SetSpriteColor( AppButtonStyleComponent.eButtonMode.Negative,false );
			BUTTON_STYLE.SetLabelColor( AppButtonStyleComponent.eButtonMode.Negative,false );
			BUTTON_STYLE.SetEnableButton( false );
		}
	}
}
