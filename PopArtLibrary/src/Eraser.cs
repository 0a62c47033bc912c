/*
 * Erases part of a bitmap in place by lowering alpha under a brush tip placed at size. The
 * one-argument Apply only returns a copy; the two-argument Apply does the work. The tip decides
 * each pixel's alpha: a custom factor grid, a round tip with a hardness-controlled feathered rim,
 * or a square tip whose alpha grows toward the edge. ERASER_EX restricts erasing to pixels within
 * tolerance of the brush color. Alpha is only ever lowered, and pixels that are already fully
 * transparent are skipped.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class Eraser: BasicBrush
	{
		public override void Init()
		{
		}
		
		public override IFilter Clone()
		{
			// Builds a new instance from the current tip, hardness, tolerance, color, fill size
			// and factor grid.
			return new Eraser(
				effectType, 
				BrushTip, 
				Hardness, 
				Tolerance, 
				StartColor, 
				FillSize, 
				brushFactors);
		}

		public Eraser(EffectType effectType, BrushTipType b, 
			int h, int t, Color c, Rectangle fillSize, int[,] brushFactors)
			: base(b, h, t, c, brushFactors)
		{
			Init();
			this.effectType=effectType;
			this.FillSize=fillSize;
		}

		public override Bitmap Apply(Bitmap srcImg)
		{
			return (Bitmap)srcImg.Clone();
		}

		public unsafe override void Apply(Bitmap srcImg, Bitmap orgImg)
		{
			// The start flag comes from the base brush; until it is set, the call leaves the image
			// untouched.
			if(!start) return;
			int width=size.Width;
			int x0=size.X;
			int y0=size.Y;

			//update single pixel
			if(width==1) 
			{
				// A one-pixel tip caps alpha at 255-hardness*255/100: hardness 40 gives 153,
				// hardness 100 gives 0.
				Color orgColor=Utility.GetPixel(srcImg, x0, y0);
				Utility.SetPixel(srcImg, x0, y0, 
					Color.FromArgb(Math.Min(orgColor.A, 255-hardness*255/100), 
					orgColor.R, orgColor.G, orgColor.B));
				return;
			}

			if(brushTip==BrushTipType.ROUND) width=width+1;
			double halfWidth=width/2.0;
			double halfWidthSq=halfWidth*halfWidth;

			// A factor grid twice the tip size doubles the loop area and shifts its origin left
			// and up by half the size, which centres the grid on size.X, size.Y.
			if(brushTip==BrushTipType.CUSTOM && brushFactors!=null && brushFactors.GetLength(0)==size.Width*2)
			{
				x0=size.X-size.Width/2;
				y0=size.Y-size.Height/2;
				width=size.Width*2;
			}

			BitmapData srcData=Utility.LockBits(srcImg, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
			byte* p=(byte*)srcData.Scan0.ToPointer();

			for(int y=0; y<width; y++)
			{
				if(y0+y>=0 && y0+y<srcImg.Height)
				{
					double dy=y-halfWidth;
					dy=dy*dy;
					for(int x=0; x<width; x++)
					{
						if(x0+x>=0 && x0+x<srcImg.Width)
						{
							byte* pSrc=p+srcData.Stride*(y0+y)+(x0+x)*4;
							// Pixels with alpha 0 are skipped, so nothing already erased is
							// visited again.
							if(*(pSrc+3)!=0)
							{
								if(effectType==EffectType.ERASER_EX)
								{
									// ERASER_EX leaves a pixel alone unless each of R, G and B
									// lies within plus or minus tolerance of the brush color.
									if(*(pSrc+2)<color.R-tolerance || *(pSrc+2)>color.R+tolerance ||
										*(pSrc+1)<color.G-tolerance || *(pSrc+1)>color.G+tolerance ||
										*(pSrc)<color.B-tolerance || *(pSrc)>color.B+tolerance)
											continue;
								}

								if(brushTip==BrushTipType.CUSTOM && brushFactors!=null)
								{
									if(x>=0 && x<brushFactors.GetLength(0) 
										&& y>=0 && y<brushFactors.GetLength(1)
										&& brushFactors[x, y]>0)
									{
										// For example, hardness 50 and factor 255 give
										// 255-127=128.
										byte a=(byte)(255-(hardness*brushFactors[x, y])/100);
										if(a<*(pSrc+3)) *(pSrc+3)=a;
									}
								}
								else if(brushTip==BrushTipType.ROUND || brushFactors==null)
								{
									double dx=(x-halfWidth)*(x-halfWidth)+dy;
									//Check if the pixel lies outside the circle (r=width/2) then nothing should be done
									if(dx<halfWidthSq)
									{
										byte a=1;
										// he is the squared distance inside which alpha drops to
										// 1, with a linear ramp in squared distance out to the
										// rim. With halfWidth 5 and hardness 60, halfWidthSq is 25
										// and he is 15, so dx=20 gives 255*5/10, which is 127.
										int he=(int)(halfWidthSq*hardness/100.0);
										if(dx>=he) //the pixel lays between he and width/2, this part should be feathered
											a=(byte)Math.Max(1.0, (255.0*(dx-he)/(halfWidthSq-he)));
										if(a<*(pSrc+3)) *(pSrc+3)=a;
									}
								}
								else //tip is rectangular
								{
									if(hardness==100) *(pSrc+3)=1;
									else
									{
										// Alpha grows with the larger of the horizontal and
										// vertical distances from the centre. With width 10 and
										// hardness 50, a pixel 5 from the centre gets 255*0.5,
										// which is 127.
										byte a=(byte)(Math.Max(Math.Abs(x-halfWidth), Math.Abs(y-halfWidth))*255*(100-hardness)/100.0/halfWidth);
										if(a<*(pSrc+3)) *(pSrc+3)=a;
									}
								}
							}							
						}
					}
				}
			}

			Utility.UnlockBits(srcImg, srcData);
			return;
		}
	}
}
