//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FotoviewLibrary;

namespace AdobeColorPicker
{
	//===========================================================================================
	/// <summary>
	/// A colour dialog: saturation/brightness field for the hue of the hue bar, R, G, B boxes, a
	/// hex box and the new colour beside the old one. OK accepts PrimaryColor.
	/// </summary>
	public class ColorPickerForm : Form
	{
		const int FIELD = 256;
		readonly PictureBox picField = new PictureBox { Location = new Point(12, 12), Size = new Size(FIELD, FIELD), BorderStyle = BorderStyle.FixedSingle };
		readonly PictureBox picHue = new PictureBox { Location = new Point(278, 12), Size = new Size(24, FIELD), BorderStyle = BorderStyle.FixedSingle };
		readonly Panel panelNew = new Panel { Location = new Point(316, 12), Size = new Size(120, 40), BorderStyle = BorderStyle.FixedSingle };
		readonly Panel panelOld = new Panel { Location = new Point(316, 52), Size = new Size(120, 40), BorderStyle = BorderStyle.FixedSingle };
		readonly NumericUpDown[] numRGB = new NumericUpDown[3];
		readonly TextBox txtHex = new TextBox { Location = new Point(346, 206), Width = 90, CharacterCasing = CharacterCasing.Upper };
		readonly Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(316, 242), Size = new Size(58, 26) };
		readonly Button btnCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(378, 242), Size = new Size(58, 26) };

		// The colour as hue (0-360), saturation and brightness (0-1), which keeps the hue of a
		// grey while the user moves in the field.
		float hue, saturation, brightness;
		bool updating;

		//===========================================================================================
		public ColorPickerForm(Color color, StaticVariables sv)
		{
			ClientSize = new Size(448, 280);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;

			string[] names = { "R", "G", "B" };
			for (int i = 0; i < 3; i++)
			{
				Controls.Add(new Label { Text = names[i], Location = new Point(316, 108 + i * 30), Size = new Size(26, 22), TextAlign = ContentAlignment.MiddleLeft });
				numRGB[i] = new NumericUpDown { Minimum = 0, Maximum = 255, Location = new Point(346, 108 + i * 30), Width = 90 };
				numRGB[i].ValueChanged += (s, e) => { if (!updating) SetColor(Color.FromArgb((int)numRGB[0].Value, (int)numRGB[1].Value, (int)numRGB[2].Value), true); };
				Controls.Add(numRGB[i]);
			}
			Controls.Add(new Label { Text = "#", Location = new Point(316, 206), Size = new Size(26, 22), TextAlign = ContentAlignment.MiddleLeft });
			txtHex.TextChanged += txtHex_TextChanged;
			Controls.AddRange(new Control[] { picField, picHue, panelNew, panelOld, txtHex, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;

			picHue.Image = HueBar();
			picField.Paint += picField_Paint;
			picHue.Paint += picHue_Paint;
			MouseEventHandler field = (s, e) => { if (e.Button == MouseButtons.Left) SetHSB(hue, Clamp(e.X / (FIELD - 1f)), Clamp(1 - e.Y / (FIELD - 1f))); };
			MouseEventHandler bar = (s, e) => { if (e.Button == MouseButtons.Left) SetHSB(360 * Clamp(1 - e.Y / (FIELD - 1f)), saturation, brightness); };
			picField.MouseDown += field;
			picField.MouseMove += field;
			picHue.MouseDown += bar;
			picHue.MouseMove += bar;

			Init(sv);
			PrimaryColor = color;
		}
		//===========================================================================================
		/// <summary>
		/// Captions in the program's language.
		/// </summary>
		public void Init(StaticVariables sv)
		{
			Text = LP.Text(sv.language, LanguageItem.Colors);
			btnCancel.Text = LP.Text(sv.language, LanguageItem.Cancel);
		}
		//===========================================================================================
		/// <summary>
		/// The colour shown; setting it also makes it the old colour the new one is compared with.
		/// </summary>
		public Color PrimaryColor
		{
			get { return panelNew.BackColor; }
			set { panelOld.BackColor = Color.FromArgb(value.R, value.G, value.B); SetColor(value, false); }
		}
		//===========================================================================================
		void SetColor(Color color, bool keepHue)
		{
			float max = Math.Max(color.R, Math.Max(color.G, color.B)) / 255f, min = Math.Min(color.R, Math.Min(color.G, color.B)) / 255f;
			float h = (max == min && keepHue) ? hue : color.GetHue();
			ShowColor(Color.FromArgb(color.R, color.G, color.B), h, max == 0 ? (keepHue ? saturation : 0) : (max - min) / max, max);
		}
		//===========================================================================================
		void SetHSB(float h, float s, float b)
		{
			float c = b * s, x = c * (1 - Math.Abs(h / 60 % 2 - 1)), m = b - c;
			float[] rgb;
			switch ((int)(h / 60) % 6)
			{
				case 0: rgb = new[] { c, x, 0f }; break;
				case 1: rgb = new[] { x, c, 0f }; break;
				case 2: rgb = new[] { 0f, c, x }; break;
				case 3: rgb = new[] { 0f, x, c }; break;
				case 4: rgb = new[] { x, 0f, c }; break;
				default: rgb = new[] { c, 0f, x }; break;
			}
			ShowColor(Color.FromArgb((int)Math.Round((rgb[0] + m) * 255), (int)Math.Round((rgb[1] + m) * 255), (int)Math.Round((rgb[2] + m) * 255)), h, s, b);
		}
		//===========================================================================================
		void ShowColor(Color color, float h, float s, float b)
		{
			bool hueChanged = h != hue || picField.Image == null;
			hue = h; saturation = s; brightness = b;
			updating = true;
			panelNew.BackColor = color;
			numRGB[0].Value = color.R;
			numRGB[1].Value = color.G;
			numRGB[2].Value = color.B;
			if (!txtHex.Focused) txtHex.Text = color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
			updating = false;

			if (hueChanged)
			{
				Image old = picField.Image;
				picField.Image = Field(hue);
				if (old != null) old.Dispose();
			}
			picField.Invalidate();
			picHue.Invalidate();
		}
		//===========================================================================================
		void txtHex_TextChanged(object sender, EventArgs e)
		{
			int rgb;
			if (updating || txtHex.Text.Length != 6 || !int.TryParse(txtHex.Text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb)) return;
			SetColor(Color.FromArgb(rgb >> 16, (rgb >> 8) & 255, rgb & 255), true);
		}
		//===========================================================================================
		void picField_Paint(object sender, PaintEventArgs e)
		{
			int x = (int)(saturation * (FIELD - 1)), y = (int)((1 - brightness) * (FIELD - 1));
			e.Graphics.DrawEllipse(brightness > 0.5f ? Pens.Black : Pens.White, x - 5, y - 5, 10, 10);
		}
		//===========================================================================================
		void picHue_Paint(object sender, PaintEventArgs e)
		{
			int y = (int)((1 - hue / 360) * (FIELD - 1));
			e.Graphics.DrawRectangle(Pens.Black, 0, y - 2, picHue.Width - 3, 4);
		}
		//===========================================================================================
		/// <summary>
		/// Saturation from left to right, brightness from bottom to top, for one hue.
		/// </summary>
		static Bitmap Field(float hue)
		{
			Color pure = HueColor(hue);
			int[] pixels = new int[FIELD * FIELD];
			for (int y = 0; y < FIELD; y++)
			{
				float b = 1 - y / (FIELD - 1f);
				for (int x = 0; x < FIELD; x++)
				{
					float s = x / (FIELD - 1f);
					pixels[y * FIELD + x] = Color.FromArgb((int)(b * (255 - s * (255 - pure.R))), (int)(b * (255 - s * (255 - pure.G))), (int)(b * (255 - s * (255 - pure.B)))).ToArgb();
				}
			}
			return FromPixels(pixels, FIELD, FIELD);
		}
		//===========================================================================================
		static Bitmap HueBar()
		{
			int[] pixels = new int[24 * FIELD];
			for (int y = 0; y < FIELD; y++)
			{
				int c = HueColor(360 * (1 - y / (FIELD - 1f))).ToArgb();
				for (int x = 0; x < 24; x++) pixels[y * 24 + x] = c;
			}
			return FromPixels(pixels, 24, FIELD);
		}
		//===========================================================================================
		static Color HueColor(float hue)
		{
			float x = 1 - Math.Abs(hue / 60 % 2 - 1);
			int i = (int)(x * 255);
			switch ((int)(hue / 60) % 6)
			{
				case 0: return Color.FromArgb(255, i, 0);
				case 1: return Color.FromArgb(i, 255, 0);
				case 2: return Color.FromArgb(0, 255, i);
				case 3: return Color.FromArgb(0, i, 255);
				case 4: return Color.FromArgb(i, 0, 255);
				default: return Color.FromArgb(255, 0, i);
			}
		}
		//===========================================================================================
		static Bitmap FromPixels(int[] pixels, int width, int height)
		{
			Bitmap bm = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			BitmapData data = bm.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			for (int y = 0; y < height; y++) Marshal.Copy(pixels, y * width, data.Scan0 + y * data.Stride, width);
			bm.UnlockBits(data);
			return bm;
		}
		//===========================================================================================
		static float Clamp(float v)
		{
			return Math.Max(0, Math.Min(1, v));
		}
	}
}
