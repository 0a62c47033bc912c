using System;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;
using PopArtLibrary;
using Xunit;
using static Tests.PopArt.Images;

namespace Tests.PopArt
{
	// The registry filters whose name fixes the effect, each taken from the registry by its code.
	public class NamedFiltersTests
	{
		// The filter the registry builds for code, of class T, reporting the code given.
		static Filter Get<T>(int code, int reported) where T : Filter
		{
			IFilter filter = new FilterCollection().GetFilter((EffectType)code);
			Assert.IsType<T>(filter);
			Assert.Equal(reported, (int)filter.GetEffectType());
			return (Filter)filter;
		}

		static Filter Get<T>(int code) where T : Filter { return Get<T>(code, code); }

		// A w x h picture of back with the pixels of square (x, y, size) in fore.
		static Bitmap Picture(int w, int h, Color back, Color fore, int x, int y, int size)
		{
			var bm = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			using (var g = Graphics.FromImage(bm))
			{
				g.Clear(back);
				using (var brush = new SolidBrush(fore)) g.FillRectangle(brush, x, y, size, size);
			}
			return bm;
		}

		static int[] Rgb(Bitmap bm, int x, int y)
		{
			Color c = bm.GetPixel(x, y);
			return new int[] { c.R, c.G, c.B };
		}

		[Fact]
		public void EmbossGivesMidGreyOnFlatAreasAndReliefAtEdges()
		{
			using (var src = Picture(20, 20, Color.Red, Color.White, 5, 5, 10))
			using (var dst = Get<Emboss>(543).Apply(src))
			{
				Assert.Equal(new[] { 128, 128, 128 }, Rgb(dst, 2, 2));
				Assert.Equal(new[] { 128, 128, 128 }, Rgb(dst, 10, 10));
				// The square's left side faces the light, its right side away.
				Assert.Equal(new[] { 255, 255, 255 }, Rgb(dst, 5, 10));
				Assert.Equal(new[] { 0, 0, 0 }, Rgb(dst, 14, 10));
			}
		}

		[Fact]
		public void MeanAveragesTheSquareNeighbourhood()
		{
			Filter mean = Get<Mean>(14);
			mean.info.Int1 = 1;
			using (var src = Picture(9, 9, Color.Black, Color.White, 4, 4, 1))
			using (var dst = mean.Apply(src))
			{
				// The white pixel is spread evenly over its 3x3 square (255 / 9), and no farther.
				for (int y = 3; y <= 5; y++)
					for (int x = 3; x <= 5; x++) Assert.Equal(new[] { 28, 28, 28 }, Rgb(dst, x, y));
				Assert.Equal(new[] { 0, 0, 0 }, Rgb(dst, 2, 4));
			}
		}

		[Fact]
		public void MedianRemovesASpeckAndKeepsTheEdge()
		{
			using (var src = Picture(20, 20, Color.Black, Color.White, 10, 0, 20))
			{
				src.SetPixel(5, 10, Color.White);
				src.SetPixel(15, 5, Color.Black);
				using (var dst = Get<Median>(320).Apply(src))
				{
					Assert.Equal(new[] { 0, 0, 0 }, Rgb(dst, 5, 10));
					Assert.Equal(new[] { 255, 255, 255 }, Rgb(dst, 15, 5));
					Assert.Equal(new[] { 0, 0, 0 }, Rgb(dst, 9, 10));
					Assert.Equal(new[] { 255, 255, 255 }, Rgb(dst, 10, 10));
				}
			}
		}

		[Fact]
		public void DespeckleIsTheMedianOfTheThreeByThreeSquare()
		{
			// A one-pixel speck goes; a 3x3 block keeps its centre, as it would not in a larger median.
			using (var src = Picture(20, 20, Color.Black, Color.White, 11, 11, 3))
			{
				src.SetPixel(4, 4, Color.White);
				using (var dst = Get<Despeckle>(318).Apply(src))
				{
					Assert.Equal(new[] { 0, 0, 0 }, Rgb(dst, 4, 4));
					Assert.Equal(new[] { 255, 255, 255 }, Rgb(dst, 12, 12));
				}
			}
		}

		[Fact]
		public void InvertLuminanceTurnsWhiteBlackAndKeepsTheHue()
		{
			using (var src = Picture(4, 1, Color.White, Color.Black, 1, 0, 1))
			{
				src.SetPixel(2, 0, Color.Red);
				src.SetPixel(3, 0, Color.FromArgb(0, 0, 128));
				using (var dst = Get<InvertLuminance>(378).Apply(src))
				{
					Assert.Equal(new[] { 0, 0, 0 }, Rgb(dst, 0, 0));
					Assert.Equal(new[] { 255, 255, 255 }, Rgb(dst, 1, 0));
					// Pure red is at mid lightness and stays; dark blue turns light blue.
					Assert.Equal(new[] { 255, 0, 0 }, Rgb(dst, 2, 0));
					Assert.Equal(new[] { 127, 127, 255 }, Rgb(dst, 3, 0));
				}
			}
		}

		[Fact]
		public void GlowingEdgesDrawsBrightEdgesOnBlack()
		{
			using (var src = Picture(20, 20, Color.Red, Color.White, 5, 5, 10))
			using (var dst = Get<GlowingEdges>(423).Apply(src))
			{
				Assert.Equal(new[] { 0, 0, 0 }, Rgb(dst, 2, 2));
				Assert.Equal(new[] { 0, 0, 0 }, Rgb(dst, 10, 10));
				// Red to white is a full step in green and blue.
				Assert.Equal(new[] { 0, 255, 255 }, Rgb(dst, 5, 10));
			}
		}

		[Fact]
		public void DitheringGivesBlackAndWhiteOfTheSameMeanForBothCodes()
		{
			Color grey = Color.FromArgb(100, 100, 100);
			using (var src = Picture(32, 32, grey, grey, 0, 0, 0))
			using (var a = Get<Dithering>(554, 558).Apply(src))
			using (var b = Get<Dithering>(556).Apply(src))
			{
				int sum = 0;
				for (int y = 0; y < 32; y++)
					for (int x = 0; x < 32; x++)
					{
						int[] c = Rgb(a, x, y);
						Assert.True(c[0] == 0 || c[0] == 255);
						Assert.Equal(new[] { c[0], c[0], c[0] }, c);
						Assert.Equal(c, Rgb(b, x, y));
						sum += c[0];
					}
				Assert.InRange(sum / 1024.0, 97, 103);
			}
		}

		// Many colours: red across, green down, blue at random.
		static Bitmap Photo(int w, int h)
		{
			var bm = Filled(w, h, Color.Black);
			var rand = new Random(1);
			for (int x = 0; x < w; x++) for (int y = 0; y < h; y++) bm.SetPixel(x, y, Color.FromArgb(x * 255 / w, y * 255 / h, rand.Next(256)));
			return bm;
		}

		static double MeanDifference(Bitmap a, Bitmap b)
		{
			double sum = 0;
			for (int x = 0; x < a.Width; x++)
				for (int y = 0; y < a.Height; y++)
				{
					Color p = a.GetPixel(x, y), q = b.GetPixel(x, y);
					sum += Math.Abs(p.R - q.R) + Math.Abs(p.G - q.G) + Math.Abs(p.B - q.B);
				}
			return sum / (3.0 * a.Width * a.Height);
		}

		[Fact]
		public void SpinBlurSmearsAlongCirclesNotAlongRays()
		{
			var spin = Get<SpinBlur>(363);
			spin.info.Int1 = 20;
			using (var src = Halves(200, 200))
			using (var r = spin.Apply(src))
			{
				// The circles cross the black and white boundary above and below the centre...
				Assert.InRange(r.GetPixel(100, 20).R, 60, 200);
				Assert.InRange(r.GetPixel(100, 180).R, 60, 200);
				// ...but not left and right of it.
				Assert.True(Same(Color.Black, r.GetPixel(20, 100)));
				Assert.True(Same(Color.White, r.GetPixel(180, 100)));
			}
		}

		[Fact]
		public void ZoomBlurKeepsTheCentreAndSmearsTheRimOfADiscOutwards()
		{
			var zoom = Get<ZoomBlur>(364);
			zoom.info.Int1 = 100;
			using (var src = Filled(200, 200, Color.Black))
			{
				using (var g = Graphics.FromImage(src)) g.FillEllipse(Brushes.White, 50, 50, 100, 100);
				using (var r = zoom.Apply(src))
				{
					Assert.True(Same(Color.White, r.GetPixel(100, 100)));
					Assert.InRange(r.GetPixel(155, 100).R, 30, 220);
					Assert.InRange(r.GetPixel(100, 45).R, 30, 220);
					Assert.InRange(r.GetPixel(145, 100).R, 30, 240);
				}
			}
		}

		[Fact]
		public void PolarInversionMovesADotFromRadiusRToRSquaredOverR()
		{
			// R is half the shorter side, 100 px; a dot 80 px right of the centre goes to 125 px.
			var inversion = Get<PolarInversion>(413);
			using (var src = Filled(400, 200, Color.White))
			{
				using (var g = Graphics.FromImage(src)) g.FillEllipse(Brushes.Red, 276, 96, 8, 8);
				using (var r = inversion.Apply(src))
				{
					Assert.True(Same(Color.Red, r.GetPixel(325, 100), 30));
					Assert.True(Same(Color.White, r.GetPixel(280, 100)));
				}
			}
		}

		[Fact]
		public void JPGQualityLosesMoreAtLowerQuality()
		{
			var jpg = Get<JPGQuality>(105);
			using (var src = Ramp(64, 64))
			{
				using (var g = Graphics.FromImage(src)) g.FillEllipse(Brushes.Red, 16, 16, 32, 32);
				jpg.info.Int1 = 95;
				double fine;
				using (var r = jpg.Apply(src)) fine = MeanDifference(src, r);
				jpg.info.Int1 = 5;
				double coarse;
				using (var r = jpg.Apply(src)) coarse = MeanDifference(src, r);
				Assert.True(fine > 0.2 && coarse > 3 * fine && coarse < 30, fine + " " + coarse);
			}
		}

		[Fact]
		public void GIFQualityKeepsAtMost256ColoursAndDropsFaintPixels()
		{
			var gif = Get<GIFQuality>(104);
			using (var src = Photo(64, 64))
			{
				src.SetPixel(3, 3, Color.FromArgb(100, 255, 0, 0));
				using (var r = gif.Apply(src))
				{
					Assert.True(Colors(src) > 1000);
					Assert.InRange(Colors(r), 20, 256);
					Assert.True(MeanDifference(src, r) < 30);
					// Alpha 100 is below the threshold 128.
					Assert.Equal(0, r.GetPixel(3, 3).A);
				}
			}
		}

		[Fact]
		public void ConicalGradientTurnsWithTheAngle()
		{
			var conical = Get<ConicalGradient>(680);
			using (var src = Filled(100, 100, Color.Red))
			using (var r = conical.Apply(src))
			{
				// Black to white clockwise from the right: the same along a ray, lighter each quarter on.
				Assert.Equal(r.GetPixel(70, 70), r.GetPixel(90, 90));
				int[] round = { r.GetPixel(70, 70).R, r.GetPixel(29, 70).R, r.GetPixel(29, 29).R, r.GetPixel(70, 29).R };
				Assert.True(round[0] + 40 < round[1] && round[1] + 40 < round[2] && round[2] + 40 < round[3], string.Join(",", round));
			}
		}

		[Fact]
		public void Kaleidoscope45IsSymmetricInEightSegments()
		{
			var kaleidoscope = Get<Kaleidoscope45>(454);
			using (var src = Photo(64, 64))
			using (var r = kaleidoscope.Apply(src))
			{
				Assert.True(Colors(r) > 100);
				for (int x = 0; x < 64; x++)
					for (int y = 0; y < 64; y++)
					{
						Assert.Equal(r.GetPixel(x, y), r.GetPixel(y, x));
						Assert.Equal(r.GetPixel(x, y), r.GetPixel(63 - x, y));
					}
			}
		}
	}
}
