using UnityEngine;

// Token: 0x02000B7D RID: 2941
public class NGuiPanelFade : MonoBehaviour
{
	// Token: 0x04003571 RID: 13681
	public float duration = 0.3f;

	// Token: 0x04003572 RID: 13682
	public bool bFadeInWhenEnabled = true;

	// Token: 0x04003573 RID: 13683
	private float time;

	// Token: 0x04003574 RID: 13684
	private UIWidget[] children;

	// Token: 0x04003575 RID: 13685
	private float[] alphas;

	// Token: 0x04003576 RID: 13686
	private bool fadeIn;

	// Token: 0x04003577 RID: 13687
	private bool isClosing;

	// Token: 0x06005A4D RID: 23117 RVA: 0x0023477E File Offset: 0x0023297E
	protected void Awake()
	{
		this.children = base.GetComponentsInChildren<UIWidget>();
		this.alphas = new float[this.children.Length];
		for (int i = 0; i < this.children.Length; i++)
		{
			this.alphas[i] = this.children[i].color.a;
		}
	}

	// Token: 0x06005A4E RID: 23118 RVA: 0x000023C2 File Offset: 0x000005C2
	protected void Start()
	{
	}

	// Token: 0x06005A4F RID: 23119 RVA: 0x002347A8 File Offset: 0x002329A8
	protected void OnEnable()
	{
		this.isClosing = false;
		this.InitState();
	}

	// Token: 0x06005A50 RID: 23120 RVA: 0x002347B8 File Offset: 0x002329B8
	private void ResetChildAlpha()
	{
		this.children = base.GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < this.children.Length; i++)
		{
			Color color = this.children[i].color;
			color.a = this.alphas[i];
			this.children[i].color = color;
		}
	}

	// Token: 0x06005A51 RID: 23121 RVA: 0x00234818 File Offset: 0x00232A18
	private void InitState()
	{
		this.time = Time.time;
		this.fadeIn = this.bFadeInWhenEnabled;
		this.children = base.GetComponentsInChildren<UIWidget>();
		if (this.alphas.Length != this.children.Length)
		{
			this.alphas = new float[this.children.Length];
		}
		for (int i = 0; i < this.children.Length; i++)
		{
			Color color = this.children[i].color;
			if (color.a != 0f)
			{
				this.alphas[i] = color.a;
			}
			if (this.fadeIn)
			{
				color.a = 0f;
				this.children[i].color = color;
			}
		}
	}

	// Token: 0x06005A52 RID: 23122 RVA: 0x002348C8 File Offset: 0x00232AC8
	protected void Update()
	{
		float fade = 0f;
		if (this.fadeIn)
		{
			fade = ((this.duration <= 0f) ? 1f : Mathf.Clamp01((Time.time - this.time) / this.duration));
		}
		else
		{
			if (!this.isClosing)
			{
				return;
			}
			fade = ((this.duration <= 0f) ? 0f : (1f - Mathf.Clamp01((Time.realtimeSinceStartup - this.time) / this.duration)));
		}
		for (int i = 0; i < this.children.Length; i++)
		{
			Color color = this.children[i].color;
			color.a = fade * this.alphas[i];
			this.children[i].color = color;
		}
		if (this.isClosing && fade <= 0.001f)
		{
			this.ResetChildAlpha();
			base.gameObject.SetActive(false);
			this.isClosing = false;
		}
		if (this.fadeIn && fade >= 1f)
		{
			this.fadeIn = false;
		}
	}

	// Token: 0x06005A53 RID: 23123 RVA: 0x000023A8 File Offset: 0x000005A8
	public void StartFadeOut()
	{
		this.isClosing = true;
		this.time = Time.realtimeSinceStartup;
	}
}
