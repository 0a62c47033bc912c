using System.Drawing;
using FotoviewLibrary;
using PopArtLibrary;
using Xunit;
using static Tests.PopArt.Images;

namespace Tests.PopArt
{
	/// The maze dialog: the maze its preview shows is the one OK applies; Random draws a new one.
	public class MazeDialogTests
	{
		static bool SamePixels(Bitmap a, Bitmap b)
		{
			for (int x = 0; x < a.Width; x++) for (int y = 0; y < a.Height; y++) if (a.GetPixel(x, y) != b.GetPixel(x, y)) return false;
			return true;
		}

		[Fact]
		public void ThePreviewsMazeIsTheOneOKAppliesAndRandomDrawsANewOne()
		{
			var maze = (Filter)new FilterCollection().GetFilter(EffectType.MazeFromClipArt);
			using (var src = Ramp(200, 150))
			{
				// The preview applies the dialog's filter; the host applies it (or a clone) on OK.
				maze.IsPreview(true);
				Bitmap shown = maze.Apply(src);
				maze.IsPreview(false);
				Assert.True(SamePixels(shown, maze.Apply(src)));
				Assert.True(SamePixels(shown, maze.Clone().Apply(src)));

				// Random, with every parameter put back: only the maze is new.
				FilterInfo was = ((Filter)maze.Clone()).info, now = maze.info;
				maze.RandomValues();
				for (int i = 0; i < 6; i++) if (now.intPar[i] != null) now.intPar[i].Value = was.intPar[i].Value;
				for (int i = 0; i < 6; i++) if (now.boolPar[i] != null) now.boolPar[i].Value = was.boolPar[i].Value;
				for (int i = 0; i < 7; i++) if (now.colorPar[i] != null) now.colorPar[i].Value = was.colorPar[i].Value;
				now.List1 = was.List1;
				Assert.False(SamePixels(shown, maze.Apply(src)));
			}
			// With an empty clip-art list the picture is the maze's source.
			using (var src = Ramp(200, 150))
			using (var r = new MazeFromClipArt(new System.Collections.Generic.List<ClipArtItem>()).Apply(src))
				Assert.Equal(src.Size, r.Size);
		}
	}
}
