using UnityEngine;

// Token: 0x02000B78 RID: 2936
public class NGuiMinimap : NGuiMapFixedSize
{
	// Token: 0x06005A3C RID: 23100 RVA: 0x002344BE File Offset: 0x002326BE
	protected override void Awake()
	{
		base.Awake();
		this.MapOnScreenSize = 324f;
		this.bDrawLocalPlayer = false;
		this.bAllowSelecting = false;
	}

	// Token: 0x06005A3D RID: 23101 RVA: 0x002344E4 File Offset: 0x002326E4
	protected override void initializeMap()
	{
		base.initializeMap();
		if (this.MapTextureSize >= 1000f)
		{
			this.zoomScale = 0.1f;
		}
		else
		{
			this.zoomScale = 0.5f;
		}
		this.spriteScale = 20;
	}

	// Token: 0x06005A3E RID: 23102 RVA: 0x000023C2 File Offset: 0x000005C2
	protected override void setShaderParameters(Vector3 _offset, Vector3 _rotation, Vector3 _scale)
	{
	}

	// Token: 0x06005A3F RID: 23103 RVA: 0x000023C2 File Offset: 0x000005C2
	protected override void resetToDefaultZoomScale()
	{
	}

	// Token: 0x06005A40 RID: 23104 RVA: 0x00234528 File Offset: 0x00232728
	protected override void Update()
	{
		if (this.world == null)
		{
			if (this.gameManager != null)
			{
				this.world = this.gameManager.World;
			}
		}
		if (this.world == null || this.world.GetLocalPlayer() == null || this.world.MapTexture == null)
		{
			return;
		}
		bool isCrouching = this.world.GetLocalPlayer().IsCrouching;
		if (this.MapTextureSize >= 1000f)
		{
			if (isCrouching && this.zoomScale != 0.045f)
			{
				this.zoomScale = Mathf.Lerp(this.zoomScale, 0.045f, Time.deltaTime);
			}
			else if (!isCrouching && this.zoomScale != 0.1f)
			{
				this.zoomScale = Mathf.Lerp(this.zoomScale, 0.1f, Time.deltaTime);
			}
		}
		else if (isCrouching && this.zoomScale != 0.36f)
		{
			this.zoomScale = Mathf.Lerp(this.zoomScale, 0.36f, Time.deltaTime);
		}
		else if (!isCrouching && this.zoomScale != 0.5f)
		{
			this.zoomScale = Mathf.Lerp(this.zoomScale, 0.5f, Time.deltaTime);
		}
		this.mapMiddlePos = new Vector3(this.world.GetLocalPlayer().transform.position.x, this.world.GetLocalPlayer().transform.position.z, 0f);
		base.Update();
	}
}
