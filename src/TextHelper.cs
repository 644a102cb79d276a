/*
 * Rescales each listed GUITexture's pixel inset from the origW by origH layout to the current
 * screen, once at Start.
 */
using UnityEngine;

public class TextHelper : MonoBehaviour {

	public GUITexture[] guiTextureList;

	//We based everything off this resolution
	public float origW = 800;
	public float origH = 480;
	
	void Start ()
	{
		GUITextureResize ();
	}
	
	private void GUITextResize()
	{
	}
	
	private void GUITextureResize()
	{
		
		// At 1600x960 both ratios are 2, so an inset at (10,20) sized 100x50 becomes (20,40) sized
		// 200x100.
		float rw = Screen.width / origW;
		float rh = Screen.height / origH;
		foreach (GUITexture texture in guiTextureList) {
			Rect p = texture.pixelInset;
			texture.pixelInset = new Rect (p.xMin * rw, p.yMin * rh, p.width * rw, p.height * rh);
		}
	}

}
