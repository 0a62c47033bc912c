using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;
using PopArtLibrary;
using Xunit;

namespace Tests.PopArt
{
	// The registry filters whose name fixes the effect, each taken from the registry by its code.
	public class NamedFiltersATests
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
	}
}
