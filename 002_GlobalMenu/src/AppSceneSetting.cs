/*
 * Runs base scene initialization, then calls AppApplicationManager.Instance.
 */
using UnityEngine;


public class AppSceneSetting : aeSceneSettingBase
{
	protected override void Initialize()
	{
		base.Initialize();
		AppApplicationManager.Instance();
	}
}
