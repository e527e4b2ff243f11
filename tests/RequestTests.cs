/*
 * Checks that RequestGameFinished writes its latitude and longitude with a decimal point even when
 * the current culture uses a comma.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class RequestTests
{
	[Fact]
	public void AFinishedGameSendsItsPlaceWithADecimalPointWhateverThePhonesLanguage()
	{
		// Under es-ES, culture-sensitive formatting would produce "28,47".
		CultureInfo.CurrentCulture = new CultureInfo("es-ES");
		RequestGameFinished request = new GameObject("RequestObject").AddComponent<RequestGameFinished>();
		request.init("fb1", 28.47f, -16.25f, 2, 1, 0, 0, true);
		// The culture is reset before the asserts so later code on this thread does not run under
		// es-ES.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Assert.Equal("28.47", request.parameters[0].paramValue);
		Assert.Equal("-16.25", request.parameters[1].paramValue);
	}
}
