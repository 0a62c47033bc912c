/*
 * Turns a photo into a blueprint look: Apply runs Laplace edge detection, smooths the result with
 * an edge-preserving blur, remaps it through a gradient built from Color1, and can then draw a
 * translucent white grid over it before passing source and result to ApplyBrush. The three helper
 * filters are fields reused on every call, so Apply rewrites their settings each time. The two
 * presets only switch the grid on or off.
 */
using System;
using ColorSpace;
using FotoviewLibrary;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;

namespace PopArtLibrary
{
	//===========================================================================================
	public class Blueprint : Filter
	{
        //===========================================================================================
		public override void Init() 
        {
			effectType = EffectType.POPART_BLUEPRINT;
			this.info.Initialize(effectType, false, false, true, null, 
                new BoolParameter(LanguageItem.GRID, true, LanguageItem.LINES), 
				new ColorParameter(LanguageItem.DISSOLVE, Color.FromArgb(0, 72, 153), LanguageItem.CENTER)); 
		}
        //===========================================================================================
        Laplace laplace = new Laplace(false);
		MCGradient mcGradient = new MCGradient(EffectType.FALSCOLOR_MC);
		EdgePreservingBlur edgePreservingBlur = new EdgePreservingBlur();
        //===========================================================================================
		public Blueprint()
        {
            Init();
        }
        //===========================================================================================
        public override IFilter Clone()
        {
			return base.Clone(new Blueprint()); 
        }
        //===========================================================================================
		public override int GetParamCount() 
        {
            return 2;
		}
        //===========================================================================================
		public override int GetParamMainIndex()
        {
            return 0;
		}
        //===========================================================================================
		public override void SetParam(int index)
        {
			// Preset 0 turns the grid on and any other index turns it off, matching the two
			// presets GetParamCount reports.
			this.info.Bool1 = (index == 0) ? true : false;
		}
        //===========================================================================================
		public override string GetParamName(int language, int index)
        {
			// The preset is written into info before its label is read, so asking for a name also
			// changes the current grid setting.
			SetParam(index);
            return info.TextBool1(language, 1);
		}
        //===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width;
			int h = srcImg.Height;

			Bitmap b = laplace.Apply(srcImg);
			edgePreservingBlur.info.Int1 = 20;
			edgePreservingBlur.info.Int2 = 40;
			edgePreservingBlur.Apply(ref b);
			// The gradient is rebuilt from Color1 on each call, so a colour changed between calls
			// takes effect here.
			mcGradient.BlueprintGradient(info.Color1);
			mcGradient.Apply(ref b);

			if(info.Bool1)
            {
                // Grid spacing scales with the image: for 800 by 600, (800 + 600) / 70 gives 20
                // pixels, and small images never go below 3. The thin pen is then Math.Max(1, 20 /
                // 30) = 1 pixel wide and the bold pen twice that.
                int pixel = Math.Max(3, (w + h) / 70);
                Graphics g = Graphics.FromImage(b);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
				Pen pen = new Pen(Color.FromArgb(102,Color.White), (float)Math.Max(1, pixel/30));
				Pen boldPen = new Pen(Color.FromArgb(102,Color.White), 2.0f*pen.Width);
				// Vertical lines start half a cell in. Here count begins at 1, so the fifth, tenth
				// and later lines are bold. The horizontal loop starts count at 0, so its first
				// line is bold.
				for(int x=pixel/2, count=1; x<w; x+=pixel, count++)
                {
					g.DrawLine((count%5==0 ? boldPen : pen), x, 0, x, h);
                }
				for(int y=pixel/2, count=0; y<h; y+=pixel, count++)
                {
					g.DrawLine((count%5==0 ? boldPen : pen), 0, y, w, y);
                }
                g.Dispose();
                g = null;
			}

            return base.ApplyBrush(srcImg, b);
        }//Apply
        //===========================================================================================
    }//Class
}
