using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
	/**
	 * <summary>Vignette.</summary>
	 * 
	**/
	public class Vignette : Filter
	{
		#region Constructor
		/**
		 * <summary>Vignette.</summary>
		 * 
		 * */
		public Vignette()
		{
			Init();
		}
		#endregion
		
		#region IFilter Methods
		/**
		 * <summary>Initialize the filter.</summary>
		 * 
		 * */
		public override void Init()
		{
			effectType= EffectType.vignette;
			#region Filter Info	
			info.Initialize(effectType, false, true, true,
			                new IntParameter(LanguageItem.Ratio, 30, 0, 100, LanguageItem.SizePercent, "%"));
			#endregion
		}
		/**
		 * <summary>Clone the filter.</summary>
		 * 
		 * */
		public override IFilter Clone()
		{
			return base.Clone(new Vignette());
		}
		/**
		 * <summary>Get the number of filter parameters.
		 * Used to generate all variation.</summary>
		 * 
		 * <returns>The number of filter parameters.</returns>
		 * */
		public override int GetParamCount()
		{
			// Fifteen variations cover ratio 10..80 percent in steps of 5.
			return 15;
		}
		/**
		 * <summary>Get the index of the main parameter.</summary>
		 * 
		 * <returns>The index of the parameter. Return -1 if no key parameter.</returns>
		 * */
		public override int GetParamMainIndex()
		{
			// Index 6 maps to 10 + 5 * 6 = 40 percent.
			return 6;
		}
		/**
		 * <summary>Sets the i-th parameter. This method is used in conjunction
		 * with GetParamCount() method sets a range of values applied to the filter.</summary>
		 * 
		 * <param name="index">The index of the parameter.</param>
		 * */
		public override void SetParam(int index)
		{	
			// Index 0..14 gives ratio 10..80 percent; for example index 4 gives 30.
			info.Int1 = 10 + 5 * index;
		}
		/**
		 * <summary>Gets the name of the parameter with the current index.</summary>
		 * 
		 * <param name="language">Indicates the language.</param>
		 * 
		 * <returns>The requested name.</returns> 
		 * */
		public override string GetParamName(int language, int index)
		{
			SetParam(index);
			return info.TextInt1(language);
		}
		#endregion
		
		#region Vignette Methods
		/**
		 * <summary>Apply the filter.</summary>
		 * 
		 * */
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			// Create a new image, which is composed of white pixels
			Bitmap vigBmp= MyImage.NewImage(srcImg, Color.White);

			// Vignette
			int w= vigBmp.Width;
			int h= vigBmp.Height;
			// Rad is half the diagonal, so a ratio of 100 lets the fade begin at the very centre
			// and reach the corners.
			float rad= MyMath.Pythagoras(w, h) / 2f;
			// Pixels closer to the centre than this radius stay white, which means untouched; a
			// ratio of 30 keeps 70 percent of rad clear.
			float canBeIgnored= rad * (100 - info.Int1) / 100f;
			// The fade is spread over 80 percent of the remaining band, so the outer 20 percent of
			// it, out to the corners, is fully black.
			float rs= (rad - canBeIgnored) * 8 / 10f;
			float d;
			// Integer division makes the centre fall on a whole pixel; for example w = 101 gives
			// 50.
			float fmid= w / 2;
			float smid= h / 2;
			byte col;
			
			BitmapData vigData= Utility.LockBits(vigBmp, w, h, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
			int scanline= vigData.Stride - w * 4; // scanline of vigData			
			byte* ptr= (byte *)vigData.Scan0.ToPointer();
			for (int y= 0; y < h; y++)
			{
				for (int x= 0; x < w; x++)
				{
					d= MyMath.Pythagoras(x - fmid, y - smid);
					if (d > canBeIgnored)
					{
						float dist= d - canBeIgnored;	
						col= (byte)0;
						if (dist < rs)
						{
							// The mask drops linearly from 255 at the inner edge to 0 at rs; for
							// example dist = rs / 2 gives 127.
							col= (byte)(255 * (1 - dist / rs));
						}
						*(ptr+2)= *(ptr+1)= *ptr= col;
					}						
					ptr += 4;
				}
				ptr += scanline;
			}
			vigBmp.UnlockBits(vigData);
			
			// Apply the radial blur
			Bitmap tempImg= new RadialBlur(50).Apply(vigBmp);
			Utility.DisposeImage(ref vigBmp);
			vigBmp= tempImg;
						
			// Output image
			Bitmap dstImg= (Bitmap)srcImg.Clone();	
			BitmapData dstData= Utility.LockBits(dstImg, w, h, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
			BitmapData vigData2= Utility.LockBits(vigBmp, w, h, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			scanline= dstData.Stride - w * 4;	
			byte* dstPtr= (byte *)dstData.Scan0.ToPointer();
			byte *vigPtr = (byte *)vigData2.Scan0.ToPointer();
			for (int y= 0; y < h; y++)
			{
				for (int x= 0; x < w; x++)
				{
					// Only the red channel of the mask is read, and pure white pixels are skipped
					// because they would scale the colour by 1.
					if (*(vigPtr+2) < 0xFF)
					{
						// The mask value divided by 255 scales RGB; alpha is left as it is, so
						// transparency is kept.
						float factor= *(vigPtr + 2)/(float)0xFF;
		            	*(dstPtr+2)= (byte)(factor* *(dstPtr+2));
		            	*(dstPtr+1)= (byte)(factor* *(dstPtr+1));
		            	*dstPtr= (byte)(factor* *dstPtr);
		            }		            					
					dstPtr += 4;
					vigPtr += 4;
				}
				dstPtr += scanline;
				vigPtr += scanline;
			}
			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(vigBmp, vigData2);
			Utility.DisposeImage(ref vigBmp);
			return dstImg;		
		}
		#endregion
	}
}
