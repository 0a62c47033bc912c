//===========================================================================================
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Base of every filter: its identity, its parameters and the overridable steps.
	/// </summary>
	public partial class Filter : IFilter
	{
		public EffectType effectType;
		public FilterInfo info = new FilterInfo();
		public Random rand = new Random();

		/// <summary>
		/// Byte offsets of the channels in a 32 bpp pixel (BGRA).
		/// </summary>
		public const int R = 2, G = 1, B = 0;

		/// <summary>
		/// The pieces a filter hands to the host as layers, when the host asks for them
		/// (exportLayers) and this is not a preview.
		/// </summary>
		public List<LayerInfo> layerInfo = new List<LayerInfo>();
		public bool exportLayers;
		public bool isPreview;
		/// <summary>
		/// Online the filter offers its online parameter set and reads its resources below
		/// serverPath.
		/// </summary>
		public bool isOnline;
		public string serverPath = "";
		public FilterIO filterIO = new FilterIO();
		public int opacity = 100;
		public SolidBrush shadowBrush = new SolidBrush(Color.FromArgb(128, 0, 0, 0));
		/// <summary>
		/// The mask ApplyBrush lays the result through: 0 the whole image, 1 an ellipse (the
		/// result at the rim, the source in the middle), 2 and on a straight fade turned by
		/// 360/BRUSH_DIRECTIONS degrees per index. brushInvert swaps result and source.
		/// </summary>
		public int brushIndex;
		public bool brushInvert;
		const int BRUSH_DIRECTIONS = 41;

		//===========================================================================================
		public Filter()
		{
		}
		//===========================================================================================
		public virtual void Init()
		{
		}
		//===========================================================================================
		public virtual IFilter Clone()
		{
			return Clone((IFilter)Activator.CreateInstance(GetType()));
		}
		//===========================================================================================
		/// <summary>
		/// Gives the new instance (made by the caller, so it has its own parameter declarations)
		/// this filter's values and settings, and returns it.
		/// </summary>
		public IFilter Clone(IFilter filter)
		{
			Filter f = filter as Filter;
			if (f == null) return filter;
			f.IsOnline(isOnline);
			f.serverPath = serverPath;
			f.isPreview = isPreview;
			f.exportLayers = exportLayers;
			f.opacity = opacity;
			f.brushIndex = brushIndex;
			f.brushInvert = brushInvert;
			f.shadowBrush.Color = shadowBrush.Color;
			info.CopyTo(f.info);
			return filter;
		}
		//===========================================================================================
		public virtual Bitmap Apply(Bitmap srcImg)
		{
			return (Bitmap)srcImg.Clone();
		}
		//===========================================================================================
		/// <summary>
		/// Filters that name layers take the language of those names.
		/// </summary>
		public virtual Bitmap Apply(Bitmap srcImg, LanguageType language)
		{
			return Apply(srcImg);
		}
		//===========================================================================================
		/// <summary>
		/// The brush step: lays the filter's result over srcImg in place, reading orgImg, the
		/// unedited picture.
		/// </summary>
		public virtual void Apply(Bitmap srcImg, Bitmap orgImg)
		{
			using (Bitmap result = Apply(orgImg))
			using (Graphics g = Graphics.FromImage(srcImg))
			{
				g.CompositingMode = CompositingMode.SourceCopy;
				g.DrawImage(result, new Rectangle(0, 0, result.Width, result.Height), 0, 0, result.Width, result.Height, GraphicsUnit.Pixel);
			}
		}
		//===========================================================================================
		/// <summary>
		/// Filters that combine two images with two numbers (a transition, a halftone over a
		/// gradient) override this; any other filter works on the first image.
		/// </summary>
		public virtual Bitmap Apply(Bitmap srcImg1, Bitmap srcImg2, int par1, int par2)
		{
			return Apply(srcImg1);
		}
		//===========================================================================================
		/// <summary>
		/// Replaces img by the result and disposes the old bitmap.
		/// </summary>
		public void Apply(ref Bitmap img)
		{
			Bitmap result = Apply(img);
			if (result != img)
			{
				img.Dispose();
				img = result;
			}
		}
		//===========================================================================================
		/// <summary>
		/// The last step of a filter: mixes the result (in place) with the source, by
		/// info.Opacity percent and through the brush mask. Images of different sizes are not
		/// mixed; the result is returned as it is.
		/// </summary>
		public unsafe Bitmap ApplyBrush(Bitmap srcImg, Bitmap result)
		{
			if (srcImg == null || result == null || srcImg == result || srcImg.Size != result.Size) return result;
			int opacityPercent = Utility.Clamp(info.Opacity, 0, 100);
			if (opacityPercent == 100 && brushIndex == 0 && !brushInvert) return result;

			int width = result.Width, height = result.Height;
			BitmapData srcData = Utility.LockBits(srcImg, width, height, ImageLockMode.ReadOnly);
			BitmapData dstData = Utility.LockBits(result, width, height, ImageLockMode.ReadWrite);
			double angle = (brushIndex - 2) * 2 * Math.PI / BRUSH_DIRECTIONS;
			double dx = Math.Cos(angle), dy = Math.Sin(angle);
			double reach = Math.Abs(dx) * width / 2 + Math.Abs(dy) * height / 2;
			for (int y = 0; y < height; y++)
			{
				byte* src = (byte*)srcData.Scan0 + y * srcData.Stride;
				byte* dst = (byte*)dstData.Scan0 + y * dstData.Stride;
				double v = y - (height - 1) / 2.0;
				for (int x = 0; x < width; x++, src += 4, dst += 4)
				{
					double u = x - (width - 1) / 2.0, w;
					if (brushIndex <= 0) w = 1;
					else if (brushIndex == 1) w = Math.Min(1, Math.Sqrt(u * u / (width * width / 4.0) + v * v / (height * height / 4.0)));
					else w = (u * dx + v * dy) / (2 * reach) + 0.5;
					if (brushInvert) w = 1 - w;
					w = w * opacityPercent / 100;
					for (int c = 0; c < 4; c++)
						dst[c] = (byte)(src[c] + (dst[c] - src[c]) * w + 0.5);
				}
			}
			Utility.UnlockBits(result, dstData);
			Utility.UnlockBits(srcImg, srcData);
			return result;
		}
		//===========================================================================================
		public void SetBrushIndex(int index)
		{
			brushIndex = index;
		}
		//===========================================================================================
		/// <summary>
		/// Writes the bicubic sample of src (base pointer, BGRA) at (x, y) into the pixel at dst.
		/// Points are clamped to the image, so the edge pixels repeat outward.
		/// </summary>
		public unsafe void ClampBicubic(int width, int height, double x, double y, byte* dst, byte* src, int stride)
		{
			x = Utility.Clamp(x, 0, width - 1);
			y = Utility.Clamp(y, 0, height - 1);
			int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
			double fx = x - x0, fy = y - y0;
			double* wx = stackalloc double[4];
			double* wy = stackalloc double[4];
			for (int i = 0; i < 4; i++)
			{
				wx[i] = Cubic(i - 1 - fx);
				wy[i] = Cubic(i - 1 - fy);
			}
			for (int c = 0; c < 4; c++)
			{
				double sum = 0;
				for (int j = 0; j < 4; j++)
				{
					byte* row = src + Utility.Clamp(y0 + j - 1, 0, height - 1) * stride;
					for (int i = 0; i < 4; i++)
						sum += wy[j] * wx[i] * row[Utility.Clamp(x0 + i - 1, 0, width - 1) * 4 + c];
				}
				dst[c] = Utility.ClampToByte(sum + 0.5);
			}
		}
		//===========================================================================================
		// The cubic convolution kernel (a = -0.5).
		static double Cubic(double t)
		{
			t = Math.Abs(t);
			if (t <= 1) return (1.5 * t - 2.5) * t * t + 1;
			if (t < 2) return ((-0.5 * t + 2.5) * t - 4) * t + 2;
			return 0;
		}
		//===========================================================================================
		/// <summary>
		/// Writes the bilinear sample of src (base pointer, BGRA) at (x, y) into the pixel at dst.
		/// Points are clamped to the image.
		/// </summary>
		public static unsafe void ClampBilinear(int width, int height, double x, double y, byte* dst, byte* src, int stride)
		{
			x = Utility.Clamp(x, 0, width - 1);
			y = Utility.Clamp(y, 0, height - 1);
			int x0 = (int)x, y0 = (int)y;
			int x1 = Math.Min(x0 + 1, width - 1), y1 = Math.Min(y0 + 1, height - 1);
			double fx = x - x0, fy = y - y0;
			byte* p00 = src + y0 * stride + x0 * 4, p10 = src + y0 * stride + x1 * 4;
			byte* p01 = src + y1 * stride + x0 * 4, p11 = src + y1 * stride + x1 * 4;
			for (int c = 0; c < 4; c++)
			{
				double top = p00[c] + (p10[c] - p00[c]) * fx;
				double bottom = p01[c] + (p11[c] - p01[c]) * fx;
				dst[c] = (byte)(top + (bottom - top) * fy + 0.5);
			}
		}

		//===========================================================================================
		// Presets: GetParamCount presets, SetParam(i) loads preset i, GetParamName names it. A
		// filter without presets has none.
		//===========================================================================================
		public virtual int GetParamCount()
		{
			return 0;
		}
		//===========================================================================================
		public virtual void SetParam(int index)
		{
			// No presets, so nothing to load.
		}
		//===========================================================================================
		public virtual string GetParamName(int language, int index)
		{
			SetParam(index);
			return Name(language);
		}
		//===========================================================================================
		public virtual int GetParamMainIndex()
		{
			return 0;
		}
		//===========================================================================================
		public virtual void RandomValues()
		{
			info.RandomValues(rand);
		}
		//===========================================================================================
		public virtual void RandomColors()
		{
			info.RandomColors(rand, true);
		}
		//===========================================================================================
		/// <summary>
		/// Loads a saved line; by default its fields fill the declared parameters in order (see
		/// FilterInfo.Open).
		/// </summary>
		public virtual void OpenCSV(string line)
		{
			if (!Utility.ValidString(line)) return;
			info.Open(string.Join(";", filterIO.Split(line)));
		}
		//===========================================================================================
		/// <summary>
		/// Loads built-in preset index.
		/// </summary>
		public void OpenCSV(int index)
		{
			SetParam(index);
		}
		//===========================================================================================
		/// <summary>
		/// Saves or loads the filter's own data beyond its parameters.
		/// </summary>
		public virtual void SetXML(bool save, XmlDocument xmlDoc, XmlElement xmlCustomData)
		{
			// The parameters are all a plain filter has; they are stored with the filter data.
		}
		//===========================================================================================
		/// <summary>
		/// Loads settings saved as XML: &lt;Filter name="..."&gt; with FilterData and CustomData.
		/// </summary>
		public void Open(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			XML.SetFilterData(false, doc, doc.DocumentElement, this);
		}
		//===========================================================================================
		/// <summary>
		/// Called once the settings have been loaded.
		/// </summary>
		public virtual void AfterOpen()
		{
		}
		//===========================================================================================
		public virtual EffectBrushType GetEffectBrushType()
		{
			return EffectBrushType.ModifyCurrentImage;
		}
		//===========================================================================================
		/// <summary>
		/// Fills the layout (the path when given, else the rectangle) with the filter's colour.
		/// </summary>
		public virtual void Draw(Graphics g, RectangleF layoutRectangle, GraphicsPath layoutGraphicsPath, float rotationAngle)
		{
			using (SolidBrush brush = new SolidBrush(info.Color1))
			{
				if (layoutGraphicsPath == null) g.FillRectangle(brush, layoutRectangle);
				else g.FillPath(brush, layoutGraphicsPath);
			}
		}
		//===========================================================================================
		public virtual void Dispose()
		{
			foreach (LayerInfo layer in layerInfo)
				if (layer != null && layer.bm != null) layer.bm.Dispose();
			layerInfo.Clear();
		}
		//===========================================================================================
		public List<LayerInfo> GetLayerInfo()
		{
			return layerInfo;
		}
		//===========================================================================================
		public void ExportLayers(bool export)
		{
			exportLayers = export;
		}
		//===========================================================================================
		public void IsPreview(bool preview)
		{
			isPreview = preview;
		}
		//===========================================================================================
		/// <summary>
		/// Online and offline filters may declare other parameters, so a change re-runs Init.
		/// </summary>
		public void IsOnline(bool online)
		{
			if (isOnline == online) return;
			isOnline = online;
			Init();
		}
		//===========================================================================================
		public void ServerPath(string path)
		{
			serverPath = path ?? "";
		}
		//===========================================================================================
		/// <summary>
		/// The full path of a resource given relative to the program folder, e.g.
		/// @"\Resources\Images\x.jpg"; online it lies below serverPath.
		/// </summary>
		public string FullPath(string relativePath)
		{
			if (isOnline) return serverPath.TrimEnd('/') + "/" + relativePath.Replace('\\', '/').TrimStart('/');
			return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/') + "\\" + relativePath.TrimStart('\\', '/');
		}
		//===========================================================================================
		public string Name(int language)
		{
			return LP.Name(language, effectType);
		}
		//===========================================================================================
		public EffectType GetEffectType()
		{
			return effectType;
		}
		//===========================================================================================
		public FilterInfo GetFilterInfo()
		{
			return info;
		}
		//===========================================================================================
		public Color Color1
		{
			get { return info.Color1; }
			set { info.Color1 = value; }
		}
		//===========================================================================================
		public Color Color2
		{
			get { return info.Color2; }
			set { info.Color2 = value; }
		}
	}
}
