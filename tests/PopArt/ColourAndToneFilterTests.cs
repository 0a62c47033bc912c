using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using FotoviewLibrary;
using Xunit;

namespace Tests.PopArt
{
	// The colour and tone helpers the pop-art filters are built from.
	public class ColourAndToneFilterTests
	{
		static Bitmap Row(params Color[] colors)
		{
			var bm = new Bitmap(colors.Length, 1, PixelFormat.Format32bppArgb);
			for (int x = 0; x < colors.Length; x++) bm.SetPixel(x, 0, colors[x]);
			return bm;
		}

		static Color Gray(int v) { return Color.FromArgb(v, v, v); }

		static Color[] Run(Filter f, Bitmap src)
		{
			using (Bitmap r = f.Apply(src))
			{
				Assert.Equal(src.Size, r.Size);
				var c = new Color[r.Width * r.Height];
				for (int i = 0; i < c.Length; i++) c[i] = r.GetPixel(i % r.Width, i / r.Width);
				return c;
			}
		}

		static void Rgb(Color c, int r, int g, int b)
		{
			Assert.Equal(new[] { r, g, b }, new int[] { c.R, c.G, c.B });
		}

		[Fact]
		public void ThresholdSplitsByLuminanceIntoTheTwoColours()
		{
			using (var src = Row(Gray(40), Gray(200), Color.FromArgb(128, 30, 30, 30), Color.FromArgb(255, 0, 0)))
			{
				// Below the level Color1, else Color2; opaque unless the alpha is kept. Pure red has
				// luminance 54.
				var c = Run(new Threshold(128, Color.Red, Color.Blue, false, false), src);
				Assert.Equal(new[] { Color.Red, Color.Blue, Color.Red, Color.Red }.Select(x => x.ToArgb()), c.Select(x => x.ToArgb()));
				// Transparent clears the Color2 side; the source alpha stays on the other one.
				c = Run(new Threshold(128, Color.Red, Color.Blue, true, true), src);
				Assert.Equal(new[] { 255, 0, 128, 255 }, c.Select(x => (int)x.A));
				// Reverse swaps the sides.
				c = Run(new Threshold(128, Color.Red, Color.Blue, false, false, true), src);
				Assert.Equal(Color.Blue.ToArgb(), c[0].ToArgb());
				Assert.Equal(Color.Red.ToArgb(), c[1].ToArgb());
			}
			// Unless the level is exact it scales with the mean luminance: 128 on an image of mean 64
			// splits at 64.
			using (var dark = Row(Gray(60), Gray(68)))
			{
				var c = Run(new Threshold(128, Color.Black, Color.White, false, false, false, false), dark);
				Rgb(c[0], 0, 0, 0);
				Rgb(c[1], 255, 255, 255);
				Rgb(Run(new Threshold(128, Color.Black, Color.White, false, false), dark)[1], 0, 0, 0);
			}
		}

		[Fact]
		public void ToneTablesFollowTheirScales()
		{
			using (var src = Row(Gray(0), Gray(64), Gray(100), Gray(128), Gray(200), Gray(255)))
			{
				Func<Filter, int[]> reds = f => Run(f, src).Select(c => (int)c.R).ToArray();
				// Posterize keeps level tones per channel, spread from 0 to 255; 0 or 1 keeps it.
				Assert.Equal(new[] { 0, 85, 85, 170, 255, 255 }, reds(new Posterize(4)));
				Assert.Equal(new[] { 0, 64, 100, 128, 200, 255 }, reds(new Posterize(0)));
				// Contrast in percent round mid grey, brightness in percent of full scale.
				Assert.Equal(new[] { 0, 64, 100, 128, 200, 255 }, reds(new BrightnessContrast(0, 100)));
				Assert.Equal(new[] { 0, 0, 72, 128, 255, 255 }, reds(new BrightnessContrast(0, 200)));
				Assert.Equal(new[] { 51, 115, 151, 179, 251, 255 }, reds(new BrightnessContrast(20, 100)));
				// Gamma above 100 lightens, below darkens; black and white stay.
				Assert.Equal(new[] { 0, 128, 160, 181, 226, 255 }, reds(new GammaCorrection(200)));
				Assert.Equal(new[] { 0, 16, 39, 64, 157, 255 }, reds(new GammaCorrection(50)));
				Assert.Equal(new[] { 255, 191, 155, 127, 55, 0 }, reds(new Invert()));
				Assert.Equal(new[] { 153, 217, 253, 255, 255, 255 }, reds(new BrightnessCorrection(0.6)));
			}
			using (var src = Row(Gray(100), Color.White))
			{
				// Colour balance moves a channel that percent of the way to full or to none.
				var c = Run(new RedGreenBlue(50, -50, 0), src);
				Rgb(c[0], 178, 50, 100);
				Rgb(Run(new RedGreenBlue(0, 0, 0, -100), src)[1], 0, 0, 0);
				// More yellow ink takes blue light away; black ink darkens all.
				var cmyk = new CyanMagentaYellowKey();
				cmyk.info.Int3 = 50;
				Rgb(Run(cmyk, src)[1], 255, 255, 128);
				cmyk.info.Int3 = 0;
				cmyk.info.Int4 = 100;
				Rgb(Run(cmyk, src)[1], 0, 0, 0);
			}
		}

		[Fact]
		public void ColourFiltersTurnHueAndTakeSaturation()
		{
			using (var src = Row(Color.FromArgb(255, 0, 0), Color.FromArgb(100, 0, 0, 255)))
			{
				var hue = new Hue();
				hue.info.Int1 = 120;
				var c = Run(hue, src);
				Rgb(c[0], 0, 255, 0);
				Assert.Equal(100, c[1].A);
				var hsl = new HSLCorrection();
				hsl.info.Int1 = 240;
				Rgb(Run(hsl, src)[0], 0, 0, 255);
				hsl.info.Int1 = 0;
				hsl.info.Int2 = -100;
				Rgb(Run(hsl, src)[0], 128, 128, 128);
				hsl.info.Int2 = 0;
				hsl.info.Int3 = 100;
				Rgb(Run(hsl, src)[0], 255, 255, 255);
				// Grey by BT.709 luminance; Grayscale(20) lays a fifth of it over the colours.
				Rgb(Run(new Grayscale(), src)[0], 54, 54, 54);
				Rgb(Run(new Grayscale(20), src)[0], 215, 11, 11);
			}
			var sepia = Run(new Sepia(), Row(Gray(100)))[0];
			Assert.True(sepia.R > sepia.G && sepia.G > sepia.B);
		}

		[Fact]
		public void PixelateFillsCellsFromTheTopLeftCorner()
		{
			using (var src = new Bitmap(5, 3, PixelFormat.Format32bppArgb))
			{
				for (int x = 0; x < 5; x++)
					for (int y = 0; y < 3; y++) src.SetPixel(x, y, Gray(x * 40 + y * 10));
				var p = new Pixelate();
				p.info.Int1 = 2;
				var c = Run(p, src);
				// Cell (0..1, 0..1) is the mean of its four pixels; the cut cells at the right and
				// bottom cover what is left.
				foreach (int i in new[] { 0, 1, 5, 6 }) Assert.Equal(25, c[i].R);
				Assert.Equal(165, c[4].R);
				Assert.Equal(180, c[14].R);
				p.info.Bool1 = false;
				Assert.Equal(50, Run(p, src)[0].R);
			}
		}

		[Fact]
		public void AddNoiseStaysWithinTheAmount()
		{
			using (var src = new Bitmap(16, 16, PixelFormat.Format32bppArgb))
			{
				using (var g = Graphics.FromImage(src)) g.Clear(Color.FromArgb(200, 128, 128, 128));
				var c = Run(new AddNoise(20, false), src);
				Assert.All(c, x => Assert.InRange(x.R, 107, 149));
				Assert.All(c, x => Assert.Equal(200, x.A));
				Assert.Contains(c, x => x.R != x.G);
				Assert.True(c.Select(x => x.R).Distinct().Count() > 10);
				Assert.All(Run(new AddNoise(20, true), src), x => Assert.True(x.R == x.G && x.G == x.B));
			}
		}

		[Fact]
		public void ColourKeysClearOrReplaceTheNearColours()
		{
			using (var src = Row(Gray(250), Gray(200)))
			{
				var c = Run(new ReplaceColor(Color.White, Color.Black, 10, true), src);
				Assert.Equal(0, c[0].A);
				Assert.Equal(Gray(200).ToArgb(), c[1].ToArgb());
				Rgb(Run(new ReplaceColor(Color.White, Color.Red, 10, false), src)[0], 255, 0, 0);
				// By default white goes; near it the opacity comes back gradually.
				var t = new TransparencyFromColor();
				t.info.Int1 = 10;
				Assert.Equal(new[] { 0, 255 }, Run(t, src).Select(x => (int)x.A));
			}
			// Predictive: the image's own ground colour goes and the dark marks stay.
			var ground = Color.FromArgb(150, 120, 90);
			using (var src = Row(ground, ground, ground, ground, ground, ground, Color.FromArgb(160, 125, 95), Color.FromArgb(140, 118, 88), Color.FromArgb(30, 20, 10)))
			{
				var t = new TransparencyFromColor();
				t.info.Bool2 = true;
				Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0, 0, 255 }, Run(t, src).Select(x => (int)x.A));
			}
		}

		[Fact]
		public void CurvesRunThroughTheControlPoints()
		{
			var src = new Bitmap(256, 1, PixelFormat.Format32bppArgb);
			for (int x = 0; x < 256; x++) src.SetPixel(x, 0, Color.FromArgb(x, x, 255 - x));
			var curves = new Curves();
			Assert.Equal(Enumerable.Range(0, 256), Run(curves, src).Select(x => (int)x.R));
			curves.controlPointsRgb[0] = new SortedList<int, int> { { 0, 0 }, { 64, 51 }, { 179, 204 }, { 255, 255 } };
			var c = Run(curves, src);
			Assert.Equal(new[] { 0, 51, 204, 255 }, new[] { 0, 64, 179, 255 }.Select(x => (int)c[x].R));
			for (int x = 1; x < 256; x++) Assert.True(c[x].R >= c[x - 1].R);
			Assert.Equal(128, c[128].G);
			src.Dispose();
		}

		[Fact]
		public void CanvasShadesBetweenItsColours()
		{
			var canvas = new Canvas();
			canvas.Color1 = Color.FromArgb(200, 150, 100);
			canvas.Color2 = Color.FromArgb(240, 230, 220);
			// A picture filled with Color2 becomes the woven canvas itself.
			using (var src = Images.Filled(24, 24, canvas.Color2))
			{
				var c = Run(canvas, src);
				Assert.All(c, x => { Assert.InRange(x.R, 200, 240); Assert.InRange(x.B, 100, 220); });
				Assert.True(c.Select(x => x.R).Distinct().Count() > 5);
			}
		}
	}
}
