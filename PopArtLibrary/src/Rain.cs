/*
 * Draws rain streaks over the image. ApplyRain makes a black noise image, at reduced size for
 * thicker drops, then scales it back up, motion-blurs it, thresholds it and blurs it again. It
 * then blends the source toward Color1 in proportion to each streak pixel's brightness. Apply uses
 * one pass for thickness 1. Otherwise it runs a second, thinner pass without grayscale over the
 * first pass's output, which layers two sizes of streaks.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{ 
	public class Rain : Filter
	{
		public override void Init()
		{
			effectType = EffectType.Rain;
			info.Initialize(effectType, false, true, true, new IntParameter(LanguageItem.ParamThickness, 2, 1, 10, LanguageItem.DescThickness, ""),
			                new IntParameter(LanguageItem.ParamSharpness, 12, 1, 20, LanguageItem.DescSharpness, ""),
			                new IntParameter(LanguageItem.ParamAngle, 110, 0, 180, LanguageItem.DescAngle, ""),
			                new IntParameter(LanguageItem.ParamAmount, 25, 0, 100, LanguageItem.DescAmount, "%"), (BoolParameter)null, (BoolParameter)null, (BoolParameter)null,
			                new ColorParameter(LanguageItem.ParamRainColor, Color.FromArgb(208,208,208), LanguageItem.ParamNone),
			                (ColorParameter)null, (ColorParameter)null, (ColorParameter)null, (ColorParameter)null);
		}
		public override void RandomValues()
		{
			info.Int1 = Utility.Rand(rand, 1, 3);
			info.Int2 = Utility.Rand(rand, 8, 9);
			// The angle falls in a 60-and-up range and the gray level of the rain color starts at
			// 192, with equal channels.
			info.Int3 = 60 + Utility.Rand(rand, 61);
			info.Int4 = Utility.Rand(rand, 51);
			int c = 192+Utility.Rand(rand, 32);
			info.Color1 = Color.FromArgb(c,c,c);
		}
		public override IFilter Clone()
		{
			return Clone(new Rain());
		}
		#region IFilter interface 구현
		public override int GetParamCount()
		{
			return 24;
		}
		public override int GetParamMainIndex()
		{
			return 4;
		}
		public override void SetParam(int index)
		{
			// Index 0..23 splits into four bands of six. The band sets thickness Int1 to 1..4 and
			// the position within the band sets sharpness Int2 to 8..13, for example index 14
			// gives Int1 3 and Int2 10.
			if(index<6)
			{
				info.Int1 = 1;
				info.Int2 = 8+index;
			}
			else if (index<12)
			{
				info.Int1 = 2;
				info.Int2 = 8+(index-6);
			}
			else if (index<18)
			{
				info.Int1 = 3;
				info.Int2 = 8+(index-12);
			}
			else
			{
				info.Int1 = 4;
				info.Int2 = 8+(index-18);
			}
		}
		public override string GetParamName(int language, int index)
		{
			SetParam(index);
			return info.TextInt12(language);
		}
		#endregion
		public Rain()
		{
			Init();
		}
		
		public override Bitmap Apply(Bitmap srcImg)
		{
			Bitmap b = ApplyRain(srcImg, info.Int1, info.Int4);
			if(info.Int1 == 1)return ApplyBrush(srcImg, b);
			
			// The first pass result b becomes the input of the second pass, so it is disposed only
			// after that pass has copied it.
			Bitmap b2 = ApplyRain(b, info.Int1-1, 0);
			Utility.DisposeImage(ref b);
			return ApplyBrush(srcImg, b2);
		}
		public unsafe Bitmap ApplyRain(Bitmap srcImg, int size, int grayScale)
		{ 
			int w = srcImg.Width;
			int h = srcImg.Height;
			// For size above 1 the noise is made at w/size by h/size, for example 400x300 for an
			// 800x600 image at size 2, and then bilinearly enlarged, which widens each noise
			// grain.
			Bitmap dstImg = size==1?MyImage.NewImage(srcImg, Color.Black):MyImage.NewImage(srcImg, w/size, h/size, Color.Black);
			AddNoise addNoise = new AddNoise();
			addNoise.info.Int1 = 300;
			addNoise.Apply(ref dstImg);
			if(dstImg.Width != w || dstImg.Height != h)
			{
				Resize resize = new Resize(w,h, System.Drawing.Drawing2D.InterpolationMode.Bilinear);
				resize.Apply(ref dstImg);
			}
			MotionBlur motionBlur = new MotionBlur(info.Int1*10, info.Int3);
			motionBlur.Apply(ref dstImg);
			// The threshold level drops as sharpness rises, for example Int2 12 gives 56.
			Threshold threshold = new Threshold(68-info.Int2);
			threshold.Apply(ref dstImg);
			motionBlur.info.Int2 = 8;
			motionBlur.Apply(ref dstImg);
			Bitmap b;
			if(grayScale == 0)
			{
				// With no grayscale the source is cloned so that the in-place blend below never
				// touches the caller's bitmap.
				b  = (Bitmap)srcImg.Clone();
			}
			else
			{
				Grayscale grayScaleFilter = new Grayscale(grayScale);
				b = grayScaleFilter.Apply(srcImg);
			}
			BitmapData orgData = Utility.LockBits(b, w, h);
			BitmapData tmpData = dstImg.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			// This is the row padding of the streak bitmap, and it is also used to advance
			// orgPoint, so b's locked data must have the same stride.
			int tmpOffset = tmpData.Stride-w*4;
			byte *argbPoint = (byte*)tmpData.Scan0.ToPointer();
			byte *orgPoint = (byte*)orgData.Scan0.ToPointer();
			int r = info.Color1.R, g = info.Color1.G, bu = info.Color1.B;
			for(int size_y=0 ;size_y<h ;size_y++)
			{
				for(int size_x=0 ;size_x<w ;size_x++)
				{
					// The weight comes from the streak's red byte and ranges from 16 for black to
					// 101 for white. For example a white streak over a black pixel with color 208
					// gives (154*0+101*208)/255 = 82. Even unstreaked pixels take 16/255 of
					// Color1.
					int rp = Math.Min(255, 16+argbPoint[2]/3);
					int gp = 255-rp;
					
					orgPoint[2]=Utility.ClampToByte(((gp*orgPoint[2])+(rp*r))/255);		//Red
					orgPoint[1]=Utility.ClampToByte(((gp*orgPoint[1])+(rp*g))/255);		//Green
					orgPoint[0]=Utility.ClampToByte(((gp*orgPoint[0])+(rp*bu))/255);		//Blue
					
					argbPoint+=4;
					orgPoint +=4;
				}
				argbPoint +=tmpOffset;
				orgPoint +=tmpOffset;
			}
			Utility.UnlockBits(b, orgData);
			dstImg.UnlockBits(tmpData);
			
			// Only the noise bitmap is disposed here, and the tinted copy b is returned.
			Utility.DisposeImage(ref dstImg);
			return b;
		}
	}
	
}
