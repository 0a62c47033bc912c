/*
 * Checks the deformation routines on a 16 × 12 pattern whose pixels all differ, so any misplaced
 * read changes a compared value. Maps hold absolute source coordinates per destination pixel,
 * OffsetFilter takes relative offsets and OffsetFilterAbs takes absolute points. The liquify test
 * patches a map and redraws from the untouched original.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using FotoviewLibrary;
using Xunit;

namespace Tests.Library
{
	public class DeformTests
	{
		static Bitmap Pattern()
		{
			Bitmap bmp = new Bitmap(16, 12, PixelFormat.Format32bppArgb);
			for (int y = 0; y < 12; y++)
				for (int x = 0; x < 16; x++)
					bmp.SetPixel(x, y, Color.FromArgb(255, x * 16, y * 20, (x * y) % 256));
			return bmp;
		}

		static double[,,] Map(int w, int h, double dx, double dy)
		{
			double[,,] map = new double[w, h, 2];
			for (int x = 0; x < w; x++)
				for (int y = 0; y < h; y++)
				{
					// Each entry names the source point for destination (x, y): the identity plus
					// a constant shift.
					map[x, y, 0] = x + dx;
					map[x, y, 1] = y + dy;
				}
			return map;
		}

		static void AssertSame(Bitmap a, Bitmap b)
		{
			Assert.Equal(a.Size, b.Size);
			for (int y = 0; y < a.Height; y++)
				for (int x = 0; x < a.Width; x++)
					Assert.Equal(a.GetPixel(x, y).ToArgb(), b.GetPixel(x, y).ToArgb());
		}

		[Fact]
		public void IdentityMapsLeaveTheImageUnchanged()
		{
			Bitmap src = Pattern();
			AssertSame(src, Deform.OffsetFilterAntiAlias(src, Map(16, 12, 0, 0), false));
			AssertSame(src, Deform.OffsetFilterAntiAlias(src, Map(16, 12, 0, 0), InterpolationMode.Bicubic, true));
			AssertSame(src, Deform.OffsetFilter(src, new Point[16, 12]));
			Point[,] abs = new Point[16, 12];
			for (int x = 0; x < 16; x++)
				for (int y = 0; y < 12; y++)
					abs[x, y] = new Point(x, y);
			AssertSame(src, Deform.OffsetFilterAbs(src, abs));
		}

		[Fact]
		public void MapsMoveAndBlendPixels()
		{
			Bitmap src = Pattern();
			// A shift by whole pixels copies; half a pixel averages the neighbours.
			Bitmap moved = Deform.OffsetFilterAntiAlias(src, Map(16, 12, 2, 1), false);
			// The shift (2, 1) makes destination (3, 3) read source (5, 4).
			Assert.Equal(src.GetPixel(5, 4).ToArgb(), moved.GetPixel(3, 3).ToArgb());
			Bitmap half = Deform.OffsetFilterAntiAlias(src, Map(16, 12, 0.5, 0), false);
			// Sampling at x 2.5 averages red 32 and 48 to 40.
			Assert.Equal(40, half.GetPixel(2, 0).R);
			// Outside the source: transparent when asked, else the edge pixel.
			Assert.Equal(0, Deform.OffsetFilterAntiAlias(src, Map(16, 12, 0, -5), true).GetPixel(3, 1).A);
			Assert.Equal(src.GetPixel(3, 0).ToArgb(), Deform.OffsetFilterAntiAlias(src, Map(16, 12, 0, -5), false).GetPixel(3, 1).ToArgb());
			Point[,] offsets = new Point[16, 12];
			offsets[4, 4] = new Point(-2, 3);
			// (5, 5) plus (20, 0) points outside the 16-wide source, and that pixel keeps its own
			// colour.
			offsets[5, 5] = new Point(20, 0);
			Bitmap off = Deform.OffsetFilter(src, offsets);
			Assert.Equal(src.GetPixel(2, 7).ToArgb(), off.GetPixel(4, 4).ToArgb());
			Assert.Equal(src.GetPixel(5, 5).ToArgb(), off.GetPixel(5, 5).ToArgb());
		}

		[Fact]
		public void LiquifyDabUpdatesTheMapAndDrawsFromTheOriginal()
		{
			double[,,] defmap = Map(16, 12, 0, 0);
			double[] p = Deform.ClampBilinear(2.5, 3.25, defmap, 16, 12);
			Assert.Equal(new[] { 2.5, 3.25 }, p);
			// (40, −3) is clamped to the last column and the first row.
			Assert.Equal(new[] { 15.0, 0.0 }, Deform.ClampBilinear(40, -3, defmap, 16, 12));

			Bitmap org = Pattern();
			double[,,] newmap = Map(4, 4, 7, 5);
			Bitmap patch = Deform.UpdateMapAndDeform(new Bitmap(4, 4), org, defmap, 2, 3, newmap);
			Assert.Equal(new Size(4, 4), patch.Size);
			Assert.Equal(org.GetPixel(7, 5).ToArgb(), patch.GetPixel(0, 0).ToArgb());
			// newmap[0, 0] lands at (2, 3) and newmap[1, 0] at (3, 3). (1, 1) lies outside the
			// patch and keeps its identity value.
			Assert.Equal(7.0, defmap[2, 3, 0]);
			Assert.Equal(8.0, defmap[3, 3, 0]);
			Assert.Equal(1.0, defmap[1, 1, 0]);
		}
	}
}
