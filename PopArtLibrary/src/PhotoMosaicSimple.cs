using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using FotoviewLibrary;

namespace PopArtLibrary
{
	/**
	 * <summary>PhotoMosaicSimple.</summary>
	 * 
	**/
	public class PhotoMosaicSimple : Filter
	{
		#region Constructor
		/**
		 * <summary>PhotoMosaicSimple.</summary>
		 * 
		 * */
		public PhotoMosaicSimple()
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
			effectType = EffectType.photomosaic_simple;
			#region Filter Info	
			info.Initialize(effectType, false, false, true,
			                new IntParameter(LanguageItem.Size, 20, 2, 100, LanguageItem.Pixel, ""),
			                new IntParameter(LanguageItem.Opacity, 50, 0, 100, LanguageItem.Number, ""));
			#endregion
		}
		/**
		 * <summary>Clone the filter.</summary>
		 * 
		 * */
		public override IFilter Clone()
		{
			return base.Clone(new PhotoMosaicSimple());
		}
		/**
		 * <summary>Get the number of filter parameters.
		 * Used to generate all variation.</summary>
		 * 
		 * <returns>The number of filter parameters.</returns>
		 * */
		public override int GetParamCount()
		{
			return 20;
		}
		/**
		 * <summary>Sets the i-th parameter. This method is used in conjunction
		 * with GetParamCount() method sets a range of values applied to the filter.</summary>
		 * 
		 * <param name="index">The index of the parameter.</param>
		 * */
		public override void SetParam(int index)
		{	
			info.Int1= 2 + index;
			info.Int2= 50;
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
		
		#region PhotoMosaicSimple Methods
		
		/**
		 * <summary>Apply the filter.</summary>
		 * 
		 * */
		public override Bitmap Apply(Bitmap srcImg)
		{
			int ratio= info.Int1;
			info.Opacity= info.Int2;
						
			// Each tile is 1/ratio of the image; for example a 1000x750 photo with ratio 20 gives
			// 50x37 tiles.
			int w = srcImg.Width / ratio;
			int h = srcImg.Height / ratio;
			
			// the photo is resized
			Bitmap photoImg= new Resize(w, h).Apply(srcImg);
		    
			// the background image is resized
			Bitmap bkgImg;
			// When the size divides exactly, a plain copy avoids a resample; otherwise the
			// background is shrunk to ratio*w by ratio*h so that the tiles cover it with no gap.
			if (ratio*w == srcImg.Width && ratio*h == srcImg.Height)
			{
				bkgImg= (Bitmap)srcImg.Clone();
			}
			else
			{
				bkgImg= new Resize(ratio*w, ratio*h).Apply(srcImg);
		    }
		    
			// all patterns of the photo are drawn on the background image
			Graphics g2= Graphics.FromImage(bkgImg);
			// Smoothing is turned off so that tile edges are drawn without anti-aliasing.
			g2.SmoothingMode = SmoothingMode.None;	
			for (int i= 0; i < ratio; i++)
			{
				for (int j= 0; j < ratio; j++)
				{
					// The ratio by ratio grid fills the background; the opacity set above is
					// presumably blended in by ApplyBrush.
					g2.DrawImage(photoImg, new Rectangle(i*w, j*h, w, h), 0, 0, w, h, GraphicsUnit.Pixel);
				}
			}
			g2.Dispose();
		    g2= null;
		    
		    return ApplyBrush(srcImg, bkgImg);
		}		
		#endregion
	}
}
