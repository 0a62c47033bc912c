/*
 * Brightens or darkens each pixel by scaling its HSL lightness by the exposure percentage, keeping
 * hue and saturation. Dodge brightens and every other effect type darkens. Apply clones the
 * source, locks both bitmaps and walks them in step at four bytes per pixel. It reads from the
 * source and writes BGR into the clone, so alpha stays as cloned.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml;
using ColorSpace;
using FotoviewLibrary;

namespace PopArtLibrary
{
	/// <summary>
	/// Summary description for DodgeBurn.
	/// </summary>
	public class DodgeBurn : Filter
	{
		/// <summary>Exposure value</summary>
		private int exposure;

		/// <summary>Initialize</summary>
		public override void Init()
		{
			exposure = 0;
		}

		/// <summary>Clone</summary>
		/// <returns>Clone</returns>
		public override IFilter Clone()
		{
			return Clone(new DodgeBurn(effectType));
		}

		/// <summary>Set xml</summary>
		/// <param name="save">Save or load</param>
		/// <param name="xmlDoc">XML Document</param>
		/// <param name="xmlCustomData">Custom data xml node</param>
		public override void SetXML(bool save, XmlDocument xmlDoc, XmlElement xmlCustomData)
		{
			XML.SetInt(save, xmlDoc, xmlCustomData, "Exposure", ref exposure);
		}
		/// <summary>Constructor</summary>
		/// <param name="effectType">effect type</param>
		public DodgeBurn(EffectType effectType)
		{
			Init();
			// Init only resets exposure, so the effect type passed in is kept, and Clone passes it
			// on.
			this.effectType = effectType;
		}

		/// <summary>Set exposure</summary>
		/// <value>exposure</value>
		public int Exposure
		{
			set
			{
				// Values outside 0 to 100 are ignored and the old exposure is kept.
				if (value >= 0 && value <= 100)
				{
					exposure = value;
				}
			}
			get
			{
				return exposure;
			}
		}

		/// <summary>Apply image task</summary>
		/// <param name="srcImg">Source image</param>
		/// <returns>Filtered image</returns>
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int width = srcImg.Width;
			int height = srcImg.Height;
			Bitmap dstImg = (Bitmap)srcImg.Clone();
			BitmapData dstData = Utility.LockBits(dstImg, width, height);
			BitmapData srcData = Utility.LockBits(srcImg, width, height, ImageLockMode.ReadOnly);
			// Row padding in bytes. It is added to both pointers, which relies on both locked
			// buffers having the same stride.
			int offset = srcData.Stride - width * 4;
			byte* srcPtr = (byte*)srcData.Scan0.ToPointer();
			byte* dstPtr = (byte*)dstData.Scan0.ToPointer();
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// RGB to HSL
					HSL hsl = ColorSpaceConverter.RGB2HSL(*(srcPtr + 2), *(srcPtr + 1), *srcPtr);
					if (effectType == EffectType.Dodge)
					{
						// With exposure 50, L 0.8 becomes 1.2, clamped to 1.0. On the burn path
						// the same L becomes 0.4, and exposure 100 gives black.
						hsl.L = Math.Min(1.0, hsl.L * (1.0 + exposure / 100.0));
					}
					else
					{
						hsl.L = Math.Max(0.0, hsl.L * (1.0 - exposure / 100.0));
					}
					// HSL to RGB
					FotoviewLibrary.RGB rgb = ColorSpaceConverter.HSL2RGB(hsl);
					*(dstPtr + 2) = rgb.Red;
					*(dstPtr + 1) = rgb.Green;
					*dstPtr = rgb.Blue;
					srcPtr += 4;
					dstPtr += 4;
				}
				srcPtr += offset;
				dstPtr += offset;
			}
			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(srcImg, srcData);
			return dstImg;
		}
	}
}
