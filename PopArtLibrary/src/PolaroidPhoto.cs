/*
 * Frames the image as an instant photo, optionally cropping it to a centred square. It is drawn on
 * white with an even border, and the deeper bottom margin is shaded by the white-to-grey vertical
 * gradient set up in Init.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class PolaroidPhoto : Filter
	{
		MCGradient mcGradient = new MCGradient();
		
		public override void Init()
		{
			effectType = EffectType.PolaroidPhoto;
			info.Initialize(effectType,
						       false, 	// Has preview
						       true, 	// Has Run Again control
						       true,	// Has  parameters control
						       new IntParameter(LanguageItem.Width, 6, 1, 20, LanguageItem.borderHeight),	// width white space
						       new BoolParameter(LanguageItem.format, true, LanguageItem.preserveArea));	// format

			mcGradient.Count = 3;
			mcGradient.SetColor(0, Color.White);
			mcGradient.SetColor(1, Color.White);
			mcGradient.SetColor(2, Color.FromArgb(232, 232, 232));
			mcGradient.Angle = 90;
		}
		
		public override IFilter Clone()
		{
			return Clone(new PolaroidPhoto());
		}
		
		public override int GetParamCount()
		{
			return 2 * 12;
		}
		
		public override int GetParamMainIndex()
		{
			return 5;
		}
		
		/// <summary>
		/// Of the 24 presets, 0 to 11 set bottom depth 1 to 12 with square cropping, and 12 to 23
		/// give the same depths without cropping.
		/// </summary>
		public override void SetParam(int index)
		{
			if (index < 12)
			{
				info.Int1 = 1 + index;
				info.Bool1 = true;
			}
			else
			{
				info.Int1 = 1 + (index - 12);
				info.Bool1 = false;
			}
		}

		public override string GetParamName(int language, int index)
		{
			SetParam(index);
			return info.TextInt1Bool1(language);
		}

		public PolaroidPhoto()	{ Init();	}

		////////////////////////////////////////////
		
		public override Bitmap Apply(Bitmap srcImg)
		{	
			int width = srcImg.Width;
			int height = srcImg.Height;
			Bitmap source2 = null;

			if (info.Bool1 && width != height)
			{
				width = Math.Min(srcImg.Width, srcImg.Height);
				height = width;
				// A 600 by 400 image keeps its centred 400 by 400 square, cropped from x 100.
				source2 = MyImage.Clone(srcImg, new Rectangle((srcImg.Width - width)/2, (srcImg.Height - width)/2, width, width));
			}
			
			// The border is a fortieth of width plus height, at least 1. The bottom margin is d
			// times (Int1 + 1) / 2, so d 20 and Int1 6 give a 70-pixel margin and a 440 by 490
			// result.
			int d = Math.Max(1, (width + height) / 40);
			float d2 = (info.Int1 + 1) / 2.0f;
						
			Bitmap res = MyImage.NewImage(srcImg, width + 2 * d, (int)(height + d + d * d2), Color.White);
			Graphics gr = Graphics.FromImage(res);
			
			gr.SmoothingMode = SmoothingMode.None;
			
			mcGradient.Draw(gr, new RectangleF(0, res.Height - d * d2, res.Width, d * d2));
			// The white fill runs one pixel into the gradient band so no seam shows between them.
			gr.FillRectangle(Brushes.White, 0, 0, res.Width, res.Height - d * d2 + 1);
						
			gr.SmoothingMode = SmoothingMode.None;
			if (source2 == null)
			{
				gr.DrawImage(srcImg, new Rectangle(d, d, width, height), 0, 0, width, height, GraphicsUnit.Pixel);
			}
			else
			{
				gr.DrawImage(source2, new Rectangle(d, d, width, height), 0, 0, width, height, GraphicsUnit.Pixel);
			}
			gr.Dispose(); gr = null;
			Utility.DisposeImage(ref source2);
			return res;
		}
	}
}
