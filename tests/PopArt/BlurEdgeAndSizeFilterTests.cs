using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using FotoviewLibrary;
using Xunit;

namespace Tests.PopArt
{
	// The rules of the helper filters the pop-art filters build on.
	public class BlurEdgeAndSizeFilterTests
	{
		// Black with a white right half (x >= w / 2).
		static Bitmap Step(int w, int h)
		{
			var bm = Images.Filled(w, h, Color.Black);
			using (var g = Graphics.FromImage(bm)) g.FillRectangle(Brushes.White, w / 2, 0, w - w / 2, h);
			return bm;
		}

		[Fact]
		public void BlursReachTheirRadiusAndFollowTheirDirection()
		{
			// Gaussian: a red line on transparent reaches exactly radius / 10 pixels and lends no black.
			using (var line = new Bitmap(41, 5, PixelFormat.Format32bppArgb))
			{
				for (int y = 0; y < 5; y++) line.SetPixel(20, y, Color.Red);
				using (var r = new GaussianBlur(90).Apply(line))
				{
					Assert.True(r.GetPixel(29, 2).A > 0);
					Assert.Equal(0, r.GetPixel(30, 2).A);
					Assert.Equal(Color.Red.ToArgb(), Color.FromArgb(255, r.GetPixel(25, 2)).ToArgb());
				}
			}
			// Motion blur at 0 degrees smears a vertical line sideways over its length only.
			using (var line = Images.Filled(31, 31, Color.Black))
			{
				for (int y = 0; y < 31; y++) line.SetPixel(15, y, Color.White);
				using (var r = new MotionBlur(9, 0).Apply(line))
				{
					Assert.InRange(r.GetPixel(15, 15).R, 27, 30);
					Assert.Equal(r.GetPixel(15, 15), r.GetPixel(19, 15));
					Assert.Equal(0, r.GetPixel(20, 15).R);
				}
			}
			// Radial blur smears across the rays, not along them, and leaves the centre alone.
			using (var img = Images.Filled(41, 41, Color.Black))
			{
				for (int x = 0; x < 41; x++) img.SetPixel(x, 20, Color.White);
				img.SetPixel(35, 5, Color.White);
				using (var r = new RadialBlur(100).Apply(img))
				{
					Assert.Equal(255, r.GetPixel(38, 20).R);
					int outward = 0;
					for (int i = 1; i <= 5; i++) outward += r.GetPixel(35 + i, 5 - i).R;
					Assert.True(r.GetPixel(35, 5).R < 255 && outward > 0);
					Assert.Equal(0, r.GetPixel(37, 7).R + r.GetPixel(33, 3).R);
				}
			}
			// Edge-preserving blur evens out small noise but keeps the step.
			using (var img = Step(40, 10))
			{
				img.SetPixel(5, 5, Color.FromArgb(20, 20, 20));
				using (var r = new EdgePreservingBlur(5, 30).Apply(img))
				{
					Assert.True(r.GetPixel(5, 5).R < 6);
					Assert.Equal(0, r.GetPixel(19, 5).R);
					Assert.Equal(255, r.GetPixel(20, 5).R);
				}
			}
		}

		[Fact]
		public void SharpenFamilyWorksOnTheDifferenceToTheBlur()
		{
			using (var img = Images.Filled(40, 10, Color.FromArgb(100, 100, 100)))
			{
				using (var g = Graphics.FromImage(img)) g.FillRectangle(new SolidBrush(Color.FromArgb(150, 150, 150)), 20, 0, 20, 10);
				// Both sharpeners overshoot on either side of the step and keep flat areas.
				foreach (var f in new Filter[] { new Sharpen(), new UnsharpMask(EffectType.UnsharpMask) })
					using (var r = f.Apply(img))
					{
						Assert.True(r.GetPixel(19, 5).R < 100 && r.GetPixel(20, 5).R > 150);
						Assert.Equal(100, r.GetPixel(2, 5).R);
					}
				// Below the threshold nothing changes.
				var usm = new UnsharpMask(EffectType.UNSHARP_MASK);
				usm.info.Int3 = 60;
				using (var r = usm.Apply(img)) Assert.Equal(100, r.GetPixel(19, 5).R);
				// Glow lightens by laying the blur over as light.
				using (var r = new UnsharpMask(EffectType.Glow).Apply(img)) Assert.True(r.GetPixel(2, 5).R > 120);
				// Edge extraction: Color2 where flat, towards Color1 at the step.
				var edge = new UnsharpMask(EffectType.ExtractEdge_Sharp);
				edge.info.Color1 = Color.Lime;
				using (var r = edge.Apply(img))
				{
					Assert.Equal(Color.Black.ToArgb(), r.GetPixel(2, 5).ToArgb());
					Assert.True(r.GetPixel(20, 5).G > 80 && r.GetPixel(20, 5).R == 0);
				}
				// Smoothing takes out a single speck.
				img.SetPixel(5, 5, Color.White);
				using (var r = new Smooth().Apply(img)) Assert.InRange(r.GetPixel(5, 5).R, 130, 140);
			}
		}

		[Fact]
		public void EdgeFiltersMarkTheStepOnly()
		{
			using (var img = Step(40, 20))
			{
				// Sobel: white where flat (wind streaks start only below 0xE0), dark at the step.
				using (var r = new Sobel().Apply(img))
				{
					Assert.Equal(255, r.GetPixel(5, 10).R);
					Assert.True(r.GetPixel(20, 10).R < 0xE0);
				}
				// Laplace: light edges on black, inverted dark on white.
				using (var r = new Laplace(false).Apply(img)) Assert.Equal(new[] { 0, 255 }, new int[] { r.GetPixel(5, 10).R, r.GetPixel(20, 10).R });
				using (var r = new Laplace(true).Apply(img)) Assert.Equal(new[] { 255, 0 }, new int[] { r.GetPixel(5, 10).R, r.GetPixel(20, 10).R });
				// Canny: one thin line of pure white on opaque black.
				using (var r = new Canny().Apply(img))
				{
					int lit = 0;
					for (int x = 0; x < 40; x++) if (r.GetPixel(x, 10).R == 255) lit++;
					Assert.Equal(1, lit);
					Assert.Equal(Color.Black.ToArgb(), r.GetPixel(5, 10).ToArgb());
				}
				// Contour: the line in Color2, Int1 wide, on Color1; sensitivity 0 draws none.
				using (var r = new Contour(4, 50, Color.Blue, Color.Yellow).Apply(img))
				{
					int lit = 0;
					for (int x = 0; x < 40; x++) if (r.GetPixel(x, 10).ToArgb() == Color.Yellow.ToArgb()) lit++;
					Assert.Equal(4, lit);
					Assert.Equal(Color.Blue.ToArgb(), r.GetPixel(5, 10).ToArgb());
				}
				using (var r = new Contour(4, 0, Color.Blue, Color.Yellow).Apply(img))
					Assert.Equal(Color.Blue.ToArgb(), r.GetPixel(20, 10).ToArgb());
			}
		}

		[Fact]
		public void ArtFiltersDrawByTheTone()
		{
			// Halftone: squares cover as much of the cell as the image is dark.
			var ht = new Halftone();
			ht.info.List1 = 0;
			ht.info.Int2 = 0;
			using (var grey = Images.Filled(40, 40, Color.FromArgb(191, 191, 191)))
			using (var r = ht.Apply(grey))
			{
				double dark = 0;
				for (int y = 0; y < 40; y++) for (int x = 0; x < 40; x++) dark += (255 - r.GetPixel(x, y).R) / 255.0 / 1600;
				Assert.InRange(dark, 0.2, 0.3);
			}
			// Sketch: flat areas become the paper, the dark side of the step a stroke.
			var sketch = new Sketch();
			sketch.Color1 = Color.Yellow;
			using (var img = Step(40, 10))
			using (var r = sketch.Apply(img))
			{
				Assert.Equal(Color.Yellow.ToArgb(), r.GetPixel(35, 5).ToArgb());
				Assert.True(r.GetPixel(19, 5).R < 100);
			}
			// Oil painting: the most frequent tone around wins over a lone pixel.
			using (var img = Images.Filled(20, 20, Color.Navy))
			{
				img.SetPixel(10, 10, Color.White);
				using (var r = new OilPainting(2, 20).Apply(img)) Assert.Equal(Color.Navy.ToArgb(), r.GetPixel(10, 10).ToArgb());
			}
			// Grid lines: one pixel of the colour after every Int1 pixels of image.
			using (var img = Images.Filled(10, 10, Color.Black))
			using (var r = new GridLines(3, Color.White).Apply(img))
			{
				Assert.Equal(255, r.GetPixel(3, 1).R);
				Assert.Equal(255, r.GetPixel(1, 7).R);
				Assert.Equal(0, r.GetPixel(4, 5).R);
			}
		}

		[Fact]
		public void SizeChangersPlaceTheImageWhereTheySay()
		{
			using (var img = Images.Filled(30, 20, Color.Red))
			{
				// Resize: the new size, solid to the edges.
				var resize = new Resize(1, 1, InterpolationMode.Bicubic) { NewWidth = 45, NewHeight = 12 };
				using (var r = resize.Apply(img))
				{
					Assert.Equal(new Size(45, 12), r.Size);
					Assert.Equal(Color.Red.ToArgb(), r.GetPixel(44, 11).ToArgb());
				}
				// Outside frame: Int1 left and right, Int2 above and below.
				using (var r = new OutsideFrame(5, 3, Color.Blue).Apply(img))
				{
					Assert.Equal(new Size(40, 26), r.Size);
					Assert.Equal(Color.Blue.ToArgb(), r.GetPixel(4, 10).ToArgb());
					Assert.Equal(Color.Red.ToArgb(), r.GetPixel(5, 3).ToArgb());
				}
				// Drop shadow: the image at OrgImagePosition, its shadow moved and blurred behind it.
				var shadow = new DropShadow();
				shadow.info.Int1 = -4;
				shadow.info.Int2 = 6;
				shadow.info.Int3 = 2;
				shadow.info.Int4 = 100;
				Point org = shadow.OrgImagePosition(img);
				using (var r = shadow.Apply(img))
				{
					Assert.Equal(new Point(6, 0), org);
					Assert.Equal(new Size(36, 28), r.Size);
					Assert.Equal(Color.Red.ToArgb(), r.GetPixel(org.X, org.Y).ToArgb());
					Assert.Equal(Color.Black.ToArgb(), r.GetPixel(org.X - 2, org.Y + 20).ToArgb());
					Assert.Equal(0, r.GetPixel(0, 0).A);
				}
			}
		}
	}
}
