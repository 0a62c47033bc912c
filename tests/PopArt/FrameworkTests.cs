/*
 * Tests the filter framework through TwoLevels, a small Filter subclass whose declared parameters
 * and white-brushing Apply make each rule easy to observe. The rules covered are the slot layout
 * picked by FilterInfo.Initialize, value clamping, preset strings, cloning, brush mixing, Apply by
 * reference, edge sampling, XML round trips and preset names. Images builds the filled, split and
 * ramp bitmaps and the colour comparisons that the other PopArt test files import statically.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;
using Xunit;

namespace Tests.PopArt
{
	public class FrameworkTests
	{
		/// <summary>
		/// Every name and unit slot uses this one value, so each reported parameter name reads
		/// "Size", as the preset names checked at the end show.
		/// </summary>
		const LanguageItem L = LanguageItem.Size;

		/// <summary>
		/// TwoLevels declares Int1 as 20 in 0–100 px, Int2 as 5 in 0–10 and a bool, and puts a
		/// colour in the fifth slot. Its Apply brushes a white picture of the source's size over
		/// the source, so opacity and brush effects show as black-to-white mixes.
		/// </summary>
		class TwoLevels : Filter
		{
			public override void Init()
			{
				effectType = EffectType.Pacman;
				info.Initialize(effectType, false, false, true,
					new IntParameter(L, 20, 0, 100, L, "px"), new IntParameter(L, 5, 0, 10, L, ""),
					new BoolParameter(L, false, L), null, new ColorParameter(L, Color.Red, L));
			}
			public TwoLevels() { Init(); }
			public override IFilter Clone() { return Clone(new TwoLevels()); }
			public override Bitmap Apply(Bitmap srcImg) { return ApplyBrush(srcImg, Images.Filled(srcImg.Width, srcImg.Height, Color.White)); }
			public override int GetParamCount() { return 3; }
			/// <summary>
			/// Preset index sets Int1 to 10 times the index and turns Bool1 on only for index 2.
			/// Index 2 gives 20 and on; index 1 gives 10 and off.
			/// </summary>
			public override void SetParam(int index) { info.Int1 = 10 * index; info.Bool1 = index == 2; }
			/// <summary>
			/// SetParam runs first, so asking for a preset's name also applies that preset to the
			/// filter.
			/// </summary>
			public override string GetParamName(int language, int index) { SetParam(index); return info.TextInt1Bool1(language); }
		}

		[Fact]
		public void InitializeArityDecidesTheSlots()
		{
			var info = new FilterInfo();
			// 9 arguments with an int in the second place: (I, I, B, B, C) as Snow declares it.
			info.Initialize(EffectType.Pacman, false, true, true, new IntParameter(L, 2, 1, 10, L), new IntParameter(L, 8, 1, 20, L), null, null, new ColorParameter(L, Color.White, L));
			Assert.Equal(8, info.Int2);
			Assert.Equal(Color.White, info.Color1);
			// 9 arguments with a bool second: (I, B, B, C, C) as NeonArt and PacMan declare it.
			info.Initialize(EffectType.Pacman, false, true, true, new IntParameter(L, 2, 1, 10, L), new BoolParameter(L, true, L), null, null, new ColorParameter(L, Color.Blue, L));
			Assert.True(info.Bool1);
			Assert.Equal(Color.Blue, info.Color2);
			// Initializing again on the same info clears slots filled by the earlier call, so the
			// second int from the first layout is gone.
			Assert.Null(info.intPar[1]);
			// 15 arguments: 2 ints, 6 bools, 2 colours and the points.
			var points = new PointF[4, 1];
			info.Initialize(EffectType.Pacman, false, true, true, null, null, null, null, null, null, null, null, new ColorParameter(L, Color.Red, L), new ColorParameter(L, Color.Lime, L), points);
			Assert.Equal(Color.Lime, info.Color2);
			// The array is kept by reference, not copied.
			Assert.Same(points, info.points);
			// 26 arguments: 5 ints, 5 bools, 5 colours, 3 lists, the text and the font.
			info.Initialize(EffectType.Pacman, false, true, true, null, null, null, null, null, null, null, null, null, null, null, null, null, null, new ColorParameter(L, Color.Red, L),
				null, null, new ListParameter(L, 1, 0, 3, L, ""), new StringParameter(L, "text", L), "Tahoma", 10, FontStyle.Bold);
			Assert.Equal(Color.Red, info.Color5);
			Assert.Equal(1, info.List3);
			Assert.Equal("text", info.String1);
			Assert.Equal("Tahoma", info.FamilyName);
			Assert.Equal(FontStyle.Bold, info.fontStyle);
			// 22 arguments end with the size of the per-cell colour grid.
			info.Initialize(EffectType.Pacman, false, true, true, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, 7);
			// The last argument sets the grid's first dimension, here 7.
			Assert.Equal(7, info.colors1.GetLength(0));
		}

		[Fact]
		public void DeclaredValuesStayInRangeUndeclaredOnesHoldAnything()
		{
			var f = new TwoLevels();
			f.info.Int1 = 500;
			// 500 is clamped to the declared maximum of 100.
			Assert.Equal(100, f.info.Int1);
			f.info.intPar[0].Maximum = 50;
			// Assigning the value back sends it through the setter again, which applies the new
			// maximum of 50.
			f.info.Int1 = f.info.Int1;
			Assert.Equal(50, f.info.Int1);
			// Int3 has no declared parameter, so any value, even a negative one, is stored as
			// given.
			f.info.Int3 = -7;
			Assert.Equal(-7, f.info.Int3);
			// A preset string fills the declared parameters in order, skipping kinds that do not fit.
			f.info.Open("30;4;#0000ff");
			Assert.Equal(new[] { 30, 4 }, new[] { f.info.Int1, f.info.Int2 });
			// The colours are compared by ARGB because Color equality also compares names.
			Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), f.info.Color1.ToArgb());
		}

		[Fact]
		public void CloneCopiesTheValuesIntoItsOwnParameters()
		{
			var f = new TwoLevels();
			f.info.Int1 = 33;
			f.info.Color1 = Color.Green;
			f.brushIndex = 1;
			var c = (TwoLevels)f.Clone();
			Assert.Equal(33, c.info.Int1);
			Assert.Equal(Color.Green, c.info.Color1);
			Assert.Equal(1, c.brushIndex);
			c.info.Int1 = 1;
			// The clone's parameters are its own, so changing the clone leaves the original at 33.
			Assert.Equal(33, f.info.Int1);
		}

		[Fact]
		public void ApplyBrushMixesByOpacityAndBrushMask()
		{
			var f = new TwoLevels();
			using (var black = Images.Filled(20, 20, Color.Black))
			{
				f.info.Opacity = 25;
				// White over black at 25 % opacity gives about 255 × 0.25 = 64 in each channel.
				using (var r = f.Apply(black)) Assert.InRange(r.GetPixel(5, 5).R, 62, 66);
				// Brush 1 inverted keeps the result in the middle and the source at the rim.
				f.info.Opacity = 100;
				f.brushIndex = 1;
				f.brushInvert = true;
				using (var r = f.Apply(black))
				{
					Assert.True(r.GetPixel(10, 10).R > 230);
					Assert.True(r.GetPixel(0, 0).R < 10);
				}
				// A result of another size is handed back untouched.
				using (var small = Images.Filled(5, 5, Color.White))
					Assert.Same(small, f.ApplyBrush(black, small));
			}
		}

		[Fact]
		public void ApplyRefReplacesAndDisposesTheBitmap()
		{
			var f = new TwoLevels();
			var img = Images.Filled(4, 4, Color.Black);
			var old = img;
			f.Apply(ref img);
			Assert.NotSame(old, img);
			Assert.Equal(255, img.GetPixel(1, 1).R);
			// The old bitmap has been disposed, so reading a pixel from it throws.
			Assert.Throws<ArgumentException>(() => old.GetPixel(0, 0));
			img.Dispose();
		}

		[Fact]
		public unsafe void ClampBicubicRepeatsTheEdgeAndKeepsPixels()
		{
			using (var img = Images.Filled(4, 4, Color.Black))
			{
				img.SetPixel(0, 0, Color.FromArgb(255, 200, 100, 50));
				img.SetPixel(3, 3, Color.White);
				var data = img.LockBits(new Rectangle(0, 0, 4, 4), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				byte* dst = stackalloc byte[4];
				var f = new TwoLevels();
				// A point outside the picture is clamped to the nearest pixel, here (0, 0). The
				// bytes come out in B, G, R, A order, giving 50, 100, 200, 255.
				f.ClampBicubic(4, 4, -3.5, -9, dst, (byte*)data.Scan0, data.Stride);
				Assert.Equal(new byte[] { 50, 100, 200, 255 }, new[] { dst[0], dst[1], dst[2], dst[3] });
				// (7, 3) clamps to the white pixel at (3, 3), so red is 255.
				f.ClampBicubic(4, 4, 7, 3, dst, (byte*)data.Scan0, data.Stride);
				Assert.Equal(255, dst[2]);
				Filter.ClampBilinear(4, 4, 2.5, 3, dst, (byte*)data.Scan0, data.Stride);
				// Halfway between black (2, 3) and white (3, 3), the mix gives about 127.
				Assert.InRange(dst[1], 126, 129);
				img.UnlockBits(data);
			}
		}

		[Fact]
		public void SavedFilterXmlLoadsBack()
		{
			var f = new TwoLevels();
			// The colour text is read as R, G, B; the BaseData element carries the opacity and
			// brush settings.
			f.Open("<Filter name=\"TwoLevels\"><FilterData><Int><Int1 name=\"Size\">9</Int1></Int><Color><Color1 name=\"Size\">255,128,0</Color1></Color>"
				+ "<BaseData><Opacity>40</Opacity><BrushIndex>1</BrushIndex><BrushInvert>True</BrushInvert></BaseData></FilterData><CustomData /></Filter>");
			Assert.Equal(9, f.info.Int1);
			Assert.Equal(Color.FromArgb(255, 128, 0), f.info.Color1);
			Assert.Equal(new object[] { 40, 1, true }, new object[] { f.info.Opacity, f.brushIndex, f.brushInvert });
			// Saved inside another filter's data and read into a fresh one.
			var doc = new System.Xml.XmlDocument();
			doc.AppendChild(doc.CreateElement("CustomData"));
			// The first argument picks the direction: true writes f under "Inner" and false reads
			// that element into g.
			XML.SetFilter(true, doc, doc.DocumentElement, "Inner", f);
			var g = new TwoLevels();
			XML.SetFilter(false, doc, doc.DocumentElement, "Inner", g);
			Assert.Equal(new object[] { 9, f.info.Color1, 40, true }, new object[] { g.info.Int1, g.info.Color1, g.info.Opacity, g.brushInvert });
		}

		[Fact]
		public void PresetNameAppliesThePreset()
		{
			var f = new TwoLevels();
			// Index 2 gives Int1 = 20 with unit px and Bool1 on, and both names read "Size".
			Assert.Equal("Size = 20 px, Size = on", f.GetParamName(0, 2));
			Assert.Equal(20, f.info.Int1);
			Assert.Equal("Size = 10 px, Size = off", f.GetParamName(0, 1));
		}
	}

	static class Images
	{
		public static Bitmap Filled(int w, int h, Color c)
		{
			var bm = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			// Pictures from files carry a resolution; new bitmaps under libgdiplus have none.
			bm.SetResolution(96, 96);
			using (var g = Graphics.FromImage(bm)) g.Clear(c);
			return bm;
		}
		/// <summary>Left half black, right half white.</summary>
		public static Bitmap Halves(int w, int h)
		{
			var bm = Filled(w, h, Color.White);
			// The black half has w / 2 columns, rounded down, so for w = 5 only columns 0 and 1
			// are black.
			using (var g = Graphics.FromImage(bm)) g.FillRectangle(Brushes.Black, 0, 0, w / 2, h);
			return bm;
		}
		/// <summary>Grey from black at the left to white at the right.</summary>
		public static Bitmap Ramp(int w, int h)
		{
			var bm = Filled(w, h, Color.Black);
			// v = x × 255 / (w − 1). For w = 256 each column has its own level from 0 to 255; for
			// w = 64, x = 63 gives 255.
			for (int x = 0; x < w; x++) for (int y = 0; y < h; y++) { int v = x * 255 / (w - 1); bm.SetPixel(x, y, Color.FromArgb(v, v, v)); }
			return bm;
		}
		public static bool Same(Color a, Color b, int tolerance = 0)
		{
			// The tolerance applies to each channel separately, alpha included.
			return Math.Abs(a.R - b.R) <= tolerance && Math.Abs(a.G - b.G) <= tolerance && Math.Abs(a.B - b.B) <= tolerance && Math.Abs(a.A - b.A) <= tolerance;
		}
		public static int Colors(Bitmap bm)
		{
			var set = new System.Collections.Generic.HashSet<int>();
			// Each distinct ARGB value counts once, so the result is the number of different
			// colours in the picture.
			for (int x = 0; x < bm.Width; x++) for (int y = 0; y < bm.Height; y++) set.Add(bm.GetPixel(x, y).ToArgb());
			return set.Count;
		}
	}
}
