/*
 * Turns an image into Mondrian-like blocks. First, each grid entry gets the nearest of six palette
 * colors to one sampled pixel. Then the entries are grouped greedily into rectangles. The grid,
 * its done flags and the color array come from the base class Init. Apply scans the entries in row
 * order and grows a block of random width and height from each unclaimed entry while the colors
 * match. It then marks the block as claimed, fills it with the starting entry's color and outlines
 * it in black.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using FotoviewLibrary;
using ColorSpace;
using System.Drawing.Imaging;

namespace PopArtLibrary
{
	public class MondriaanMosaic : LegoBase
	{
		public override void Init()
		{
			effectType = EffectType.MondriaanMosaic;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.IntSize, 20, 5, 200, LanguageItem.px, "px"),
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				new ColorParameter(Color.Black, LanguageItem.color1),
				new ColorParameter(Color.White, LanguageItem.color2),
				new ColorParameter(Color.FromArgb(255, 0, 0), LanguageItem.color3),
				new ColorParameter(Color.FromArgb(255, 255, 0), LanguageItem.color4),
				new ColorParameter(Color.FromArgb(0, 0, 255), LanguageItem.color5),
				new ColorParameter(Color.FromArgb(0, 160, 0), LanguageItem.color6),
				null);
		}

		public override void RandomValues()
		{
			info.Int1 = Utility.Rand(rand, 10, 41);
		}

		public override IFilter Clone()
		{
			return Clone(new MondriaanMosaic());
		}

		public MondriaanMosaic()
		{
			Init();
		}

		public override int GetParamCount()
		{
			return 20;
		}

		public override int GetParamMainIndex()
		{
			return 5;
		}

		public override void SetParam(int index)
		{
			// Presets give sizes from 10 to 48 in steps of 2. Main index 5 gives 20, which is the
			// default.
			info.Int1 = 10 + 2 * index;
		}

		public override string GetParamName(int language, int index)
		{
			SetParam(index);
			return info.TextInt1(language);
		}

		public override Bitmap Apply(Bitmap srcImg)
		{
			var dstImg = Init(srcImg);

			for (int cy = 0; cy < this.cy; ++cy)
			{
				for (int cx = 0; cx < this.cx; ++cx)
				{
					colors[cx, cy] = GetMondriaanColor(dstImg.GetPixel(cx * s, cy * s));
				}
			}

			var g = Graphics.FromImage(dstImg);
			g.SmoothingMode = SmoothingMode.None;

			var pen = new Pen(Color.Black, Math.Max(1, s / 6.0f));
			var brush = new SolidBrush(Color.Black);

			for (int y = 0; y < this.cy; ++y)
			{
				for (int x = 0; x < this.cx; ++x)
				{
					if (!done[x, y])
					{
						var width = this.cx / 4 + Utility.Rand(rand, this.cx / 2);
						var newX = GetX(x, y, width);

						var heights = new int[newX];
						// The height is either the block width, which favors square blocks, or a
						// random span based on the row count.
						var height = Utility.Rand(rand, 2) == 0 ? newX : this.cy / 4 + Utility.Rand(rand, this.cy / 2);

						for (int cx = 0; cx < newX; ++cx)
						{
							// Each column counts the matching entries going down from the start
							// row. The count starts at 1, so a block is at least one row tall.
							heights[cx] = 1;
							for (int cy = y + 1; cy < (y + height); ++cy)
							{
								if (!MatchColors(x, y, x + cx, cy))
								{
									break;
								}
								++heights[cx];
							}
						}

						// The block is cut down to its shortest column, so no column reaches past
						// its first mismatch. For example, heights 3, 1 and 2 give a block one row
						// tall.
						int minHeight = heights[0];
						for (int i = 1; i < heights.Length; ++i)
						{
							if (heights[i] < minHeight)
							{
								minHeight = heights[i];
							}
						}

						for (int cx = 0; cx < newX; ++cx)
						{
							for (int cy = 0; cy < minHeight; ++cy)
							{
								done[x + cx, y + cy] = true;
							}
						}

						var rect = new Rectangle(x * s, y * s, newX * s, minHeight * s);

						// The whole block takes the starting entry's color. Later entries inside
						// the block are skipped through the done flags.
						brush.Color = colors[x, y];
						g.FillRectangle(brush, rect);

						g.DrawRectangle(pen, rect);
					}
				}
			}

			pen.Dispose();
			pen = null;
			brush.Dispose();
			brush = null;
			g.Dispose();
			g = null;

			return ApplyBrush(srcImg, dstImg);
		}

		Color GetMondriaanColor(Color color)
		{
			// The palette is rebuilt on every call, so changes to the six color settings apply at
			// once.
			var colors = new Color[6];
			colors[0] = info.Color1;
			colors[1] = info.Color2;
			colors[2] = info.Color3;
			colors[3] = info.Color4;
			colors[4] = info.Color5;
			colors[5] = info.Color6;
			return MyColor.GetNearestColor(colors, color);
		}
	}
}
