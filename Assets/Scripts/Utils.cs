using UnityEngine;

//Layout helpers: the scripts lay out in a 480 x 800 design space and in percents of the screen
public class Utils
{
	public const float DESIGN_WIDTH = 480;
	public const float DESIGN_HEIGHT = 800;

	/// <summary>
	/// Read once, when Utils is first used. A later resolution change does not update these.
	/// </summary>
	public static bool isLowRes = Screen.width < 400;
	public static bool isHighRes = Screen.width >= 720;
	public static bool isTablet;
	public static bool cameraAvailable;

	//A tablet's screen is squarer than a phone's
	public static bool checkIsTablet()
	{
		float ratio = (float)Screen.height / Screen.width;
		// Portrait and landscape give the same ratio: 480x800 gives 1.67 (phone), 768x1024 gives
		// 1.33 (tablet).
		if(ratio < 1)
		{
			ratio = 1 / ratio;
		}
		return ratio < 1.65f;
	}

	public static bool checkCameraAvailability()
	{
		return WebCamTexture.devices.Length > 0;
	}

	//Scales a rect of the design space to the screen
	public static Rect CorrectRect(float x, float y, float width, float height)
	{
		// On 720x1280 the scales are 1.5 and 1.6, so the design rect (0,0,480,800) covers the
		// whole screen.
		float scaleX = Screen.width / DESIGN_WIDTH;
		float scaleY = Screen.height / DESIGN_HEIGHT;
		return new Rect(x * scaleX, y * scaleY, width * scaleX, height * scaleY);
	}

	//Stretches a rect of the design space over the screen's whole width, its height scaled alike
	public static Rect FillRect(float x, float y, float width, float height)
	{
		float scale = Screen.width / DESIGN_WIDTH;
		// One scale on both axes keeps proportions, so the height may fall short of or run past
		// the screen.
		return new Rect(x * scale, y * scale, width * scale, height * scale);
	}

	//Fills the whole screen with a picture of that size, keeping its proportions (centred, the rest cut)
	public static Rect FillRectInverse(float x, float y, float width, float height)
	{
		// The larger ratio makes both axes cover the screen. A 1024x512 picture on 800x480 gives
		// scale 0.9375, size 960x480 and x -80.
		float scale = System.Math.Max(Screen.width / width, Screen.height / height);
		return new Rect(x * scale + (Screen.width - width * scale) / 2, y * scale + (Screen.height - height * scale) / 2, width * scale, height * scale);
	}

	//CorrectRect of a design rect kept inside the design area given
	public static Rect CorrectRectInArea(float x, float y, float width, float height, Rect area)
	{
		// Keeps the far edge inside the area: x stays within [area.x, area.x + area.width -
		// width].
		x = Mathf.Clamp(x, area.x, area.x + area.width - width);
		y = Mathf.Clamp(y, area.y, area.y + area.height - height);
		return CorrectRect(x, y, width, height);
	}

	//The scroll view's visible rect, in screen pixels
	public static Rect CorrectScrollRect(float x, float y, float width, float height)
	{
		return new Rect(x, y, width, height);
	}

	//The scroll view's content rect, in screen pixels, narrowed by a negative x
	public static Rect CorrectContentSize(float x, float y, float width, float height)
	{
		// The content size grows by x and y, so a negative x narrows it.
		return new Rect(0, 0, width + x, height + y);
	}

	//p percent of the screen's width; a negative p counts from the right edge
	public static float horiP100toPx(float p)
	{
		// On a 480-wide screen, p = -10 gives 480 - 48 = 432.
		float px = Screen.width * p / 100;
		return p < 0 ? Screen.width + px : px;
	}

	//p percent of the screen's height; a negative p counts from the bottom edge
	public static float vertP100toPx(float p)
	{
		float px = Screen.height * p / 100;
		return p < 0 ? Screen.height + px : px;
	}
}
