using System.Collections.Generic;

//This class is a singleton holding the stack of screens (MenuMode), with MENU_MAIN at its bottom
public class MenuController
{
	private static MenuController _instance;

	private Stack<MenuMode> _screens = new Stack<MenuMode>();

	//Return instance from singleton
	public static MenuController getInstance()
	{
		if(_instance == null)
		{
			_instance = new MenuController();
			_instance._screens.Push(MenuMode.MENU_MAIN);
		}
		
		return _instance;
	}

	public MenuMode CurrentScreen()
	{
		// Never empty: MENU_MAIN is pushed on creation and PopScreen never removes the last entry.
		return _screens.Peek();
	}

	public void PushScreen(MenuMode screen)
	{
		_screens.Push(screen);
	}

	//Goes back to the screen under the current one; MENU_MAIN stays
	public void PopScreen()
	{
		if(_screens.Count > 1)
		{
			_screens.Pop();
		}
	}

	public void ChangeScreen(MenuMode screen)
	{
		// With only MENU_MAIN on the stack nothing is popped, so the new screen goes on top of it.
		PopScreen();
		_screens.Push(screen);
	}
}
