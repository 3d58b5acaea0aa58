/*
 * Result icon item that shows an NGUI atlas and a NEW marker; on destroy it drops ICON's atlas
 * reference.
 */
using UnityEngine;

public class AppMenuGashaResultItemComponent : aeMonoBehaviourBase
{
	[SerializeField]	private aeNGUISpriteExtend	ICON;
	[SerializeField]	private GameObject			NEW;

	public override void OnDestroy()
	{
		base.OnDestroy();

		if(ICON != null)
		{ ICON.atlas = null; }
	}

	public void InitItem(UIAtlas icon_data, bool is_new)
	{
		ICON.atlas = icon_data;
		NEW.SetActive(is_new);
	}
}
