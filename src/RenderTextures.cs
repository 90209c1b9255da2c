/*
 * Holds a frame range, an output texture size and hidden file naming fields for rendering frames
 * to textures; its Reset and OnPostRender bodies are empty.
 */
using UnityEngine;

public class RenderTextures : MonoBehaviour
{
	private void Reset()
	{
	}

	private void OnPostRender()
	{
	}

	public int startFrame;

	public int endFrame = 100;

	public Vector2 textureSize = new Vector2(256f, 256f);

	[HideInInspector]
	public string path = string.Empty;

	[HideInInspector]
	public string directory = string.Empty;

	[HideInInspector]
	public string fileName = string.Empty;

	[HideInInspector]
	public string nameSufFormat = string.Empty;

	[HideInInspector]
	public int frameCount;
}
