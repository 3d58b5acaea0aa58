using Xunit;

namespace Tests.MenuB
{
	/// Skill description text (AppModuleSkillHelper): values rounded to two places half away from
	/// zero, shown without sign, turns floored.
	public class SkillHelperTests
	{
		[Fact]
		public void DescriptionShowsRoundedAbsoluteValues()
		{
			AppSkillMasterData skill = new AppSkillMasterData();
			skill.SetDescription( "{0}/{1}/{2}/{3}" );
			skill.SetEffectParamVal( -12.346f );
			skill.SetSustainLen( 2.9f );
			skill.SetAffectProb( 33.334f );
			skill.SetEvalParamVal( 7 );

			Assert.Equal( "12.35/2/33.33/7", AppModuleSkillHelper.GetDescription( skill ) );
			Assert.Equal( -12.35f, AppModuleSkillHelper.GetEffectParamVal( skill ) );
			Assert.Equal( string.Empty, AppModuleSkillHelper.GetDescription( (AppSkillMasterData)null ) );
		}
	}
}
