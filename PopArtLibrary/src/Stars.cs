/*
 * Draws a starfield over either a copy of the picture or a generated cloud background, then passes
 * the result to the base class brush step. Init fixes the parameters and the settings of the
 * internal clouds filter. Apply scatters a number of stars in proportion to the image area. Small
 * stars are single translucent pixels. Larger ones are four-pointed glows drawn into a patch,
 * blurred, and composited back with the sharp patch on top. SetParam maps a preset index to star
 * size and density for the parameter list.
 */
using System;
using System.Drawing;
using FotoviewLibrary;

namespace PopArtLibrary
{
	/// <summary>
	/// Stars
	/// </summary>
	public class Stars : Filter
	{

		#region Private Methods

		/// <summary>
		/// Background generator used when Bool1 is false; Apply overwrites its three colours on
		/// every call, so it keeps no per-image state between calls.
		/// </summary>
		private Clouds clouds = new Clouds(EffectType.Clouds);

		#endregion


		#region Constructors

		public Stars()
			: base()
		{
			this.Init();
		}

		#endregion


		#region Public Methods

		public override void Init()
		{
			this.effectType = EffectType.Stars;
			this.info.Initialize(this.effectType, false, true, true, new IntParameter(LanguageItem.Magic, 10, 1, 25, LanguageItem.X1P, "px"), new IntParameter(LanguageItem.Stars, 100, 0, 1000, LanguageItem.None, ""), new BoolParameter(LanguageItem.RandomGenerate, false, LanguageItem.MakeMonochrome), null, new ColorParameter(LanguageItem.Background, Color.FromArgb(0, 4, 16), LanguageItem.Color), new ColorParameter(Color.White, LanguageItem.ColorShade, true));
			// Fixed settings for the clouds background, applied once here and never changed by
			// Apply.
			this.clouds.info.Int1 = 500;
			this.clouds.info.Int2 = 80;
		}

		public override IFilter Clone()
		{
			return base.Clone(new Stars());
		}

		public override int GetParamCount()
		{
			return 36;
		}

		public override void SetParam(int index)
		{
			// Preset index to size and density: index 5 gives Int1 3 and Int2 100, and the last
			// index, 35, gives Int1 18 and Int2 400.
			this.info.Int1 = 1 + index / 2;
			this.info.Int2 = 50 + 10 * index;
		}

		public override string GetParamName(int language, int index)
		{
			SetParam(index);
			// SetParam runs first so the text reflects the preset being named, which leaves Int1
			// and Int2 changed on this instance.
			return this.info.TextInt12(language);
		}

		public override Bitmap Apply(Bitmap srcImg)
		{
			int width = srcImg.Width;
			int height = srcImg.Height;
			int size = info.Int1;

			Bitmap dstImg;
			if (info.Bool1)
				dstImg = MyImage.Clone(srcImg);
			else
			{
				// Two colours equal the background colour and the third is slightly brighter and
				// bluer, so the clouds stay a faint variation of the chosen background.
				this.clouds.Color1 = this.info.Color1;
				this.clouds.Color2 = this.info.Color1;
				this.clouds.Color3 = Color.FromArgb(Math.Min(255, info.Color1.R + 8), Math.Min(255, info.Color1.G + 12), Math.Min(255, info.Color1.B + 16));
				dstImg = this.clouds.Apply(srcImg);
			}

			Graphics g = Graphics.FromImage(dstImg);
			SolidBrush brush = new SolidBrush(info.Color1);
			GaussianBlur gaussianBlur = new GaussianBlur(10);

			// Star count is Int2 stars per 100000 pixels, computed in long because Int2 times the
			// area can exceed int. For example, a 4000 by 3000 image with Int2 1000 gives 120000
			// stars.
			int count = (int)((long)info.Int2 * width * height / 100000);
			for (int n = 0; n < count; n++)
			{
				int x = Utility.Rand(this.rand, width);
				int y = Utility.Rand(this.rand, height);
				// Size is chosen with two random branches: half of the stars are drawn smaller,
				// and of the rest about one in 25 is enlarged past size, which selects the sharper
				// fall-off below.
				int rand = Utility.Rand(this.rand, 2, size);
				if (Utility.Rand(this.rand, 2) == 0)
					rand = Utility.Rand(this.rand, 2, size / 2);
				else if (Utility.Rand(this.rand, 25) == 0)
					rand = size + Utility.Rand(this.rand, size);

				// Sizes under 4 become one pixel of Color2, with a random alpha capped at 255 and
				// slightly varied red and green.
				if (rand < 4) //	A point
				{
					brush.Color = Color.FromArgb((byte)Math.Min(255, 192 + Utility.Rand(this.rand, 128)), (byte)(info.Color2.R - Utility.Rand(this.rand, 8)), (byte)(info.Color2.G - Utility.Rand(this.rand, 8)), info.Color2.B);
					g.FillRectangle(brush, x, y, 1, 1);
					continue;
				}
				double radius = rand / 2.0;

				// The patch is copied from the current destination, so blurring it keeps the local
				// background. At 5 times the star size it leaves room for the blur: with rand 6
				// the patch is 30 by 30 and the star occupies pixels 12 to 17, near its centre. At
				// the right and bottom edges the patch is cut to what remains of the image.
				Bitmap flowerImg = MyImage.Clone(dstImg, new Rectangle(x, y, Math.Min(5 * rand, width - x), Math.Min(5 * rand, height - y)));

				Graphics gg = Graphics.FromImage(flowerImg);
				for (int m = 0; m < rand; m++)
				{
					for (int t = 0; t < rand; t++)
					{
						double deltaX = radius - m;
						double deltaY = radius - t;
						double dist = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
						if (dist <= radius)
						{
							// The product term keeps the glow strongest along the horizontal and
							// vertical axes through the centre, giving four points, and the
							// distance term fades it to zero at the radius. For radius 3, the cell
							// 2 px from the centre on an axis gets (1 × 1/3)² ≈ 0.11.
							double rate = 1 - Math.Abs(deltaX * deltaY / radius / radius);
							rate = rate * (radius - dist) / radius;
							rate *= rate;
							// Enlarged stars multiply alpha by rate twice, so their glow falls off
							// faster than normal stars.
							if (rand > size)
								brush.Color = Color.FromArgb((byte)(Math.Min(255, 224 + Utility.Rand(this.rand, 64)) * rate * rate), (byte)(info.Color2.R - Utility.Rand(this.rand, 4)), (byte)(info.Color2.G - Utility.Rand(this.rand, 4)), info.Color2.B);
							else
								brush.Color = Color.FromArgb((byte)(Math.Min(255, 224 + Utility.Rand(this.rand, 64)) * rate), (byte)(info.Color2.R - Utility.Rand(this.rand, 8)), (byte)(info.Color2.G - Utility.Rand(this.rand, 8)), info.Color2.B);
							gg.FillRectangle(brush, rand * 2 + m, rand * 2 + t, 1, 1);
						}
					}
				}
				gg.Dispose(); gg = null;

				// Blur radius grows with star size plus a random part, so larger stars get wider
				// halos.
				gaussianBlur.info.Int1 = 10 + rand + Utility.Rand(this.rand, 2 * rand);
				Bitmap bigFlowerImg = gaussianBlur.Apply(flowerImg);

				// Blurred copy first, then the sharp patch over it, so the crisp core sits inside
				// its halo.
				g.DrawImage(bigFlowerImg, x, y);
				g.DrawImage(flowerImg, x, y);

				Utility.DisposeImage(ref flowerImg);
				Utility.DisposeImage(ref bigFlowerImg);
			}

			g.Dispose(); g = null;
			return base.ApplyBrush(srcImg, dstImg);
		}

		#endregion

	}
}
