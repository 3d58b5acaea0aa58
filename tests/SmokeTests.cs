using Xunit;

public class SmokeTests
{
	[Fact]
	public void GameAssemblyLoads()
	{
		Assert.Equal("Assembly-CSharp", typeof(aeBinary).Assembly.GetName().Name);
	}
}
