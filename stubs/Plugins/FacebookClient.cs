// Stand-in for the Facebook sign-in plug-in, which can't run here: Login() signs in the account that the host
// names (none named: the sign-in fails), then loads the player's game profile as the sign-in callback did.
using UnityEngine;

public static class FacebookClient
{
	private static string _accountId;
	private static string _accountName;

	public static string facebookId;
	public static string facebookName;
	public static bool isLoggedIn;
	public static bool isAuthCompleted;
	public static bool isAuthSucceeded;

	public static void SetAccount(string id, string name)
	{
		_accountId = id;
		_accountName = name;
	}

	public static void Login()
	{
		isAuthCompleted = true;
		isAuthSucceeded = _accountId != null;
		if (!isAuthSucceeded)
		{
			Debug.Log("Facebook: sign-in failed");
			return;
		}
		facebookId = _accountId;
		facebookName = _accountName;
		isLoggedIn = true;
		Debug.Log("Facebook: signed in as " + facebookName);
		Profile();
	}

	public static void Profile()
	{
		ServerConnection.getInstance().GetProfile(facebookId);
	}

	public static void Logout()
	{
		facebookId = null;
		facebookName = null;
		isLoggedIn = false;
		isAuthCompleted = false;
		isAuthSucceeded = false;
		Debug.Log("Facebook: signed out");
	}
}
