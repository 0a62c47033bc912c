/*
 * Fills an image or a given shape with one of three brushes, each taking alpha from the opacity
 * setting: a texture from an image file, a solid fore color, or a hatch of fore over back color.
 * Init builds the hatch list that info.List1 indexes into, and hatchStyle converts between that
 * index and HatchStyle. Settings arrive through the constructors, OpenCSV or SetXML. The Image
 * setter owns the bitmap and texture brush that Draw reuses.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class SolidColor : Filter
	{
		List<HatchStyle> hatchItems = new List<HatchStyle>();

		public override void Init()
		{
			effectType = EffectType.SolidColor;

			var listItems = new List<string>();
			int defaultIndex = 0;

			// Each HatchStyle value is listed in enum order, and the default selection is the
			// position of BackwardDiagonal.
			foreach (HatchStyle hatchStyle in System.Enum.GetValues(typeof(HatchStyle)))
			{
				if (hatchStyle == HatchStyle.BackwardDiagonal) defaultIndex = hatchItems.Count;
				hatchItems.Add(hatchStyle);
				listItems.Add(hatchStyle.ToString());
			}

			info.Initialize(effectType
				, false, true, true
				, null, null
				, new BoolParameter(LanguageItem.UseForeColor, false, LanguageItem.Solid)
				, null
				, new ColorParameter(LanguageItem.ForeColor, Color.Black, LanguageItem.FColor)
				, new ColorParameter(LanguageItem.BackColor, Color.White, LanguageItem.BColor)
				, new ListParameter(LanguageItem.Hatch, defaultIndex, LanguageItem.HatchStyle, "", listItems.ToArray())
				);

			UseImage = false;
			imageName = "";
			opacity = 100;
		}

		public override IFilter Clone()
		{
			return new SolidColor(this);
		}

		/// <summary>
		/// Fields are read in this order: fore color, back color, hatch name, opacity, solid flag,
		/// then an optional image name and an optional use-image flag. Init runs first, so an empty
		/// string leaves the defaults. A parse error is reported and stops the reading, keeping the
		/// fields already set.
		/// </summary>
		public override void OpenCSV(string file)
		{
			Init();
			try
			{
				if (!Utility.ValidString(file))
				{
					return;
				}
				string[] items = filterIO.Split(file);
				int i = 0;

				info.Color1 = FilterIO.StringToColor(items[i++]);
				info.Color2 = FilterIO.StringToColor(items[i++]);
				hatchStyle = MyGraphics.GetHatchStyle(items[i++]);
				opacity = int.Parse(items[i++]);
				info.Bool1 = bool.Parse(items[i++]);

				if (i < items.Length)
				{ imageName = items[i++]; }
				// Loading an image turns useImage on, so only a later use-image field can switch
				// it back off.
				if (imageName.Length != 0)
				{ Image = imageName; }

				if (i < items.Length)
				{ UseImage = bool.Parse(items[i++]); }
			}
			catch (System.Exception ex)
			{
				MyMsgBox.ErrorBoxDev(ex);
			}
		}

		public override void SetXML(bool save, XmlDocument xmlDoc, XmlElement xmlCustomData)
		{
			XML.SetBool(save, xmlDoc, xmlCustomData, "UseImage", ref useImage);
			XML.SetString(save, xmlDoc, xmlCustomData, "Image", ref imageName, imageName);

			// On load, the image is reloaded from its stored name only when it was in use.
			if (!save && useImage)
			{
				Image = imageName;
			}
		}

		string imageName = "";

		public SolidColor()
		{
			Init();
		}

		public SolidColor(Color foreColor, Color backColor, HatchStyle aHatchStyle, int aOpacity, bool solid)
		{
			Init();
			info.Bool1 = solid;
			info.Color1 = foreColor;
			info.Color2 = backColor;
			hatchStyle = aHatchStyle;
			opacity = aOpacity;
		}

		/// <summary>
		/// The image is reloaded from its file rather than shared, so each clone owns its own
		/// bitmap and brush.
		/// </summary>
		public SolidColor(SolidColor solidColor)
		{
			Init();
			info.Bool1 = solidColor.info.Bool1;
			info.Color1 = solidColor.info.Color1;
			info.Color2 = solidColor.info.Color2;
			info.List1 = solidColor.info.List1;
			this.opacity = solidColor.opacity;

			imageName = solidColor.Image;
			if (imageName.Length != 0)
			{ Image = imageName; }
			UseImage = solidColor.UseImage;
		}

		bool useImage = false;
		public bool UseImage
		{
			get { return useImage; }
			set { useImage = value; }
		}

		Bitmap image;
		TextureBrush imgBrush;
		public string Image
		{
			get { return imageName; }
			set
			{
				// On success, the old brush is replaced and image use is enabled. Any exception
				// drops the brush and clears both the name and the flag.
				try
				{
					Utility.DisposeImage(ref image);
					image = MyImage.FromFile(value);
					if (image != null)
					{
						if (imgBrush != null)
						{
							imgBrush.Dispose();
						}
						imgBrush = new TextureBrush(image);
						imageName = value;
						useImage = true;
					}
				}
				catch
				{
					if (imgBrush != null)
					{
						imgBrush.Dispose();
						imgBrush = null;
					}
					imageName = "";
					useImage = false;
				}
			}
		}

		public HatchStyle hatchStyle
		{
			get
			{
				// An out-of-range index falls back to BackwardDiagonal, and the setter ignores
				// styles that are not in the list.
				if (info.List1 >= 0 && info.List1 < hatchItems.Count)
				{
					return hatchItems[info.List1];
				}
				return HatchStyle.BackwardDiagonal;
			}
			set
			{
				int index = hatchItems.IndexOf(value);
				if (index >= 0)
				{
					info.List1 = index;
				}
			}
		}

		public override Bitmap Apply(Bitmap srcImg)
		{
			Bitmap img = (Bitmap)srcImg.Clone();
			Graphics g = Graphics.FromImage(img);

			Draw(g, new RectangleF(0, 0, img.Width, img.Height), null, 0);

			g.Dispose(); g = null;
			return img;
		}

		public override void Draw(Graphics g, RectangleF layoutRectangle, GraphicsPath layoutGraphicsPath, float rotationAngle)
		{
			try
			{
				Brush brush = null;
				bool newBrush = true;

				// The brush is chosen in this order: texture, then solid, then hatch. The texture
				// brush belongs to the filter, so only brushes created here are disposed.
				if (useImage && imgBrush != null)
				{ brush = imgBrush; newBrush = false; }
				else if (info.Bool1)
				{ brush = new SolidBrush(Color.FromArgb(MyGraphics.GetAlpha(opacity), info.Color1)); }
				else
				{ brush = new HatchBrush(hatchStyle, Color.FromArgb(MyGraphics.GetAlpha(opacity), info.Color1), Color.FromArgb(MyGraphics.GetAlpha(opacity), info.Color2)); }

				if (layoutGraphicsPath == null)
				{ g.FillRectangle(brush, layoutRectangle); }
				else
				{ g.FillPath(brush, layoutGraphicsPath); }
				if (newBrush)
				{ brush.Dispose(); }
			}
			catch (System.Exception ex)
			{
				MyMsgBox.ErrorBoxDev(ex);
			}
		}
	}
}
