using System;
using System.Collections.Generic;
using System.Drawing;
using FotoviewLibrary;
using PopArtLibrary;
using Xunit;
using static Tests.PopArt.Images;

namespace Tests.PopArt
{
	/// One test per pop-art filter class that FilterTests leaves out, through its own Apply.
	public class PopArtFilterTests
	{
		static int Count(Bitmap bm, Func<Color, bool> match, Rectangle? part = null)
		{
			Rectangle r = part ?? new Rectangle(0, 0, bm.Width, bm.Height);
			int n = 0;
			for (int x = r.Left; x < r.Right; x++) for (int y = r.Top; y < r.Bottom; y++) n += match(bm.GetPixel(x, y)) ? 1 : 0;
			return n;
		}
		static bool Gray(Color c, int tolerance = 2)
		{
			return Math.Abs(c.R - c.G) <= tolerance && Math.Abs(c.G - c.B) <= tolerance;
		}

		[Fact]
		public void DollarBillShowsTheEngravedPictureInTheBillsWindow()
		{
			// The picture is cut to the window's shape (the mask is 100 x 425 at column 900 of the
			// 1000 x 425 bill), engraved, and the bill laid over it at the picture's height.
			using (var src = Halves(200, 100))
			using (var r = new DollarBill().Apply(src))
			{
				Assert.Equal(new Size(235, 100), r.Size);
				Assert.True(Same(Color.FromArgb(62, 62, 64), r.GetPixel(214, 50), 6));
				Assert.False(Same(r.GetPixel(50, 50), r.GetPixel(214, 50), 40));
			}
		}

		[Fact]
		public void BackgroundOfDollarBillsAndMoneySkyScatterTheBill()
		{
			var f = new BackgroundOfDollarBills { info = { Int2 = 20 } };
			using (var src = Halves(200, 100))
			{
				using (var r = f.Apply(src))
					Assert.True(r.Width == r.Height && Count(r, c => Same(c, f.info.Color1)) < r.Width * r.Height * 9 / 10);
				// Exported, each note is a layer and the canvas stays bare.
				f.ExportLayers(true);
				using (var r = f.Apply(src))
				{
					Assert.Equal(20, f.GetLayerInfo().Count);
					Assert.Equal(r.Width * r.Height, Count(r, c => Same(c, f.info.Color1)));
				}
				using (var r = new MoneySky { info = { Int2 = 5 } }.Apply(src))
					Assert.True(r.Width == 235 && Count(r, c => c.B > c.R + 40) > r.Width * r.Height / 4);
			}
		}

		[Fact]
		public void BloodSplattersSpatterTheColour()
		{
			var f = new BloodSplatters();
			using (var src = Filled(200, 200, Color.White))
			using (var r = f.Apply(src))
				Assert.InRange(Count(r, c => Same(c, f.info.Color1, 30)), 2000, 39000);
		}

		[Fact]
		public void BlueprintDrawsTheEdgesLightOnBlue()
		{
			var f = new Blueprint { info = { Bool1 = false } };
			using (var src = Halves(60, 40))
			using (var r = f.Apply(src))
			{
				Color flat = r.GetPixel(10, 20), edge = r.GetPixel(30, 20);
				Assert.True(flat.B > flat.R + 60);
				Assert.True(edge.GetBrightness() > flat.GetBrightness() + 0.2);
			}
		}

		[Fact]
		public void BrickWallLaysRowsOfBricksInMortar()
		{
			var f = new BrickWall();
			using (var src = Filled(200, 200, Color.Black))
			using (var r = f.Apply(src))
			{
				// 20 rows on 200 px: bricks 10 px high, then 2 px of mortar.
				Assert.True(Same(f.info.Color2, r.GetPixel(50, 10)) && Same(f.info.Color2, r.GetPixel(150, 11)));
				Color brick = r.GetPixel(40, 5);
				Assert.True(brick.R > brick.G && brick.G > brick.B);
			}
		}

		[Fact]
		public void CloudsPortraitPutsTheCloudsWhereThePictureIsDark()
		{
			// Small clouds, so that some surely fall on the dark half.
			using (var src = Halves(200, 100))
			using (var r = new CloudsPortrait { info = { Int1 = 20 } }.Apply(src))
			{
				// The light half keeps the blue sky, the dark half is clouded over.
				Assert.Equal(0, Count(r, c => c.B < c.R + 60, new Rectangle(160, 0, 40, 100)));
				Assert.True(Count(r, c => c.R > 200, new Rectangle(0, 0, 80, 100)) > 400);
			}
		}

		[Fact]
		public void CubismRedrawsPiecesOrExportsThem()
		{
			var f = new Cubism { info = { Int1 = 4 } };
			using (var src = Filled(80, 60, Color.Gray))
			{
				using (var r = f.Apply(src)) Assert.True(Colors(r) > 20);
				f.ExportLayers(true);
				using (var r = f.Apply(src))
				{
					Assert.True(f.GetLayerInfo().Count > 4);
					Assert.Equal(1, Colors(r));
				}
			}
		}

		[Fact]
		public void TiltShiftBlursAboveAndBelowTheSharpBand()
		{
			using (var src = Halves(60, 100))
			using (var r = new TiltShift().Apply(src))
			{
				Assert.True(Same(Color.Black, r.GetPixel(28, 50), 2));
				Assert.InRange(r.GetPixel(28, 2).R, 30, 225);
				Assert.InRange(r.GetPixel(28, 97).R, 30, 225);
			}
		}

		[Fact]
		public void RetroSquaresSetsColouredSquaresOnTheBackground()
		{
			var f = new RetroSquares();
			using (var src = Filled(200, 100, Color.Black))
			using (var r = f.Apply(src))
			{
				Assert.True(Same(f.info.Color1, r.GetPixel(0, 0)));
				foreach (var c in new[] { f.info.Color2, f.info.Color3, f.info.Color4 })
					Assert.True(Count(r, p => Same(p, c, 2)) > 200);
			}
		}

		[Fact]
		public void EngravedPaintsTheDarkPartsInTheForeColour()
		{
			// The dollar bill's engraving: no line pattern for the first form, only the dark areas.
			var f = new Engraved(EffectType.EngravedDollarBill);
			using (var src = Halves(60, 40))
			using (var r = f.Apply(src))
			{
				Assert.True(Same(f.info.Color1, r.GetPixel(10, 20), 4));
				Assert.True(Same(f.info.Color2, r.GetPixel(50, 20), 4));
			}
		}

		[Fact]
		public void HolgaLaysTheShiftedLightLeakOver()
		{
			foreach (var t in new[] { EffectType.HolgaCross, (EffectType)376 })
			{
				var f = new Holga(t) { info = { Int1 = 50, Bool1 = false } };
				using (var src = Halves(100, 20))
				using (var r = f.Apply(src))
					// The dark half, shifted half a width and fading in to the right, darkens the light half.
					Assert.True(r.GetPixel(95, 10).GetBrightness() < r.GetPixel(55, 10).GetBrightness() - 0.1, t.ToString());
			}
		}

		[Fact]
		public void KaleidoscopesRepeatTheirMirroredCell()
		{
			using (var src = Ramp(120, 90))
			{
				// At half size, a hexagon of mirrored wedges on the back colour.
				using (var r = new KaleidoscopeDouble().Apply(src))
					Assert.True(r.Size == new Size(60, 45) && Same(Color.White, r.GetPixel(0, 0)) && r.GetPixel(30, 22).R < 200);
				// Two cells across: copies every 1.5 cells across and every cell down.
				using (var r = new KaleidoscopePattern().Apply(src))
				{
					int w = r.Width / 2, h = r.Height / 2;
					for (int y = 2; y < h; y += 7)
						Assert.True(Same(r.GetPixel(3, y), r.GetPixel(3 + w + w / 2, y + h), 2));
				}
				// The tile's left and right edges meet.
				using (var r = new KaleidoscopeSeamlessTile().Apply(src))
					for (int y = 0; y < r.Height; y += 5)
						Assert.True(Same(r.GetPixel(0, y), r.GetPixel(r.Width - 1, y), 24), y.ToString());
			}
		}

		[Fact]
		public void Lichtenstein2PatternsThePureRedAndKeysTheRest()
		{
			using (var src = Halves(80, 40))
			{
				using (var g = Graphics.FromImage(src)) g.FillRectangle(Brushes.Red, 0, 0, 40, 40);
				using (var r = new Lichtenstein2 { RedStyle = LichStyle.LinesDiagonal }.Apply(src))
				{
					Assert.True(Same(Color.Lime, r.GetPixel(60, 20)));
					var red = new Rectangle(0, 0, 40, 40);
					Assert.True(Count(r, c => Same(c, Color.Red, 8), red) > 300 && Count(r, c => Same(c, Color.White, 8), red) > 300);
				}
			}
		}

		[Fact]
		public void OutOfBoundsFramesThePictureOverTheBackground()
		{
			using (var src = Filled(100, 100, Color.Red))
			using (var r = new OutOfBounds().Apply(src))
			{
				Assert.True(Same(Color.Red, r.GetPixel(50, 50)));
				// Outside the frame: the grey gradient and the frame's shadow, not the picture.
				Assert.True(Gray(r.GetPixel(3, 97), 12) && Gray(r.GetPixel(97, 3), 12));
			}
		}

		[Fact]
		public void PhotobendAndPhotofoldPinTheSheetAskew()
		{
			foreach (Filter f in new Filter[] { new Photobend(), new Photofold() })
				using (var src = Filled(100, 80, Color.Red))
				using (var r = f.Apply(src))
				{
					// The corner pin leaves the corners to the background colour.
					Assert.True(Same(f.info.Color1, r.GetPixel(0, 0), 2), f.GetType().Name);
					Color c = r.GetPixel(r.Width / 2, r.Height / 2);
					Assert.True(c.R > 150 && c.G < 60, f.GetType().Name);
				}
		}

		[Fact]
		public void PolaroidsLayFramedPrintsOnTheBackground()
		{
			foreach (var t in new[] { EffectType.SinglePolaroid, EffectType.PolaroidCollage, EffectType.HangingPolaroids })
				using (var src = Filled(120, 80, Color.Red))
				using (var r = new Polaroid(t).Apply(src))
				{
					int n = r.Width * r.Height;
					Assert.True(Count(r, c => Same(c, Color.White, 6)) > n / 250, t.ToString());
					Assert.True(Count(r, c => c.R > c.G + 40) > n / 20, t.ToString());
				}
			// Two prints across a wide photo are taller than the photo.
			using (var src = Filled(200, 100, Color.Red))
			using (var r = new Polaroid(EffectType.BigPicture) { Count = 2 }.Apply(src))
				Assert.True(Count(r, c => c.R > c.G + 40) > 0);
		}

		[Fact]
		public void PolaroidPhotoCropsSquareAndAddsTheBorderAndStrip()
		{
			using (var src = Halves(120, 80))
			using (var r = new PolaroidPhoto().Apply(src))
			{
				// An 80 px square from the middle, a border of (80 + 80) / 40 and a strip of 3.5 borders.
				Assert.Equal(new Size(88, 98), r.Size);
				Assert.True(Same(Color.White, r.GetPixel(1, 1)) && Same(Color.White, r.GetPixel(44, 94), 30));
				Assert.True(Same(Color.Black, r.GetPixel(40, 40)) && Same(Color.White, r.GetPixel(48, 40)));
			}
		}

		[Fact]
		public void EndlessSummerSetsTheSilhouetteOnASunset()
		{
			using (var src = Halves(80, 40))
			using (var r = new EndlessSummer().Apply(src))
			{
				Assert.Equal(new Size(80, 60), r.Size);
				Assert.True(Same(Color.FromArgb(255, 43, 94), r.GetPixel(1, 1)));
				Assert.True(Same(Color.Black, r.GetPixel(10, 50)));
				Assert.True(Same(Color.FromArgb(255, 92, 12), r.GetPixel(70, 50)));
			}
		}

		[Fact]
		public void ReliefMapColoursTheZonesByBrightness()
		{
			var f = new ReliefMap();
			using (var src = Halves(40, 20))
			using (var r = f.Apply(src))
			{
				// Black is water and white (180 tones keep it) snow; the slope between is shaded.
				Assert.True(Same(f.info.Color1, r.GetPixel(3, 10), 2));
				Color snow = r.GetPixel(36, 10), slope = r.GetPixel(21, 10);
				Assert.True(snow.R == snow.G && snow.G == snow.B && snow.R > 150);
				Assert.True(slope.GetBrightness() < snow.GetBrightness() - 0.2);
			}
		}

		[Fact]
		public void SeamlessBackgroundRepeatsTheTile()
		{
			var f = new SeamlessBackground { info = { Int3 = 3, Int4 = 2 } };
			using (var src = Ramp(100, 60))
			using (var r = f.Apply(src))
			{
				int w = r.Width / 3, h = r.Height / 2;
				Assert.True(w > 10 && Same(r.GetPixel(5, 5), r.GetPixel(5 + w, 5 + h)) && Same(r.GetPixel(w - 1, 7), r.GetPixel(3 * w - 1, 7)));
			}
		}

		[Fact]
		public void ImageOnFireMapsThePictureOntoFireColours()
		{
			using (var src = Ramp(60, 40))
			using (var r = new ImageOnFire().Apply(src))
				Assert.True(Colors(r) > 10 && Count(r, c => c.R < c.G || c.G < c.B) == 0);
		}

		[Fact]
		public void RainbowColoursTheSkyAboveTheHorizon()
		{
			var f = new Rainbow { info = { Int1 = 0, Int4 = 100 } };
			using (var src = Filled(400, 300, Color.Gray))
			using (var r = f.Apply(src))
			{
				// The horizon is at 60 %; the arc is blurred by 75 px, so well below it the ground stays.
				Assert.True(Count(r, c => !Gray(c, 10), new Rectangle(0, 0, 400, 180)) > 2000);
				Assert.Equal(0, Count(r, c => !Same(c, Color.Gray), new Rectangle(0, 270, 400, 30)));
			}
		}

		[Fact]
		public void RaysFanOutFromTheCentre()
		{
			var f = new Rays();
			using (var src = Filled(200, 200, Color.Black))
			using (var r = f.Apply(src))
			{
				int changes = 0;
				bool prev = false;
				for (int i = 0; i <= 720; i++)
				{
					double a = i * Math.PI / 360;
					bool ray = Same(r.GetPixel(100 + (int)(60 * Math.Cos(a)), 100 + (int)(60 * Math.Sin(a))), f.info.Color4, 24);
					if (i > 0 && ray != prev) changes++;
					prev = ray;
				}
				Assert.InRange(changes, 2 * f.info.Int3 - 2, 2 * f.info.Int3 + 2);
			}
		}

		[Fact]
		public void SpeedSkaterPostersInItsThreeVariants()
		{
			using (var src = Halves(100, 60))
			{
				// 1: the picture on a tilted poster between white margins, larger than the picture.
				using (var r = new SpeedSkater(EffectType.SpeedSkater1).Apply(src))
					Assert.True(r.Width > 100 && r.Height > 60 && Same(Color.White, r.GetPixel(0, r.Height / 2), 4));
				// 2: a two-colour threshold under a Color3 wedge at the top.
				var f2 = new SpeedSkater(EffectType.SpeedSkater2) { info = { Int2 = 0 } };
				using (var r = f2.Apply(src))
					Assert.True(Same(f2.info.Color1, r.GetPixel(10, 55), 2) && Same(f2.info.Color2, r.GetPixel(90, 55), 2) && !Same(f2.info.Color2, r.GetPixel(90, 2), 30));
				// 3: Color3 bars at top and bottom, Color3 on the dark parts, the gradient on the light.
				var f3 = new SpeedSkater(EffectType.SpeedSkater3) { info = { Int2 = 0 } };
				using (var r = f3.Apply(src))
					Assert.True(Same(f3.info.Color3, r.GetPixel(90, 1), 2) && Same(f3.info.Color3, r.GetPixel(10, 30), 2) && !Same(f3.info.Color3, r.GetPixel(90, 30), 30));
			}
		}

		[Fact]
		public void StarsSprinkleLightsOverTheSky()
		{
			var f = new Stars { info = { Bool1 = true, Int2 = 1000 } };
			using (var src = Filled(100, 100, Color.Black))
			using (var r = f.Apply(src))
				Assert.InRange(Count(r, c => c.GetBrightness() > 0.5), 20, 3000);
			// Without the picture the sky is the dark background colour.
			using (var src = Filled(100, 100, Color.White))
			using (var r = new Stars().Apply(src))
				Assert.True(Count(r, c => c.GetBrightness() < 0.2) > 9000);
		}

		[Fact]
		public void StreetArtStencilSpraysTheDarkPartsOverBricks()
		{
			var f = new StreetArtStencil();
			using (var src = Halves(100, 100))
			using (var r = f.Apply(src))
			{
				// The stencil is laid at 90 % over the wall.
				Assert.Equal(0, Count(r, c => !Same(c, f.info.Color1, 30), new Rectangle(5, 5, 40, 90)));
				Assert.Equal(0, Count(r, c => Same(c, f.info.Color1, 30), new Rectangle(55, 5, 40, 90)));
			}
		}

		[Fact]
		public void TomSlaughterDrawsTheClipArtSilhouette()
		{
			var clip = new List<ClipArtItem> { new ClipArtItem(FontFamily.GenericSansSerif.Name, 'H', Color.Black) };
			using (var src = Filled(90, 90, Color.Red))
			{
				// Nine cells, the first black with a blue H (its bar crosses the middle).
				using (var r = new TomSlaughter(EffectType.FourSlaughterGrid) { clipArtItems = clip }.Apply(src))
					Assert.True(r.Size == new Size(270, 270) && Same(Color.Black, r.GetPixel(2, 2)) && Same(Color.FromArgb(71, 107, 178), r.GetPixel(45, 45)));
				// Two bands, the H white over them.
				using (var r = new TomSlaughter(EffectType.TomSlaughterCamera1) { clipArtItems = clip }.Apply(src))
					Assert.True(Same(Color.FromArgb(0, 118, 190), r.GetPixel(2, 2)) && Same(Color.FromArgb(255, 40, 0), r.GetPixel(2, 87)) && Same(Color.White, r.GetPixel(45, 45)));
				// A grey picture; only the H keeps the colour.
				using (var r = new TomSlaughter(EffectType.CutOut2) { clipArtItems = clip }.Apply(src))
					Assert.True(Gray(r.GetPixel(2, 2)) && Same(Color.Red, r.GetPixel(45, 45), 2));
			}
		}

		[Fact]
		public void UrbanInkColoursOnlyTheDarkParts()
		{
			using (var src = Halves(60, 40))
			using (var r = new UrbanInk().Apply(src))
				Assert.True(Gray(r.GetPixel(50, 20)) && !Gray(r.GetPixel(10, 20), 20));
		}

		[Fact]
		public void WaterDropLensesTheMiddleOrExportsItAsALayer()
		{
			var f = new WaterDrop { info = { Int1 = 40 } };
			using (var src = Ramp(100, 100))
			{
				using (var r = f.Apply(src))
				{
					Assert.True(Same(src.GetPixel(5, 5), r.GetPixel(5, 5)));
					int moved = 0;
					for (int x = 30; x < 70; x++) for (int y = 30; y < 70; y++) moved += Same(src.GetPixel(x, y), r.GetPixel(x, y), 8) ? 0 : 1;
					Assert.True(moved > 400);
				}
				f.ExportLayers(true);
				using (var r = f.Apply(src))
				{
					Assert.True(Same(src.GetPixel(50, 50), r.GetPixel(50, 50)));
					Assert.Single(f.GetLayerInfo());
				}
			}
		}

		[Fact]
		public void Whisky2FramesTheGreyPictureOnALabel()
		{
			using (var src = Filled(120, 80, Color.Red))
			using (var r = new Whisky2().Apply(src))
			{
				// 1.5 times the picture plus a white frame of 1/20 of its shorter side.
				Assert.Equal(new Size(188, 128), r.Size);
				Assert.True(Same(Color.White, r.GetPixel(1, 1)));
				Color c = r.GetPixel(r.Width / 2, r.Height / 2);
				Assert.True(Gray(c) && c.R < 100);
			}
		}

		[Fact]
		public void TypoEffectFillsTheLettersWithThePicture()
		{
			// The picture is greyed; the big letters laid over it keep its colour.
			var f = new TypoEffect { info = { Int2 = 100 } };
			using (var src = Filled(200, 100, Color.Red))
			using (var r = f.Apply(src))
			{
				Assert.True(Count(r, c => Same(c, Color.Red, 10)) > 1000);
				Assert.True(Count(r, c => Gray(c)) > 1000);
			}
		}

		[Fact]
		public void PaintingOnCrackedWallWarmsThePaint()
		{
			using (var src = Filled(40, 30, Color.Gray))
			using (var r = new PaintingOnCrackedWall().Apply(src))
			{
				Color c = r.GetPixel(20, 15);
				Assert.True(c.R > c.B + 10);
			}
		}
	}
}
