//===========================================================================================
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Brightness (Int1, percent of full scale added to every channel) and contrast (Int2,
	/// percent: 100 keeps the image, more spreads the tones away from mid grey, less pulls them
	/// together).
	/// </summary>
	public class BrightnessContrast : Filter
	{
		//===========================================================================================
		public BrightnessContrast()
		{
			// The defaults are brightness 0 and contrast 100, and together they map every value to
			// itself.
			Init();
		}
		//===========================================================================================
		public BrightnessContrast(int brightness, int contrast)
		{
			// The arguments are set after Init so that they override the defaults it writes.
			Init();
			info.Int1 = brightness;
			info.Int2 = contrast;
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.BrightnessContrast;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.BRIGHTNESS, 0, -100, 100, LanguageItem.LIGHT, "%"),
				new IntParameter(LanguageItem.Contrast, 100, 0, 300, LanguageItem.Contrast, "%"));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new BrightnessContrast());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			// Brightness turns from percent into channel units (20 gives 51), and contrast turns
			// into a factor (150 gives 1.5).
			double brightness = info.Int1 * 255 / 100.0, contrast = info.Int2 / 100.0;
			// Brightness is added first, and the sum is then stretched around 128. For example, v
			// = 100 with 51 and 1.5 gives (100 + 51 - 128) × 1.5 + 128 = 162.5.
			byte[] table = Utility.Table(v => (v + brightness - 128) * contrast + 128);
			// One table serves all three colour channels, so each channel gets the same curve.
			return ApplyBrush(srcImg, Utility.MapChannels(srcImg, table, table, table));
		}
	}
}
