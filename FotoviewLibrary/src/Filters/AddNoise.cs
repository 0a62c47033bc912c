//===========================================================================================
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Grain: every pixel gets a random amount between -Int1 and Int1 added, to each colour
	/// channel on its own, or with Bool1 (monochrome) the same amount to all three. Alpha stays.
	/// </summary>
	public class AddNoise : Filter
	{
		//===========================================================================================
		public AddNoise()
		{
			// Init alone sets the defaults: an amount of 40 (dialog range 0..400), with monochrome
			// off.
			Init();
		}
		//===========================================================================================
		public AddNoise(int amount, bool monochrome)
		{
			// The arguments are assigned after Init, so they replace the defaults that Init puts
			// into info.
			Init();
			info.Int1 = amount;
			info.Bool1 = monochrome;
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.AddNoise;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Noise, 40, 0, 400, LanguageItem.Amount, ""),
				new BoolParameter(LanguageItem.MakeMonochrome, false, LanguageItem.MakeMonochrome));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new AddNoise());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int amount = info.Int1;
			bool monochrome = info.Bool1;
			// The noise is added to a copy, so srcImg stays untouched for ApplyBrush to combine
			// with the result.
			Bitmap dstImg = MyImage.Clone(srcImg);
			int width = dstImg.Width, height = dstImg.Height;
			BitmapData dstData = Utility.LockBits(dstImg, width, height);
			for (int y = 0; y < height; y++)
			{
				// Rows are reached through Stride, and p moves four bytes per pixel. Bytes 0..2
				// are the colour channels, and byte 3 is never written.
				byte* p = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < width; x++, p += 4)
				{
					// Random.Next excludes its upper bound, so amount + 1 gives -amount..amount
					// inclusive (40 gives -40..40, 0 always gives 0). Int1 must not be negative,
					// because Random.Next needs minValue ≤ maxValue.
					int n = rand.Next(-amount, amount + 1);
					for (int c = 0; c < 3; c++)
					{
						// In colour mode channel 0 keeps the n drawn above, and channels 1 and 2
						// each draw their own. In monochrome mode all three share one n.
						if (!monochrome && c > 0) n = rand.Next(-amount, amount + 1);
						// The sum can leave 0..255 (250 + 20 = 270), so it goes through
						// ClampToByte before being stored.
						p[c] = Utility.ClampToByte(p[c] + n);
					}
				}
			}
			// The bits are unlocked before ApplyBrush reads dstImg again.
			Utility.UnlockBits(dstImg, dstData);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
