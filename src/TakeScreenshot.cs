/*
 * Renders a camera once into a 128x128 offscreen target and returns the pixels PNG-encoded. Both
 * temporary objects are destroyed before returning.
 */
using UnityEngine;

public class TakeScreenshot
{
	public static byte[] FromCamera(Camera camera)
	{
		int width = 128;
		int height = 128;
		Texture2D screenshotTaken = new Texture2D(width, height, TextureFormat.RGB24, false);

		RenderTexture renderTexture = new RenderTexture(width, height, 24);
		
		camera.enabled 			= false;
		camera.targetTexture 	= renderTexture;
		camera.Render();
		camera.targetTexture 	= null;
		camera.enabled 			= true;

		// ReadPixels copies from the active render texture, so it is set just before and cleared
		// after.
		RenderTexture.active 	= renderTexture;
		screenshotTaken.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);
		RenderTexture.active 	= null;

		byte[] png = screenshotTaken.EncodeToPNG();
		Object.Destroy(screenshotTaken);
		Object.Destroy(renderTexture);
		return png;
	}
}
