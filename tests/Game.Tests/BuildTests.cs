using System.Reflection;
using Xunit;

public class BuildTests
{
	[Fact]
	public void GameAssemblyLoads()
	{
		Assert.Equal("Game", Assembly.Load("Game").GetName().Name);
	}
}
