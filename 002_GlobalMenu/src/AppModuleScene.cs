using UnityEngine;

/// <summary>
/// モジュールシーン
/// </summary>
public class AppModuleScene
{
	/// <summary>
	/// The scenes of the game, in the order of their numbers.
	/// </summary>
	public enum eSceneName
	{
		Title=0,
		Menu,
		Battle
	};
}
