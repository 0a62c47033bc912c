//===========================================================================================
using ColorSpace;
using FotoviewLibrary;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace PopArtLibrary
{
	//===========================================================================================
	public class Coupe : Filter
	{
	    //===========================================================================================
		public override void Init() 
        {
			effectType = EffectType.POPART_COUPE;
			this.info.Initialize(effectType, false, false, true, 
				new IntParameter(LanguageItem.COLORIZE, 0, 0, 255, LanguageItem.RED, ""), 
				new IntParameter(LanguageItem.COLORIZE, 0, 0, 255, LanguageItem.GREEN, ""), 
				new IntParameter(LanguageItem.COLORIZE, 0, 0, 255, LanguageItem.BLUE, ""), 
				new IntParameter(LanguageItem.COLORIZE, 0, 0, 255, LanguageItem.LEVELS, ""));
		}
        //===========================================================================================
        public override IFilter Clone()
        {
			return base.Clone(new Coupe()); 
        }
        //===========================================================================================
		public Coupe()
        {
            Init();
        }
        //===========================================================================================
        public Coupe(int r, int g, int b, int level)
        {
            Init();
            info.Int1 = r;
            info.Int2 = g;
            info.Int3 = b;
            info.Int4 = level;
        }
        //===========================================================================================
		public unsafe override Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width;
            int h = srcImg.Height;
			// The output starts as a copy of the source, so any byte not written below keeps the
			// source value.
			Bitmap tempBitmap = (Bitmap)srcImg.Clone();

            BitmapData dstData = Utility.LockBits(tempBitmap, w, h);
            BitmapData srcData = Utility.LockBits(srcImg, w, h, ImageLockMode.ReadOnly);
			// Counts the bytes past w * 4 at the end of each row, which both pointers skip after
			// every row.
			int offset = srcData.Stride - w*4;
			int steps, lum;
			int level = info.Int4;
			byte *src = (byte *)srcData.Scan0.ToPointer();
			byte *dst = (byte *)dstData.Scan0.ToPointer();
            for(int y = 0; y < h; ++y)
            {
				for(int x = 0; x < w; x++)
                {
                    // Only the red channel drives brightness. A nonzero level rounds it down to a
                    // multiple of level: red 200 with level 64 gives 200 / 64 = 3, then 3 * 64 =
                    // 192. Level 0 skips the rounding and avoids dividing by zero. Each output
                    // channel then scales this value by its multiplier out of 255, so Int1 = 255
                    // keeps red at 192 and Int1 = 0 gives 0.
                    if (level == 0)
                        lum = (*(src + RGB.R)); 
                    else
                        lum = (*(src + RGB.R))/level*level;
					*(dst + RGB.R) = (byte)(info.Int1*lum/255);
					*(dst + RGB.G) = (byte)(info.Int2*lum/255);
					*(dst + RGB.B) = (byte)(info.Int3*lum/255);
                    src += Utility.BytesPerPixel;
                    dst += Utility.BytesPerPixel;
                }//x
                dst += offset;
                src += offset;
			}//y
            // Both bitmaps are unlocked before ApplyBrush works on them.
            Utility.UnlockBits(tempBitmap, dstData);
            Utility.UnlockBits(srcImg, srcData);

            return ApplyBrush(srcImg, tempBitmap);
		}
		//===========================================================================================
	}
}
