/*
 * Checks the drawing and deforming helper filters by building small synthetic bitmaps, running
 * each filter's Apply, Draw or Move, and probing chosen pixels for colour, alpha or count. Options
 * are set through each filter's info fields or properties before the call. Several tests reuse one
 * filter instance after changing a single setting, so the second run inherits every earlier
 * setting. Source pictures come from the Images helpers, and every bitmap and Graphics is released
 * by a using block.
 */
using System;
using System.Drawing;
using FotoviewLibrary;
using Xunit;
using static Tests.PopArt.Images;

namespace Tests.PopArt
{
	/// The rules of the drawing and deforming helper filters the pop-art filters rest on.
	public class DrawingAndDeformFilterTests
	{
		/// <summary>
		/// Built from RGB components with full alpha; RedBlue and most colour assertions in this
		/// class compare against these two values.
		/// </summary>
		static readonly Color Red = Color.FromArgb(255, 0, 0), Blue = Color.FromArgb(0, 0, 255);

		/// <summary>
		/// Blue picture whose left w/2 columns are painted red: for w = 100, columns 0..49 are red
		/// and 50..99 blue; for an odd width such as 101 the red still ends at column 49.
		/// </summary>
		static Bitmap RedBlue(int w, int h)
		{
			var bm = Filled(w, h, Blue);
			using (var g = Graphics.FromImage(bm)) g.FillRectangle(Brushes.Red, 0, 0, w / 2, h);
			return bm;
		}

		[Fact]
		public void BendImageLiftsTheMiddleAndFillsTheUncoveredArea()
		{
			// 40 on a 100 high picture bows the columns by 10 pixels.
			var bend = new BendImage(40, DirectionType.Horizontal);
			using (var src = Filled(200, 100, Red))
			using (var r = bend.Apply(src))
			{
				// Row 3 is uncovered at the left edge but red at the middle column, and row 96 is
				// the reverse, so the middle columns sit higher than the edges.
				Assert.Equal(0, r.GetPixel(0, 3).A);
				Assert.True(Same(Red, r.GetPixel(100, 3)));
				Assert.Equal(0, r.GetPixel(100, 96).A);
				Assert.True(Same(Red, r.GetPixel(0, 96)));
			}
			// Same instance, so the 40 bend and horizontal direction carry over; with Bool1 off
			// the uncovered corner takes Color1 instead of staying transparent.
			bend.info.Bool1 = false;
			bend.info.Color1 = Blue;
			using (var src = Filled(200, 100, Red))
			using (var r = bend.Apply(src))
				Assert.True(Same(Blue, r.GetPixel(0, 3)));
		}

		[Fact]
		public void CornerPinMapsThePictureOntoTheCorners()
		{
			var pin = new CornerPin();
			// With default corners the output must match the source at both sample points, one in
			// each colour half.
			using (var src = RedBlue(100, 60))
			using (var r = pin.Apply(src))
				Assert.True(Same(src.GetPixel(30, 20), r.GetPixel(30, 20)) && Same(src.GetPixel(70, 40), r.GetPixel(70, 40)));
			// Corners on the left half (hundredths of a percent): the picture is squeezed into it.
			pin.SetPointF(1, 5000, 0);
			// Corners 1 and 3 move to x = 5000, i.e. 50 %, so the 100-wide picture is squeezed
			// into columns 0..49: source red 0..49 lands near 0..24 and blue near 25..49, hence
			// red at 20 and blue at 40.
			pin.SetPointF(3, 5000, 10000);
			pin.info.Color1 = Color.White;
			using (var src = RedBlue(100, 60))
			using (var r = pin.Apply(src))
			{
				Assert.True(Same(Red, r.GetPixel(20, 30)));
				Assert.True(Same(Blue, r.GetPixel(40, 30)));
				// Column 80 lies outside the pinned quad and takes Color1.
				Assert.True(Same(Color.White, r.GetPixel(80, 30)));
			}
			// Bool1 on, with the moved corners kept, leaves the outside transparent instead of
			// Color1.
			pin.info.Bool1 = true;
			using (var src = RedBlue(100, 60))
			using (var r = pin.Apply(src))
				Assert.Equal(0, r.GetPixel(80, 30).A);
		}

		[Fact]
		public void TwistAndCurlsTurnTheCentresAndLeaveTheRims()
		{
			// 18 tens of degrees: half a turn at the centre, nothing at the corners.
			var twist = new Twist();
			twist.info.Int1 = 18;
			using (var src = RedBlue(100, 100))
			using (var r = twist.Apply(src))
			{
				// Column 47 is red in the source; a half turn about the centre (50, 50) brings in
				// roughly column 53, which is blue, so the tolerance of 8 allows for sampling.
				Assert.True(Same(Blue, r.GetPixel(47, 50), 8));
				// The corner is outside the twist radius and keeps its source red.
				Assert.True(Same(Red, r.GetPixel(0, 0)));
			}
			// Two curls across: the left one turns its centre half round, the picture between
			// the curls stays.
			var curls = new Curls();
			// Int1 is the number of curls and Int2 their angle in tens of degrees, as for Twist.
			curls.info.Int1 = 2;
			curls.info.Int2 = 18;
			using (var src = Filled(100, 50, Red))
			{
				// Blue strip over columns 25..49; a half turn about a point near (25, 25) sends
				// column 23 to about 27, inside the strip.
				using (var g = Graphics.FromImage(src)) g.FillRectangle(Brushes.Blue, 25, 0, 25, 50);
				using (var r = curls.Apply(src))
				{
					Assert.True(Same(Blue, r.GetPixel(23, 25), 8));
					// Column 50 at the top row is compared with the source rather than a fixed
					// colour, so it passes only if the curls leave that pixel untouched.
					Assert.True(Same(src.GetPixel(50, 2), r.GetPixel(50, 2)));
				}
			}
		}

		[Fact]
		public void Kaleidoscope60MirrorsIntoAHexagon()
		{
			var k = new Kaleidoscope60();
			// With Bool3 set the test expects a transparent corner outside the hexagon and an
			// opaque centre.
			k.info.Bool3 = true;
			using (var src = Ramp(120, 100))
			using (var r = k.Apply(src))
			{
				Assert.Equal(0, r.GetPixel(1, 1).A);
				Assert.Equal(255, r.GetPixel(60, 50).A);
				// Rows 30 and 69 add up to 99, so they mirror about the middle row 49.5 of the
				// 100-high result; every 20th column from 10 is checked.
				for (int x = 10; x < 110; x += 20)
					Assert.True(Same(r.GetPixel(x, 30), r.GetPixel(x, 69), 3));
			}
		}

		[Fact]
		public void RenderWavesDrawsLinesOfTheWidthAndGap()
		{
			// Width 2, gap 4, no waving: columns 0-1, 6-7, ... are lines; Bool2 adds rows.
			var waves = new RenderWaves(EffectType.VerticalWaves);
			// Int1 is the line width, Int2 the gap and Int5 the waving, set to zero so the lines
			// stay straight; the pattern then repeats every 6 columns.
			waves.info.Int1 = 2;
			waves.info.Int2 = 4;
			waves.info.Int5 = 0;
			using (var src = Filled(30, 30, Color.White))
			using (var r = waves.Apply(src))
			{
				// Column 7 falls in the second line (6..7) and column 9 in its gap (8..11).
				Assert.True(Same(Color.Black, r.GetPixel(7, 3)));
				Assert.True(Same(Color.White, r.GetPixel(9, 3)));
			}
			// Bool2 adds horizontal lines with the same width and gap: row 13 lies in the line at
			// rows 12..13, so column 9, a gap column, turns black.
			waves.info.Bool2 = true;
			using (var src = Filled(30, 30, Color.White))
			using (var r = waves.Apply(src))
				Assert.True(Same(Color.Black, r.GetPixel(9, 13)));
		}

		[Fact]
		public void CloudsCoverTheSkyByInt2()
		{
			var clouds = new Clouds(EffectType.Clouds);
			// Color1 and Color2 are the sky's top and bottom colours, and Color3 is the cloud
			// colour.
			clouds.Color1 = Red;
			clouds.Color2 = Blue;
			clouds.Color3 = Color.White;
			clouds.info.Int1 = 20;
			// Int2 is the cloud cover; at 0 no cloud is drawn.
			clouds.info.Int2 = 0;
			using (var src = Filled(40, 40, Color.Black))
			using (var r = clouds.Apply(src))
			{
				Assert.True(Same(Red, r.GetPixel(5, 0)) && Same(Blue, r.GetPixel(5, 39)));
				// No cloud at all: every row is the sky's colour.
				for (int x = 0; x < 40; x++) for (int y = 0; y < 40; y++) Assert.Equal(r.GetPixel(0, y), r.GetPixel(x, y));
			}
			clouds.info.Int2 = 50;
			// A seeded Random makes the cloud layout repeatable from run to run.
			clouds.rand = new Random(1);
			using (var src = Filled(40, 40, Color.Black))
			using (var r = clouds.Apply(src))
			{
				int white = 0;
				// The sky blends red and blue and so keeps green at 0; only cloud white pushes G
				// above 250. The test expects between 100 and 1500 of the 1600 pixels.
				for (int x = 0; x < 40; x++) for (int y = 0; y < 40; y++) if (r.GetPixel(x, y).G > 250) white++;
				Assert.InRange(white, 100, 1500);
			}
		}

		[Fact]
		public void GradientsRunBetweenTheirColours()
		{
			var four = new FourColorGradient(EffectType.Gradient3);
			using (var src = Filled(20, 10, Color.Black))
			using (var r = four.Apply(src))
			{
				// With default settings each corner is expected to show exactly its own colour: 1
				// top-left, 2 top-right, 3 bottom-left, 4 bottom-right.
				Assert.True(Same(four.info.Color1, r.GetPixel(0, 0)) && Same(four.info.Color2, r.GetPixel(19, 0)));
				Assert.True(Same(four.info.Color3, r.GetPixel(0, 9)) && Same(four.info.Color4, r.GetPixel(19, 9)));
			}
			// 90 degrees runs from top to bottom.
			var gradient = new Gradient(EffectType.Gradient6);
			gradient.info.Int1 = 90;
			gradient.info.Color1 = Red;
			gradient.info.Color2 = Blue;
			using (var src = Filled(20, 20, Color.Black))
			using (var r = gradient.Apply(src))
				Assert.True(Same(Red, r.GetPixel(10, 0), 16) && Same(Blue, r.GetPixel(10, 19), 16) && Same(r.GetPixel(0, 5), r.GetPixel(19, 5)));
			// VignettingFree keeps the picture and fades it from List2 to List3 percent.
			var fade = new Gradient(EffectType.VignettingFree);
			using (var src = Filled(20, 20, Red))
			using (var r = fade.Apply(src))
			{
				// Alpha is near 0 at the left edge and near full at the right, while the red
				// channel at the centre keeps the source value.
				Assert.True(r.GetPixel(0, 10).A < 16 && r.GetPixel(19, 10).A > 240);
				Assert.Equal(255, r.GetPixel(10, 10).R);
			}
		}

		[Fact]
		public void MCGradientMapsLuminanceAndReadsItsSavedForms()
		{
			var fire = new MCGradient(EffectType.FireGradient);
			using (var src = Ramp(256, 2))
			using (var r = fire.Apply(src))
			{
				// Column 0 of the ramp maps to black and column 255 to white; the mid column must
				// run red over green over blue.
				Assert.True(Same(Color.Black, r.GetPixel(0, 0)) && Same(Color.White, r.GetPixel(255, 0)));
				Color mid = r.GetPixel(128, 0);
				Assert.True(mid.R > mid.G && mid.G > mid.B);
			}
			// SetColor spreads the Count colours evenly.
			var g3 = new MCGradient();
			// Count is set before the colours, so SetColor places the three stops at 0, 0.5 and 1;
			// GetColor(0.5) then lands exactly on white.
			g3.Count = 3;
			g3.SetColor(0, Red);
			g3.SetColor(1, Color.White);
			g3.SetColor(2, Blue);
			Assert.True(Same(Color.White, g3.GetColor(0.5f)));

			var xml = new MCGradient();
			// Int1 gives Count 2 and Int2 the angle 30; List1 value 1 selects GradientType.Two.
			// The CustomData lists have Length 20 but only two entries.
			xml.Open("<?xml version=\"1.0\"?><Filter name=\"MCGradient\"><FilterData><Int><Int1 name=\"Count\">2</Int1><Int2 name=\"Angle\">30</Int2></Int>"
				+ "<List><List1 name=\"Type\">1</List1></List></FilterData><CustomData><Colors><Length>20</Length><C0>255,0,0</C0><C1>0,0,255</C1></Colors>"
				+ "<Positions><Length>20</Length><F0>0.0000</F0><F1>1.0000</F1></Positions><Opacities><Length>20</Length><I0>100</I0><I1>50</I1></Opacities></CustomData></Filter>");
			Assert.Equal(30, xml.Angle);
			Assert.Equal(GradientType.Two, xml.GradientType);
			// The second colour's opacity of 50 % gives alpha 50 × 255 / 100 = 127.5, read as 127.
			Assert.True(Same(Color.FromArgb(127, 0, 0, 255), xml.GetColor(1f)));

			// The '$' line: 20 colours (one packed), type, count, angle, three unused numbers,
			// 20 positions, alternating, X, Y, 20 opacities.
			var line = new MCGradient();
			// The first entry is three components; the second is the single packed number, which
			// the test expects to read back as blue at position 1.
			string colours = "255,0,0$255$" + string.Concat(System.Linq.Enumerable.Repeat("0,0,0$", 18));
			string positions = "0$1$" + string.Concat(System.Linq.Enumerable.Repeat("1$", 18));
			// After the colours: type 0, count 2, angle 90, the three unused 100, 67 and 0, the
			// positions, "False" for alternating, X and Y 50, then twenty opacities of 100.
			line.OpenCSV(colours + "0$2$90$100$67$0$" + positions + "False$50$50$" + string.Concat(System.Linq.Enumerable.Repeat("100$", 20)));
			Assert.Equal(90, line.Angle);
			Assert.True(Same(Blue, line.GetColor(1f)));
		}

		[Fact]
		public void ShapeDrawsStripesShapesAndRays()
		{
			// Four stripes across 100 pixels, the first in Color1 on the Color3 background.
			var stripes = new Shape { Type = ShapeType.Lines, Count = 4, Background = true };
			stripes.Color1 = Color.Black;
			using (var src = Filled(100, 20, Red))
			using (var r = stripes.Apply(src))
			{
				// Column 10 lies in stripe one (Color1 black), column 35 in stripe two (the white
				// Color3), and column 60 in stripe three (black again).
				Assert.True(Same(Color.Black, r.GetPixel(10, 10)) && Same(Color.White, r.GetPixel(35, 10)) && Same(Color.Black, r.GetPixel(60, 10)));
			}
			// One circle in the rectangle; outside it the picture stays.
			var circle = new Shape { Type = ShapeType.CIRCLE };
			circle.Color1 = Blue;
			using (var bm = Filled(60, 60, Red))
			{
				// Draw paints straight into the Graphics, so only the circle's area changes;
				// corner (2, 2) lies outside a circle inscribed in the 60 × 60 square.
				using (var g = Graphics.FromImage(bm)) circle.Draw(g, new RectangleF(0, 0, 60, 60));
				Assert.True(Same(Blue, bm.GetPixel(30, 30)) && Same(Red, bm.GetPixel(2, 2)));
			}
			// Four wedge rays from the centre, turned so that one points right.
			var rays = new Shape { Type = ShapeType.RoundedSquare, Count = 4 };
			rays.Color1 = Blue;
			using (var bm = Filled(60, 60, Red))
			{
				using (var g = Graphics.FromImage(bm)) rays.Draw(g, new RectangleF(0, 0, 60, 60));
				// (55, 30) lies on the ray pointing right from the centre, and (55, 55) on the
				// diagonal between two rays.
				Assert.True(Same(Blue, bm.GetPixel(55, 30)) && Same(Red, bm.GetPixel(55, 55)));
			}
		}

		[Fact]
		public void PhotosInTheSkyHandsOverOneLayerPerPhoto()
		{
			var sky = new PhotosInTheSky();
			sky.info.Int1 = 5;
			// Layer export must be switched on before Apply for GetLayerInfo to hold one entry per
			// photo, here Int1 = 5.
			sky.ExportLayers(true);
			using (var src = RedBlue(80, 60))
			using (var r = sky.Apply(src, LanguageType.English))
			{
				Assert.Equal(src.Size, r.Size);
				Assert.Equal(5, sky.GetLayerInfo().Count);
			}
			// In preview the same instance yields no layers, so the list from the previous Apply
			// is not kept.
			sky.IsPreview(true);
			using (var src = RedBlue(80, 60))
			using (sky.Apply(src))
				Assert.Empty(sky.GetLayerInfo());
		}

		[Fact]
		public void SplatterBrushPaintsInsideFillSize()
		{
			// The fill rectangle covers columns and rows 20..59 of the 100 × 100 picture.
			var brush = new SplatterBrush(100, new Rectangle(20, 20, 40, 40), Red, Color.White, true, System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal, true, 7);
			using (var bm = Filled(100, 100, Color.Black))
			{
				using (var g = Graphics.FromImage(bm)) brush.Draw(g);
				Assert.True(Same(Red, bm.GetPixel(40, 40)));
				// Row 5, column 5 and row 95 all lie outside the rectangle and must stay black.
				for (int i = 0; i < 100; i++)
					Assert.True(Same(Color.Black, bm.GetPixel(i, 5)) && Same(Color.Black, bm.GetPixel(5, i)) && Same(Color.Black, bm.GetPixel(i, 95)));
			}
		}

		[Fact]
		public void LiquifyPushLeftPushesSidewaysToTheStroke()
		{
			double[,,] map = new double[60, 60, 2];
			// Identity map: each entry holds its own x and y, so any change is caused by the push.
			for (int x = 0; x < 60; x++) for (int y = 0; y < 60; y++) { map[x, y, 0] = x; map[x, y, 1] = y; }
			// A stroke to the right pushes up: the dab's centre now shows what lay below it.
			var push = new LiquifyPushLeft { radAngle = Math.Atan2(0, 1) - Math.PI / 2 };
			push.info.Int1 = 100;
			using (var org = Filled(60, 60, Red))
			using (var dab = Filled(40, 40, Red))
			using (push.Move(dab, org, map, 10, 10))
			{
				Assert.True(map[30, 30, 1] > 32);
				// The sideways push must leave x at 30 to six decimal places.
				Assert.Equal(30, map[30, 30, 0], 6);
			}
		}

		[Fact]
		public void MazeGeneratorDrawsWallsOnTheGround()
		{
			var maze = new MazeGenerator();
			// Int1 10 sets the maze for the 100 × 80 picture, and Color1 the wall colour.
			maze.info.Int1 = 10;
			maze.info.Color1 = Blue;
			using (var src = RedBlue(100, 80))
			using (var r = maze.Apply(src))
			{
				// Walls and ground only: the picture's red does not show.
				int walls = 0, ground = 0, red = 0;
				for (int x = 0; x < 100; x++) for (int y = 0; y < 80; y++)
				{
					Color c = r.GetPixel(x, y);
					if (Same(Blue, c)) walls++;
					else if (Same(Color.White, c)) ground++;
					else if (c.R > 128 && c.B < 128) red++;
				}
				// Of the 8000 pixels, more than 500 must be wall and more than 3000 white ground.
				Assert.True(walls > 500 && ground > 3000);
				Assert.Equal(0, red);
			}
		}
	}
}
