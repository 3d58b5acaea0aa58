/*
 * Runs the overridable Initialize from Unity's Start callback.
 */
using UnityEngine;


public class aeSceneSettingBase : aeMonoBehaviourBase
{
	protected void Start()
	{
		Initialize();
	}

	protected virtual void Initialize()
	{
		
	}
}
