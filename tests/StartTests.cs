/*
 * Runs the example program end to end against the test server and checks the figures it logs
 * against each other rather than against fixed values.
 */
using System.Text.RegularExpressions;
using Xunit;

public class StartTests : SceneTest
{
	[Fact]
	public void ExampleProgramPlaysAStageAndPrintsItsFigures()
	{
		int result = -1;
		string log = Logged(() => result = Program.Main(new[] { "127.0.0.1:" + Server.Port, "10" }));
		Assert.Equal(0, result);
		Assert.NotEmpty(AccountInfo.singleton.uid);
		Assert.Contains("account: uid " + AccountInfo.singleton.uid + ",", log);
		Match energy = Regex.Match(log, @"energy: (\d+) before the stage, (\d+) after");
		// Playing one stage must cost exactly one energy, e.g. 30 before and 29 after.
		Assert.Equal(int.Parse(energy.Groups[1].Value) - 1, int.Parse(energy.Groups[2].Value));
		Assert.Matches(@"our tanks built: our \w+ \((Left|Center|Right)\)", log);
		Match enemy = Regex.Match(log, @"enemy tanks built: (\d+) \(center (\d+), left (\d+), right (\d+)\)");
		int[] n = new int[5];
		// Index 0 stays unused so that n[i] lines up with regex group i.
		for (int i = 1; i < 5; i++) n[i] = int.Parse(enemy.Groups[i].Value);
		Assert.True(n[1] > 0);
		Assert.Equal(n[1], n[2] + n[3] + n[4]);
		Assert.Matches(@"silver after 10 s: ours \d+, enemy \d+", log);
		Assert.Contains("air strike: cost 100,", log);
	}
}
