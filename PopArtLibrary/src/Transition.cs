/*
 * Combines two images into one frame of a transition, where par1/par2 is how far the transition
 * has progressed. Apply handles missing images first, then passes the two stretch effects to
 * Stretch, which draws the second image scaled over a copy of the first. Every other effect locks
 * both sources and a new image the size of their common area, and picks each output pixel from one
 * source or the other. The choice depends on the pixel position and on the offsets sw2 and sh2
 * derived from par1/par2. Any effect without its own case blends the two images by alpha.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
	/**
	 * <summary>Transition effect.
	 * This filter use two images.</summary>
	**/
	public class Transition : Filter
	{
		#region Attributes
		/// <summary>
		/// Chosen transition; it is the only state Apply reads besides its arguments, and Clone
		/// copies it.
		/// </summary>
		private TransitionEffect effect; /**<summary> The type of the transition effect. </summary>*/
		#endregion
		
		#region Constructors	
		/**
		 * <summary>Transition.</summary>
		 * 
		 * */
		protected Transition()
		{
			// Init only sets effectType, so effect keeps the enum's default value until the
			// property is set.
			Init();
		}
		/**
		 * <summary>Transition with source image2.</summary>
		 * 
		 * <param name="transitionEffect">The type of the transition effect.</param>
		 * */
		public Transition(TransitionEffect transitionEffect)
		{
			// Init leaves effect alone, so the order of these two lines does not change the
			// result.
			Init();
			this.TransitionEffect = transitionEffect;
		}
		#endregion
		
		#region IFilter Methods
		/**
		 * <summary>Initialize the filter.</summary>
		 * 
		 * */
		public override void Init()
		{
			// No parameters are registered; the amount comes from the par1 and par2 arguments of
			// Apply instead.
			effectType= EffectType.transition;
		}
		/**
		 * <summary>Clone the filter.</summary>
		 * 
		 * */
		public override IFilter Clone()
		{
			// Builds a fresh instance through the public constructor, so the transition type is
			// the only value carried over.
			return new Transition(effect);
		}
		#endregion
		
		#region Transition Methods
		/**
		 * <summary>The type of the transition effect.</summary>
		 * 
		 * */
		public TransitionEffect TransitionEffect
 		{
 			get {return effect;}
 			set {effect= value;}
 		}
		/**
		 * <summary>Applies the horizontal or vertical stretch transition.</summary>
		 * 
		 * <param name="srcImg1">The first bitmap.</param>
		 * <param name="srcImg2">The second bitmap.</param>
		 * <param name="par1">The stretched size is par1 / par2 of the image size.</param>
		 * <param name="par2">The total number of steps.</param>
		 * 
		 * <returns>The bitmap with the image.</returns>
		 * */
		private Bitmap Stretch(Bitmap srcImg1, Bitmap srcImg2, int par1, int par2)
		{
			// Drawing goes onto a copy, so srcImg1 is left unchanged and the result keeps
			// srcImg1's size.
			Bitmap img= MyImage.Clone(srcImg1);
			try
			{			
				Graphics graph= Graphics.FromImage(img);
				// srcImg2 is scaled to fit the target rectangle, so smooth interpolation is set
				// before drawing.
				graph.InterpolationMode= System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
				graph.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
				graph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
	
				if (effect == TransitionEffect.HStretch)
				{
		    		// The whole of srcImg2 is squeezed into a full-width band centred vertically;
		    		// with Height 100 and par1/par2 = 3/10 the band is 30 rows high and starts at
		    		// row 35.
		    		int height= par1 * img.Height / par2;
		    		graph.DrawImage(srcImg2, 
		    		                     new Rectangle(0, (img.Height - height)/2, img.Width, height),
		    		                     new Rectangle(0, 0, srcImg2.Width, srcImg2.Height),
		    		                     GraphicsUnit.Pixel);
				}
				else if (effect == TransitionEffect.VStretch)
				{
		    		// Same idea on the other axis: with Width 200 and 3/10 the band is 60 columns
		    		// wide and starts at column 70.
		    		int width= par1 * img.Width / par2;
		    		graph.DrawImage(srcImg2, 
		    		                     new Rectangle((img.Width - width)/2, 0, width, img.Height),
		    		                     new Rectangle(0, 0, srcImg2.Width, srcImg2.Height),
		    		                     GraphicsUnit.Pixel);		
				}
				graph.Dispose();
		        graph= null;
			}    
			catch (Exception exc)
			{
				// On failure the error is shown and the copy is still returned, possibly without
				// srcImg2 drawn on it.
				MyMsgBox.ErrorBoxDev(exc);
			}
		    return img;		
		}	
		/**
		 * <summary>Applies the filter using the alpha blend function.</summary>
		 * 
		 * <param name="srcImg1">The first bitmap.</param>
		 * <param name="srcImg2">The second bitmap.</param>
		 * <param name="par1">alpha1 = par1 / par2.</param>
		 * <param name="par2">alpha2 = (1 - alpha1) = (par2 - par1) / par2.</param>
		 * 
		 * <returns>The bitmap with the image.</returns>
		 * */
		public override unsafe Bitmap Apply(Bitmap srcImg1, Bitmap srcImg2, int par1, int par2)
		{			
			// With no images there is nothing to draw, so null is returned.
			if (srcImg1 == null && srcImg2 == null)
			{
				return null;
			}
			if (srcImg1 == null)
			{
				// With one image missing, a copy of the other is returned, whatever the effect and
				// progress.
				return MyImage.Clone(srcImg2);
			}
			if (srcImg2 == null)
			{
				return MyImage.Clone(srcImg1);
			}	    	
	    	
		    // if horizontal or vertical stretch
		    if (effect == TransitionEffect.HStretch || effect == TransitionEffect.VStretch)
			{
		    	// Stretch works through Graphics scaling, so it returns before any bits are
		    	// locked.
		    	return Stretch(srcImg1, srcImg2, par1, par2);
			}
			
			
			// Output image			
			int w1= Math.Min(srcImg1.Width, srcImg2.Width);
			// The output covers only the area both images share, so every pixel read below stays
			// inside both sources.
			int h1= Math.Min(srcImg1.Height, srcImg2.Height);
			// Offsets grow with progress; par2 is a divisor and must be nonzero. With w1 = 200, h1
			// = 100 and par1/par2 = 3/10, sw2 = 60 and sh2 = 30.
			int sw2= par1 * w1 / par2;
			int sh2= par1 * h1 / par2;
			// Used by the diagonal wipe: pixels with x + y > wh2 keep srcImg1.
			int wh2= sw2 + sh2;
			
			Bitmap dstImg= MyImage.NewImage(srcImg1, w1, h1);

			// All three are locked as 32-bit ARGB, so each pixel takes 4 bytes ordered blue,
			// green, red, alpha, which the byte offsets below rely on.
			BitmapData dstData= Utility.LockBits(dstImg, w1, h1, ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			BitmapData srcData1= Utility.LockBits(srcImg1, w1, h1, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			BitmapData srcData2= Utility.LockBits(srcImg2, w1, h1, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			// dstPtr walks the output pixel by pixel, so only the row padding is skipped at the
			// end of each row.
			int scanlineDst= dstData.Stride - w1 * 4;	

			byte* srcPtr1= (byte *)srcData1.Scan0.ToPointer();
			byte* srcPtr2= (byte *)srcData2.Scan0.ToPointer();
			byte* dstPtr= (byte *)dstData.Scan0.ToPointer();
			for (int y = 0; y < h1; ++y)
			{
				for (int x = 0; x < w1; ++x, dstPtr += 4)
				{
					// Source pixels are addressed from the row start using each bitmap's own
					// stride, so the source strides need not match the output stride.
					byte * semi1= srcPtr1 + srcData1.Stride * y + 4 * x;
					byte * semi2= srcPtr2 + srcData2.Stride * y + 4 * x;

		            switch (effect)
		            {
						/* from srcImg1 to left */
						case TransitionEffect.ToLeft:
							// Columns 0..sw2 show srcImg2 and the rest keep srcImg1; with sw2 = 60
							// that is 61 columns from srcImg2.
							if (x > sw2)
							{
				            	*(dstPtr+3)= *(semi1+3);
				            	*(dstPtr+2)= *(semi1+2);
				            	*(dstPtr+1)= *(semi1+1);				            	
				            	*dstPtr= *semi1;
							}
							else
							{
				            	*(dstPtr+3)= *(semi2+3);
				            	*(dstPtr+2)= *(semi2+2);
				            	*(dstPtr+1)= *(semi2+1);				            	
				            	*dstPtr= *semi2;
							}
							break;
							
						/* from srcImg1 to right */
						case TransitionEffect.ToRight:
							// srcImg2 fills the right sw2 columns; with w1 = 200 and sw2 = 60,
							// columns 140 and beyond.
							if (x < w1 - sw2)
							{
				            	*(dstPtr+3)= *(semi1+3);
				            	*(dstPtr+2)= *(semi1+2);
				            	*(dstPtr+1)= *(semi1+1);				            	
				            	*dstPtr= *semi1;
							}
							else
							{
				            	*(dstPtr+3)= *(semi2+3);
				            	*(dstPtr+2)= *(semi2+2);
				            	*(dstPtr+1)= *(semi2+1);				            	
				            	*dstPtr= *semi2;
							}
							break;
							
						/* from srcImg1 to up */
						case TransitionEffect.ToUp:
							// Rows 0..sh2 show srcImg2.
							if (y > sh2)
							{
				            	*(dstPtr+3)= *(semi1+3);
				            	*(dstPtr+2)= *(semi1+2);
				            	*(dstPtr+1)= *(semi1+1);				            	
				            	*dstPtr= *semi1;
							}
							else
							{
				            	*(dstPtr+3)= *(semi2+3);
				            	*(dstPtr+2)= *(semi2+2);
				            	*(dstPtr+1)= *(semi2+1);				            	
				            	*dstPtr= *semi2;
							}
							break;
							
						/* from srcImg1 to down */
						case TransitionEffect.ToDown:
							// srcImg2 fills the bottom sh2 rows.
							if (y < h1 - sh2)
							{
				            	*(dstPtr+3)= *(semi1+3);
				            	*(dstPtr+2)= *(semi1+2);
				            	*(dstPtr+1)= *(semi1+1);				            	
				            	*dstPtr= *semi1;
							}
							else
							{
				            	*(dstPtr+3)= *(semi2+3);
				            	*(dstPtr+2)= *(semi2+2);
				            	*(dstPtr+1)= *(semi2+1);				            	
				            	*dstPtr= *semi2;
							}
							break;
								
						/* from srcImg1 to up left */
						case TransitionEffect.ToUpLeft:
							// srcImg2 fills the triangle at the top-left corner under the line x +
							// y = wh2; with wh2 = 90, pixel (50, 30) takes srcImg2 and (50, 50)
							// keeps srcImg1.
							if (y > wh2 - x)
							{
				            	*(dstPtr+3)= *(semi1+3);
				            	*(dstPtr+2)= *(semi1+2);
				            	*(dstPtr+1)= *(semi1+1);				            	
				            	*dstPtr= *semi1;
							}
							else
							{
				            	*(dstPtr+3)= *(semi2+3);
				            	*(dstPtr+2)= *(semi2+2);
				            	*(dstPtr+1)= *(semi2+1);				            	
				            	*dstPtr= *semi2;
							}
							break;

						/* from srcImg1 to vertical */
						case TransitionEffect.ToVertical:
							// srcImg2 fills a horizontal band centred at h1/2; with h1 = 100 and
							// sh2 = 30 that is rows 35 to 65.
							if (2*y < h1 - sh2 || 2*y > h1 + sh2)
							{
				            	*(dstPtr+3)= *(semi1+3);
				            	*(dstPtr+2)= *(semi1+2);
				            	*(dstPtr+1)= *(semi1+1);				            	
				            	*dstPtr= *semi1;
							}
							else
							{
				            	*(dstPtr+3)= *(semi2+3);
				            	*(dstPtr+2)= *(semi2+2);
				            	*(dstPtr+1)= *(semi2+1);				            	
				            	*dstPtr= *semi2;
							}
							break;
	
						/* from srcImg1 to horizontal */
						case TransitionEffect.ToHorizontal:
							// srcImg2 fills a vertical band centred at w1/2, sw2 columns wide.
							if (2*x < w1 - sw2 || 2*x > w1 + sw2)
							{
				            	*(dstPtr+3)= *(semi1+3);
				            	*(dstPtr+2)= *(semi1+2);
				            	*(dstPtr+1)= *(semi1+1);				            	
				            	*dstPtr= *semi1;
							}
							else
							{
				            	*(dstPtr+3)= *(semi2+3);
				            	*(dstPtr+2)= *(semi2+2);
				            	*(dstPtr+1)= *(semi2+1);				            	
				            	*dstPtr= *semi2;
							}
							break;
	
						/* from srcImg1 to cross */
						case TransitionEffect.ToCross:
							// srcImg1 is kept if the pixel is outside either central band, so
							// srcImg2 shows only where the two bands overlap, a centred rectangle.
							if (2*x < w1 - sw2 || 2*x > w1 + sw2 || 2*y < h1 - sh2 || 2*y > h1 + sh2)
							{
				            	*(dstPtr+3)= *(semi1+3);
				            	*(dstPtr+2)= *(semi1+2);
				            	*(dstPtr+1)= *(semi1+1);				            	
				            	*dstPtr= *semi1;
							}
							else
							{
				            	*(dstPtr+3)= *(semi2+3);
				            	*(dstPtr+2)= *(semi2+2);
				            	*(dstPtr+1)= *(semi2+1);				            	
				            	*dstPtr= *semi2;
							}
							break;
	
						/* from srcImg1 to x */
						case TransitionEffect.ToXstraight:
							// srcImg1 is kept only outside both central bands, so srcImg2 covers
							// the union of the two bands.
							if ((2*x < w1 - sw2 || 2*x > w1 + sw2) && (2*y < h1 - sh2 || 2*y > h1 + sh2))
							{
				            	*(dstPtr+3)= *(semi1+3);
				            	*(dstPtr+2)= *(semi1+2);
				            	*(dstPtr+1)= *(semi1+1);				            	
				            	*dstPtr= *semi1;
							}
							else
							{
				            	*(dstPtr+3)= *(semi2+3);
				            	*(dstPtr+2)= *(semi2+2);
				            	*(dstPtr+1)= *(semi2+1);				            	
				            	*dstPtr= *semi2;
							}
							break;
	
						/* from srcImg1 / srcImg2 to up left */
						case TransitionEffect.ToCorner:
							// srcImg1 keeps only the part right of column sw2 and below row sh2,
							// so srcImg2 fills a strip along the top and left edges.
							if (x > sw2 && y > sh2)
							{
				            	*(dstPtr+3)= *(semi1+3);
				            	*(dstPtr+2)= *(semi1+2);
				            	*(dstPtr+1)= *(semi1+1);				            	
				            	*dstPtr= *semi1;
							}
							else
							{
				            	*(dstPtr+3)= *(semi2+3);
				            	*(dstPtr+2)= *(semi2+2);
				            	*(dstPtr+1)= *(semi2+1);				            	
				            	*dstPtr= *semi2;
							}
							break;
	
						/* sliding from left to right */
						case TransitionEffect.LeftRight:
						{
							// srcImg1 is pushed right by sw2 and its rightmost columns drop out;
							// output column 100 with sw2 = 60 reads source column 40.
							if (x >= sw2)
							{
					            byte* newPtr= srcPtr1 + srcData1.Stride * y + 4 * (x - sw2);					
					            *(dstPtr+3)= *(newPtr+3);
					            *(dstPtr+2)= *(newPtr+2);
					            *(dstPtr+1)= *(newPtr+1);				            	
					            *dstPtr= *newPtr;
							}
							else
							{
				            	*(dstPtr+3)= *(semi2+3);
				            	*(dstPtr+2)= *(semi2+2);
				            	*(dstPtr+1)= *(semi2+1);				            	
				            	*dstPtr= *semi2;
							}
							break;
						}
						
						/* sliding from right to left */
						case TransitionEffect.RightLeft:
							{
							// srcImg1 is pushed left by sw2; the freed right strip shows srcImg2
							// at the same position.
							if (x < w1 - sw2)
							{
					            byte* newPtr= srcPtr1 + srcData1.Stride * y + 4 * (x + sw2);					
					            *(dstPtr+3)= *(newPtr+3);
					            *(dstPtr+2)= *(newPtr+2);
					            *(dstPtr+1)= *(newPtr+1);				            	
					            *dstPtr= *newPtr;
							}
							else
							{
				            	*(dstPtr+3)= *(semi2+3);
				            	*(dstPtr+2)= *(semi2+2);
				            	*(dstPtr+1)= *(semi2+1);				            	
				            	*dstPtr= *semi2;
							}
							break;
							}
						
						/* sliding from up to down */
						case TransitionEffect.UpDown:
							{
							// srcImg1 is shifted down by sh2, and the top sh2 rows show srcImg2.
							if (y >= sh2)
							{
					            byte* newPtr= srcPtr1 + srcData1.Stride * (y - sh2) + 4 * x;					
					            *(dstPtr+3)= *(newPtr+3);
					            *(dstPtr+2)= *(newPtr+2);
					            *(dstPtr+1)= *(newPtr+1);				            	
					            *dstPtr= *newPtr;
							}
							else
							{
				            	*(dstPtr+3)= *(semi2+3);
				            	*(dstPtr+2)= *(semi2+2);
				            	*(dstPtr+1)= *(semi2+1);				            	
				            	*dstPtr= *semi2;
							}
							break;
							}	
						
						/* sliding from down to up */
						case TransitionEffect.DownUp:
							{
							// srcImg1 is shifted up by sh2, and the bottom rows show srcImg2.
							if (y < h1 - sh2)
							{
					            byte* newPtr= srcPtr1 + srcData1.Stride * (y + sh2) + 4 * x;					
					            *(dstPtr+3)= *(newPtr+3);
					            *(dstPtr+2)= *(newPtr+2);
					            *(dstPtr+1)= *(newPtr+1);				            	
					            *dstPtr= *newPtr;
							}
							else
							{
				            	*(dstPtr+3)= *(semi2+3);
				            	*(dstPtr+2)= *(semi2+2);
				            	*(dstPtr+1)= *(semi2+1);				            	
				            	*dstPtr= *semi2;
							}
							break;
							}
							
						/* sliding from 2 images left to right */
						case TransitionEffect.LeftRightInv:
						{
							if (x < sw2)
							{
					            // Both images move: the left strip shows the right-hand end of
					            // srcImg2; with w1 = 200 and sw2 = 60, column 0 reads srcImg2
					            // column 140.
					            byte* newPtr= srcPtr2 + srcData2.Stride * y + 4 * (w1 - (sw2 - x));					
					            *(dstPtr+3)= *(newPtr+3);
					            *(dstPtr+2)= *(newPtr+2);
					            *(dstPtr+1)= *(newPtr+1);				            	
					            *dstPtr= *newPtr;
							}
							else
							{
					            byte* newPtr= srcPtr1 + srcData1.Stride * y + 4 * (x - sw2);					
					            *(dstPtr+3)= *(newPtr+3);
					            *(dstPtr+2)= *(newPtr+2);
					            *(dstPtr+1)= *(newPtr+1);				            	
					            *dstPtr= *newPtr;
							}
							break;
						}
						
						/* sliding from 2 images right to left */
						case TransitionEffect.RightLeftInv:
							{
							// srcImg1 moves left and srcImg2 enters from the right starting at its
							// first column; column 140 reads srcImg2 column 0 when sw2 = 60.
							if (x < w1 - sw2)
							{
					            byte* newPtr= srcPtr1 + srcData1.Stride * y + 4 * (x + sw2);					
					            *(dstPtr+3)= *(newPtr+3);
					            *(dstPtr+2)= *(newPtr+2);
					            *(dstPtr+1)= *(newPtr+1);				            	
					            *dstPtr= *newPtr;
							}
							else
							{
					            byte* newPtr= srcPtr2 + srcData2.Stride * y + 4 * (x - (w1 - sw2));					
					            *(dstPtr+3)= *(newPtr+3);
					            *(dstPtr+2)= *(newPtr+2);
					            *(dstPtr+1)= *(newPtr+1);				            	
					            *dstPtr= *newPtr;
							}
							break;
							}
						
						/* sliding from 2 images up to down */
						case TransitionEffect.UpDownInv:
							{
							// The top sh2 rows show the bottom rows of srcImg2, and srcImg1
							// follows below, shifted down.
							if (y < sh2)
							{
					            byte* newPtr= srcPtr2 + srcData2.Stride * (h1 - (sh2 - y)) + 4 * x;					
					            *(dstPtr+3)= *(newPtr+3);
					            *(dstPtr+2)= *(newPtr+2);
					            *(dstPtr+1)= *(newPtr+1);				            	
					            *dstPtr= *newPtr;
							}
							else
							{
					            byte* newPtr= srcPtr1 + srcData1.Stride * (y - sh2) + 4 * x;					
					            *(dstPtr+3)= *(newPtr+3);
					            *(dstPtr+2)= *(newPtr+2);
					            *(dstPtr+1)= *(newPtr+1);				            	
					            *dstPtr= *newPtr;
							}
							break;
							}	
						
						/* sliding from 2 images down to up */
						case TransitionEffect.DownUpInv:
							{
							// srcImg1 moves up and the top rows of srcImg2 enter from below.
							if (y < h1 - sh2)
							{
					            byte* newPtr= srcPtr1 + srcData1.Stride * (y + sh2) + 4 * x;					
					            *(dstPtr+3)= *(newPtr+3);
					            *(dstPtr+2)= *(newPtr+2);
					            *(dstPtr+1)= *(newPtr+1);				            	
					            *dstPtr= *newPtr;
							}
							else
							{
					            byte* newPtr= srcPtr2 + srcData2.Stride * (y - (h1 - sh2)) + 4 * x;					
					            *(dstPtr+3)= *(newPtr+3);
					            *(dstPtr+2)= *(newPtr+2);
					            *(dstPtr+1)= *(newPtr+1);				            	
					            *dstPtr= *newPtr;
							}
							break;
							}
						
						/* Alpha */
						default:
							{								            	
				            *(dstPtr+3)= (byte) ((par1 * *(semi2+3) + (par2 - par1) * *(semi1+3)) / par2);				            	
				            *(dstPtr+2)= (byte) ((par1 * *(semi2+2) + (par2 - par1) * *(semi1+2)) / par2);				            	
				            *(dstPtr+1)= (byte) ((par1 * *(semi2+1) + (par2 - par1) * *(semi1+1)) / par2);					            	
				            *dstPtr= (byte) ((par1 * *semi2 + (par2 - par1) * *semi1) / par2);							
							// Weighted blend per channel; with par1 = 3, par2 = 10, a srcImg1
							// value of 200 and a srcImg2 value of 100 give (300 + 1400) / 10 =
							// 170.
							break;
							}
					}
				}
				// Skips the padding so dstPtr starts the next output row.
				dstPtr += scanlineDst;
			}

			// All three locks are released before the image is returned.
			Utility.UnlockBits(dstImg, dstData);													
			Utility.UnlockBits(srcImg1, srcData1);
			srcImg2.UnlockBits(srcData2);
			return dstImg;			
		}	
		#endregion
		
	}
}
