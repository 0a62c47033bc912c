/*
 * Builds a dollar-bill background effect, declaring darkness, shade, a gradient switch and a fill
 * colour as its parameters. Rendering is handed off to the static DollarBill.ApplyDollar, which
 * receives this filter, its random source and one DollarBill instance that the filter keeps for
 * its whole life.
 */
using System.Drawing;
using FotoviewLibrary;

namespace PopArtLibrary;

public class BackgroundOfDollarBills : Filter
{
    public override void Init()
    {
        effectType = EffectType.PopArtBackgroundOfDollarBills_;

        info.Initialize(effectType, false, true, false,
            new IntParameter(LanguageItem.Darkness, 40, 0, 100, LanguageItem.Aht, ""),
            new IntParameter(LanguageItem.Shade, 25, 1, 200, LanguageItem.Level, ""),
            null /* int */,
            null /* int */,
            new BoolParameter(LanguageItem.Graduient, false, LanguageItem.GraduientHint),
            null /* bool */,
            null /* bool */,
            new ColorParameter(LanguageItem.BackgroundColor, Color.FromArgb(32, 90, 32),
                LanguageItem.TheColorToBeFilledInTheBlank),
            null /* ColorParameter */,
            null /* ColorParameter */,
            null /* ColorParameter */,
            null /* ColorParameter */
        );
        info.HasLayers = true;
    }

    public override IFilter Clone()
    {
        return Clone(new BackgroundOfDollarBills());
    }

    public override int GetParamCount()
    {
        return 20;
    }

    /// <summary>
    /// Fixes darkness at 40 and steps shade by five, so indexes 0 to 19 give shades 5, 10, …, 100.
    /// The gradient is turned off for every preset.
    /// </summary>
    public override void SetParam(int index)
    {
        info.Int1 = 40;
        info.Int2 = 5 + 5 * index;
        info.Bool1 = false;
    }

    public override string GetParamName(int language, int index)
    {
        // GetParamName fills info with the preset first, because the label is built from the
        // values now stored in info.
        SetParam(index);
        return info.TextInt1(language, 2);
    }


    /// <summary>
    /// The same instance is reused on every Apply call, so its online fields hold whatever the most
    /// recent call copied into it.
    /// </summary>
    private readonly DollarBill dollarBill = new();


    public BackgroundOfDollarBills(EffectType effectType)
    {
        this.effectType = effectType;
        Init();
    }

    public BackgroundOfDollarBills()
    {
        Init();
    }

    public override Bitmap Apply(Bitmap srcImg)
    {
        return Apply(srcImg, LanguageType.English);
    }

    public override Bitmap Apply(Bitmap srcImg, LanguageType language)
    {
        // These settings are copied onto the helper before each render, so a change made to the
        // filter between calls takes effect on the next run.
        dollarBill.isOnline = isOnline;
        dollarBill.serverPath = serverPath;

        return DollarBill.ApplyDollar(srcImg, effectType, this, rand, dollarBill, language);
    }
}
