using Xunit;

public class ProfileTests
{
	[Fact]
	public void SignInRegistersANewPlayerAndShowsTheProfile()
	{
		// Pressing profile before an account exists fails sign-in and stays on the menu. After
		// sign-in, the name field is prefilled with the account name, but the typed nickname "Ana"
		// is what gets sent.
		string output = Game.Run("press profileButtonStyle\nshow\naccount fb1 Ana Pérez\npress profileButtonStyle\nshow\n"
			+ "type Ana\npress elige equipo\npress Badge Button 5\npress Confirm Button\nshow\npress Back Button\npress profileButtonStyle\nshow\n");
		Assert.Contains("Facebook: sign-in failed\n", output);
		Assert.Contains("status: screen=MENU_MAIN", output);
		Assert.Contains("label \"confirmar perfil\" [Title Bar]\n  button \"\" [Back Button]\n  texture textField\n  textfield \"Ana Pérez\"\n  button \"elige equipo\" [Team Button]\n  texture confirmTexture\n", output);
		Assert.Contains("encesta/profile/create/fb1\nPARAMETER: nickname\nVALUE: Ana\nPARAMETER: teamID\nVALUE: 5\n", output);
		string profile = "texture team5\n  label \"perfil\" [Title Bar]\n  button \"\" [Back Button]\n  button \"\" [Edit Button]\n  texture profileDivider\n  label \"Ana\" [Subheader Label]\n"
			+ "  texture highlight\n  label \"partidos jugados\" [Cell Title Text]\n  label \"0\" [Cell Content Text 2]\n";
		// The profile is fetched right after creation. Reopening it from the menu shows it again,
		// so "perfil" appears exactly twice.
		Assert.Contains("encesta/profile/fb1\n  texture backgroundTexture\n  texture header\n  " + profile, output);
		// With no two-point throws yet the stat shows "-" instead of a ratio.
		Assert.Contains("label \"tiros de 2\" [Cell Title Text]\n  label \"-\" [Cell Content Text 2]", output);
		Assert.Equal(2, output.Split("label \"perfil\"").Length - 1);
	}

	[Fact]
	public void EditProfileConfirmsOnlyChangesAndDisconnectSignsOut()
	{
		// Confirm is absent until something changes, so the first press finds no button. Changing
		// name and team brings it back and sends an update.
		string output = Game.Run(Game.Register("fb1", "Ana", 5) + "press Edit Button\nshow\npress Confirm Button\n"
			+ "type Bea\npress Team Button\npress Badge Button 7\nshow\npress Confirm Button\nshow\n"
			+ "press Edit Button\npress Facebook Disconnect Button\nshow\n");
		Assert.Contains("label \"editar perfil\" [Title Bar]", output);
		Assert.Contains("no button \"Confirm Button\" (1) in this frame", output);
		Assert.Contains("textfield \"Bea\"\n  button \"Banca Cívica\" [Team Button]\n  texture team7\n  button \"\" [Facebook Disconnect Button]\n  button \"\" [Confirm Button]", output);
		Assert.Contains("encesta/profile/update/fb1\nPARAMETER: nickname\nVALUE: Bea\nPARAMETER: teamID\nVALUE: 7\n", output);
		Assert.Contains("texture team7\n  label \"perfil\" [Title Bar]\n  button \"\" [Back Button]\n  button \"\" [Edit Button]\n  texture profileDivider\n  label \"Bea\" [Subheader Label]", output);
		Assert.Contains("Facebook: signed out\n", output);
		Assert.EndsWith("status: screen=MENU_MAIN score=0 level=1 timer=24 distance=0.00\n", output);
	}

	[Fact]
	public void AFinishedGameIsSentAndShowsInTheProfileAndRankings()
	{
		// With the marker off, one good and one weak throw are sent as 1 of 2 two-point baskets
		// with marker false. The profile then shows 1/2 and 50%.
		string output = Game.Run(Game.Register("fb1", "Ana", 5) + "press Back Button\npress markerButtonStyle\npress playButtonStyle\nframes 2\n"
			+ Game.GoodThrow + Game.WeakThrow + "frames 800\npress acceptButtonStyle\nframes 2\npress profileButtonStyle\nshow\npress Back Button\npress highscoresButtonStyle\npress hoy\nshow\n");
		Assert.Contains("encesta/gameFinished/fb1\nPARAMETER: latitude\nVALUE: 0\nPARAMETER: longitude\nVALUE: 0\nPARAMETER: throws2points\nVALUE: 2\n"
			+ "PARAMETER: scored2points\nVALUE: 1\nPARAMETER: throws3points\nVALUE: 0\nPARAMETER: scored3points\nVALUE: 0\nPARAMETER: marker\nVALUE: false\n", output);
		Assert.Contains("label \"partidos jugados\" [Cell Title Text]\n  label \"1\" [Cell Content Text 2]", output);
		Assert.Contains("label \"partidos jugados sin imagen\" [Cell Title Text]\n  label \"1\" [Cell Content Text 2]", output);
		Assert.Contains("label \"tiros de 2\" [Cell Title Text]\n  label \"1/2\" [Cell Content Text 2]", output);
		Assert.Contains("label \"acierto de 2\" [Cell Title Text]\n  label \"50%\" [Cell Content Text 2]", output);
		// The finished game puts Ana first in today's ranking and adds her 2 points to team 5.
		Assert.Contains("button \"general\" [Transparent Button]\n  texture arrowTexture\n  texture highlight\n  texture shield5\n  label \"#1\" [Cell Title Text]\n  label \"Ana\" [Cell Grey Title Text]\n  label \"2\" [Cell Content Text 2]", output);
		Assert.Contains("label \"Iberostar Canarias\" [Cell Grey Title Text]\n  label \"2\" [Cell Content Text 2]", output);
	}

	[Fact]
	public void AFailedRequestEndsLoadingAndShowsItsMessageUntilAccepted()
	{
		// Nothing listens on port 1, so the request fails. One popup replaces loading, and the
		// menu stays under it.
		string refused = Game.Run("account fb9 Bea\npress profileButtonStyle\nshow\npress acceptButtonStyle\nshow\n", server: "http://127.0.0.1:1/rankings/rest/");
		Assert.Contains("texture popupTexture\n  label \"Hay problemas de conexión. Inténtalo de nuevo más tarde\" [popupFontStyle]\n  button \"\" [acceptButtonStyle]\n", refused);
		Assert.Contains("button \"\" [profileButtonStyle]\n  texture popupTexture", refused);
		Assert.DoesNotContain("descargando", refused);
		Assert.Equal(1, refused.Split("popupTexture").Length - 1);

		// Cancelling registration leaves the account unregistered, so sending the finished game
		// reports it.
		string unregistered = Game.Run("account fb9 Bea\npress profileButtonStyle\npress Cancell Button\npress playButtonStyle\nframes 2\nmarker found\nframes 2\n"
			+ Game.WeakThrow + "frames 760\npress acceptButtonStyle\nframes 2\nshow\n");
		Assert.Contains("label \"jugador no registrado\" [popupFontStyle]", unregistered);
	}
}
