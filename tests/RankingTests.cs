/*
 * Drives the game through scripted input with Game.Run and checks the returned text, which holds
 * the rendered widget dumps and the logged request paths for the rankings screens. The first run
 * registers two players, opens the rankings, switches to the weekly and team tabs, filters by one
 * team badge, and pages through team results until the load-more button is gone. The second run
 * swipes the list, then sends Escape and expects the main menu.
 */
using Xunit;

public class RankingTests
{
	[Fact]
	public void RankingsShowGroupsFilterByTeamAndLoadMorePages()
	{
		// The second registration comes after the first account is disconnected, so fb2 is the
		// current user in every later request path, with Ana on shield 5 and Bea on shield 7.
		string output = Game.Run(Game.Register("fb1", "Ana", 5) + "press Edit Button\npress Facebook Disconnect Button\n" + Game.Register("fb2", "Bea", 7)
			+ "press Back Button\npress highscoresButtonStyle\nshow\npress semana\npress equipos\npress Badge Button 7\nframes 1\nshow\npress equipos\nshow\n"
			+ "press equipos 2\nshow\npress Ver más resultados\npress Ver más resultados\npress Ver más resultados\nshow\npress Ver más resultados\n");
		Assert.Contains("encesta/rankings/rookie/fb2\n", output);
		// The rookie tab is selected when rankings open, which matches the rookie request checked
		// just above.
		Assert.Contains("button \"hoy\" [Ranking Tab]\n  button \"semana\" [Ranking Tab]\n  button \"mes\" [Ranking Tab]\n  button \"novatos\" [Ranking Selected Tab]\n  button \"equipos\" [Ranking Blue Tab]", output);
		Assert.Contains("button \"general\" [Transparent Button]\n  texture arrowTexture\n  texture shield5\n  label \"#1\" [Cell Title Text]\n  label \"Ana\" [Cell Grey Title Text]", output);
		// The highlight texture marks the current player's row, so it appears before Bea and not
		// before Ana.
		Assert.Contains("texture highlight\n  texture shield7\n  label \"#2\" [Cell Title Text]\n  label \"Bea\" [Cell Grey Title Text]", output);
		Assert.Contains("encesta/rankings/week/fb2\n", output);
		// Pressing badge 7 requests the weekly ranking filtered to team 7, which leaves only Bea
		// at #1.
		Assert.Contains("encesta/rankingsTeam/week/7/fb2\n", output);
		Assert.Contains("button \"equipos\" [Ranking Selected Blue Tab]\n  texture orangeTexture\n  scrollview\n  button \"general\" [Transparent Button]\n  texture arrowTexture\n  texture highlight\n  texture shield7\n  label \"#1\" [Cell Title Text]\n  label \"Bea\" [Cell Grey Title Text]\n  label \"0\" [Cell Content Text 2]\n  texture whiteTexture\n  texture shadowTexture", output);
		// Pressing the team tab again drops the filter, so Ana returns to #1 without a highlight.
		Assert.Contains("button \"equipos\" [Ranking Blue Tab]\n  texture orangeTexture\n  scrollview\n  button \"general\" [Transparent Button]\n  texture arrowTexture\n  texture shield5\n  label \"#1\" [Cell Title Text]\n  label \"Ana\"", output);
		Assert.Contains("encesta/ranking/week/equipos/1\n", output);
		Assert.Contains("label \"#5\" [Cell Title Text]\n  label \"Iberostar Canarias\" [Cell Grey Title Text]\n  label \"0\" [Cell Content Text 2]\n  texture whiteTexture\n  texture whiteTexture\n  button \"Ver más resultados\" [Transparent Button]", output);
		// The first team-list request fetches page 1, and the three load-more presses raise it to
		// page 4.
		Assert.Contains("encesta/ranking/week/equipos/4\n", output);
		// Row #18 is followed directly by the status line, so the last page shows no load-more
		// button.
		Assert.Contains("label \"#18\" [Cell Title Text]\n  label \"Blancos de Rueda Valladolid\" [Cell Grey Title Text]\n  label \"0\" [Cell Content Text 2]\n  texture whiteTexture\n  texture whiteTexture\n  status: screen=MENU_RANKING_SUB", output);
		// The final load-more press finds no button, and that message is the last line of output.
		Assert.EndsWith("no button \"Ver más resultados\" (1) in this frame\n", output);

		// The list must still be on screen after a 60-pixel swipe and a zero-length swipe, and
		// Escape must then leave rankings.
		string back = Game.Run(Game.Register("fb1", "Ana", 5) + "press Back Button\npress highscoresButtonStyle\nswipe 240 100 240 160 5\nframes 60\nswipe 240 100 240 100 0\nframes 60\nshow\nkey Escape\nframes 2\nshow\n");
		Assert.Contains("scrollview\n  button \"general\" [Transparent Button]", back);
		Assert.EndsWith("status: screen=MENU_MAIN score=0 level=1 timer=24 distance=0.00\n", back);
	}
}
