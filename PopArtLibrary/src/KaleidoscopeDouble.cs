/*
 * Builds a double kaleidoscope. The source is shrunk to half size and run twice through one shared
 * Kaleidoscope60. The first pass uses this filter's Int1 and Bool1 with Bool2 and Bool3 forced on.
 * The second pass works on the first pass's output with Int2 and this filter's own Bool2, Bool3
 * and Color1, and ApplyBrush then combines the result with the source.
 */
using System.Drawing;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class KaleidoscopeDouble : Filter
	{
		public override void Init()
		{
			effectType = EffectType.KaleidoscopeDouble;
			info.Initialize(effectType, false, false, true, new IntParameter(LanguageItem.GridCenter, 50, 0, 100, LanguageItem.Mirror, "%"), new IntParameter(LanguageItem.GridCenter, 50, 0, 100, LanguageItem.Rotate, "%"), null, null, new BoolParameter(LanguageItem.Seamless, false, LanguageItem.TilePattern), new BoolParameter(LanguageItem.Fade, false, LanguageItem.Smooth), new BoolParameter(LanguageItem.Crease, false, LanguageItem.CreaseText), new ColorParameter(LanguageItem.BackColor, Color.White, LanguageItem.Parts), null, null, null, null);
		}
		public override IFilter Clone()
		{
			return Clone(new KaleidoscopeDouble());
		}

        public override int GetParamCount()
        {
            return 40;
        }

        public override void SetParam(int index)
        {
            // Forty presets. Indices 0 to 19 set Int1 to 0..95 with Bool1 off, and 20 to 39 repeat
            // the same steps with Bool1 on, so index 27 gives Int1 35 with Bool1 true.
            if (index < 20)
            {
                info.Int1 = 5 * index;
                info.Bool1 = false;
            }
            else
            {
                info.Int1 = 5 * (index - 20);
                info.Bool1 = true;
            }

            info.Int2 = info.Int2;
            info.Bool2 = false;
            info.Bool3 = true;
            info.Color1 = Color.White;
        }

        public override string GetParamName(int language, int index)
        {
            // The preset is written into info before the text is built, so naming a preset
            // overwrites the live settings.
            SetParam(index);
            return info.TextInt1Bool1(language, 1, 1);
        }
        private Kaleidoscope60 kaleidoscope60 = new Kaleidoscope60();
        public KaleidoscopeDouble()
        {
            Init();
        }

        public Bitmap ApplySeamlessTile(Bitmap srcImg)
        {
            // Bool2 stays cleared on info after this call, so later Apply calls also run without
            // it.
            info.Bool2 = false;
            return Apply(srcImg);
        }

        public override Bitmap Apply(Bitmap srcImg)
		{
            // Uses integer halving, so a 641 by 481 source becomes 320 by 240 before both passes.
            Bitmap dstImg = new Resize(srcImg.Width / 2, srcImg.Height / 2, System.Drawing.Drawing2D.InterpolationMode.Bicubic).Apply(srcImg);
            //top to bottom
            kaleidoscope60.info.Int1 = info.Int1;
            // This pass does not set Color1, so it keeps whatever the shared instance last held.
            kaleidoscope60.info.Bool1 = info.Bool1;
            kaleidoscope60.info.Bool2 = true;
            kaleidoscope60.info.Bool3 = true;
            kaleidoscope60.Apply(ref dstImg);

            //left to right
            kaleidoscope60.info.Int1 = info.Int2;
            kaleidoscope60.info.Bool1 = info.Bool1;
            kaleidoscope60.info.Bool2 = info.Bool2;
            kaleidoscope60.info.Bool3 = info.Bool3;
            kaleidoscope60.info.Color1 = info.Color1;
            kaleidoscope60.Apply(ref dstImg);

            return ApplyBrush(srcImg, dstImg);
        }
	}
}
