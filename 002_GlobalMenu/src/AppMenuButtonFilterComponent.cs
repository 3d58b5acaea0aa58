/*
 * Greys out a button. ShowFilter disables the button's aeButtonComponent, or its BoxCollider2D
 * only if that component is absent, and shows the overlay; HideFilter re-enables the same
 * component and hides the overlay. Both do nothing unless both objects are assigned.
 */
using UnityEngine;

public class AppMenuButtonFilterComponent : MonoBehaviour {
	[SerializeField]
	private	GameObject BUTTON_OBJ;
	[SerializeField]
	private	GameObject FILTER_OBJ;
	
	public void ShowFilter()
	{
		if( BUTTON_OBJ == null )		{ return; }
		if( FILTER_OBJ == null )		{ return; }
		
		if( BUTTON_OBJ.GetComponent<aeButtonComponent>() != null )
		{
			BUTTON_OBJ.GetComponent<aeButtonComponent>().enabled = false;
		}else
		if( BUTTON_OBJ.GetComponent<BoxCollider2D>() != null )
		{
			BUTTON_OBJ.GetComponent<BoxCollider2D>().enabled = false;
		}
	
		FILTER_OBJ.SetActive(true);
	}

	public void HideFilter()
	{
		if( BUTTON_OBJ == null )		{ return; }
		if( FILTER_OBJ == null )		{ return; }
		
		if( BUTTON_OBJ.GetComponent<aeButtonComponent>() != null )
		{
			BUTTON_OBJ.GetComponent<aeButtonComponent>().enabled = true;
		}else
		if( BUTTON_OBJ.GetComponent<BoxCollider2D>() != null )
		{
			BUTTON_OBJ.GetComponent<BoxCollider2D>().enabled = true;
		}
		
		FILTER_OBJ.SetActive(false);
	}

	public GameObject GetButtonObj()
	{
		return BUTTON_OBJ;
	}
	
	public GameObject GetFilterObj()
	{
		return FILTER_OBJ;
	}
}
