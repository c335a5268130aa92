/*
 * Picks a color from two generated gradients: a vertical hue strip and a saturation/value square
 * drawn for the current hue. Pressing or dragging either texture starts a coroutine on GameManager
 * that waits for the frame to finish rendering and reads the screen pixel under the mouse. A hue
 * pick sets hueNum and redraws the square. A square pick sets saturation and value and moves the
 * marker sprite. Both coroutines set pendingUpdateFromSVTexture, so the next Update rebuilds
 * selectedColor from the three HSV fields and raises OnSelectedColorChanged. Setting SelectedColor
 * moves the marker but raises no event.
 */
using System.Collections;
using UnityEngine;

public class XUiC_ColorPicker : XUiController
{
	private XUiV_Texture colorsByHueTexture;

	private XUiV_Texture colorsBySVTexture;

	private Texture2D generatedSVTexture;

	private Color selectedColor = Color.red;

	/// <summary>
	/// Hue as returned by HSVUtil and passed back to ConvertHsvToRgb, which the hue strip feeds in
	/// degrees (0 to 360); saturationNum and valueNum are fractions from 0 to 1.
	/// </summary>
	private float hueNum;

	private float saturationNum;

	private float valueNum;

	/// <summary>
	/// Set by both pointer coroutines and cleared in Update, so the color is rebuilt and the event
	/// raised at most once per frame.
	/// </summary>
	private bool pendingUpdateFromSVTexture = false;

	private XUiV_Sprite selectedColorSprite;

	private XUiV_Sprite selectedColorSquareSprite;

	private XUiEvent_SelectedColorChanged selectedColorChanged;

	public event XUiEvent_SelectedColorChanged OnSelectedColorChanged
	{
		add
		{
			this.selectedColorChanged += value;
		}
		remove
		{
			this.selectedColorChanged -= value;
		}
	}

	public Color SelectedColor
	{
		get
		{
			return this.selectedColor;
		}
		set
		{
			this.selectedColor = value;
			this.hueNum = (float)HSVUtil.ConvertRgbToHsv(this.selectedColor).H;
			this.saturationNum = (float)HSVUtil.ConvertRgbToHsv(this.selectedColor).S;
			this.valueNum = (float)HSVUtil.ConvertRgbToHsv(this.selectedColor).V;
			this.Update_ColorsBySVTexture();
			// The marker sits at saturation times width and minus value times height; for example
			// S 0.5 and V 0.25 on a 200x100 square give (100, -25).
			float markerX = this.saturationNum * this.colorsBySVTexture.Size.x;
			float markerY = this.valueNum * this.colorsBySVTexture.Size.y;
			this.selectedColorSquareSprite.UiTransform.gameObject.SetActive(true);
			this.selectedColorSquareSprite.Position = new Vector2i((int)markerX, -(int)markerY);
			this.selectedColorSquareSprite.UiTransform.localPosition = new Vector3(markerX, -markerY);
			this.selectedColorSprite.Color = this.selectedColor;
		}
	}

	public override void Init()
	{
		base.Init();
		// The hue strip's texture comes from the child "downArrowHue", and both gradients are
		// built at the end of Init from the sizes of the found textures.
		XUiController svChild = base.GetChildById("colorsBySV");
		XUiController hueChild = base.GetChildById("downArrowHue");
		XUiController squareChild = base.GetChildById("selectedColorSquare");
		if (svChild != null && svChild.ViewComponent is XUiV_Texture)
		{
			this.colorsBySVTexture = (svChild.ViewComponent as XUiV_Texture);
			svChild.OnPress += this.pickColorBySV;
			svChild.OnDrag += this.DragColorBySV;
		}
		if (hueChild != null && hueChild.ViewComponent is XUiV_Texture)
		{
			this.colorsByHueTexture = (hueChild.ViewComponent as XUiV_Texture);
			hueChild.OnPress += this.pickColorByHue;
			hueChild.OnDrag += this.DragColorByHue;
		}
		XUiController colorChild = base.GetChildById("selectedColor");
		if (colorChild != null && colorChild.ViewComponent is XUiV_Sprite)
		{
			this.selectedColorSprite = (colorChild.ViewComponent as XUiV_Sprite);
		}
		if (squareChild != null && squareChild.ViewComponent is XUiV_Sprite)
		{
			this.selectedColorSquareSprite = (squareChild.ViewComponent as XUiV_Sprite);
		}
		this.Update_ColorsByHueTexture();
		this.Update_ColorsBySVTexture();
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
		if (this.pendingUpdateFromSVTexture)
		{
			this.selectedColor = HSVUtil.ConvertHsvToRgb(this.hueNum, this.saturationNum, this.valueNum, 1f);
			this.selectedColorSprite.Color = this.selectedColor;
			if (this.selectedColorChanged != null)
			{
				this.selectedColorChanged(this.selectedColor);
			}
			this.pendingUpdateFromSVTexture = false;
		}
	}

	private IEnumerator GetColor()
	{
		Texture2D textureUnderPointer = new Texture2D(1, 1, TextureFormat.RGB24, false);
		// The marker is hidden before the frame is read so that it does not cover the pixel being
		// sampled.
		this.selectedColorSquareSprite.UiTransform.gameObject.SetActive(false);
		// ReadPixels needs the finished frame, so the read waits for the end of the frame.
		yield return new WaitForEndOfFrame();
		Color colorAt = this.ReadScreenColorFromTexture(textureUnderPointer);
		UnityEngine.Object.Destroy(textureUnderPointer);
		this.saturationNum = (float)HSVUtil.ConvertRgbToHsv(colorAt).S;
		this.valueNum = (float)HSVUtil.ConvertRgbToHsv(colorAt).V;
		float markerX = this.saturationNum * this.colorsBySVTexture.Size.x;
		float markerY = this.valueNum * this.colorsBySVTexture.Size.y;
		this.selectedColorSquareSprite.UiTransform.gameObject.SetActive(true);
		this.selectedColorSquareSprite.Position = new Vector2i((int)markerX, -(int)markerY);
		this.selectedColorSquareSprite.UiTransform.localPosition = new Vector3(markerX, -markerY);
		this.pendingUpdateFromSVTexture = true;
		yield break;
	}

	private IEnumerator UpdateSvColorsByFromPointer()
	{
		Texture2D textureUnderPointer = new Texture2D(1, 1, TextureFormat.RGB24, false);
		yield return new WaitForEndOfFrame();
		Color colorAt = this.ReadScreenColorFromTexture(textureUnderPointer);
		UnityEngine.Object.Destroy(textureUnderPointer);
		this.hueNum = (float)HSVUtil.ConvertRgbToHsv(colorAt).H;
		this.Update_ColorsBySVTexture();
		this.pendingUpdateFromSVTexture = true;
		yield break;
	}

	private Color ReadScreenColorFromTexture(Texture2D texture2d)
	{
		// Copies the 1x1 screen area at the mouse position into the texture, then applies it so
		// that GetPixel returns the sampled color.
		texture2d.ReadPixels(new Rect(Input.mousePosition, Vector2.one), 0, 0);
		texture2d.Apply();
		return texture2d.GetPixel(0, 0);
	}

	private void Update_ColorsBySVTexture()
	{
		Texture2D texture2D = new Texture2D(this.colorsBySVTexture.Size.x, this.colorsBySVTexture.Size.y);
		for (int i = 0; i < this.colorsBySVTexture.Size.y; i++)
		{
			// Rows run from v = 1 - 1/height at row 0 down to 0 at the last row, and columns from
			// s = 1/width up to 1; with a height of 100, row 0 has v 0.99 and row 99 has v 0.
			float v = 1f - (float)(i + 1) / (float)this.colorsBySVTexture.Size.y;
			for (int j = 0; j < this.colorsBySVTexture.Size.x; j++)
			{
				float s = (float)(j + 1) / (float)this.colorsBySVTexture.Size.x;
				texture2D.SetPixel(j, i, HSVUtil.ConvertHsvToRgb(this.hueNum, s, v, 1f));
			}
		}
		texture2D.Apply();
		this.colorsBySVTexture.Texture = texture2D;
		if (this.generatedSVTexture != null)
		{
			UnityEngine.Object.Destroy(this.generatedSVTexture);
		}
		this.generatedSVTexture = texture2D;
	}

	private void Update_ColorsByHueTexture()
	{
		Texture2D texture2D = new Texture2D(this.colorsByHueTexture.Size.x, this.colorsByHueTexture.Size.y);
		for (int i = 0; i < this.colorsByHueTexture.Size.y; i++)
		{
			// Hue rises linearly from 0 at row 0 to 360 at the last row; with a height of 256, row
			// 255 gives 360 degrees.
			float hueFraction = (float)i / ((float)this.colorsByHueTexture.Size.y - 1f);
			for (int j = 0; j < this.colorsByHueTexture.Size.x; j++)
			{
				texture2D.SetPixel(j, i, HSVUtil.ConvertHsvToRgb(hueFraction * 360f, 1.0, 1.0, 1f));
			}
		}
		texture2D.Apply();
		this.colorsByHueTexture.Texture = texture2D;
	}

	private void DragColorBySV(XUiController sender, OnDragEventArgs e)
	{
		// Dragging repeats the same screen sample as a press, starting a new coroutine for each
		// drag event.
		Coroutine coroutine = GameManager.Instance.StartCoroutine(this.GetColor());
	}

	private void pickColorBySV(XUiController sender, OnPressEventArgs e)
	{
		Coroutine coroutine = GameManager.Instance.StartCoroutine(this.GetColor());
	}

	private void DragColorByHue(XUiController sender, OnDragEventArgs e)
	{
		GameManager.Instance.StartCoroutine(this.UpdateSvColorsByFromPointer());
	}

	private void pickColorByHue(XUiController sender, OnPressEventArgs e)
	{
		GameManager.Instance.StartCoroutine(this.UpdateSvColorsByFromPointer());
	}
}
