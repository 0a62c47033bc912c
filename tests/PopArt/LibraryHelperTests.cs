using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using FotoviewLibrary;
using PopArtLibrary;
using Xunit;
using static Tests.PopArt.Images;

namespace Tests.PopArt
{
	/// The library helpers behind the pop-art filters, each through a filter as the registry builds it.
	public class LibraryHelperTests
	{
		static int Count(Bitmap bm, Func<Color, bool> match)
		{
			int n = 0;
			for (int x = 0; x < bm.Width; x++) for (int y = 0; y < bm.Height; y++) n += match(bm.GetPixel(x, y)) ? 1 : 0;
			return n;
		}

		[Fact]
		public void FadeToEffectFadesThePictureIntoItsGreyBackground()
		{
			IFilter f = new FilterCollection().GetFilter(EffectType.FADETO_ONLINE_1);
			using (var src = Filled(200, 150, Color.Red))
			using (var r = f.Apply(src))
			{
				// MakeTransparent gives the mask the picture: part stays red, part is the grey
				// background, and the caller's picture is left as it was.
				Assert.True(Count(r, c => Same(c, Color.Red, 8)) > 3000);
				Assert.True(Count(r, c => c.R == c.G && c.G == c.B) > 3000);
				Assert.Equal(0, Count(src, c => c.ToArgb() != Color.Red.ToArgb()));
			}
		}

		[Fact]
		public void PosterizeKeepsAsManyTonesAsItsValue()
		{
			var filters = new FilterCollection();
			Color blue = Color.FromArgb(120, 160, 200);
			// Stained glass posterizes to 220 tones, so the (sharpened) glass keeps the picture's
			// colour; the registry's Posterize keeps 4, from black to white.
			using (var src = Filled(100, 100, blue))
			using (var r = filters.GetFilter(EffectType.STAINED_GLASS).Apply(src))
				Assert.True(Same(r.GetPixel(10, 10), blue, 15));
			using (var src = Ramp(256, 2))
			using (var r = filters.GetFilter(EffectType.Posterize).Apply(src))
				Assert.True(Colors(r) == 4 && r.GetPixel(255, 0).R == 255);
		}

		[Fact]
		public void RainbowDrawsAnArcAroundItsCentre()
		{
			var f = (Filter)new FilterCollection().GetFilter(EffectType.Rainbow);
			// Rings in an 800 px square around (400, 440): the arc's red outer edge crosses the
			// middle column near y 137, above the horizon (y 360); inside the arc the sky stays.
			f.info.Int1 = 0;
			f.info.Int3 = 100;
			f.info.Int4 = 100;
			using (var src = Filled(800, 600, Color.Gray))
			using (var r = f.Apply(src))
			{
				Color arc = r.GetPixel(400, 137);
				Assert.True(arc.R > arc.B + 20 && Same(r.GetPixel(400, 300), Color.Gray, 2));
			}
		}

		[Fact]
		public void SlideshowAlbumTakesAJpegWithoutResolution()
		{
			string dir = Path.Combine(Path.GetTempPath(), "LibraryHelperTests-" + Guid.NewGuid());
			Directory.CreateDirectory(dir);
			string file = Path.Combine(dir, "photo.jpg");
			// A new bitmap under libgdiplus has no resolution, so its JPEG carries none.
			using (var bm = new Bitmap(120, 80))
			{
				using (var g = Graphics.FromImage(bm)) g.Clear(Color.Red);
				bm.Save(file, ImageFormat.Jpeg);
			}
			var f = (Polaroid)new FilterCollection().GetFilter(EffectType.SlideshowAlbum);
			f.Path = dir;
			using (var src = MyImage.FromFile(file))
			using (var r = f.Apply(src))
				Assert.True(src.HorizontalResolution == 96 && Count(r, c => c.R > c.G + 100) > r.Width * r.Height / 50);
			Directory.Delete(dir, true);
		}

		[Fact]
		public void EngravedDrawsThinLines()
		{
			// Engraved's blurs are in tenths of a pixel: a grey ramp comes out as many thin dark and
			// light lines across a row, not as a few blobs.
			IFilter f = new FilterCollection().GetFilter(EffectType.ILoveYou);
			using (var src = Ramp(300, 100))
			using (var r = f.Apply(src))
			{
				int runs = 0;
				for (int x = 1; x < 300; x++) runs += (r.GetPixel(x, 50).R < 128) != (r.GetPixel(x - 1, 50).R < 128) ? 1 : 0;
				Assert.True(runs > 20);
			}
		}
	}
}
