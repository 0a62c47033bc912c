/*
 * Chains two filters. DollarBill turns the source into an intermediate image using this filter's
 * threshold and online settings. PhotosInTheSky then renders that image with this filter's density
 * and invert option. Both helpers are fields reused across calls, and their info is overwritten at
 * each Apply.
 */
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;
using ColorSpace;

namespace PopArtLibrary
{
    public class MoneySky : Filter
    {

        #region IFilter Membres

        public override void Init()
        {
            effectType = EffectType.MoneySky;

            info.Initialize(effectType, false, true, false,
                new IntParameter(LanguageItem.eThreshold, 40, 0, 100, LanguageItem.eAmount, ""),
                new IntParameter(LanguageItem.eDensity, 20, 1, 100, LanguageItem.eNumber, ""), // Int 2 
                new BoolParameter(LanguageItem.eInvertColors, false, LanguageItem.eNegativeImage));
                                        
            info.HasLayers = true;
        }

        public override IFilter Clone()
        {
            return Clone(new MoneySky());
        }

        public override int GetParamCount()
        {
            return 24;
        }

        public override int GetParamMainIndex()
        {
            return 10;
        }       
        
        /// <summary>
        /// Only density varies across presets, from 10 to 33; main index 10 gives 20, the declared
        /// default.
        /// </summary>
        public override void SetParam(int index)
        { 
            info.Int1 = 40;
            info.Int2 = 10 + index;
            info.Bool1 = false;                    
        }

        public override string GetParamName(int language, int index)
        {
            SetParam(index);

            return info.TextInt1(language, 2);
        }

        DollarBill dollarBill = new DollarBill();
        PhotosInTheSky photosInTheSky = new PhotosInTheSky();              

        public MoneySky(EffectType effectType)
        {
            this.effectType = effectType;
            Init();
        }
        public MoneySky()
        {
            Init();
        }

        #endregion

        #region Apply

        public override Bitmap Apply(Bitmap srcImg)
        {
            return Apply(srcImg, LanguageType.eDefaultLanguage);
        }

        /// <summary>
        /// Layer export is passed to PhotosInTheSky before it runs. Its layer info is copied back
        /// only when layers are wanted and this is not a preview.
        /// </summary>
        public override Bitmap Apply(Bitmap srcImg, LanguageType language)
        {
            dollarBill.isOnline = isOnline;
            dollarBill.serverPath = serverPath;
            dollarBill.info.Int1 = info.Int1;
            Bitmap tmp = dollarBill.Apply(srcImg);            

            photosInTheSky.info.Int1 = info.Int2;
            photosInTheSky.info.Bool1 = info.Bool1;
            // The inner filter's Bool2 and Bool3 are always off here.
            photosInTheSky.info.Bool2 = false;
            photosInTheSky.info.Bool3 = false;          

            photosInTheSky.ExportLayers(exportLayers );
            Bitmap dstImg = photosInTheSky.Apply(tmp, language);
            if (info.HasLayers && exportLayers && !isPreview)
            {
                layerInfo = photosInTheSky.GetLayerInfo();
            }
            

            // tmp is the DollarBill output and is disposed once PhotosInTheSky has built dstImg
            // from it.
            Utility.DisposeImage(ref tmp);

            return dstImg;
        }                       

        #endregion
    }
}
