//===========================================================================================
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Puts a frame of info.Color1 around the outside of the image: info.Int1 pixels left and
	/// right, info.Int2 pixels above and below, so the result is that much larger.
	/// </summary>
	public class OutsideFrame : Filter
	{
		//===========================================================================================
		public OutsideFrame()
		{
			Init();
		}
		//===========================================================================================
		public OutsideFrame(int width, int height, Color color)
		{
			Init();
			info.Int1 = width;
			info.Int2 = height;
			info.Color1 = color;
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.OutsideFrame;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Width, 20, 0, 2000, LanguageItem.OuterWidth, "px"),
				new IntParameter(LanguageItem.Height, 20, 0, 2000, LanguageItem.borderHeight, "px"),
				new ColorParameter(LanguageItem.FRAME, Color.White, LanguageItem.Color1Description), null);
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new OutsideFrame());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			// The new bitmap is twice Int1 wider and twice Int2 higher, and info.Color1 is passed
			// for it: 100×50 with Int1 = 20 and Int2 = 10 becomes 140×70.
			Bitmap dstImg = MyImage.NewImage(srcImg, w + 2 * info.Int1, h + 2 * info.Int2, info.Color1);
			using (Graphics g = Graphics.FromImage(dstImg))
			{
				// SourceCopy writes the picture's pixels, alpha included, over the background
				// instead of blending, so transparent parts of the picture stay transparent and do
				// not show the frame colour.
				g.CompositingMode = CompositingMode.SourceCopy;
				// The target rectangle is as large as the source, offset by the frame widths, so
				// the picture is placed unscaled in the middle.
				g.DrawImage(srcImg, new Rectangle(info.Int1, info.Int2, w, h), 0, 0, w, h, GraphicsUnit.Pixel);
			}
			// ApplyBrush receives the original and the larger result, and its return value is what
			// Apply gives back.
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
