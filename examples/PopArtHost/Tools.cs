//===========================================================================================
// The host's part for the plug-in's tools and its two pieces of UI:
//   PopArtHost <tool> <input image> <output png> <x> <y> [<size>]
//     applies a brush, pen or point tool at x, y with a tip of size pixels (default 60).
//     Brushes and pens are drawn as a short stroke through the point, left to right.
//     tool: Eraser, EraserEx (erases the colours near the one at the point), SmudgeTool,
//       RetroPen, SpotHealingBrush, PaintBucket[=CONTINUOUS|COLORDIST|Diff] (paints red),
//       PaintingBrush=<texture image>, CloneStamp[=<x>,<y>] (x, y gets what lies there; by
//       default one size to the left), or an effect the effect brush paints: an EffectType
//       name or number of the registry, or a filter class of the plug-in (HealingBrush, Bulge,
//       LiquifyGrow, LiquifyMove, LiquifyRotate, ...).
//   PopArtHost MazeFromClipArtForm <input image> <output png>
//   PopArtHost TessellationControl[=Squares|Honeycombs] <input image> <output png>
//   PopArtHost Fractals|Graphing <input image> <output png>
//     opens the dialog, a form holding the control, or the tool's window, and applies the
//     filter it hands back.
//===========================================================================================
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using FotoviewLibrary;
using PopArtLibrary;

namespace PopArtHost
{
	static partial class Program
	{
		const int HARDNESS = 60;
		const int TOLERANCE = 32;

		//===========================================================================================
		static partial void Tools(string[] args, ref int result)
		{
			string tool = args.Length > 0 ? args[0] : "", option = null;
			int eq = tool.IndexOf('=');
			if (eq >= 0)
			{
				option = tool.Substring(eq + 1);
				tool = tool.Substring(0, eq);
			}
			int x = 0, y = 0, size = 60;
			bool dialog = args.Length == 3 && (tool == "MazeFromClipArtForm" || tool == "TessellationControl" || tool == "Fractals" || tool == "Graphing");
			if (!dialog && (args.Length < 5 || args.Length > 6 || !int.TryParse(args[3], out x) || !int.TryParse(args[4], out y) || (args.Length == 6 && !int.TryParse(args[5], out size))))
			{
				// Not a tool's arguments: the usage of the effects follows these lines.
				if (args.Length != 3)
				{
					Console.Error.WriteLine("PopArtHost <tool> <input image> <output png> <x> <y> [<size>]");
					Console.Error.WriteLine("PopArtHost MazeFromClipArtForm|TessellationControl[=Squares|Honeycombs]|Fractals|Graphing <input image> <output png>");
				}
				return;
			}

			result = 1;
			Bitmap org = MyImage.FromFile(args[1]);
			if (org == null)
			{
				Console.Error.WriteLine("Cannot read: " + args[1]);
				return;
			}
			Bitmap img = dialog ? Dialog(tool, option, org, args[2]) : Apply(tool, option, org, x, y, size);
			if (img == null) return;
			img.Save(args[2], ImageFormat.Png);
			result = 0;
		}
		//===========================================================================================
		static Bitmap Apply(string tool, string option, Bitmap org, int x, int y, int size)
		{
			if (tool == "PaintBucket")
			{
				FloodModeType mode = FloodModeType.CONTINUOUS;
				if (option == null || Enum.TryParse(option, out mode))
					return new PaintBucket(new Point(x, y), Color.Red, mode, TOLERANCE, 100, false).Apply(org);
				Console.Error.WriteLine("No tool: " + tool + "=" + option);
				return null;
			}
			if (tool == "SpotHealingBrush")
			{
				// The mask marks the spot to heal in black on white.
				Bitmap mask = MyImage.NewImage(org, Color.White);
				using (Graphics g = Graphics.FromImage(mask)) g.FillEllipse(Brushes.Black, Utility.RectangleFromCenter(x, y, size));
				return new SpotHealingBrush { MaskImage = mask }.Apply(org);
			}

			Filter brush;
			Action<Rectangle> place;
			if (tool == "SmudgeTool")
			{
				SmudgeTool smudge = new SmudgeTool(BrushTipType.Round, HARDNESS, Rectangle.Empty) { Start = true };
				brush = smudge;
				place = r => smudge.FillSize = r;
			}
			else if (tool == "RetroPen")
			{
				RetroPen pen = new RetroPen { Start = true };
				brush = pen;
				place = r => pen.FillSize = r;
			}
			else
			{
				BasicBrush basic = Brush(tool, option, org, x, y, size);
				if (basic == null)
				{
					Console.Error.WriteLine("No tool: " + tool + (option == null ? "" : "=" + option));
					return null;
				}
				basic.Start = true;
				brush = basic;
				place = r => basic.FillSize = r;
			}

			Bitmap img = MyImage.Clone(org);
			for (int dx = -size / 4; dx <= size / 4; dx += 2)
			{
				place(Rectangle.Round(Utility.RectangleFromCenter(x + dx, y, size)));
				brush.Apply(img, org);
			}
			return img;
		}
		//===========================================================================================
		static BasicBrush Brush(string tool, string option, Bitmap org, int x, int y, int size)
		{
			switch (tool)
			{
				case "Eraser":
					return new Eraser(EffectType.Original, BrushTipType.ROUND, HARDNESS, 0, Color.White, Rectangle.Empty, null);
				case "EraserEx":
					return new Eraser(EffectType.ERASER_EX, BrushTipType.ROUND, HARDNESS, TOLERANCE, Utility.GetPixel(org, x, y), Rectangle.Empty, null);
				case "PaintingBrush":
					Bitmap texture = option == null ? null : MyImage.FromFile(option);
					if (option != null && texture == null) Console.Error.WriteLine("Cannot read: " + option);
					return texture == null ? null : new Effectbrush(EffectType.PaintingBrush) { Hardness = HARDNESS, Image = texture };
				case "CloneStamp":
					string[] p = (option ?? (x - size) + "," + y).Split(',');
					int px, py;
					if (p.Length != 2 || !int.TryParse(p[0], out px) || !int.TryParse(p[1], out py)) return null;
					return new Effectbrush(EffectType.CloneStamp)
					{
						Hardness = HARDNESS,
						Image = MyImage.Clone(org),
						cloneStampStartpoint1 = new Point(px, py),
						cloneStampStartpoint2 = new Point(x, y),
					};
			}
			IFilter filter = GetFilter(new FilterCollection(), tool);
			return filter == null ? null : new Effectbrush(EffectType.EffectBrush) { Hardness = HARDNESS, Filter = filter };
		}
			//===========================================================================================
		/// <summary>
		/// Opens the dialog, the form holding the tile editor or the tool's window, and applies the
		/// filter it hands back; null when it is cancelled.
		/// </summary>
		static Bitmap Dialog(string tool, string option, Bitmap org, string output)
		{
			// The host is none of the library's programs: its settings are its own.
			StaticVariables sv = new StaticVariables(default(ProgramType), AppDomain.CurrentDomain.BaseDirectory);
			Filter filter;
			DialogResult answer;
			if (tool == "MazeFromClipArtForm")
			{
				List<ClipArtItem> clipArt = new List<ClipArtItem>();
				foreach (char c in "\u2665\u2663\u2660\u2666\u2605\u263A\u266A\u2708")
					clipArt.Add(new ClipArtItem(FontFamily.GenericSansSerif.Name, c, Color.Black));
				MazeFromClipArtForm form = new MazeFromClipArtForm(sv, null, clipArt) { Image = org };
				form.Filter = new MazeFromClipArt();
				answer = form.ShowDialog();
				filter = (Filter)form.Filter;
			}
			else if (tool == "Fractals")
			{
				// The fractal explorer (unregistered, so it asks to sign up) and the plotter, as the
				// host opens them: its variables, the language, then OK hands back the Filter.
				FractalLibrary.FormMain form = new FractalLibrary.FormMain(sv);
				form.Init(LanguageType.English, FractalLibrary.FractalType.None);
				answer = form.ShowDialog();
				filter = form.Filter;
			}
			else if (tool == "Graphing")
			{
				GraphingLibrary.FormMain form = new GraphingLibrary.FormMain(sv);
				form.Init(LanguageType.English);
				answer = form.ShowDialog();
				filter = form.Filter;
			}
			else
			{
				filter = Tessellation(option, org, sv, out answer);
			}
			if (answer != DialogResult.OK && answer != DialogResult.Yes)
			{
				Console.Error.WriteLine("Cancelled");
				return null;
			}

			// "OK + export as layers" (Yes): the layers are saved beside the picture.
			filter.ExportLayers(answer == DialogResult.Yes);
			Bitmap img = filter.Apply(org);
			List<LayerInfo> layers = filter.GetLayerInfo();
			for (int i = 0; i < layers.Count; i++)
				layers[i].bm.Save(Path.ChangeExtension(output, null) + "-layer" + (i + 1) + ".png", ImageFormat.Png);
			return img;
		}
		//===========================================================================================
		/// <summary>
		/// A form holding the tile editor, its tools and colours, the tile size and a preview of
		/// the Tessellation filter; the painted tiles and the size go to the filter.
		/// </summary>
		static Filter Tessellation(string option, Bitmap org, StaticVariables sv, out DialogResult answer)
		{
			EffectType shape = option == "Squares" ? EffectType.Squares : option == "Honeycombs" ? EffectType.Honeycombs : EffectType.Tessellation;
			Tessellation filter = new Tessellation(shape == EffectType.Squares ? EffectType.Tessellation_Squares : shape == EffectType.Honeycombs ? EffectType.Tessellation_Hexagons : EffectType.Tessellation_Triangles);
			ListParameter sizes = filter.info.listPar[0];

			Form form = new Form { Text = LP.Name(sv.language, shape), ClientSize = new Size(648, 390), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen };
			TessellationControl tiles = new TessellationControl(new Container()) { effectType = shape, Bounds = new Rectangle(8, 8, 310, 310), TileSize = sizes.Value };
			PictureBox preview = new PictureBox { Bounds = new Rectangle(330, 8, 310, 310), SizeMode = PictureBoxSizeMode.Zoom, BorderStyle = BorderStyle.Fixed3D };
			RadioButton pencil = new RadioButton { Text = "Pencil", Bounds = new Rectangle(8, 326, 70, 24), Checked = true };
			RadioButton bucket = new RadioButton { Text = "Paint bucket", Bounds = new Rectangle(80, 326, 100, 24) };
			Button left = new Button { Bounds = new Rectangle(190, 326, 24, 24), BackColor = tiles.LeftColor, FlatStyle = FlatStyle.Flat };
			Button right = new Button { Bounds = new Rectangle(218, 326, 24, 24), BackColor = tiles.RightColor, FlatStyle = FlatStyle.Flat };
			NumericUpDown size = new NumericUpDown { Bounds = new Rectangle(250, 328, 60, 24), Minimum = sizes.Minimum, Maximum = sizes.Maximum, Value = sizes.Value };
			Button ok = new Button { Text = "OK", Bounds = new Rectangle(480, 358, 76, 24), DialogResult = DialogResult.OK };
			Button cancel = new Button { Text = LP.Text(sv.language, LanguageItem.CANCEL), Bounds = new Rectangle(564, 358, 76, 24), DialogResult = DialogResult.Cancel };
			form.Controls.AddRange(new Control[] { tiles, preview, pencil, bucket, left, right, size, ok, cancel });
			form.AcceptButton = ok;
			form.CancelButton = cancel;

			Bitmap small = new Bitmap(org, new Size(300, Math.Max(1, 300 * org.Height / org.Width)));
			AdobeColorPicker.ColorPickerForm colorPicker = new AdobeColorPicker.ColorPickerForm(Color.Black, sv);
			EventHandler update = (s, e) =>
			{
				filter.info.List1 = tiles.TileSize;
				for (int x = 0; x < TessellationControl.MAX_SIZE; x++)
					for (int y = 0; y < TessellationControl.MAX_SIZE; y++)
						filter.info.SetColor1(tiles.colors[x, y], x, y);
				Image old = preview.Image;
				preview.Image = filter.Apply(small);
				if (old != null) old.Dispose();
			};
			tiles.ValuesChanged += update;
			pencil.CheckedChanged += (s, e) => tiles.tool = pencil.Checked ? 0 : 1;
			left.Click += (s, e) => Utility.SetColor(false, colorPicker, left, sv);
			right.Click += (s, e) => Utility.SetColor(false, colorPicker, right, sv);
			left.BackColorChanged += (s, e) => tiles.LeftColor = left.BackColor;
			right.BackColorChanged += (s, e) => tiles.RightColor = right.BackColor;
			size.ValueChanged += (s, e) =>
			{
				tiles.TileSize = (int)size.Value;
				update(s, e);
			};
			update(null, null);

			answer = form.ShowDialog();
			return filter;
		}
	}
}
