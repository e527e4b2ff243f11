/*
 * Plays one throw from the menu, checking the play button, the ball positions, the distance label
 * and the timer, then quits with the back key until the session-ended log line is written.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void MenuPlaysWithTheImageTargetAndQuitsWithTheBackKey()
	{
		// The 300-pixel upward swipe over 9 frames throws the ball, and the 40 extra frames let
		// the timer fall from 24 to 23.
		string output = Game.Run("show\n" + Game.Play + "show\nswipe 240 100 240 400 9\nframes 5\nshow\nframes 40\nshow\nkey Escape\npress exitButtonStyle\nframes 2\nkey Escape\nframes 5\n");
		Assert.Contains("button \"\" [playButtonStyle]", output);
		Assert.Contains("status: screen=MENU_OFF score=0 level=1 timer=24 distance=3.54", output);
		Assert.Contains("renderer ScoreUnits offset 0.05", output);
		Assert.Contains("label \"distancia actual: 3.5m\" [New Level]", output);
		Assert.Contains("renderer Ball offset 0.00 at (0.00, -0.17, -2.52)", output);
		Assert.Contains("renderer Ball offset 0.00 at (0.00, -0.65, -3.00)\n  status: screen=MENU_OFF score=0 level=1 timer=23", output);
		// The session-ended line comes only after the second Escape.
		Assert.EndsWith("Flurry: session ended\n", output);
	}
}
