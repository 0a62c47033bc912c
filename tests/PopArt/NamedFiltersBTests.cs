using System;
using System.Drawing;
using FotoviewLibrary;
using PopArtLibrary;
using Xunit;
using static Tests.PopArt.Images;

namespace Tests.PopArt
{
	/// The registry's filters whose names fix their effect, taken from the registry by code.
	public class NamedFiltersBTests
	{
		static Filter Registry<T>(int code)
		{
			IFilter filter = new FilterCollection().GetFilter((EffectType)code);
			Assert.IsType<T>(filter);
			Assert.Equal(code, (int)filter.GetEffectType());
			return (Filter)filter;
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
			var spin = Registry<SpinBlur>(363);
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
			var zoom = Registry<ZoomBlur>(364);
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
			var inversion = Registry<PolarInversion>(413);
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
			var jpg = Registry<JPGQuality>(105);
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
			var gif = Registry<GIFQuality>(104);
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
			var conical = Registry<ConicalGradient>(680);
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
			var kaleidoscope = Registry<Kaleidoscope45>(454);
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
