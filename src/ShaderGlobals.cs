/*
 * Copies the scene's fog start, end and colour from RenderSettings into global shader properties;
 * ApplyAll calls SetFog.
 */
using UnityEngine;

public class ShaderGlobals {
 	public static void SetFog() {
		Shader.SetGlobalFloat("fogStart", RenderSettings.fogStartDistance);
		Shader.SetGlobalFloat("fogEnd", RenderSettings.fogEndDistance);
		Shader.SetGlobalColor("fogColor", RenderSettings.fogColor);
	}
	
	public static void ApplyAll() {
		SetFog();
	}
}
