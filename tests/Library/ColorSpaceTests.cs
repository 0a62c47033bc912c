/*
 * Checks the colour helpers: RGB round trips through HSL and HSB, hue and saturation edge cases,
 * nearest-colour and channel arithmetic, palette extraction, random PMS colours, shape geometry
 * and line-rectangle intersection. Each fact builds its own inputs and shares no state.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using ColorSpace;
using FotoviewLibrary;
using Xunit;

namespace Tests.Library
{
	public class ColorSpaceTests
	{
		[Fact]
		public void HslAndHsbRoundTripAndHueRules()
		{
			// Steps of 17 hit 0 and 255 exactly (15 × 17 = 255). That gives 16 values per channel
			// and 4096 colours, extremes included, and each must come back byte for byte from both
			// models.
			for (int r = 0; r < 256; r += 17)
				for (int g = 0; g < 256; g += 17)
					for (int b = 0; b < 256; b += 17)
					{
						RGB rgb = ColorSpaceConverter.HSL2RGB(ColorSpaceConverter.RGB2HSL((byte)r, (byte)g, (byte)b));
						Assert.Equal(new[] { r, g, b }, new int[] { rgb.Red, rgb.Green, rgb.Blue });
						Color c = ColorSpaceConverter.HSB2RGB(ColorSpaceConverter.RGB2HSB((byte)r, (byte)g, (byte)b));
						Assert.Equal(Color.FromArgb(r, g, b).ToArgb(), c.ToArgb());
					}

			// Filters set the hue in degrees (Color.GetHue) and keep S and L.
			HSL hsl = ColorSpaceConverter.RGB2HSL(255, 0, 0);
			Assert.Equal(0, hsl.H);
			Assert.Equal(1, hsl.S);
			Assert.Equal(0.5, hsl.L);
			// The overload that takes an RGB writes its result into that object, so blue is read
			// back after the call.
			hsl.H = 240;
			RGB blue = new RGB(0, 0, 0);
			ColorSpaceConverter.HSL2RGB(hsl, blue);
			Assert.Equal(new byte[] { 0, 0, 255 }, new[] { blue.Red, blue.Green, blue.Blue });
			// 360 degrees gives the same hue as 0, so the result is red again.
			hsl.H = 360;
			Assert.Equal(255, ColorSpaceConverter.HSL2RGB(hsl).Red);

			// HealingBrush raises S past 1; it is clamped, not wrapped.
			HSB hsb = ColorSpaceConverter.RGB2HSB(200, 100, 100);
			// Brightness is 200/255 and saturation is (200 − 100) / 200 = 0.5. Raising S to 1.5
			// clamps it to 1, which drops the smallest channel to 0 and leaves (200, 0, 0).
			hsb.S = 1.5;
			Assert.Equal(Color.FromArgb(200, 0, 0).ToArgb(), ColorSpaceConverter.HSB2RGB(hsb).ToArgb());
			// Hex output is lowercase with two digits per channel: 132 becomes 84 and 10 becomes
			// 0a.
			Assert.Equal("#840a0a", ColorSpaceConverter.Color2HEX(Color.FromArgb(132, 10, 10)));
		}

		[Fact]
		public void NearestColorEqualityAndMultiply()
		{
			Color[] palette = { Color.Black, Color.FromArgb(255, 0, 0), Color.FromArgb(0, 0, 200), Color.White };
			// (180, 60, 40) is off from red by (75, 60, 40) but from black by (180, 60, 40). Red
			// is therefore nearer in every channel, and the other probes are likewise nearest
			// channel by channel.
			Assert.Equal(palette[1], MyColor.GetNearestColor(palette, Color.FromArgb(180, 60, 40)));
			Assert.Equal(palette[2], MyColor.GetNearestColor(palette, 20, 30, 120));
			Assert.Equal(palette[0], MyColor.GetNearestColor(palette, 60, 60, 60));
			Assert.Equal(palette[3], MyColor.GetNearestColor(palette, 200, 200, 200));

			Assert.True(MyColor.IsEqual(Color.Red, Color.FromArgb(255, 0, 0)));
			Assert.False(MyColor.IsEqual(Color.Red, Color.FromArgb(254, 0, 0)));
			Assert.True(MyColor.IsBlack(Color.FromArgb(0, 0, 0)));
			// Each colour channel is scaled by 3/2 and capped: 200 becomes 300 and then 255, 100
			// becomes 150, and 0 stays 0. Alpha 128 is kept.
			Assert.Equal(Color.FromArgb(128, 255, 150, 0).ToArgb(),
				MyColor.MultiplyColor(Color.FromArgb(128, 200, 100, 0), 3, 2).ToArgb());
		}

		[Fact]
		public void PaletteFindsTheImageColoursMostCommonFirst()
		{
			Bitmap bmp = new Bitmap(30, 10, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.FromArgb(250, 200, 10));
				// Navy covers 80 pixels, white 20 and the yellow ground 200, so the ground ranks
				// first and white last.
				g.FillRectangle(Brushes.Navy, 0, 0, 8, 10);
				g.FillRectangle(Brushes.White, 8, 0, 2, 10);
			}
			HSB[] hsb = null;
			int[] r = new int[3], g1 = new int[3], b = new int[3], nh = { -1, -1, -1 };
			// hsb starts null and is filled by the call. r comes back as the red channels ranked
			// by pixel count (250, 0, 255), and nh[0] indexes the most common colour in cols.
			Color[] cols = MyPalette.GetPallette(bmp, 8, ref hsb, ref r, ref g1, ref b, ref nh);

			// At most as many colours as the image has, each one of them exactly.
			Assert.Equal(3, cols.Length);
			Assert.Equal(3, hsb.Length);
			foreach (Color c in new[] { Color.FromArgb(250, 200, 10), Color.Navy, Color.White })
				Assert.Contains(cols, p => MyColor.IsEqual(p, c));
			Assert.True(MyColor.IsEqual(Color.FromArgb(250, 200, 10), cols[nh[0]]));
			Assert.Equal(new[] { 250, 0, 255 }, r);

			cols = MyPalette.GetPallette(bmp, 2, ref hsb, ref r, ref g1, ref b, ref nh);
			Assert.Equal(2, cols.Length);
			Assert.Equal(-1, nh[2]);
		}

		[Fact]
		public void PmsColoursAreDarkOrLightAsAsked()
		{
			Random rand = new Random(3);
			for (int i = 0; i < 50; i++)
			{
				Color dark = PMS.GetDarkColor(rand), light = PMS.GetLightColor(rand);
				Assert.True(Lum(dark) < Lum(light));
				Color lightPop = PMS.GetLightPopArtColor(rand);
				Assert.True(Lum(PMS.GetDarkPopArtColor(rand, lightPop)) < Lum(lightPop));
				Assert.True(PMS.RandomColor(rand, true).GetSaturation() > 0.5f);
			}
			Assert.Equal(5, MyPaletteList.RandomPalette(rand, 5).Length);
		}

		static int Lum(Color c)
		{
			return GrayscaleBT709.GetGrayscaleBT709(c.R, c.G, c.B);
		}

		[Fact]
		public void EveryShapeLiesInItsRectangle()
		{
			// FrameParty's shape parameter runs to GetNames().Length - 1 with default 67.
			Assert.True(Enum.GetNames(typeof(ShapeType)).Length >= 68);
			foreach (ShapeType type in Enum.GetValues(typeof(ShapeType)))
			{
				foreach (int angle in new[] { 0, 37 })
				{
					// The rectangle spans x 10..70 and y 20..60. The 0.01 slack absorbs float
					// rounding, and the 37 degree angle checks that rotated shapes stay inside.
					PointF[] pts = ShapeProvider.GetShape(type, 10, 20, 60, 40, angle, true);
					Assert.True(pts.Length >= 3, type.ToString());
					foreach (PointF p in pts)
						Assert.True(p.X >= 9.99f && p.X <= 70.01f && p.Y >= 19.99f && p.Y <= 60.01f, type + " " + angle + " " + p);
				}
			}
		}

		[Fact]
		public void HolesOfMultiPartShapesStayUnfilled()
		{
			Bitmap bmp = new Bitmap(100, 100, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.White);
				// The grid arrives as one point list. Filled with winding, its cells must stay
				// white while its bars turn black.
				g.FillPolygon(Brushes.Black, ShapeProvider.GetShape(ShapeType.GRID, new Rectangle(0, 0, 100, 100), 0, false), FillMode.Winding);
			}
			Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(20, 20).ToArgb()); // a cell
			Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(80, 50).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(35, 20).ToArgb()); // a bar
			Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(5, 95).ToArgb());
		}

		[Fact]
		public void ClipArtPathIsFittedIntoTheRectangle()
		{
			GraphicsPath gp = new GraphicsPath();
			gp.AddRectangle(new RectangleF(-5, 3, 10, 20));
			RectangleF kept = ShapeProvider.GetGraphicsPath(gp, 0, 0, 100, 100, 0).GetBounds();
			// The 10 × 20 rectangle keeps its 1:2 aspect: scaled to height 100 it is 50 wide and
			// centred at x 25. Its own offset (−5, 3) is dropped.
			Assert.Equal(new RectangleF(25, 0, 50, 100), Round(kept));
			RectangleF stretched = ShapeProvider.GetGraphicsPath(gp, 10, 10, 100, 40, 0, false, false, true).GetBounds();
			Assert.Equal(new RectangleF(10, 10, 100, 40), Round(stretched));
			Assert.Null(ShapeProvider.GetGraphicsPath(new GraphicsPath(), 0, 0, 10, 10, 0));
		}

		static RectangleF Round(RectangleF r)
		{
			// Rounding to two decimals lets scaled float bounds compare equal to exact rectangles.
			return new RectangleF((float)Math.Round(r.X, 2), (float)Math.Round(r.Y, 2), (float)Math.Round(r.Width, 2), (float)Math.Round(r.Height, 2));
		}

		[Fact]
		public void LineInterceptGivesTheTwoEdgePoints()
		{
			PointF[] ps = MyMath.LineIntercept(new RectangleF(0, 0, 100, 50), new PointF(50, 25), new PointF(150, 25));
			Assert.Equal(2, ps.Length);
			// The line through (50, 25) and (150, 25) meets the edges x 0 and x 100. Their order
			// is not fixed, so only the 100 px gap is checked.
			Assert.Equal(100, Math.Abs(ps[0].X - ps[1].X), 3);
			Assert.Null(MyMath.LineIntercept(new RectangleF(0, 0, 100, 50), new PointF(0, 80), new PointF(10, 80)));
		}
	}
}
