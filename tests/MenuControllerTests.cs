using Xunit;

public class MenuControllerTests
{
	[Fact]
	public void ScreensStackOnMenuMainWhichStays()
	{
		MenuController menu = MenuController.getInstance();
		Assert.Equal(MenuMode.MENU_MAIN, menu.CurrentScreen());
		// Popping when only MENU_MAIN is left keeps it. ChangeScreen replaces the top, so popping
		// MENU_FINAL returns to MENU_OFF, not MENU_PAUSE.
		menu.PopScreen();
		Assert.Equal(MenuMode.MENU_MAIN, menu.CurrentScreen());
		menu.ChangeScreen(MenuMode.MENU_OFF);
		menu.PushScreen(MenuMode.MENU_PAUSE);
		menu.ChangeScreen(MenuMode.MENU_FINAL);
		Assert.Equal(MenuMode.MENU_FINAL, menu.CurrentScreen());
		menu.PopScreen();
		Assert.Equal(MenuMode.MENU_OFF, menu.CurrentScreen());
		menu.PopScreen();
		menu.PopScreen();
		Assert.Equal(MenuMode.MENU_MAIN, menu.CurrentScreen());
	}
}
