/*
 * Turns an image into a five-tone poster: a gamma-corrected copy, optionally run through the
 * edge-preserving blur first, serves as a brightness map. Each pixel is then replaced by one of
 * five palette colors, chosen by thresholds on that map. The result is redrawn slightly stretched
 * and handed to the base class brush step. Init fills the info parameters that Apply, SetParam and
 * GetParamName read, so the constructor calls it before anything else.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using FotoviewLibrary;

namespace PopArtLibrary
{
	/// <summary>
	/// Buddha effect
	/// </summary>
	public class Buddha1: Filter
	{
		/// <summary>
		/// Helper filters kept for the life of the instance; only Apply uses them, each time with
		/// the current gamma setting.
		/// </summary>
		EdgePreservingBlur edgePreservingBlur=new EdgePreservingBlur();
		GammaCorrection gammaCorrection=new GammaCorrection();

		public override void Init()
		{
			effectType=EffectType.BUDDHA_1;
			info.Initialize(effectType,
				false, false, true, 
				new IntParameter(LanguageItem.GAMMA_CORRECTION, 80, 10, 500, LanguageItem.CORRECTION_PERCENT, ""), 
				(IntParameter)null, (IntParameter)null, (IntParameter)null,
				new BoolParameter(LanguageItem.EDGE_PRESERVING, false, LanguageItem.EDGE_PRESERVING_NOTE),
				(BoolParameter)null, (BoolParameter)null,
				new ColorParameter(Color.FromArgb(98, 74, 30), LanguageItem.DARK_YELLOW),
				new ColorParameter(Color.FromArgb(210, 178, 98), LanguageItem.YELLOW),
				new ColorParameter(Color.FromArgb(238, 226, 116), LanguageItem.LIGHT_YELLOW),
				new ColorParameter(Color.FromArgb(242, 234, 150), LanguageItem.VERY_LIGHT_YELLOW),
				new ColorParameter(Color.FromArgb(255, 248, 224), LanguageItem.WHITE_YELLOW));
		}
		public override IFilter Clone()
		{
			return base.Clone(new Buddha1());
		}

		public Buddha1()
		{
			Init();
		}

		public override int GetParamCount() { return 20; }
		/// <summary>
		/// Maps a preset index to a gamma percentage in steps of 10: index 0 gives 50, index 19
		/// (the last of GetParamCount's 20) gives 240, inside the 10..500 range declared in Init.
		/// </summary>
		public override void SetParam(int index)  {info.Int1=50+10*index; }
		public override string GetParamName(int language, int index)
		{
			// The label text is built from the current Int1, so SetParam must write it before
			// TextInt1 is read.
			SetParam(index);//update params first
			return info.TextInt1(language);
		}

		public unsafe override Bitmap Apply(Bitmap srcImg)
		{
			int width=srcImg.Width;
			int height=srcImg.Height;
			// Copies only the percentage; gammaCorrection.Apply reads it from its own info on the
			// calls below.
			gammaCorrection.info.Int1=info.Int1; //set param only

			Bitmap edgeMap=null;
			if(info.Bool1)
			{
				edgeMap=edgePreservingBlur.Apply(srcImg);
				gammaCorrection.Apply(ref edgeMap);
			}
			else
			{
				edgeMap=gammaCorrection.Apply(srcImg);
			}

			Bitmap res=(Bitmap)srcImg.Clone();
			BitmapData resData=Utility.LockBits(res, width, height);
			BitmapData mapData=Utility.LockBits(edgeMap, width, height, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			// Row padding in bytes beyond width*4, taken from the map's stride and added to both
			// pointers at each row end.
			int space=mapData.Stride-width*4;
			byte* srcmap=(byte*)mapData.Scan0.ToPointer();
			byte* dstres=(byte*)resData.Scan0.ToPointer();
			for(int y=0; y<height; y++)			
			{
				for(int x=0; x<width; x++)
				{
					// Bands are tested from darkest up, and a pixel takes the first band in which
					// all three channels are below the limit. For example, map (R,G,B)=(100,60,30)
					// fails <64 on R, passes <128 and gets Color2. Any channel at 192 or more
					// gives Color5. Alpha in res is left as cloned.
					if(*(srcmap+2)<64 && *(srcmap+1)<64 && *srcmap<64)
					{
						*(dstres+2)=info.Color1.R;
						*(dstres+1)=info.Color1.G;
						*dstres=info.Color1.B;
					}
					else if(*(srcmap+2)<128 && *(srcmap+1)<128 && *srcmap<128)
					{
						*(dstres+2)=info.Color2.R;
						*(dstres+1)=info.Color2.G;
						*dstres=info.Color2.B;
					}
					else if(*(srcmap+2)<164 && *(srcmap+1)<164 && *srcmap<164)
					{
						*(dstres+2)=info.Color3.R;
						*(dstres+1)=info.Color3.G;
						*dstres=info.Color3.B;
					}
					else if(*(srcmap+2)<192 && *(srcmap+1)<192 && *srcmap<192)
					{
						*(dstres+2)=info.Color4.R;
						*(dstres+1)=info.Color4.G;
						*dstres=info.Color4.B;
					}
					else
					{
						*(dstres+2)=info.Color5.R;
						*(dstres+1)=info.Color5.G;
						*dstres=info.Color5.B;
					}
					srcmap+=4; dstres+=4;
				}
				srcmap+=space; dstres+=space;
			}

			Utility.UnlockBits(res, resData);
			Utility.UnlockBits(edgeMap, mapData);			
			Utility.DisposeImage(ref edgeMap);

			//custom Art Edge with small width
			Bitmap baseW=(Bitmap)res.Clone();
			Graphics g2=Graphics.FromImage(baseW);
			// The source rectangle is one pixel narrower than the destination, so columns
			// 0..width-2 are stretched across the full width.
			g2.DrawImage(res, new Rectangle(0, 0, res.Width, res.Height), 0, 0, res.Width-1, res.Height, GraphicsUnit.Pixel);
			g2.Dispose(); g2=null;
			Utility.DisposeImage(ref res);

			// The base step receives both the untouched source and the posterized, stretched copy.
			return base.ApplyBrush(srcImg, baseW);
		}		
	}
}
