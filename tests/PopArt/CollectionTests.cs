using System;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;
using PopArtLibrary;
using Xunit;

namespace Tests.PopArt
{
	public class CollectionTests
	{
		// A picture as a host hands it over: 32 bpp with a resolution.
		static Bitmap Picture(int w, int h, Color c)
		{
			var bm = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			bm.SetResolution(96, 96);
			using (var g = Graphics.FromImage(bm)) g.Clear(c);
			return bm;
		}

		static int Argb(Bitmap bm, int x, int y) { return bm.GetPixel(x, y).ToArgb(); }

		[Fact]
		public void TessellationVariantsFollowTheirCodes()
		{
			var squares = new Tessellation(EffectType.Tessellation_Squares);
			var triangles = new Tessellation(EffectType.Tessellation_Triangles);
			var hexagons = new Tessellation(EffectType.Tessellation_Hexagons);
			// Init's parameters and Apply's tiling belong to the same variant: presets, colour
			// counts, and Bool2 (the quarter turn) only where the hexagons read it.
			Assert.Equal(new[] { 21, 10, 15 }, new[] { squares.GetParamCount(), triangles.GetParamCount(), hexagons.GetParamCount() });
			Assert.Equal(new[] { 4, 1, 2 }, new[] { squares.info.List1, triangles.info.List1, hexagons.info.List1 });
			Assert.NotNull(hexagons.info.boolPar[1]);
			Assert.Null(triangles.info.boolPar[1]);
			Assert.Equal(EffectType.Tessellation_Hexagons, hexagons.Clone().GetEffectType());

			foreach (var t in new[] { squares, triangles, hexagons })
			{
				t.info.Int1 = 2;
				for (int i = 0; i < Tessellation.MAX_SIZE; i++)
					for (int j = 0; j < Tessellation.MAX_SIZE; j++)
						t.info.SetColor1(i + j == 0 ? Color.Red : Color.Blue, i, j);
			}
			// Squares: 2 colours, twice across 120 px, so 30 px cells in a checkerboard of the grid.
			squares.info.List1 = 2;
			using (var src = Picture(120, 80, Color.White))
			using (var sq = squares.Apply(src))
			using (var tr = triangles.Apply(src))
			{
				Assert.Equal(Array.ConvertAll(new[] { Color.Red, Color.Blue, Color.Red, Color.Blue }, c => c.ToArgb()),
					new[] { Argb(sq, 15, 15), Argb(sq, 45, 15), Argb(sq, 75, 15), Argb(sq, 15, 45) });
				// Triangles: one red triangle among the blue ones of each tile.
				int red = 0;
				for (int x = 0; x < tr.Width; x++)
					for (int y = 0; y < tr.Height; y++)
						if (Argb(tr, x, y) == Color.Red.ToArgb()) red++;
				Assert.InRange(red, tr.Width * tr.Height / 20, tr.Width * tr.Height / 4);
			}
		}

		[Fact]
		public void SquaresFramesThePictureInAlternatingSquares()
		{
			var squares = new Squares();
			squares.info.Int1 = 5;
			squares.info.Color1 = Color.Black;
			squares.info.Color2 = Color.White;
			using (var src = Picture(300, 200, Color.Red))
			using (var dst = squares.Apply(src))
			{
				// 3 inner cells of 100 px across, 2 down: a frame one cell wide around them.
				Assert.Equal(new Size(500, 400), dst.Size);
				int[] top = { Argb(dst, 50, 50), Argb(dst, 150, 50), Argb(dst, 250, 50), Argb(dst, 450, 50) };
				Assert.Equal(Array.ConvertAll(new[] { Color.White, Color.Black, Color.White, Color.White }, c => c.ToArgb()), top);
				Assert.Equal(Color.Black.ToArgb(), Argb(dst, 50, 150));
				Assert.Equal(Color.Red.ToArgb(), Argb(dst, 250, 200));
			}
		}

		[Fact]
		public void ContentAwareFillContinuesThePictureIntoTheHole()
		{
			// Stripes 8 px high, red and blue; the hole is 12 px square in the middle.
			Func<int, Color> row = y => (y / 8) % 2 == 0 ? Color.Red : Color.Blue;
			using (var painted = Picture(64, 64, Color.White))
			using (var holed = Picture(64, 64, Color.White))
			using (var mask = Picture(64, 64, Color.Black))
			{
				for (int y = 0; y < 64; y++)
					for (int x = 0; x < 64; x++)
					{
						bool hole = x >= 26 && x < 38 && y >= 26 && y < 38;
						painted.SetPixel(x, y, hole ? Color.Lime : row(y));
						holed.SetPixel(x, y, hole ? Color.Transparent : row(y));
						if (hole) mask.SetPixel(x, y, Color.White);
					}
				// The hole (lime) as the white of a mask, then as transparent pixels.
				var byMask = new ContentAwareFill { MaskImage = mask };
				var byAlpha = new ContentAwareFill();
				foreach (var (filter, src) in new[] { (byMask, painted), (byAlpha, holed) })
					using (var dst = filter.Apply(src))
					{
						for (int y = 20; y < 44; y++)
							for (int x = 20; x < 44; x++)
								Assert.Equal(row(y).ToArgb(), Argb(dst, x, y));
						Assert.Equal(new Point(32, 32), filter.GetCenter());
					}
			}
		}

		[Fact]
		public void FramePartyDrawsThePictureUnscaledInsideItsFrame()
		{
			using (var src = Picture(300, 200, Color.Red))
			{
				using (var g = Graphics.FromImage(src)) g.FillRectangle(Brushes.Blue, 150, 0, 150, 200);
				using (var dst = new FrameParty(EffectType.COLLAGE_MONGLES).Apply(src))
				{
					// A 50 px frame on each side; the party shapes stay near the edges.
					Assert.Equal(new Size(400, 300), dst.Size);
					Assert.Equal(Color.Red.ToArgb(), Argb(dst, 50 + 149, 150));
					Assert.Equal(Color.Blue.ToArgb(), Argb(dst, 50 + 150, 150));
				}
			}
		}

		[Fact]
		public void TechnoGradientDotsTurnsTheEffectAboutTheMiddle()
		{
			// Mean brightness of the 30 px corners: top left, top right, bottom right, bottom left.
			Func<Bitmap, double[]> corners = bm => Array.ConvertAll(new[] { new Point(0, 0), new Point(90, 0), new Point(90, 90), new Point(0, 90) }, p =>
			{
				double sum = 0;
				for (int y = p.Y; y < p.Y + 30; y++)
					for (int x = p.X; x < p.X + 30; x++) { Color c = bm.GetPixel(x, y); sum += c.R + c.G + c.B; }
				return sum / 2700;
			});
			var dots = new TechnoDots(EffectType.TechnoGradientDots);
			using (var src = Picture(120, 120, Color.Gray))
			{
				double[][] turned = new double[3][];
				for (int i = 0; i < 3; i++)
				{
					dots.info.Int4 = 90 * i;
					using (var dst = dots.Apply(src))
					{
						Assert.Equal(src.Size, dst.Size);
						turned[i] = corners(dst);
					}
				}
				// The gradient's dark corner is top left unturned; a quarter turn brings it to the
				// bottom left, a half turn to the bottom right.
				Assert.True(turned[0][2] - turned[0][0] > 20);
				for (int c = 0; c < 4; c++)
				{
					Assert.InRange(turned[1][(c + 3) % 4] - turned[0][c], -8, 8);
					Assert.InRange(turned[2][(c + 2) % 4] - turned[0][c], -8, 8);
				}
			}
		}
	}
}
