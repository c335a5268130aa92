/*
 * Draws a horizontal bar of equal icon slots. The leading slots get the full texture and the rest
 * get the empty texture, if one was given. The caller sets the fill either as a percentage, which
 * is turned into a slot count, or as a slot count directly. OnGUI reads only that count.
 */
using System;
using UnityEngine;

	public class GUICompProgressBarDiscret : GUIComp
	{
		public const int WidthXAdd = 30;
		public const int WidthEntry = 38;
		public const int HeightToolbar = 60;
		private const int ItemSpacing = 1;
		private const int BorderX = 4;
		private const int BorderY = 4;
		private Texture2D textureFullItem;
		private Texture2D textureEmptyItem;
		private int numItems;
		private int percent;
		private int itemsFull;
		private bool bFillBack;

		public GUICompProgressBarDiscret(int _numItems, int _x, int _y, bool _bFillBack, Texture2D _textureFullItem, Texture2D _textureEmptyItem)
		{
			this.numItems = _numItems;
			this.percent = 100;
			this.bFillBack = _bFillBack;
			this.textureFullItem = _textureFullItem;
			this.textureEmptyItem = _textureEmptyItem;
			// The size is a four-pixel border on each side plus one full-texture width and a
			// one-pixel gap per slot. For example, 5 slots of 32-pixel icons give a width of 8 + 5
			// * 33 = 173 and a height of 8 + 32 = 40.
			this.rect = new Rect(_x, _y, 8 + _numItems * (_textureFullItem.width + ItemSpacing), 8 + _textureFullItem.height);
		}

		public void SetPercent(int _percent)
		{
			this.percent = _percent;
			// The count truncates toward zero, so 7 slots at 50 percent gives 3.5, drawn as 3 full
			// slots. A percent over 100 fills every slot.
			this.itemsFull = (int) ((float) this.numItems * (float) this.percent / 100f);
		}

		public void SetItemsFull(int _itemsFull)
		{
			this.itemsFull = _itemsFull;
		}

		public override void OnGUI()
		{
			if (this.bFillBack)
			{
				GUI.Box(this.rect, string.Empty);
			}
			int x = (int) this.rect.x + BorderX;
			int y = (int) this.rect.y + BorderY;
			for (int i = 0; i < this.numItems; i++)
			{
				// Textures are drawn only on repaint, but x still advances on every event.
				if (Event.current.type.Equals(EventType.Repaint))
				{
					if (i < this.itemsFull)
					{
						GUI.DrawTexture(new Rect(x, y, this.textureFullItem.width, this.textureFullItem.height), this.textureFullItem);
					}
					else if (this.textureEmptyItem != null)
					{
						GUI.DrawTexture(new Rect(x, y, this.textureEmptyItem.width, this.textureEmptyItem.height), this.textureEmptyItem);
					}
				}
				// Slots always step by the full texture's width, even when the empty texture is a
				// different size.
				x += this.textureFullItem.width + ItemSpacing;
			}
		}
	}
