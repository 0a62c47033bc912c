/*
 * Exercises the pop-art painting tools on small synthetic bitmaps and checks chosen pixels after
 * each step. Most tests make two copies of one picture: one is kept as the original and the other
 * is painted on. A tool is driven like a stroke: set Start, move FillSize (a square tip made by
 * Tip), and call Apply once per dab. Picture and Stripes supply known layouts, Brush replays a
 * stroke of dabs, and Changed counts altered pixels inside and outside the tip. The last two tests
 * drive Windows Forms controls directly and check that their changes reach the filter settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using FotoviewLibrary;
using PopArtLibrary;
using Xunit;

namespace Tests.PopArt
{
	public class ToolsTests
	{
		// A 64 x 64 picture: the left half black, the right half white with a red square at the
		// top right.
		static Bitmap Picture()
		{
			// Format32bppArgb gives each pixel its own alpha channel, which the eraser tests read
			// back.
			var bm = new Bitmap(64, 64, PixelFormat.Format32bppArgb);
			using (var g = Graphics.FromImage(bm))
			{
				g.Clear(Color.White);
				// The black half covers x 0..31, so x 32 and up stay white. The red square spans x
				// 44..55 and y 4..15.
				g.FillRectangle(Brushes.Black, 0, 0, 32, 64);
				g.FillRectangle(Brushes.Red, 44, 4, 12, 12);
			}
			return bm;
		}

		/// <summary>
		/// A square of side d centred on x, y, with halving rounded down. For example, Tip(32, 40,
		/// 20) covers x 22..41 and y 30..49.
		/// </summary>
		static Rectangle Tip(int x, int y, int d) { return new Rectangle(x - d / 2, y - d / 2, d, d); }

		[Fact]
		public void EraserClearsTheTipWithAFeatheredRimAndLeavesTheRest()
		{
			Bitmap org = Picture(), img = Picture();
			// The eraser is built before any stroke starts, so the first Apply must leave every
			// pixel as it was.
			var eraser = new Eraser(EffectType.Original, BrushTipType.ROUND, 50, 0, Color.White, Tip(32, 40, 20), null);
			eraser.Apply(img, org);
			Assert.Equal(255, img.GetPixel(32, 40).A);	// no stroke started: nothing happens

			eraser.Start = true;
			eraser.Apply(img, org);
			// At the centre alpha drops to 1, not 0. Nine pixels out, just inside the radius of
			// 10, it lies between 1 and 255. Twelve pixels above is outside the tip, and the far
			// corner is untouched.
			Assert.Equal(1, img.GetPixel(32, 40).A);
			int rim = img.GetPixel(32 + 9, 40).A;
			Assert.InRange(rim, 2, 254);
			Assert.Equal(255, img.GetPixel(32, 40 - 12).A);
			Assert.Equal(255, img.GetPixel(5, 5).A);

			// Alpha is only ever lowered: a softer dab does not bring the centre back.
			eraser.Hardness = 0;
			eraser.Apply(img, org);
			Assert.Equal(1, img.GetPixel(32, 40).A);
		}

		[Fact]
		public void EraserExErasesOnlyColoursWithinToleranceOfTheChosenColour()
		{
			Bitmap org = Picture(), img = Picture();
			// The tip straddles the black–white border at x 32, so both colours lie under it.
			// Black differs from (10, 10, 10) by 10 per channel, and white by 245.
			var eraser = new Eraser(EffectType.ERASER_EX, BrushTipType.ROUND, 100, 20, Color.FromArgb(10, 10, 10), Tip(32, 40, 20), null) { Start = true };
			eraser.Apply(img, org);
			Assert.Equal(1, img.GetPixel(28, 40).A);	// black lies within 20 of (10, 10, 10)
			Assert.Equal(255, img.GetPixel(36, 40).A);	// white does not
		}

		[Fact]
		public void SmudgeDragsTheColourAlongTheStroke()
		{
			Bitmap org = Picture(), img = Picture();
			// The first dab covers x 16..31, wholly in the black half, so the white pixel at x 34
			// lies outside it.
			var smudge = new SmudgeTool(BrushTipType.Round, 80, Tip(24, 40, 16)) { Start = true };
			smudge.Apply(img, org);
			Assert.Equal(Color.White.ToArgb(), img.GetPixel(34, 40).ToArgb());	// the first dab only takes the position
			// Dabs at 28, 32 and 36 step the tip right 4 pixels at a time. This drags black into
			// the white half until x 34 falls below red 200.
			for (int x = 28; x <= 36; x += 4)
			{
				smudge.FillSize = Tip(x, 40, 16);
				smudge.Apply(img, org);
			}
			Assert.True(img.GetPixel(34, 40).R < 200);
			// Pixels far from the stroke keep their colour on both sides of the border.
			Assert.Equal(Color.White.ToArgb(), img.GetPixel(60, 60).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), img.GetPixel(4, 40).ToArgb());
		}

		[Fact]
		public void PaintBucketFillsByFloodModeWithinTolerance()
		{
			var img = new Bitmap(40, 20, PixelFormat.Format32bppArgb);
			using (var g = Graphics.FromImage(img))
			{
				g.Clear(Color.White);
				g.FillRectangle(new SolidBrush(Color.FromArgb(200, 0, 0)), 2, 2, 8, 8);
				g.FillRectangle(new SolidBrush(Color.FromArgb(210, 0, 0)), 20, 2, 8, 8);	// 10 away, not touching
				g.FillRectangle(new SolidBrush(Color.FromArgb(240, 0, 0)), 30, 2, 8, 8);	// 40 away
			}
			// All three fills start inside the (200, 0, 0) square with tolerance 15. The (210, 0,
			// 0) square is 10 away and the (240, 0, 0) square is 40 away. The last fill runs at 50
			// instead of 100.
			Bitmap continuous = new PaintBucket(new Point(5, 5), Color.Blue, FloodModeType.CONTINUOUS, 15, 100, false).Apply(img);
			Bitmap whole = new PaintBucket(new Point(5, 5), Color.Blue, FloodModeType.COLORDIST, 15, 100, false).Apply(img);
			Bitmap half = new PaintBucket(new Point(5, 5), Color.Blue, FloodModeType.Diff, 15, 50, false).Apply(img);

			Assert.Equal(Color.Blue.ToArgb(), continuous.GetPixel(5, 5).ToArgb());
			Assert.Equal(210, continuous.GetPixel(24, 5).R);	// within tolerance but not connected
			Assert.Equal(Color.Blue.ToArgb(), whole.GetPixel(24, 5).ToArgb());
			Assert.Equal(240, whole.GetPixel(34, 5).R);		// beyond tolerance
			Assert.Equal(Color.White.ToArgb(), whole.GetPixel(15, 15).ToArgb());
			// At 50 the fill is an even mix of red and blue: red 200/2 = 100, and blue 255/2 = 127
			// after truncation.
			Assert.Equal(Color.FromArgb(100, 0, 127).ToArgb(), half.GetPixel(5, 5).ToArgb());
		}

		[Fact]
		public void SpotHealingFillsTheMaskedSpotFromItsSurroundings()
		{
			Bitmap img = Picture();
			// An 8-pixel black spot in the white half. The larger black ellipse in the mask
			// (42..53) marks the area to heal.
			using (var g = Graphics.FromImage(img)) g.FillEllipse(Brushes.Black, 44, 36, 8, 8);
			var mask = new Bitmap(64, 64, PixelFormat.Format32bppArgb);
			using (var g = Graphics.FromImage(mask))
			{
				g.Clear(Color.White);
				g.FillEllipse(Brushes.Black, 42, 34, 12, 12);
			}
			var heal = new SpotHealingBrush { MaskImage = mask };
			heal.info.Int1 = 100;
			Bitmap result = heal.Apply(img);
			Assert.True(result.GetPixel(48, 40).R > 200);
			Assert.Equal(Color.Red.ToArgb(), result.GetPixel(50, 10).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), result.GetPixel(10, 40).ToArgb());
		}
			// The filter the effect brush paints in the tests: all blue.
		class Blue : Filter
		{
			/// <summary>
			/// Images.Filled gives a one-colour picture of the source size, so any pixel the brush
			/// takes from the effect turns blue.
			/// </summary>
			public override Bitmap Apply(Bitmap srcImg) { return Images.Filled(srcImg.Width, srcImg.Height, Color.Blue); }
		}

		/// <summary>
		/// Replays a stroke on a clone of the original, which is Picture unless one is passed. Dabs
		/// run from x to x + dx in steps of 2, each with a tip of side d, so dx 0 gives a single
		/// dab.
		/// </summary>
		static Bitmap Brush(Effectbrush brush, int x, int y, int d, int dx = 0, Bitmap org = null)
		{
			org = org ?? Picture();
			Bitmap img = MyImage.Clone(org);
			brush.Start = true;
			for (int i = 0; i <= dx; i += 2)
			{
				brush.FillSize = Tip(x + i, y, d);
				brush.Apply(img, org);
			}
			return img;
		}

		[Fact]
		public void EffectBrushPaintsItsEffectThroughTheTipWithHardnessFallOff()
		{
			// At default hardness the centre and the pixel 8 out become fully blue. The pixel 12
			// out, past the radius of 10, stays white, and far pixels in both halves keep their
			// colour.
			Bitmap hard = Brush(new Effectbrush(EffectType.EffectBrush) { Filter = new Blue() }, 48, 40, 20);
			Assert.Equal(Color.Blue.ToArgb(), hard.GetPixel(48, 40).ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), hard.GetPixel(48 + 8, 40).ToArgb());
			Assert.Equal(Color.White.ToArgb(), hard.GetPixel(48 + 12, 40).ToArgb());
			Assert.Equal(Color.White.ToArgb(), hard.GetPixel(60, 60).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), hard.GetPixel(4, 4).ToArgb());

			// Softer: the centre takes hardness^1.5/1000 of the effect (0.35 at 50), less toward the rim.
			Bitmap soft = Brush(new Effectbrush(EffectType.EffectBrush) { Filter = new Blue(), Hardness = 50 }, 48, 40, 20);
			// 50^1.5/1000 ≈ 0.354, so the centre's red falls from 255 to about 255 × (1 − 0.354) ≈
			// 165. Seven pixels out, the effect is weaker and red stays higher.
			Assert.InRange(soft.GetPixel(48, 40).R, 160, 170);
			Assert.InRange(soft.GetPixel(48 + 7, 40).R, 171, 254);
		}

		[Fact]
		public void PaintingBrushAndCloneStampPaintTheirImageAtTheTip()
		{
			var texture = Images.Filled(64, 64, Color.Lime);
			Bitmap painted = Brush(new Effectbrush(EffectType.PaintingBrush) { Image = texture }, 48, 40, 20);
			Assert.Equal(Color.Lime.ToArgb(), painted.GetPixel(48, 40).ToArgb());
			Assert.Equal(Color.White.ToArgb(), painted.GetPixel(60, 60).ToArgb());

			// The clone stamp paints what lies at the offset start1 - start2: here the red square.
			var clone = new Effectbrush(EffectType.CloneStamp) { Image = Picture(), cloneStampStartpoint1 = new Point(50, 10), cloneStampStartpoint2 = new Point(48, 40) };
			Bitmap cloned = Brush(clone, 48, 40, 8);
			Assert.Equal(Color.Red.ToArgb(), cloned.GetPixel(48, 40).ToArgb());
			Assert.Equal(Color.White.ToArgb(), cloned.GetPixel(48, 50).ToArgb());
		}

		// Vertical stripes 4 pixels wide, black and white.
		static Bitmap Stripes()
		{
			var bm = Images.Filled(64, 64, Color.White);
			using (var g = Graphics.FromImage(bm))
				for (int x = 0; x < 64; x += 8) g.FillRectangle(Brushes.Black, x, 0, 4, 64);
			return bm;
		}

		// The number of pixels that differ from the stripes inside the square of side d around
		// x, y, and outside it.
		static int[] Changed(Bitmap img, int x, int y, int d)
		{
			// The inner region reaches d/2 + 1 from the centre on each axis, one pixel beyond the
			// tip, so spill at the tip's edge counts as inside.
			Bitmap org = Stripes();
			var changed = new int[2];
			for (int i = 0; i < 64; i++)
				for (int j = 0; j < 64; j++)
					if (img.GetPixel(i, j) != org.GetPixel(i, j))
						changed[Math.Abs(i - x) <= d / 2 + 1 && Math.Abs(j - y) <= d / 2 + 1 ? 0 : 1]++;
			return changed;
		}

		[Fact]
		public void LiquifyBrushesMoveThePixelsAroundThePointOnly()
		{
			foreach (Filter liquify in new Filter[] { new LiquifyGrow(), new LiquifyRotate(), new LiquifyMove() })
			{
				// Each liquify filter, at hardness 80 on the stripes, must change more than 40
				// pixels near the tip and none beyond it.
				var brush = new Effectbrush(EffectType.EffectBrush) { Hardness = 80, Filter = liquify };
				bool move = liquify is LiquifyMove;
				// LiquifyMove gets dabs from x 30 to 38, whose tips span x 20..47. The checked
				// square is therefore centred at 34 and widened to 28.
				Bitmap img = Brush(brush, 30, 30, 20, move ? 8 : 0, Stripes());
				int[] changed = Changed(img, move ? 34 : 30, 30, move ? 28 : 20);
				Assert.True(changed[0] > 40, liquify.GetType().Name + " moved " + changed[0]);
				Assert.Equal(0, changed[1]);
			}
		}

		[Fact]
		public void BulgeAndHealingBrushWorkInsideTheTip()
		{
			var bulge = new Effectbrush(EffectType.EffectBrush) { Filter = new Bulge() };
			// The bulge filter is held to the same bounds as the liquify brushes: a single dab at
			// (30, 30) with a tip of 20.
			int[] changed = Changed(Brush(bulge, 30, 30, 20, 0, Stripes()), 30, 30, 20);
			Assert.True(changed[0] > 40);
			Assert.Equal(0, changed[1]);

			Bitmap spot = Images.Filled(64, 64, Color.White);
			using (var g = Graphics.FromImage(spot))
			{
				// A 5-pixel black spot under the tip, and a black band at the left edge well
				// outside it.
				g.FillEllipse(Brushes.Black, 28, 28, 5, 5);
				g.FillRectangle(Brushes.Black, 0, 0, 8, 64);
			}
			var heal = new Effectbrush(EffectType.EffectBrush) { Filter = new HealingBrush() };
			Bitmap healed = Brush(heal, 30, 30, 20, 0, spot);
			Assert.True(healed.GetPixel(30, 30).R > 40);	// the spot takes the colour around it
			Assert.Equal(Color.Black.ToArgb(), healed.GetPixel(4, 30).ToArgb());
		}

		/// <summary>
		/// Searches the whole control tree. Because of the [0], it throws if no control has that
		/// name.
		/// </summary>
		static T Find<T>(Control form, string name) where T : Control { return (T)form.Controls.Find(name, true)[0]; }

		static Bitmap Snapshot(Control control)
		{
			var bm = new Bitmap(control.Width, control.Height);
			// Renders the control as it is drawn, so two snapshots can be compared pixel by pixel.
			control.DrawToBitmap(bm, new Rectangle(0, 0, bm.Width, bm.Height));
			return bm;
		}

		[Fact]
		public void MazeFromClipArtFormsControlsChangeTheFilterAndItsPreview()
		{
			var clipArt = new List<ClipArtItem>();
			foreach (char c in "AB") clipArt.Add(new ClipArtItem(FontFamily.GenericSansSerif.Name, c, Color.Black));
			// The form gets two single-character clip-art items, 'A' and 'B', in the generic
			// sans-serif font.
			using (var form = new MazeFromClipArtForm(new StaticVariables(default(ProgramType), ""), null, clipArt))
			{
				var maze = new MazeFromClipArt();
				form.Image = Picture();
				form.Filter = maze;
				form.Show();
				var slider = Find<MyTrackbar>(form, "trackBar1");
				var preview = Find<Preview>(form, "preview");
				// After the filter is set and the form is shown, the slider must already show the
				// filter's Int1.
				Assert.Equal(maze.info.Int1, slider.Value);
				Assert.Equal(Color.FromArgb(144, 53, 114).ToArgb(), Find<Button>(form, "button2").BackColor.ToArgb());
				Bitmap before = Snapshot(preview);

				// Each control change must write straight into maze.info. The slider sets Int1,
				// the clip-art index sets Int3, the checkbox sets Bool2 and the button colour sets
				// Color1.
				slider.Value = 6;
				Find<ComboBox>(form, "listClipArt").SelectedIndex = 1;
				Find<CheckBox>(form, "checkBox2").Checked = false;
				Find<Button>(form, "button1").BackColor = Color.Yellow;
				Assert.Equal(6, maze.info.Int1);
				Assert.Equal(1, maze.info.Int3);
				Assert.False(maze.info.Bool2);
				Assert.Equal(Color.Yellow.ToArgb(), maze.info.Color1.ToArgb());
				Bitmap after = Snapshot(preview);
				int differ = 0;
				// Samples every other pixel in each direction. More than 100 differing samples
				// shows that the preview was redrawn.
				for (int x = 0; x < after.Width; x += 2)
					for (int y = 0; y < after.Height; y += 2)
						if (after.GetPixel(x, y) != before.GetPixel(x, y)) differ++;
				Assert.True(differ > 100);
				// The form keeps the same filter object rather than replacing it.
				Assert.Same(maze, form.Filter);
			}
		}

		[Fact]
		public void RetroPenStampsItsShapesAlongTheStroke()
		{
			Bitmap org = Picture(), img = Picture();
			// FillSize is set but Start is not, so Apply must leave the black pixel at (12, 40).
			var pen = new RetroPen { FillSize = Tip(12, 40, 8) };
			pen.Apply(img, org);
			Assert.Equal(Color.Black.ToArgb(), img.GetPixel(12, 40).ToArgb());	// no stroke started

			pen.Start = true;
			pen.Apply(img, org);
			// A second dab 12 pixels to the right. The pixel at 18, between the two dabs, must
			// change too, so shapes are laid along the path. Ten pixels below the path stays
			// black.
			pen.FillSize = Tip(24, 40, 8);
			pen.Apply(img, org);
			foreach (int x in new[] { 12, 18, 24 })
				Assert.NotEqual(Color.Black.ToArgb(), img.GetPixel(x, 40).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), img.GetPixel(12, 50).ToArgb());
			Assert.Equal(Color.White.ToArgb(), img.GetPixel(60, 60).ToArgb());
		}

		class Tiles : TessellationControl
		{
			/// <summary>
			/// Click sends a press and a release at one point through the protected mouse handlers,
			/// as a real click would.
			/// </summary>
			public Tiles() : base(new Container()) { }
			public void Click(int x, int y, MouseButtons button)
			{
				OnMouseDown(new MouseEventArgs(button, 1, x, y, 0));
				OnMouseUp(new MouseEventArgs(button, 1, x, y, 0));
			}
		}

		[Fact]
		public void TessellationControlPencilAndBucketPaintTilesThatReachTheFilter()
		{
			// The left button paints LeftColor and the right button paints RightColor.
			using (var tiles = new Tiles { Size = new Size(124, 124), effectType = EffectType.Squares, LeftColor = Color.Red, RightColor = Color.Blue })
			{
				int changes = 0;
				tiles.ValuesChanged += (s, e) => changes++;
				// ValuesChanged counts only real changes: this click and the later bucket fill,
				// giving 2.
				tiles.Click(20, 20, MouseButtons.Left);	// pencil: the cell under the mouse
				tiles.Click(25, 25, MouseButtons.Left);	// same cell, same colour: no change
				Assert.Equal(Color.Red.ToArgb(), tiles.colors[0, 0].ToArgb());
				Assert.Equal(Color.White.ToArgb(), tiles.colors[1, 0].ToArgb());
				tiles.tool = 1;
				// Cell [0, 0] is already red, so the bucket fill leaves it red.
				tiles.Click(80, 80, MouseButtons.Right);	// bucket: every white cell
				Assert.Equal(Color.Blue.ToArgb(), tiles.colors[3, 0].ToArgb());
				Assert.Equal(Color.Red.ToArgb(), tiles.colors[0, 0].ToArgb());
				Assert.Equal(2, changes);

				// The cell colours and tile size are copied into the filter one cell at a time.
				// The picture should then show red at the top left and blue further right.
				var tessellation = new Tessellation(EffectType.Tessellation_Squares);
				tessellation.info.Int1 = 1;
				tessellation.info.List1 = tiles.TileSize;
				for (int x = 0; x < TessellationControl.MAX_SIZE; x++)
					for (int y = 0; y < TessellationControl.MAX_SIZE; y++)
						tessellation.info.SetColor1(tiles.colors[x, y], x, y);
				Bitmap result = tessellation.Apply(Picture());
				Assert.Equal(Color.Red.ToArgb(), result.GetPixel(4, 4).ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), result.GetPixel(60, 4).ToArgb());
			}
		}
	}
}
