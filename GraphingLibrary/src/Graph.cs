/*
 * Turns an ExpressionPlotter into an image filter. Apply draws the plot onto a copy of the source
 * bitmap, so the caller's image is never drawn on.
 */
using System;
using System.Drawing;
using FotoviewLibrary;
using System.Windows.Forms;

namespace GraphingLibrary
{
    public class Graph : Filter
    {
        ExpressionPlotter expPlotter;

        public override void Init()
        {
            base.effectType = EffectType.FilterEffect | EffectType.NeedFullscreenEffect;
        }

        public override IFilter Clone()
        {
            // The clone shares the same plotter object rather than a copy.
            return new Graph(expPlotter);
        }

        public Graph(ExpressionPlotter expPlotter)
        {
            this.expPlotter = expPlotter;
            Init();
        }

        public override Bitmap Apply(Bitmap srcImg)
        {
            Bitmap returnImage = (Bitmap)srcImg.Clone();
            try
            {
                if (expPlotter != null)
                    expPlotter.Apply(returnImage);
                // Skipped if plotting throws, so the copy then keeps whatever resolution Clone
                // gave it.
                returnImage.SetResolution(srcImg.HorizontalResolution, srcImg.VerticalResolution);
            }
            catch (Exception ex)
            {
                // The copy is still returned after an error, with whatever the plotter managed to
                // draw.
                MyMsgBox.ErrorBox(null, ex, FormMain.staticVariables);
            }
            return returnImage;
        }
    }
}
