using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
	/**
	 * <summary>Wind.</summary>
	 * 
	**/
	public class Wind : Filter
	{
		/// <summary>
		/// Helpers are created once per instance and reused by every Apply call on it, so one
		/// instance should not run Apply on two threads at once.
		/// </summary>
		EdgePreservingBlur edgePreservingBlur= new EdgePreservingBlur();
		Sobel sobel= new Sobel();
		Grayscale grayscale= new Grayscale();
		
		#region Constructor
		/**
		 * <summary>Wind.</summary>
		 * 
		 * */
		public Wind()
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
			effectType = EffectType.edgePreserve_Sobel_gray_wind;
			#region Filter Info	
			info.Initialize(effectType, false, false, true,
			                new IntParameter(LanguageItem.Intensity, 20, 0, 200, LanguageItem.PixelLong, "px"),
			                null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,
			                new ListParameter(LanguageItem.Direction, 2, LanguageItem.Direction4, "", false, LanguageItem.Up, LanguageItem.Down, LanguageItem.Left, LanguageItem.Right));
			#endregion
		}
		/**
		 * <summary>Clone the filter.</summary>
		 * 
		 * */
		public override IFilter Clone()
		{
			return base.Clone(new Wind());
		}
		/**
		 * <summary>Get the number of filter parameters.
		 * Used to generate all variation.</summary>
		 * 
		 * <returns>The number of filter parameters.</returns>
		 * */
		public override int GetParamCount()
		{
			// Nine intensity steps times four directions gives 36 variations; this must stay equal
			// to the index range SetParam decodes.
			return 36;
		}
		/**
		 * <summary>Sets the i-th parameter. This method is used in conjunction
		 * with GetParamCount() method sets a range of values applied to the filter.</summary>
		 *
		 * <param name="index">The index of the parameter.</param>
		 * */
		public override void SetParam(int index)
		{
			// Index 0..35 maps to intensity 10..90 in steps of 10 (index % 9) and direction 0..3
			// (index / 9); for example index 20 gives Int1 = 30, List1 = 2.
			info.Int1= 10 + 10 * (index % 9);
			info.List1= index / 9;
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
			// SetParam is called first so that List1 and Int1 hold the values for this index
			// before the name text is built.
			SetParam(index);
			return ((FilterParameter)info.listPar[0]).Name(language) + " = " + Utility.GetDirection(language, info.List1) + ", " + info.TextInt1(language);
		}
		#endregion
		
		#region Apply	
		/**
		 * <summary>Apply the filter.</summary>
		 * 
		 * */
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{			
	    	// edge preserve blur and Sobel filter
			Bitmap edgeBmp= edgePreservingBlur.Apply(srcImg);
			// Order matters: blur first so that Sobel finds fewer noise edges, then grayscale so
			// that the red channel alone can stand for edge strength below.
			sobel.Apply(ref edgeBmp);
			grayscale.Apply(ref edgeBmp);
			
			// Output image
			int w= srcImg.Width;
			int h= srcImg.Height;
			// Streaks are written into a copy, so every pixel's colour is read from the unmodified
			// source and earlier streaks do not feed into later ones.
			Bitmap dstImg= (Bitmap)srcImg.Clone();	
			BitmapData dstData= Utility.LockBits(dstImg, w, h);
			BitmapData selData = Utility.LockBits(srcImg, w, h, ImageLockMode.ReadOnly);
			// The edge map is read as 32bpp ARGB so that it steps 4 bytes per pixel in lock-step
			// with the other two buffers.
			BitmapData edgeData= Utility.LockBits(edgeBmp, w, h, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

			// One padding value is used for all three buffers, which assumes they share the same
			// stride.
			int scanlineSrc = selData.Stride - w * 4;
			byte* selPtr= (byte *) selData.Scan0.ToPointer();
			byte* edgePtr= (byte *) edgeData.Scan0.ToPointer();	
			byte* dstPtr= (byte *) dstData.Scan0.ToPointer();
			// A second base pointer is kept because dstPtr walks sequentially, while streak writes
			// need random access to any row and column.
			byte* dstPtrRaw= (byte *) dstData.Scan0.ToPointer();	
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					// Only pixels whose edge value in the red channel is below 0xE0 start a
					// streak; brighter pixels are passed over.
					if (*(edgePtr+2) < 0xE0)
					{
						// Streak length grows as the edge value falls below 0xE0, scaled by the
						// intensity percent; for example Int1 = 20 and red 0x60 give 20 * 128 /
						// 100 = 25 px.
						int streakLength= info.Int1 * (0xE0 - *(edgePtr+2)) / 100;
	                    // About nine times in ten the length gets up to a quarter more; otherwise
	                    // it can nearly double, which gives the occasional long streak.
	                    if (Utility.Rand(rand, 10) != 0)
	                    { 
	                    	streakLength= streakLength + Utility.Rand(rand, streakLength / 4);
	                    }
						else 
						{ 
							streakLength= streakLength + Utility.Rand(rand, streakLength);
						}
	                    // The loop starts at t = 1, so the origin pixel is never overwritten, and
	                    // a length of 0 or 1 draws nothing.
	                    for (int t= 1; t < streakLength; ++t)
	                    { 
	                    	int u= x, v= y;
	                        // Direction values 0..3 are up, down, left and right, in the order of
	                        // the ListParameter entries.
	                        if (info.List1 == 2)
	                        { 
	                        	u= x - t;
	                        }
	                        else if (info.List1 == 3)
	                        { 
	                        	u= x + t;
	                        }
	                        else if (info.List1 == 0)
	                        { 
	                        	v= y - t;
	                        }
	                        else if (info.List1 == 1)
	                        { 
	                        	v = y + t;
	                        }                     
	                        // Targets outside the image are skipped, so streaks are clipped at the
	                        // borders; note that the check is v > 0, so row 0 is never written.
	                        if (u >= 0 && u < w && v > 0 && v < h)
	                        { 
	                        	byte* ptr= dstPtrRaw + dstData.Stride *v + 4 * u;
	                        	// The blend weight of the source colour falls from nearly 1 next to the
	                        	// origin to 1/streakLength at the tail; for example streakLength = 10 and
	                        	// t = 1 give 0.9 source and 0.1 existing.
	                        	float sourceWeight= (float)(streakLength - t) / (float)streakLength;
	                        	float destWeight= 1f - sourceWeight;   
	                        	*(ptr+3)= (byte)(destWeight * *(ptr+3) + sourceWeight * *(selPtr+3));	             
	                        	*(ptr+2)= (byte)(destWeight * *(ptr+2) + sourceWeight * *(selPtr+2));
	                        	*(ptr+1)= (byte)(destWeight * *(ptr+1) + sourceWeight * *(selPtr+1));	                        		
	                        	*ptr= (byte)(destWeight * *ptr + sourceWeight * *selPtr);
	                        }
	                    }
					}
					dstPtr += 4;
					edgePtr += 4;
					selPtr += 4;
				}
				dstPtr += scanlineSrc;
				edgePtr += scanlineSrc;
				selPtr += scanlineSrc;
			}

			Utility.UnlockBits(dstImg, dstData);										
			Utility.UnlockBits(srcImg, selData);
			Utility.UnlockBits(edgeBmp, edgeData);
			// Only the temporary edge bitmap is disposed here; dstImg is handed on to ApplyBrush
			// together with srcImg.
			Utility.DisposeImage(ref edgeBmp);
			return ApplyBrush(srcImg, dstImg);
		}			
		#endregion
		
	}
}
