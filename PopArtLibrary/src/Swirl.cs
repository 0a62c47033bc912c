/*
 * Twists the image around its center. For each output pixel it computes a source point rotated by
 * an angle that is largest at the center and falls off quadratically to zero at radius min(w,h)/2.
 * Pixels outside that radius keep their own position. The coordinate map is resampled by
 * Deform.OffsetFilterAntiAlias and combined with the source by ApplyBrush.
 */
using System;
using System.Drawing;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class Swirl : Filter
	{
		public override void Init()
		{
			effectType = EffectType.Swirl;
			info.Initialize(effectType, false, false, true, new IntParameter(LanguageItem.ParamAngle, 10, 0, 360, LanguageItem.DescAngle, ""));
		}
		public override IFilter Clone()
		{
			return Clone(new Swirl());
		}
		public Swirl()
		{
			Init();
		}
		#region IFilter interface 구현
		public override int GetParamCount()
		{
			return 20;
		}
		public override void SetParam(int index)
		{
			// Index 0..19 gives 5..81 degrees in steps of 4.
			info.Int1 = 5+4*index;
		}
		public override string GetParamName(int language, int index)
		{
			SetParam(index);
			return info.TextInt1(language);
		}
		#endregion
		
		public override Bitmap Apply(Bitmap srcImg)
		{
			if(info.Int1 == 0)return (Bitmap)srcImg.Clone();
			int w = srcImg.Width;
			int h = srcImg.Height;
			double [,,] deformData = new double[w,h,2];
			double sx,sy;
			double cx = w/2d;
			double cy = h/2d;
			double c = Math.Min(cx,cy);
			
			// The angle is converted from degrees to radians.
			double a = info.Int1*2*Math.PI/360;
			for(int x=0;x<w;x++)
			{
				double fx = x-cx;
				for(int y=0;y<h;y++)
				{
					double fy = y-cy;
					double r = MyMath.Pythagoras(fx,fy);
					double beta = Math.Atan2(fy,fx);
					// Alpha is 1 at the center and 0 at radius c. For example with w = h = 200 (c
					// = 100) a pixel at r = 50 has alpha 0.5 and turns by a/4.
					double alpha = 1-r/c;
					if(alpha>0)
					{
						double gamma = a*alpha*alpha;
						sx = cx+r*Math.Cos(beta+gamma);
						sy = cy+r*Math.Sin(beta+gamma);
					}
					else
					{
						sx = x;
						sy = y;
					}
					// Source points are clamped into the image so the deform step never reads
					// outside it.
					if(sx<0)sx=0;
					if(sy<0)sy=0;
					if(sx>=w)sx=w-1;
					if(sy>=h)sy=h-1;
					deformData[x,y,0]=sx;
					deformData[x,y,1]=sy;
				}
			}
			return ApplyBrush(srcImg, Deform.OffsetFilterAntiAlias(srcImg, deformData, false));
		}
	}
}
