/*
 * Computes a bulge or pinch for a liquify tool over a patch the size of srcImg, placed at X,Y in
 * the cumulative deformation map defmap. Inside the circle inscribed in the patch, each pixel's
 * offset from the patch centre is scaled radially and defmap is sampled bilinearly there; outside
 * the circle, defmap is copied. The clamped coordinates go to Deform.UpdateMapAndDeform with both
 * images. Int1 sets the strength and Bool1 flips the direction.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class LiquifyGrow: Filter
	{
		public override void Init()
		{
			effectType=EffectType.LiquifyGrow;
			info.Initialize(effectType,
				false, false, true, 
				new IntParameter(LanguageItem.INTENSITY, 10, 0, 100, LanguageItem.PERCENTAGE, ""),
				new BoolParameter(LanguageItem.DIRECTION, true, LanguageItem.DIRECTION_NOTE));
		}
		public override IFilter Clone()
		{
			return base.Clone(new LiquifyGrow());
		}
		public override EffectBrushType GetEffectBrushType()
		{
			return EffectBrushType.OTHER;
		}

		public LiquifyGrow()
		{
			Init();
		}
		
		public Bitmap Bulge(Bitmap srcImg, Bitmap orgImg, double[, ,] defmap, int X, int Y)
		{
			int width=srcImg.Width;
			int height=srcImg.Height;
			double[, ,] dstmap=new double[width, height, 2];
			double newX, newY;
			double cx=width/2.0;
			double cy=height/2.0;
			double objectRadius=Math.Min(cx, cy);
			// Int1 10 gives 0.1, or -0.1 when Bool1 is set.
			double param=(info.Bool1? -info.Int1/100.0 : info.Int1/100.0);
			int width2=defmap.GetLength(0);
			int height2=defmap.GetLength(1);

			if(X<0) X=0;
			if(Y<0) Y=0;

			for (int x=0; x<width; x++)
			{
				double dx=x-cx;
				for (int y=0; y<height; y++)
				{
					double dy=y-cy;
					double radius=MyMath.Pythagoras(dx, dy);
					// qradius is 1 at the centre and 0 at objectRadius. With param 0.1, alpha at
					// the centre is 0.9, so the sample is taken nearer the centre; a negative
					// param makes alpha exceed 1.
					double qradius=1-radius/objectRadius;
					if (qradius>0.0)
					{
						double alpha=1.0-param*qradius*qradius;
						double[] p=Deform.ClampBilinear(X+cx+dx*alpha, Y+cy+dy*alpha, defmap, width2, height2);
						newX=p[0]; newY=p[1];
					}
					else
					{
						newX=defmap[X+x, Y+y, 0];
						newY=defmap[X+x, Y+y, 1];
					}
					// Keeps every sampled coordinate inside defmap's bounds.
					if(newX<0) newX=0;
					if(newY<0) newY=0;
					if(newX>=width2) newX=width2-1;
					if(newY>=height2) newY=height2-1;
					dstmap[x, y, 0]=newX;
					dstmap[x, y, 1]=newY;
				}
			}
			return Deform.UpdateMapAndDeform(srcImg, orgImg, defmap, X, Y, dstmap);
		}
	}
}
