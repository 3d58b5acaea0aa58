/// <summary>
/// Battle variant of the SS component that, every frame before the base update, sets the root's
/// speed to the wave-demo rate, and plays BGM and SE keys from battle sound data.
/// </summary>
public class AppBattleSSComponent : AppModuleSSComponent
{
	/// <summary>
	/// 更新.
	/// </summary>
	protected override void Update()
	{
		if ( ROOT != null )
		{
			this.ROOT.SetSpeedRate( aeSpeedRate.GetRate( aeSpeedRate.eType.WAVE_DEMO ) );
		}
		base.Update();
	}

	/// <summary>
	/// BGM再生.
	/// </summary>
	protected override void BgmPlay( string key_name )
	{
		aeSoundManager.GetBGM().ChangePlay
		(
			AppBattleResource.GetSoundData( key_name ),
			0.1f
		);
	}

	/// <summary>
	/// SE再生.
	/// </summary>
	protected override void SePlay( string key_name )
	{
		aeSoundManager.GetSE().Play( AppBattleResource.GetSoundData( key_name ) );
	}
}
