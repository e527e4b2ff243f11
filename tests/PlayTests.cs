using Xunit;

public class PlayTests
{
	[Fact]
	public void BasketsScoreRaiseTheLevelAndTheGameEndsOnTheFinalScreen()
	{
		// A good throw scores 2 with the timer at 23. A weak one misses, at 21. Two more good
		// throws reach 6 points and level 2. Then the clock runs out to the final screen, and
		// accept returns to the main menu.
		string output = Game.Run(Game.Play + Game.GoodThrow + "show\n" + Game.WeakThrow + "show\n" + Game.GoodThrow + Game.GoodThrow + "frames 10\nshow\n"
			+ "frames 1500\nshow\npress acceptButtonStyle\nframes 2\nshow\n");
		Assert.Contains("renderer ScoreUnits offset 0.15 at (-0.10, 0.80, 0.30)\n  renderer TimeTens offset 0.15 at (0.10, 0.80, 0.30)\n  renderer TimeUnits offset 0.20", output);
		Assert.Contains("status: screen=MENU_OFF score=2 level=1 timer=23", output);
		Assert.Contains("status: screen=MENU_OFF score=2 level=1 timer=21", output);
		Assert.Contains("sound: LevelUpSound\n", output);
		// Reaching level 2 announces the next threshold, 16 points, and extra time.
		Assert.Contains("label \"siguiente nivel a los 16 puntos\" [New Level]\n  label \"tiempo extra!!\" [New Level 25]", output);
		Assert.Contains("renderer LevelUnits offset 0.15", output);
		Assert.Contains("status: screen=MENU_OFF score=6 level=2 timer=4", output);
		Assert.Contains("texture endOfMatchTexture\n  texture levelBoxTexture\n  texture highscoreBoxTexture\n  label \"6\" [New Highscore]\n  label \"2\" [New Highscore]\n  button \"\" [acceptButtonStyle]", output);
		Assert.Contains("Flurry: Level 2 achieved\n", output);
		// Score and level stay on the main menu after the final screen.
		Assert.EndsWith("status: screen=MENU_MAIN score=6 level=2 timer=0 distance=3.54\n", output);
	}

	[Fact]
	public void AThrowFromBeyondTheThreePointLineScoresThree()
	{
		// The account is registered first so the finished game is sent. Moving the camera to -6.6
		// puts the player past the three-point line.
		string output = Game.Run(Game.Register("fb1", "Ana", 5) + "press Back Button\n" + Game.Play + "camera 0 -0.5 -6.6\nframes 2\nshow\nswipe 240 50 240 700 7\nframes 50\nshow\nframes 800\n");
		Assert.Contains("texture bannerHeaderTexture\n  label \"tiro de triple\" [New Level]", output);
		Assert.Contains("status: screen=MENU_OFF score=3 level=1", output);
		// The three-point throw is sent both as a throw and as a basket.
		Assert.Contains("PARAMETER: throws3points\nVALUE: 1\nPARAMETER: scored3points\nVALUE: 1\n", output);
	}

	[Fact]
	public void LosingTheMarkerStopsTimeAndTheFirstTimeOffersPlayingWithoutIt()
	{
		// Before the marker is found, the play-without-image offer shows once. Losing the marker
		// later only offers pause, and the count of 1 proves the offer is not repeated. While the
		// marker is lost the timer holds at 23.
		string output = Game.Run("press playButtonStyle\nframes 2\nshow\nmarker found\nframes 2\n" + Game.WeakThrow + "marker lost\nframes 60\nshow\nmarker found\nframes 60\nshow\n");
		Assert.Contains("button \"jugar sin imagen\" [Big Orange Button]\n  button \"pausa\" [Big Orange Button]", output);
		Assert.Contains("button \"pausa\" [Big Orange Button]\n  button \"\" [pauseButtonStyle]\n  status: screen=MENU_TRACKABLE_NOT_FOUND score=0 level=1 timer=23", output);
		Assert.Equal(1, output.Split("jugar sin imagen").Length - 1);
		Assert.Contains("status: screen=MENU_OFF score=0 level=1 timer=21", output);

		// Playing without the image puts the ball at a fixed place 3.29 from the player.
		string withoutImage = Game.Run("press playButtonStyle\nframes 2\npress jugar sin imagen\nframes 2\nshow\n");
		Assert.Contains("renderer Ball offset 0.00 at (0.00, -0.65, -2.75)\n  status: screen=MENU_OFF score=0 level=1 timer=24 distance=3.29", withoutImage);
	}

	[Fact]
	public void StandingTooCloseStopsPlayUntilThePlayerStepsBack()
	{
		// At 1.58 m the game is held on MENU_MIN_DISTANCE_GAME. At 0.58 m it shows the 2 m minimum
		// screen. Stepping back to 3.54 m resumes play.
		string output = Game.Run(Game.Play + "camera 0 -0.5 -1.5\nframes 2\nshow\ncamera 0 -0.5 -0.3\nframes 1\nshow\ncamera 0 -0.5 -3.5\nframes 2\nshow\n");
		Assert.Contains("texture basketballCourtFor625mMinimumDistanceTexture", output);
		Assert.Contains("status: screen=MENU_MIN_DISTANCE_GAME score=0 level=1 timer=24 distance=1.58", output);
		Assert.Contains("texture minimumTexture\n  texture bannerHeaderTexture\n  label \"distancia mínima: 2m\" [New Level Red]", output);
		Assert.Contains("status: screen=MENU_MIN_DISTANCE score=0 level=1 timer=24 distance=0.58", output);
		Assert.Contains("status: screen=MENU_OFF score=0 level=1 timer=24 distance=3.54", output);
	}

	[Fact]
	public void WithoutTheImageThePhoneTurnsTheCameraAndMustBeHeldRight()
	{
		// Each turn is followed by two frames and a show, so every orientation is checked on its
		// own.
		string turn = "frames 2\nshow\n";
		// Two turns stay in play and only move the ball. Three others open the looking-up,
		// looking-down and rolled screens, and each shows the orientation warning once. Back at
		// zero, the ball returns to its starting place.
		string output = Game.Run("press markerButtonStyle\npress playButtonStyle\nframes 70\ndevice 0 30 0\n" + turn + "device -35 0 0\n" + turn + "device -45 0 0\n" + turn
			+ "device 70 0 0\n" + turn + "device 0 0 40\n" + turn + "device 0 0 0\n" + turn);
		Assert.Contains("renderer Ball offset 0.00 at (0.25, -0.65, -2.82)\n  status: screen=MENU_OFF", output);
		Assert.Contains("renderer Ball offset 0.00 at (0.00, -0.34, -2.75)\n  status: screen=MENU_OFF", output);
		Assert.Contains("status: screen=MENU_LOOKING_UP", output);
		Assert.Contains("status: screen=MENU_LOOKING_DOWN", output);
		Assert.Contains("status: screen=MENU_ROLLED", output);
		Assert.Equal(3, output.Split("label \"verifique que el teléfono esté bien orientado\" [Play Message]").Length - 1);
		Assert.EndsWith("renderer Ball offset 0.00 at (0.00, -0.65, -2.75)\n  status: screen=MENU_OFF score=0 level=1 timer=24 distance=3.29\n", output);
	}

	[Fact]
	public void TrainingCountsTheScoreWithoutATimerUntilTheBackKey()
	{
		// In training 900 frames pass with the timer still at 24. The back key returns to the main
		// menu with the score reset to 0.
		string output = Game.Run("press trainningButtonStyle\nframes 2\nmarker found\nframes 2\n" + Game.GoodThrow + "frames 900\nshow\nkey Escape\nframes 2\nshow\n");
		Assert.Contains("texture bannerHeaderTexture\n  label \"distancia actual: 3.5m\" [New Level]\n  button \"\" [pauseButtonStyle]", output);
		Assert.Contains("renderer TimeTens offset 0.55 at (0.10, 0.80, 0.30)\n  renderer TimeUnits offset 0.55", output);
		Assert.Contains("status: screen=MENU_OFF_TRAINNING score=2 level=1 timer=24", output);
		Assert.EndsWith("status: screen=MENU_MAIN score=0 level=1 timer=24 distance=3.54\n", output);
	}

	[Fact]
	public void ThePauseButtonAndTheBackKeyPauseATimedGame()
	{
		// Pausing holds the timer at 23 for 60 frames. Continuing while the marker is lost leads
		// to the not-found screen instead of play. Exit returns to the main menu.
		string output = Game.Run(Game.Play + Game.WeakThrow + "press pauseButtonStyle\nframes 60\nshow\npress continueButtonStyle\nframes 1\nshow\n"
			+ "key Escape\nmarker lost\npress continueButtonStyle\nframes 1\nshow\nmarker found\nkey Escape\npress exitButtonStyle\nframes 2\nshow\n");
		Assert.Contains("texture backgroundPauseTexture\n  button \"\" [continueButtonStyle]\n  button \"\" [exitButtonStyle]", output);
		Assert.Contains("status: screen=MENU_PAUSE score=0 level=1 timer=23", output);
		Assert.Contains("status: screen=MENU_OFF score=0 level=1 timer=23", output);
		Assert.Contains("status: screen=MENU_TRACKABLE_NOT_FOUND", output);
		Assert.EndsWith("status: screen=MENU_MAIN score=0 level=1 timer=24 distance=3.54\n", output);
	}
}
