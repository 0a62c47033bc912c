/*
 * Configures the maze renderer from MazeBase. ApplyMaze draws a maze with square cells Int1 pixels
 * wide, using Color1 and Color2 from the options and black for three of its colour arguments.
 * Bool1 controls whether the maze is shown.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
    public class PacMan : MazeBase
    {

        #region IFilter Membres

        public override void Init()
        {
            effectType = EffectType.Pacman;

            info.Initialize(effectType, false, true, true,
                new IntParameter(LanguageItem.eGridSize, 12, 5, 200, LanguageItem.ePixels, ""), //Int1
                new BoolParameter(LanguageItem.eDisplayMaze, true, LanguageItem.eShowHideMaze), //Bool1
                null, 
                new ColorParameter(LanguageItem.eMazeColor1, Color.FromArgb(33,33,222), LanguageItem.eLine), // Color1
                new ColorParameter(LanguageItem.eMazeColor2, Color.FromArgb(255,255,255), LanguageItem.eMazeBackground));
            
            info.Maximized = true;
            info.HasLayers = true;            
        }

        public override IFilter Clone()
        {
            return Clone(new PacMan());
        }

       public override void RandomValues()
        {
            base.RandomValues();

            // The random grid size falls in 6–40, and the maze is shown in 75 of 100 draws.
            info.Int1 = 6 + rand.Next(35);
            info.Bool1 = rand.Next(100) < 75;                        
        }

        MazeGenerator mazeGenerator = new MazeGenerator();

        #endregion

        #region Constructeur
        public PacMan()
        {
            Init();
        }

        public override int GetParamCount()
        {
            return 20;
        }

        public override int GetParamMainIndex()
        {
            return 1;
        }       
        
        /// <summary>
        /// Presets give grid sizes 5 to 24, with the maze always shown; main index 1 gives 6.
        /// </summary>
        public override void SetParam(int index)
        {            
            info.Int1 =  5 + index;
            info.Bool1 = true;
        }

        public override string GetParamName(int language, int index)
        {
            SetParam(index);

            return info.TextInt1(language, 1);
        }       

        #endregion

        #region Apply

        public override Bitmap Apply(Bitmap srcImg)
        {
            return Apply(srcImg, LanguageType.eDefaultLanguage);
        }

        public override Bitmap Apply(Bitmap srcImg, LanguageType language)
        {            
            // Int1 divides the image size, so it must be nonzero; the declared range starts at 5.
            // The fifth argument is a fifth of the smaller cell count: 800x600 with Int1 12 gives
            // min(66, 50) / 5 = 10.
            return ApplyMaze(srcImg, language, info.Int1, info.Int1, Math.Min(srcImg.Width / info.Int1, srcImg.Height / info.Int1) / 5, info.Bool1, true, false, Color.Black, Color.Black, Color.Black, info.Color1, info.Color2, 3, 0);
        }       

        #endregion
    }
}
