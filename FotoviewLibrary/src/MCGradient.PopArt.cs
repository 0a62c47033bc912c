//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Xml;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The gradient as a filter of its own: Apply maps the picture's luminance onto the gradient
	/// (black to its start, white to its end). Also the built-in gradients (presets) and the
	/// saved forms the pop-art filters read.
	/// </summary>
	public partial class MCGradient
	{
		/// <summary>
		/// The built-in gradients, each spread evenly from start to end.
		/// </summary>
		static readonly int[][] PRESETS =
		{
			new[] { 0x000000, 0xFFFFFF },
			new[] { 0x603813, 0xEEC960, 0xFFF6BE, 0xC99538, 0x6E4318 },
			new[] { 0x5A5A5A, 0xE6E6E6, 0x969696, 0xFAFAFA, 0x787878 },
			new[] { 0x000000, 0x800000, 0xFF2000, 0xFF8C00, 0xFFE040, 0xFFFFFF },
			new[] { 0x3C1405, 0xB45A1E, 0xFABE6E, 0x964614 },
			new[] { 0xFF0000, 0xFF8000, 0xFFFF00, 0x00C000, 0x00FFFF, 0x0000FF, 0x8000FF },
			new[] { 0x00286E, 0x5AA0E6, 0xFFFFFF },
			new[] { 0x003200, 0x3C963C, 0xC8F0A0 },
			new[] { 0x300048, 0xC00030, 0xFF7800, 0xFFE000 },
			new[] { 0xFFB4D2, 0xB4DCFF, 0xB4FFD2 },
		};

		//===========================================================================================
		public MCGradient(EffectType effectType)
		{
			this.effectType = effectType;
			Init();
			if (effectType == EffectType.FireGradient) FireGradient();
		}
		//===========================================================================================
		/// <summary>
		/// Sets colour index (opaque) at its even place among the Count colours.
		/// </summary>
		public void SetColor(int index, Color color)
		{
			Colors[index] = color;
			Opacities[index] = 100;
			Positions[index] = Count > 1 ? Math.Min(1f, index / (float)(Count - 1)) : 0f;
		}
		//===========================================================================================
		// The colours (0xRRGGBB) spread evenly, a Parallel gradient from left to right.
		void SetColors(int[] rgb)
		{
			Init();
			Count = rgb.Length;
			for (int i = 0; i < Count; i++) SetColor(i, Color.FromArgb(255, Color.FromArgb(rgb[i])));
		}
		//===========================================================================================
		public void SilverGradient()
		{
			SetColors(PRESETS[2]);
		}
		//===========================================================================================
		public void FireGradient()
		{
			SetColors(PRESETS[3]);
		}
		//===========================================================================================
		/// <summary>
		/// The paper colour for the dark end, through a lighter tint of it, to white lines.
		/// </summary>
		public void BlueprintGradient(Color color)
		{
			Init();
			Count = 3;
			SetColor(0, color);
			SetColor(1, Color.FromArgb((color.R + 255) / 2, (color.G + 255) / 2, (color.B + 255) / 2));
			SetColor(2, Color.White);
			Positions[1] = 0.8f;
		}
		//===========================================================================================
		public override void RandomColors()
		{
			for (int i = 0; i < Count; i++) Colors[i] = Color.FromArgb(rand.Next(256), rand.Next(256), rand.Next(256));
		}
		//===========================================================================================
		public override int GetParamCount()
		{
			return PRESETS.Length;
		}
		//===========================================================================================
		public override void SetParam(int index)
		{
			SetColors(PRESETS[Utility.Clamp(index, 0, PRESETS.Length - 1)]);
		}
		//===========================================================================================
		/// <summary>
		/// Reads a saved gradient line: '$' separated, 20 colours ("R,G,B" or one packed number),
		/// type, count, angle, opacity, shape and pop-art number (not used), 20 positions,
		/// alternating, X, Y and 20 opacities. A number given as several is read as its first part.
		/// </summary>
		public override void OpenCSV(string line)
		{
			if (!Utility.ValidString(line)) return;
			try
			{
				string[] t = line.Split('$');
				MCGradient g = (MCGradient)Clone();
				for (int i = 0; i < 20; i++)
				{
					string[] rgb = t[i].Split(',');
					g.Colors[i] = rgb.Length < 3 ? Color.FromArgb(255, Color.FromArgb(int.Parse(rgb[0]))) : Color.FromArgb(int.Parse(rgb[0]), int.Parse(rgb[1]), int.Parse(rgb[2]));
					g.Positions[i] = float.Parse(t[26 + i], CultureInfo.InvariantCulture);
					g.Opacities[i] = FirstInt(t[49 + i]);
				}
				g.GradientType = (GradientType)FirstInt(t[20]);
				g.Count = Utility.Clamp(FirstInt(t[21]), 1, 20);
				g.Angle = FirstInt(t[22]);
				g.Alternating = bool.Parse(t[46]);
				g.X = FirstInt(t[47]);
				g.Y = FirstInt(t[48]);
				CopyFrom(g);
			}
			catch (Exception e)
			{
				MyMsgBox.ErrorBoxDev(e);
			}
		}
		//===========================================================================================
		static int FirstInt(string s)
		{
			return int.Parse(s.Split(',')[0].Trim());
		}
		//===========================================================================================
		void CopyFrom(MCGradient g)
		{
			Colors = g.Colors;
			Positions = g.Positions;
			Opacities = g.Opacities;
			Count = g.Count;
			Angle = g.Angle;
			GradientType = g.GradientType;
			Alternating = g.Alternating;
			X = g.X;
			Y = g.Y;
		}
		//===========================================================================================
		/// <summary>
		/// Reads a gradient saved as a filter document: FilterData holds the count (Int1), angle
		/// (Int2), alternation (Bool1) and type (List1), CustomData the rest (see SetXML).
		/// </summary>
		public void Open(string xml)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(xml);
				XmlElement filter = doc.DocumentElement;
				XmlElement data = filter["FilterData"];
				int n;
				bool b;
				if (data != null)
				{
					if (int.TryParse(Text(data, "Int", "Int1"), out n)) Count = Utility.Clamp(n, 1, 20);
					if (int.TryParse(Text(data, "Int", "Int2"), out n)) Angle = n;
					if (bool.TryParse(Text(data, "Bool", "Bool1"), out b)) Alternating = b;
					if (int.TryParse(Text(data, "List", "List1"), out n)) GradientType = (GradientType)n;
				}
				SetXML(false, doc, filter["CustomData"]);
			}
			catch (Exception e)
			{
				MyMsgBox.ErrorBoxDev(e);
			}
		}
		//===========================================================================================
		static string Text(XmlElement parent, string group, string name)
		{
			XmlElement e = parent[group] == null ? null : parent[group][name];
			return e == null ? null : e.InnerText;
		}
		//===========================================================================================
		/// <summary>
		/// Saves or loads what the parameters do not hold: count, angle, type, alternation, the
		/// centre X, Y and the 20 colours ("R,G,B"), positions and opacities.
		/// </summary>
		public override void SetXML(bool save, XmlDocument xmlDoc, XmlElement xmlCustomData)
		{
			if (xmlCustomData == null) return;
			XML.SetInt(save, xmlDoc, xmlCustomData, "Count", ref Count);
			XML.SetInt(save, xmlDoc, xmlCustomData, "Angle", ref Angle);
			XML.SetEnum(save, xmlDoc, xmlCustomData, ref GradientType);
			XML.SetBool(save, xmlDoc, xmlCustomData, "Alternating", ref Alternating);
			XML.SetInt(save, xmlDoc, xmlCustomData, "X", ref X);
			XML.SetInt(save, xmlDoc, xmlCustomData, "Y", ref Y);
			XmlElement colors = XML.GetElement(save, xmlDoc, xmlCustomData, "Colors");
			XmlElement positions = XML.GetElement(save, xmlDoc, xmlCustomData, "Positions");
			XmlElement opacities = XML.GetElement(save, xmlDoc, xmlCustomData, "Opacities");
			for (int i = 0; i < Colors.Length; i++)
			{
				string s = Colors[i].R + "," + Colors[i].G + "," + Colors[i].B;
				XML.SetString(save, xmlDoc, colors, "C" + i, ref s, s);
				string[] rgb = s.Split(',');
				if (rgb.Length == 3) Colors[i] = Color.FromArgb(int.Parse(rgb[0]), int.Parse(rgb[1]), int.Parse(rgb[2]));
				s = Positions[i].ToString("0.0000", CultureInfo.InvariantCulture);
				XML.SetString(save, xmlDoc, positions, "F" + i, ref s, s);
				Positions[i] = float.Parse(s, CultureInfo.InvariantCulture);
				XML.SetInt(save, xmlDoc, opacities, "I" + i, ref Opacities[i]);
			}
			Count = Utility.Clamp(Count, 1, 20);
		}
		//===========================================================================================
		/// <summary>
		/// Maps every pixel's luminance onto the gradient; the gradient's opacity scales the
		/// pixel's alpha.
		/// </summary>
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			Color[] map = new Color[256];
			for (int i = 0; i < 256; i++) map[i] = GetColor(i / 255f);
			Bitmap dstImg = MyImage.Clone(srcImg);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.ReadWrite);
			for (int y = 0; y < h; y++)
			{
				byte* p = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < w; x++, p += 4)
				{
					Color c = map[Utility.Clamp(GrayscaleBT709.GetGrayscaleBT709(p[2], p[1], p[0]), 0, 255)];
					p[0] = c.B;
					p[1] = c.G;
					p[2] = c.R;
					p[3] = (byte)(p[3] * c.A / 255);
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
