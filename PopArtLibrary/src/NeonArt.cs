/*
 * Gives a neon look by chaining a two-color threshold, an inversion, an unsharp mask, a second
 * inversion and an edge-preserving blur, then ApplyBrush merges the result with the source; the
 * twenty presets vary only the threshold.
 */
using System.Drawing;
using FotoviewLibrary;

namespace PopArtLibrary
{
    public class NeonArt : Filter
    {
        public override void Init()
        {
            effectType = EffectType.IDE_EFFECT_NEON_ART;
            info.Initialize(effectType, false, false, true,
                new IntParameter(LanguageItem.IDS_EFFECT_THRESHOLD, LanguageItem.IDE_HELP_threshold),
                null, null,
                new ColorParameter(LanguageItem.IDS_EFFECT_VIGNETTE_COLOR_OUTER, Color.FromArgb(192, 32, 132), LanguageItem.IDE_HELP_outer_color),
                new ColorParameter(LanguageItem.IDS_EFFECT_HIGHLIGHTS, Color.FromArgb(255, 128, 192), LanguageItem.IDE_HELP_color_highlights));
        }

        public override IFilter Clone()
        {
            return base.Clone(new NeonArt());
        }

        public override int GetParamCount()
        {
            return 20;
        }

        public override void SetParam(int index)
        {
            // Preset 0 gives threshold 50 and preset 19 gives 145.
            info.Int1 = 50 + 5 * index;
        }

        public override string GetParamName(int language, int index)
        {
            // The preset is written into info.Int1 to build its text, so the filter keeps that
            // threshold afterwards.
            SetParam(index);
            return info.TextInt1(language);
        }

        public NeonArt()
        {
            Init();
        }

        public override Bitmap Apply(Bitmap srcImg)
        {
            Threshold tt = new Threshold(info.Int1, info.Color1, info.Color2, false, true);
            Bitmap dstImg = tt.Apply(srcImg);
            tt.Dispose();
            Invert ii = new Invert();
            // The unsharp mask works on the negative, and the same Invert then turns it back, so
            // that instance is disposed only after its second use.
            ii.Apply(ref dstImg);
            UnsharpMask uu = new UnsharpMask(EffectType.IDE_ONE_CLICK_Live_Out);
            uu.info.Int1 = 60;
            uu.info.Int2 = 25;
            uu.Apply(ref dstImg);
            uu.Dispose();
            ii.Apply(ref dstImg);
            ii.Dispose();
            EdgePreservingBlur ep = new EdgePreservingBlur(40, 20);
            ep.Apply(ref dstImg);
            ep.Dispose();
            return ApplyBrush(srcImg, dstImg);
        }
    }
}
