/*
 * Textures assigned per field in the scene, plus default pixel sizes for the logo and background
 * art. The menu scripts reach it through their common and menuCommon fields when the menu scene is
 * built.
 */
using UnityEngine;

//The menu scene's shared art and sizes
public class MenuCommon : MonoBehaviour {

	public Texture2D logoEncesta;
	public Texture2D backgroundTexture;
	public Texture2D textField;
	public Texture2D confirmTexture;
	public Texture2D whiteTexture;
	public Texture2D header;
	public Texture2D profileDivider;
	public Texture2D highlight;
	public Texture2D orangeTexture;
	public Texture2D arrowTexture;
	public Texture2D shadowTexture;

	public int logoEncestaWidth = 378;
	public int logoEncestaHeight = 276;
	public int backgroundWidth = 640;
	public int backgroundHeight = 960;
}
