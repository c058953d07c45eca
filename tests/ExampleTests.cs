/*
 * Runs Example.Run inside a fresh Game and checks the positions it reports: eight particles from
 * ParseMap, then five from SpawnLine, in that order.
 */
using System.Linq;
using Xunit;

public class ExampleTests {
	[Fact]
	public void ParseMapAndSpawnLineLayParticlesWhereTheBitmapAndTheWalkPutThem() {
		using var g = new Game();
		// Keeps each line up to " colour", so colours are not compared.
		string[] placed = Example.Run().Select(l => l.Substring(0, l.IndexOf(" colour"))).ToArray();
		Assert.Equal(new[] {
			"ParseMap particle at 0.000,0.000", "ParseMap particle at -0.904,0.452", "ParseMap particle at 0.000,1.356",
			"ParseMap particle at -1.356,1.808", "ParseMap particle at -0.452,1.808", "ParseMap particle at 0.452,1.808", "ParseMap particle at 1.356,1.808",
			"ParseMap particle at 0.904,0.904",
			"SpawnLine particle at -0.575,3.000", "SpawnLine particle at -0.575,3.700", "SpawnLine particle at -0.368,4.369",
			"SpawnLine particle at 0.027,4.946", "SpawnLine particle at 0.575,5.382" }, placed);
	}
}
