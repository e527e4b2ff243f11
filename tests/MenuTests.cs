using System.IO;
using Xunit;

public class MenuTests
{
	[Fact]
	public void SoundAndMarkerSettingsAreRememberedAndSoundOffIsSilent()
	{
		// One file for three runs, deleted here because Run only deletes files it made.
		string prefs = Game.NewPrefs();
		string first = Game.Run("press speakerONButtonStyle\npress markerButtonStyle\npress playButtonStyle\nframes 2\n" + Game.GoodThrow + "frames 800\nshow\n", prefs);
		Assert.Contains("Flurry: Playing without sounds\nFlurry: Playing without marker\n", first);
		Assert.Contains("status: screen=MENU_FINAL score=2", first);
		Assert.DoesNotContain("sound:", first);

		// The second run must start with sound and marker off as saved. The third confirms that
		// switching them back on was saved as well.
		string second = Game.Run("show\npress speakerOFFButtonStyle\npress withoutMarkerButtonStyle\nshow\n", prefs);
		Assert.Contains("button \"\" [speakerOFFButtonStyle]\n  button \"\" [helpButtonStyle]\n  button \"\" [withoutMarkerButtonStyle]", second);
		Assert.Contains("button \"\" [speakerONButtonStyle]\n  button \"\" [helpButtonStyle]\n  button \"\" [markerButtonStyle]", second);
		Assert.Contains("button \"\" [speakerONButtonStyle]", Game.Run("show\n", prefs));
		File.Delete(prefs);
	}

	[Fact]
	public void HelpShowsTheRulesAndTheBackKeyInTheMenuQuits()
	{
		// The back key on the main menu ends the session, so nothing may print after it.
		string output = Game.Run("press helpButtonStyle\nshow\npress backButtonStyle\nframes 1\nkey Escape\nshow\n");
		Assert.Contains("texture introTexture\n  button \"\" [backButtonStyle]\n  status: screen=MENU_INFO", output);
		Assert.EndsWith("Flurry: session ended\n", output);
	}
}
