/*
 * Runs pop-art filters, mostly with default settings, on small synthetic bitmaps from the Images
 * helpers and checks properties that do not depend on exact rendering. The checks cover output
 * sizes, a few pixel colours within tolerances, and distinct colour counts from Colors. Filters
 * that work on a stroke, a mask, a displacement map or two images are called through those entry
 * points instead of Apply(src). Randomised filters are checked only with loose ranges or counts.
 */
using System.Drawing;
using System.Xml;
using FotoviewLibrary;
using PopArtLibrary;
using Xunit;
using static Tests.PopArt.Images;

namespace Tests.PopArt
{
	/// One test per pop-art filter, through its own Apply.
	public class FilterTests
	{
		[Fact]
		public void CoupeTintsWhiteAndKeepsBlack()
		{
			// The test reads Halves as black on the left and white on the right; Coupe(255, 0, 0,
			// 0) must turn the white half red and keep black.
			using (var src = Halves(20, 10))
			using (var r = new Coupe(255, 0, 0, 0).Apply(src))
			{
				Assert.True(Same(Color.FromArgb(255, 0, 0), r.GetPixel(15, 5)));
				Assert.True(Same(Color.Black, r.GetPixel(3, 5)));
			}
		}

		[Fact]
		public void MirrorKeepsTheLeftHalfAndMirrorsItRight()
		{
			using (var src = Ramp(40, 10))
			using (var r = new Mirror().Apply(src))
			{
				// Column 5 matches the source within 1, and column 34 mirrors it, since 5 + 34 =
				// 39, the last column of 40.
				Assert.True(Same(src.GetPixel(5, 5), r.GetPixel(5, 5), 1));
				Assert.True(Same(r.GetPixel(5, 5), r.GetPixel(34, 5), 12));
			}
			// Below 50 % Trim, on by default, cuts the picture to twice the mirror line.
			using (var src = Ramp(40, 10))
			using (var r = new Mirror { info = { Int1 = 30 } }.Apply(src))
				Assert.Equal(24, r.Width);
		}

		[Fact]
		public void BevelEdgesChangesTheRimOnly()
		{
			using (var src = Filled(100, 100, Color.Gray))
			using (var r = new BevelEdges().Apply(src))
			{
				// The centre stays grey within 2, while column 2 on the rim must differ by more
				// than 10.
				Assert.True(Same(Color.Gray, r.GetPixel(50, 50), 2));
				Assert.False(Same(Color.Gray, r.GetPixel(2, 50), 10));
			}
		}

		[Fact]
		public void BulgeSwirlAndSphereMoveTheMiddleNotTheCorner()
		{
			// Swirl is given 90 in Int1; Bulge and Sphere use their defaults. The filter's type
			// name is the failure message.
			foreach (Filter f in new Filter[] { new Bulge(), new Swirl { info = { Int1 = 90 } }, new Sphere() })
				using (var src = Ramp(80, 80))
				using (var r = f.Apply(src))
				{
					Assert.True(Same(src.GetPixel(0, 0), r.GetPixel(0, 0), 3), f.GetType().Name);
					// (30, 40) lies near the centre of the 80 × 80 ramp, where each filter
					// displaces pixels.
					Assert.False(Same(src.GetPixel(30, 40), r.GetPixel(30, 40), 3), f.GetType().Name);
				}
		}

		[Fact]
		public void ColoredCirclesCoversThePictureWithRings()
		{
			using (var src = Filled(200, 200, Color.Gray))
			using (var r = new ColoredCircles().Apply(src))
				Assert.True(Colors(r) > 4 && !Same(Color.Gray, r.GetPixel(50, 50)));
		}

		[Fact]
		public void ContentAwareScaleWidensToTheNewBounds()
		{
			var f = new ContentAwareScale();
			// The test expects SetXY(1, 150) to set the new width to 150; the widened right edge
			// must still show the white half.
			f.SetXY(1, 150);
			using (var src = Halves(100, 20))
			using (var r = f.Apply(src))
			{
				Assert.Equal(150, r.Width);
				Assert.True(Same(Color.White, r.GetPixel(149, 10), 8));
			}
		}

		[Fact]
		public void DiscoLightsDrawsOneDotPerBlockOnTheBackground()
		{
			using (var src = Filled(40, 40, Color.Red))
			using (var r = new DiscoLights().Apply(src))
			{
				// The corner shows the black background, and (10, 10) must be inside a red dot.
				Assert.True(Same(Color.Black, r.GetPixel(0, 0), 8));
				Assert.True(r.GetPixel(10, 10).R > 200);
			}
		}

		[Fact]
		public void DodgeBrightensByTheLoadedExposure()
		{
			var doc = new XmlDocument();
			// SetXML reads Exposure from this CustomData element, so Dodge brightens by 50.
			doc.LoadXml("<CustomData><Exposure>50</Exposure></CustomData>");
			var f = new DodgeBurn(EffectType.Dodge);
			f.SetXML(false, doc, doc.DocumentElement);
			using (var src = Filled(10, 10, Color.FromArgb(100, 60, 60)))
			using (var r = f.Apply(src))
				Assert.True(r.GetPixel(5, 5).GetBrightness() > src.GetPixel(5, 5).GetBrightness() + 0.05);
		}

		[Fact]
		public void FoldShadesTheFolds()
		{
			using (var src = Filled(120, 80, Color.Gray))
			using (var r = new Fold().Apply(src))
				Assert.True(Colors(r) > 10);
		}

		[Fact]
		public void HealingBrushPullsColoursToTheMean()
		{
			using (var src = Halves(60, 60))
			using (var r = new HealingBrush().Apply(src))
				Assert.InRange(r.GetPixel(28, 30).R, 20, 235);
		}

		[Fact]
		public void InsideCirclesDrawsRingsInBothColours()
		{
			using (var src = Filled(100, 100, Color.Red))
			using (var r = new InsideCircles(EffectType.INSIDE_CIRCLES_EVEN).Apply(src))
			{
				bool black = false, white = false;
				// Scans the left half of the middle row and needs at least one near-black and one
				// near-white pixel, within 30.
				for (int x = 0; x < 50; x++) { var c = r.GetPixel(x, 50); black |= Same(c, Color.Black, 30); white |= Same(c, Color.White, 30); }
				Assert.True(black && white);
			}
		}

		[Fact]
		public void KleeJittersTheTileColours()
		{
			using (var src = Filled(60, 60, Color.Gray))
			using (var r = new Klee().Apply(src))
				Assert.True(Colors(r) > 3);
		}

		[Fact]
		public void LiquifyToolsDeformOnlyInsideTheBrush()
		{
			using (var org = Ramp(60, 60))
			{
				var map = new double[60, 60, 2];
				// Identity map, as in the push test; the three tools share it and the 40 × 40 area
				// cloned from (10, 10).
				for (int x = 0; x < 60; x++) for (int y = 0; y < 60; y++) { map[x, y, 0] = x; map[x, y, 1] = y; }
				var move = new LiquifyMove();
				move.info.Int1 = 10;
				using (var area = MyImage.Clone(org, new Rectangle(10, 10, 40, 40)))
				foreach (var r in new[] { move.Move(area, org, map, 10, 10), new LiquifyRotate().Rotate(area, org, map, 10, 10), new LiquifyGrow().Bulge(area, org, map, 10, 10) })
					using (r)
					{
						// Result pixel (0, 0) is picture pixel (10, 10), at the brush rim, and
						// must stay within 3.
						Assert.True(Same(org.GetPixel(10, 10), r.GetPixel(0, 0), 3));
						// Result pixel (15, 20) is picture pixel (25, 30), inside the brush, and
						// must change.
						Assert.False(Same(org.GetPixel(25, 30), r.GetPixel(15, 20), 2));
					}
			}
		}

		[Fact]
		public void MosaicTilesOutlinesEveryTile()
		{
			using (var src = Filled(60, 60, Color.Gray))
			using (var r = new MosaicTiles().Apply(src))
				Assert.NotEqual(r.GetPixel(10, 10).GetBrightness(), r.GetPixel(0, 10).GetBrightness());
		}

		[Fact]
		public void OffsetWrapsTheImageAround()
		{
			var f = new Offset();
			// 50 % of 40 is 20 pixels, so column 5 reappears at column 25.
			f.info.Int1 = 50;
			using (var src = Ramp(40, 10))
			using (var r = f.Apply(src))
				Assert.True(Same(src.GetPixel(5, 5), r.GetPixel(25, 5), 1));
		}

		[Fact]
		public void PaintBucketFillsTheConnectedArea()
		{
			using (var src = Halves(20, 10))
			using (var r = new PaintBucket(new Point(2, 2), Color.Blue, FloodModeType.CONTINUOUS, 10, 100, false).Apply(src))
			{
				Assert.True(Same(Color.Blue, r.GetPixel(8, 8)));
				Assert.True(Same(Color.White, r.GetPixel(12, 2)));
			}
		}

		[Fact]
		public void PolarCoordinatesTurnsColumnsIntoRays()
		{
			// The picture's x becomes the angle around the centre, its y the distance.
			using (var src = Ramp(60, 60))
			using (var r = new PolarCoordinates().Apply(src))
			{
				// Both points lie on the middle row right of the centre, on the same ray, so they
				// differ only in distance.
				Assert.True(Same(r.GetPixel(36, 30), r.GetPixel(50, 30), 6));
				Assert.False(Same(r.GetPixel(40, 30), r.GetPixel(30, 20), 20));
			}
		}

		[Fact]
		public void PsychedelicRemapsTonesByValue()
		{
			using (var src = Ramp(64, 4))
			using (var r = new Psychedelic().Apply(src))
			{
				// Rows 0 and 3 at the same column must come out equal, so the new colour depends
				// only on the source value; it must also differ from the source.
				Assert.Equal(r.GetPixel(20, 0), r.GetPixel(20, 3));
				Assert.NotEqual(src.GetPixel(20, 0), r.GetPixel(20, 0));
			}
		}

		[Fact]
		public void ReduceColorsKeepsAtMostTheNumber()
		{
			using (var src = Ramp(128, 4))
			using (var r = new ReduceColors().Apply(src))
				Assert.InRange(Colors(r), 2, 10);
		}

		[Fact]
		public void RetroPopHexagonsLieOnThePaper()
		{
			using (var src = Filled(200, 200, Color.Gray))
			using (var r = new RetroPopCircles(EffectType.RetroPopHexagons).Apply(src))
				Assert.True(Colors(r) > 3);
		}

		[Fact]
		public void SeamlessTileMatchesTheOppositeEdges()
		{
			using (var src = Ramp(100, 20))
			using (var r = new SeamlessTile().Apply(src))
				Assert.True(r.Width < 100 && Same(r.GetPixel(0, 8), r.GetPixel(r.Width - 1, 8), 20));
		}

		[Fact]
		public void ShiftMovesBandsOfRows()
		{
			using (var src = Ramp(100, 40))
			using (var r = new Shift().Apply(src))
			{
				bool moved = false;
				for (int y = 0; y < 40; y++) moved |= !Same(src.GetPixel(50, y), r.GetPixel(50, y), 2);
				Assert.True(moved);
			}
			// A shift wider than the picture wraps round the row.
			using (var src = Ramp(100, 40))
			using (var far = new Shift { info = { Int1 = 150 } }.Apply(src))
			using (var near = new Shift { info = { Int1 = 50 } }.Apply(src))
				for (int x = 0; x < 100; x += 7) Assert.Equal(near.GetPixel(x, 2), far.GetPixel(x, 2));
		}

		[Fact]
		public void SkewWidensTheCanvasByItsPercentage()
		{
			var f = new Skew();
			// 50 % of 100 adds 50 columns: 150.
			f.info.Int1 = 50;
			using (var src = Filled(100, 40, Color.Red))
			using (var r = f.Apply(src))
				Assert.Equal(150, r.Width);
		}

		[Fact]
		public void SmudgeDragsTheNeighbourColourAlong()
		{
			var f = new SmudgeTool(BrushTipType.Round, 100, new Rectangle(12, 5, 1, 1)) { Start = true };
			using (var img = Halves(20, 10))
			{
				// Image is both source and target; the first dab at (12, 5) in the white half
				// picks up white, and moving to (9, 5) smears it into the dark half.
				f.Apply(img, img);
				f.FillSize = new Rectangle(9, 5, 1, 1);
				f.Apply(img, img);
				Assert.True(Same(Color.White, img.GetPixel(9, 5)));
			}
		}

		[Fact]
		public void SolarizeInvertsTheMiddleTonesOnly()
		{
			using (var src = Ramp(256, 2))
			using (var r = new Solarize().Apply(src))
			{
				// 128 is inverted to 255 − 128 = 127, while 10 stays 10.
				Assert.Equal(127, r.GetPixel(128, 0).R);
				Assert.Equal(10, r.GetPixel(10, 0).R);
			}
		}

		[Fact]
		public void SolidColorFillsWithTheForeColour()
		{
			// With these arguments both halves become Navy, so the hatch back colour does not
			// show.
			var f = new SolidColor(Color.Navy, Color.White, System.Drawing.Drawing2D.HatchStyle.Cross, 100, true);
			using (var src = Halves(20, 10))
			using (var r = f.Apply(src))
				Assert.True(Same(Color.Navy, r.GetPixel(3, 3)) && Same(Color.Navy, r.GetPixel(17, 8)));
		}

		[Fact]
		public void SpotHealingFillsTheMaskedSpot()
		{
			var f = new SpotHealingBrush();
			using (var src = Filled(30, 30, Color.Green))
			using (var mask = Filled(30, 30, Color.White))
			{
				// Red 5 × 5 spot at 12..16 on green; the black mask square 11..17 marks it as the
				// area to heal.
				using (var g = Graphics.FromImage(src)) g.FillRectangle(Brushes.Red, 12, 12, 5, 5);
				using (var g = Graphics.FromImage(mask)) g.FillRectangle(Brushes.Black, 11, 11, 7, 7);
				f.MaskImage = mask;
				// After healing, the spot's centre must be greener than red.
				using (var r = f.Apply(src)) Assert.True(r.GetPixel(14, 14).G > r.GetPixel(14, 14).R);
			}
		}

		[Fact]
		public void TransitionStretchesTheSecondImageIntoABand()
		{
			using (var a = Filled(40, 40, Color.Red))
			using (var b = Filled(40, 40, Color.Blue))
			using (var r = new Transition(TransitionEffect.HStretch).Apply(a, b, 1, 2))
			{
				Assert.True(Same(Color.Red, r.GetPixel(20, 2)));
				Assert.True(Same(Color.Blue, r.GetPixel(20, 20)));
			}
		}

		[Fact]
		public void ArcadeStyleBuildsAWalledMazeAndExportsItsWalls()
		{
			var f = new ArcadeStyle();
			f.ExportLayers(true);
			using (var src = Halves(100, 100))
			using (var r = f.Apply(src))
			{
				// The dark half becomes green cells between black walls; the light half black.
				int green = 0, black = 0;
				// Row 33 across the dark half counts cells in Color2 and black walls.
				for (int x = 0; x < 50; x++) { var c = r.GetPixel(x, 33); green += Same(f.info.Color2, c) ? 1 : 0; black += Same(Color.Black, c) ? 1 : 0; }
				Assert.True(green > 10 && black > 2);
				Assert.True(Same(Color.Black, r.GetPixel(75, 33)));
				Assert.Single(f.GetLayerInfo());
			}
			// The filter is not in a using block, so it is disposed explicitly after its layers
			// are checked.
			f.Dispose();
		}
		[Fact]
		public void AboriginalArtPaintsDotsOnABackground()
		{
			using (var src = Filled(120, 120, Color.Red))
			using (var r = new AboriginalArt().Apply(src))
			{
				int red = 0;
				// Between 10 and 110 of the 120 pixels on the middle row stay near red, so dots
				// and background both show.
				for (int x = 0; x < 120; x++) red += Same(Color.Red, r.GetPixel(x, 60), 40) ? 1 : 0;
				Assert.InRange(red, 10, 110);
			}
		}

		[Fact]
		public void AdvancedMultiplyRepeatsThePicture()
		{
			using (var src = Halves(40, 30))
			using (var r = new AdvancedMultiply().Apply(src))
			{
				Assert.Equal(new Size(80, 60), r.Size);
				// The 40 × 30 picture is repeated 2 × 2; (45, 35) is (5, 5) in the bottom-right
				// copy, and (75, 35) is (35, 5).
				Assert.True(Same(r.GetPixel(5, 5), r.GetPixel(45, 35), 8) && Same(r.GetPixel(35, 5), r.GetPixel(75, 35), 8));
			}
		}

		[Fact]
		public void BasicEffectTintsEachTileDifferently()
		{
			// Every tile takes the hue of its own random colour.
			using (var src = Filled(40, 30, Color.Red))
			using (var r = new BasicEffect().Apply(src))
				Assert.True(r.Size == new Size(80, 60) && Colors(r) > 1);
		}

		[Fact]
		public void DrosteEffectNestsSmallerCopies()
		{
			var f = new DrosteEffect();
			// Int4 0 and Bool1 off fix the layout the next comment works through.
			f.info.Int4 = 0;
			f.info.Bool1 = false;
			using (var src = Filled(100, 100, Color.White))
			{
				using (var g = Graphics.FromImage(src)) g.FillRectangle(Brushes.Red, 0, 0, 20, 20);
				// The first copy is 60 % in size, 18 % in from the corner: its red corner lies at 18..30.
				using (var r = f.Apply(src)) Assert.True(Same(Color.Red, r.GetPixel(24, 24), 10));
				// At its largest size, 100 %, one copy is drawn.
				f.info.Int3 = 100;
				// Run on a background thread so a run that never returns cannot keep the test
				// process alive; Join fails the test after 10 s.
				var apply = new System.Threading.Thread(() => f.Apply(src).Dispose()) { IsBackground = true };
				apply.Start();
				Assert.True(apply.Join(10000));
			}
		}

		[Fact]
		public void GalleryWrapAddsFoldedBorders()
		{
			using (var src = Halves(40, 30))
			using (var r = new GalleryWrap().Apply(src))
				Assert.True(r.Width > 40 && r.Height > 30 && Same(Color.White, r.GetPixel(r.Width / 2 + 10, r.Height / 2), 8));
		}

		[Fact]
		public void Kaleidoscope30MirrorsItsWedge()
		{
			using (var src = Ramp(90, 60))
			using (var r = new Kaleidoscope30().Apply(src))
				Assert.True(Same(r.GetPixel(r.Width / 2 - 10, r.Height / 2), r.GetPixel(r.Width - 1 - (r.Width / 2 - 10), r.Height / 2), 16));
		}

		[Fact]
		public void MapImageWrapsThePictureOnASphere()
		{
			using (var src = Filled(80, 60, Color.Red))
			using (var r = new MapImage(EffectType.MapSphere).Apply(src))
			{
				Assert.Equal(0, r.GetPixel(0, 0).A);
				// The corner outside the sphere is transparent, and the centre is opaque and
				// reddish.
				Assert.True(r.GetPixel(r.Width / 2, r.Height / 2).A == 255 && r.GetPixel(r.Width / 2, r.Height / 2).R > 100);
			}
		}

		[Fact]
		public void PhotoMosaicTilesTheBackgroundWithThePicture()
		{
			using (var src = Halves(60, 60))
			using (var r = new PhotoMosaicSimple().Apply(src))
			{
				bool light = false;
				// Some pixel in the first 20 columns of row 30 must be lighter, which the dark
				// background alone does not give.
				for (int x = 0; x < 20; x++) light |= r.GetPixel(x, 30).R > 60;
				Assert.True(light);
			}
		}

		[Fact]
		public void PopArtGirlsPrintsInAFewFlatColours()
		{
			using (var src = Ramp(100, 20))
			using (var r = new PopArtGirls(EffectType.PopArtGirls1).Apply(src))
				Assert.InRange(Colors(r), 2, 12);
		}

		[Fact]
		public void PosterReducesToAFewTones()
		{
			using (var src = Ramp(100, 20))
			using (var r = new Poster().Apply(src))
				Assert.InRange(Colors(r), 2, 12);
		}

		[Fact]
		public void VignetteDarkensTheCorners()
		{
			using (var src = Filled(80, 60, Color.Gray))
			using (var r = new Vignette().Apply(src))
				Assert.True(r.GetPixel(1, 1).GetBrightness() < r.GetPixel(40, 30).GetBrightness() - 0.1);
		}

		[Fact]
		public void Whisky4FramesThePictureOnALargerCanvas()
		{
			using (var src = Halves(80, 60))
			using (var r = new Whisky4().Apply(src))
				Assert.True(r.Width > 80 && r.Height > 60);
		}
		[Fact]
		public void PopArtPortraitsPrintInAFewFlatColours()
		{
			foreach (Filter f in new Filter[] { new BrooklynBridge3(), new Buddha1(), new Buddha2(), new WillyBrandt() })
				using (var src = Ramp(120, 40))
				using (var r = f.Apply(src))
					Assert.True(Colors(r) <= 8, f.GetType().Name + " " + Colors(r));
		}

		[Fact]
		public void PopArtColourisersPaintAGreyPicture()
		{
			foreach (Filter f in new Filter[] { new BrooklynBridge1(), new KarenKain(), new MildredScheel() })
				using (var src = Ramp(120, 40))
				using (var r = f.Apply(src))
				{
					bool coloured = false;
					// Every third column of the middle row is checked; a pixel counts as coloured
					// when red or green differs from blue by more than 40.
					for (int x = 0; x < r.Width; x += 3) { var c = r.GetPixel(x, r.Height / 2); coloured |= System.Math.Abs(c.R - c.B) > 40 || System.Math.Abs(c.G - c.B) > 40; }
					Assert.True(coloured, f.GetType().Name);
				}
		}

		[Fact]
		public void GraffitiSetsOffEdgesWithinItsBlur()
		{
			// Poster plus six times its difference to its blur (140 tenths, 14 px): the dark side
			// darkens next to the edge and keeps its grey 35 px away.
			using (var src = Filled(120, 40, Color.FromArgb(80, 80, 80)))
			{
				// Dark grey left and silver right meet at column 60.
				using (var g = Graphics.FromImage(src)) g.FillRectangle(Brushes.Silver, 60, 0, 60, 40);
				using (var r = new Graffiti().Apply(src))
					Assert.True(r.GetPixel(57, 20).R < 40 && System.Math.Abs(r.GetPixel(25, 20).R - 80) < 5);
			}
		}

		[Fact]
		public void ColorAccentKeepsTheAccentAndGreysTheRest()
		{
			using (var src = Filled(20, 10, Color.Red))
			{
				using (var g = Graphics.FromImage(src)) g.FillRectangle(Brushes.Blue, 10, 0, 10, 10);
				using (var r = new ColorAccent().Apply(src))
				{
					var c = r.GetPixel(15, 5);
					// With default settings the red half is kept within 8, while the blue half
					// turns grey (R = G = B).
					Assert.True(Same(Color.Red, r.GetPixel(5, 5), 8) && c.R == c.G && c.G == c.B);
				}
			}
		}

		[Fact]
		public void DiscoBallWrapsMirrorTilesRoundACylinder()
		{
			using (var src = Ramp(100, 80))
			using (var r = new DiscoBall().Apply(src))
				Assert.True(r.Height > 80 && Colors(r) > 20);
		}

		[Fact]
		public void ImpressionismPaintsOverThePicture()
		{
			using (var src = Ramp(60, 40))
			using (var r = new Impressionism().Apply(src))
				Assert.False(Same(src.GetPixel(30, 20), r.GetPixel(30, 20), 3));
		}

		[Fact]
		public void LegoBuildsBricksWithGaps()
		{
			foreach (var type in new[] { EffectType.Lego, EffectType.legoMinisteck })
				using (var src = Filled(100, 100, Color.Red))
				using (var r = new Lego(type).Apply(src))
					Assert.True(Colors(r) > 2, type.ToString());
		}

		[Fact]
		public void MartiniSetsThePictureInASquareOfFrames()
		{
			using (var src = Halves(120, 80))
			using (var r = new Martini().Apply(src))
				Assert.Equal(r.Width, r.Height);
		}

		[Fact]
		public void MondriaanMosaicUsesItsFewColours()
		{
			using (var src = Ramp(100, 100))
			using (var r = new MondriaanMosaic().Apply(src))
				Assert.InRange(Colors(r), 2, 8);
		}

		[Fact]
		public void NightVisionIsGreenInsideTheScope()
		{
			using (var src = Filled(100, 80, Color.Gray))
			using (var r = new NightVision().Apply(src))
			{
				var c = r.GetPixel(50, 40);
				Assert.True(c.G > c.R + 20 && c.G > c.B + 20);
				// The rim outside the scope is darker than the green centre.
				Assert.True(r.GetPixel(1, 1).GetBrightness() < c.GetBrightness());
			}
		}

		[Fact]
		public void OldPhotoTurnsSepia()
		{
			using (var src = Filled(60, 40, Color.Gray))
			using (var r = new OldPhoto().Apply(src))
			{
				var c = r.GetPixel(30, 20);
				// Red must exceed blue by more than 10 on the gray source.
				Assert.True(c.R > c.B + 10);
			}
		}

		[Fact]
		public void PanelsGiveEachPanelItsOwnHue()
		{
			using (var src = Filled(100, 100, Color.Red))
			using (var r = new Panels(EffectType.Panels_Hue).Apply(src))
				Assert.NotEqual(r.GetPixel(25, 25).GetHue(), r.GetPixel(75, 75).GetHue());
		}

		[Fact]
		public void PointillismRainAndSnowTextureAFlatPicture()
		{
			foreach (Filter f in new Filter[] { new Pointillism(), new Rain(), new Snow() })
				using (var src = Filled(80, 80, Color.FromArgb(40, 60, 120)))
				using (var r = f.Apply(src))
					Assert.True(Colors(r) > 10, f.GetType().Name);
		}

		[Fact]
		public void StainedGlassAndTetrisDrawOutlinedPieces()
		{
			foreach (Filter f in new Filter[] { new StainedGlass(), new Tetris() })
				using (var src = Halves(100, 100))
				using (var r = f.Apply(src))
					Assert.True(Colors(r) > 2, f.GetType().Name);
		}

		[Fact]
		public void ThresholdLinesHatchTheDarkPart()
		{
			using (var src = Halves(100, 60))
			using (var r = new ThresholdLines().Apply(src))
			{
				int dark = 0;
				for (int x = 0; x < 50; x++) dark += r.GetPixel(x, 30).GetBrightness() < 0.5 ? 1 : 0;
				Assert.InRange(dark, 1, 49);
				// Only part of the dark half (1 to 49 of 50 pixels) is dark, and the white half
				// stays bright.
				Assert.True(r.GetPixel(80, 30).GetBrightness() > 0.9);
			}
		}

		[Fact]
		public void WindBlowsBrightPixelsSideways()
		{
			using (var src = Filled(80, 40, Color.Black))
			{
				// White block at columns 50..55 and rows 15..24 on black.
				using (var g = Graphics.FromImage(src)) g.FillRectangle(Brushes.White, 50, 15, 6, 10);
				// List1 2 is to the left.
				using (var r = new Wind().Apply(src))
					Assert.True(r.GetPixel(44, 20).GetBrightness() > 0.05 && r.GetPixel(62, 20).GetBrightness() < r.GetPixel(44, 20).GetBrightness());
			}
		}

		[Fact]
		public void YesWeCanPrintsAPosterWithItsWord()
		{
			using (var src = Ramp(120, 100))
			using (var r = new YesWeCan().Apply(src))
				Assert.True(r.Height > 100 && Colors(r) > 3);
		}

		[Fact]
		public void RippleMovesPixels()
		{
			using (var src = Ramp(80, 80))
			using (var r = new Ripple().Apply(src))
			{
				bool moved = false;
				// Row 60 across columns 10..69 needs at least one pixel that moved by more than 3.
				for (int x = 10; x < 70; x++) moved |= !Same(src.GetPixel(x, 60), r.GetPixel(x, 60), 3);
				Assert.True(moved);
			}
		}

		[Fact]
		public void RetroSquaresDotsAndPencilReplaceThePicture()
		{
			foreach (Filter f in new Filter[] { new RetroPopSquares(), new RandomSizedDots(), new BlackPencil() })
				using (var src = Ramp(80, 80))
				using (var r = f.Apply(src))
					Assert.False(Same(src.GetPixel(40, 40), r.GetPixel(40, 40), 3) && Same(src.GetPixel(10, 70), r.GetPixel(10, 70), 3), f.GetType().Name);
		}

		[Fact]
		public void GunsPrintsInTwoTones()
		{
			using (var src = Ramp(80, 40))
			using (var r = new Guns().Apply(src))
				Assert.InRange(Colors(r), 2, 3);
		}
	}
}
