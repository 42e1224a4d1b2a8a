/*
 * Scrolls the main texture offset of this renderer's materials at speed units per second. It
 * applies one shared offset to every material or only to those listed in materialIndices. It stops
 * updating while off screen.
 */
using UnityEngine;

public class TexturePan : MonoBehaviour
{
	public	int[]		materialIndices;
	public	bool		panAllMaterials		= true;
			Material[]	materials;
			Vector2		offset;
			Vector2		textureSize;
	public	Vector2		speed				= Vector2.one;

	public TexturePan()
	{
		offset		= Vector2.zero;
	}
	void Start()
	{
		materials		= renderer.materials;
		textureSize.x	= materials[0].mainTexture.width;
		textureSize.y	= materials[0].mainTexture.height;
	}

	void Update()
	{
		offset.x 	+= Time.deltaTime * speed.x;
		offset.y 	+= Time.deltaTime * speed.y;

		// The offset wraps to zero once it reaches the first material's texture size in pixels.
		// For example, a texture 256 pixels wide wraps after 256 units.
		if(offset.x >= textureSize.x)	offset.x = 0.0f;
		if(offset.y >= textureSize.y)	offset.y = 0.0f;

		if(panAllMaterials == true)
		{
			for(int i = 0; i < materials.Length; ++ i)
			{
				materials[i].mainTextureOffset = offset;
			}
		}
		else 
		{
			for(int i = 0; i < materialIndices.Length; ++ i)
			{
				materials[materialIndices[i]].mainTextureOffset = offset;
			}
		}
	}

	void OnBecameVisible()
	{
		enabled = true;
	}

	void OnBecameInvisible()
	{
		enabled = false;
	}
}
