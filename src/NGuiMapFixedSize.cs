using UnityEngine;

/// <summary>
/// A map of the whole world from the world's map texture (one texture pixel a block, the world's
/// centre in the texture's middle), showing the part around mapMiddlePos.
/// </summary>
public class NGuiMapFixedSize : NGuiMapBase
{
	protected override void initializeMap()
	{
		base.initializeMap();
		if (!bMapInitialized || world.MapTexture == null)
		{
			bMapInitialized = false;
			return;
		}
		uiTexture.mainTexture = world.MapTexture;
		MapTextureSize = world.MapTexture.width;
		MapDTMSize = MapTextureSize;
		factorScreenSizeToDTM = MapOnScreenSize / MapDTMSize;
		factorDTMToMapTexture = MapTextureSize / MapDTMSize;
		factorScreenToMapTexture = MapTextureSize / MapOnScreenSize;
		dragFactorSizeOfMap = factorScreenToMapTexture;
	}

	protected override void positionMap()
	{
		float shown = zoomScale;
		Vector3 offset = new Vector3(0.5f + mapMiddlePos.x / MapDTMSize - shown / 2f, 0.5f + mapMiddlePos.y / MapDTMSize - shown / 2f, 0f);
		setShaderParameters(offset, Vector3.zero, new Vector3(shown, shown, 0f));
	}
}
