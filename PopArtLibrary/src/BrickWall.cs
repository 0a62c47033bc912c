/*
 * Renders a brick-wall pattern sized to the source image and passes it, with the source, to the
 * inherited ApplyBrush. Init declares the parameters, RandomValues and SetParam rewrite them for
 * run-again and presets, and Apply reads them. Int1 sets the row count, Int2 the brick length in
 * cement widths, Int3 the chance of a shaded brick, Color1 and Color2 the brick and cement
 * colours, and List2 the bond. Bool1 to Bool3 choose flat colour, bevelled outline and gradient
 * blending. Rows are drawn top to bottom and bricks left to right, with the canvas colour showing
 * through the gaps as cement.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using FotoviewLibrary;
using ColorSpace;

namespace PopArtLibrary
{
	public class BrickWall : Filter
	{
		public override void Init()
		{
			effectType = EffectType.BrickWall;
			info.Initialize(effectType, 
			                false,	// preview
			                true,	// runAgainControl
			                true,	// parametersControl
			                new IntParameter(LanguageItem.Height, 20, 1, 200, LanguageItem.bricksyHight),	// Number of brick rows
			                new IntParameter(LanguageItem.Height, 19, 1, 100, LanguageItem.bricksHight),	// Brick length
			                new IntParameter(LanguageItem.Height, 50, 0, 100, LanguageItem.cementHight, "%"),	// Cement height
			                null,
			                null,
			                null,
			                new BoolParameter(LanguageItem.Height, false, LanguageItem.oneColorBricks), // Fill colors
			                new BoolParameter(LanguageItem.RandomColor, true, LanguageItem.fillColors), // Outline
			                new BoolParameter(LanguageItem.Height, true, LanguageItem.blendColors),	// Blend colors
			                null,
			                null,
			                null,
			                new ColorParameter(LanguageItem.bricks, Color.FromArgb(211, 115, 70), LanguageItem.bricksColor),	// Bricks Color
			                new ColorParameter(LanguageItem.cement, Color.FromArgb(224, 224, 224), LanguageItem.cementColor),	// Cement Color
			                null, // Color3
			                null, // Color4
			                null, // Color5
			                null, // Color6
			                null,
			                new ListParameter(LanguageItem.brickBond, 0, LanguageItem.bondType, "", false, LanguageItem.stackBond, LanguageItem.runningBond1, LanguageItem.runningBond2, LanguageItem.doubleStackBond, LanguageItem.lollypopBond, LanguageItem.herringboneBond1, LanguageItem.herringboneBond2),	// Brick bond Type
			                null);
		}
		
		public override void RandomValues()
		{
			// Apply reads Int3 as the percent chance that a brick takes one of five darker shades.
			// List2 is drawn from 0 to 4, so bonds 5 and 6 never come from random values.
			info.Int3 = rand.Next(101);
			info.Color1 = PMS.RandomColor(rand);
			// One time in four the cement becomes a random light colour; otherwise it is the
			// default light grey.
			info.Color2 = rand.Next(100) < 25 ? PMS.GetLightColor(rand) : Color.FromArgb(224, 224, 224);
			info.List2 = rand.Next(5);
		}

		public override IFilter Clone()
		{
			return Clone(new BrickWall());
		}

		public override int GetParamMainIndex()
		{
			return 4;
		}

		public override int GetParamCount()
		{
			return 5 + 5;
		}

		/// <summary>
		/// Indices 0 to 4 give shaded bricks with bond type index, and 5 to 9 give one-colour
		/// bricks with bond type index minus 5. Both halves fix the row count at 19.
		/// </summary>
		public override void SetParam(int index)
		{
			if (index < 5)
			{
				info.Int1 = 19;
				info.Bool1 = false;
				info.List2 = index;
				return;
			}
			else
			{
				info.Int1 = 19;
				info.Bool1 = true;
				info.List2 = index - 5;
			}
		}

		public override string GetParamName(int language, int index)
		{
			// The name is built after applying the preset to this filter's own info, so calling
			// this overwrites the current settings.
			SetParam(index);
			return info.TextList1Bool1(language);
		}

		public BrickWall() { Init(); }
		
		////////////////////////////////////////////

		public override Bitmap Apply(Bitmap srcImg)
		{
			int height, width;
			// Row height is snapped to five cement widths. A 400-pixel-high image with Int1 20
			// gives height 20, cement width 4 and height 20 again. An image shorter than Int1
			// still gets height 5 and width 1.
			height = Math.Max(1, srcImg.Height / info.Int1);
			width = Math.Max(1, height / 5);
			height = 5 * width;

			// Brick length counts in cement widths, so 19 with width 4 is 76 pixels. The bevel
			// outline is half a cement width, 2 pixels here.
			int brickWidth = info.Int2 * width;
			int outline = width / 2;

			

			// Starting from a canvas in the cement colour means only bricks are painted, and every
			// gap one cement width wide shows Color2.
			Bitmap res = MyImage.NewImage(srcImg, info.Color2);
			Graphics gr = Graphics.FromImage(res);

			gr.SmoothingMode = SmoothingMode.None;

			int x1 = 0, y1 = 0; // Starting corner
			int w = 0; // Width of rectangle

			MCGradient mcGr = new MCGradient();
			
			mcGr.GradientType = GradientType.Parallel;
			mcGr.Count = 2;
			mcGr.Angle = 0;

			SolidBrush fgBrush = new SolidBrush(Color.Black);

			// Index 0 holds the brick colour, and indices 1 to 5 hold it scaled to 50, 60, 70, 80
			// and 90 percent, so a red of 211 becomes 105 up to 189.
			SolidBrush[] myBrushes = new SolidBrush[6];
			myBrushes[0] = new SolidBrush(info.Color1);
			for (int n = 1; n < 6; n++)
			{
				myBrushes[n] = new SolidBrush(Color.FromArgb(info.Color1.R * (4 + n) / 10, 
				                                             info.Color1.G * (4 + n) / 10, 
				                                             info.Color1.B * (4 + n) / 10));
			}

			bool isEvenRow = true;
			int textureIndex = info.List2;
			int counter = -1;

			while (y1 < res.Height) // Render one row at a time
			{
				counter++;
				bool isEvenColumn = true; // Re-set for each new row we render
				x1 = 0;	// Set the starting x-coordinate
				w = brickWidth; // w will be decremented if it's too big for the end of the row

				// Each bond sets where the row starts, with negative values placing the first
				// brick partly left of the canvas. With a 76-pixel brick and 4-pixel cement, bond
				// 0 shifts even rows by 40 and bond 1 by 20. Bond 2 steps 0, 20, 40, 60 over four
				// rows, and bond 3 steps 0, 60, 40, 20.
				if (textureIndex == 0)
				{
					if (isEvenRow) x1 = -(brickWidth + width) / 2;
				}
				else if (textureIndex == 1)
				{
					if (isEvenRow) x1 = -(brickWidth + width) / 4;
				}
				else if (textureIndex == 2)
				{
					if (counter % 4 == 0) x1 = 0;
					else if (counter % 4 == 1) x1 = -(brickWidth + width) / 4;
					else if (counter % 4 == 2) x1 = -(brickWidth + width) / 2;
					else if (counter % 4 == 3) x1 = -(brickWidth + width) * 3 / 4;
				}
				else if (textureIndex == 3)
				{
					if (counter % 4 == 0) x1 = 0;
					else if (counter % 4 == 1) x1 = -(brickWidth + width) * 3 / 4;
					else if (counter % 4 == 2) x1 = -(brickWidth + width) / 2;
					else if (counter % 4 == 3) x1 = -(brickWidth + width) / 4;
				}
				else if (textureIndex == 4)
				{
					// Odd rows use half bricks of (76 - 4) / 2 = 36 pixels, starting 20 pixels
					// left of the edge.
					if (!isEvenRow)
					{
						w = (brickWidth - width) / 2;
						x1 = -(w + width) / 2;
					}
				}
				else if (textureIndex == 5)
				{
					if (!isEvenRow)
					{
						// Odd rows start 19 - 4 - 76 = 61 pixels left of the edge, and the inner
						// loop then alternates full and half bricks.
						x1 = brickWidth / 4 - width - brickWidth;
					}
				}
				else if (textureIndex == 6)
				{
					if (!isEvenRow)
					{
						w = (brickWidth - width) / 2;
						x1 = -(w + width) / 2;
					}
				}
				while (x1 < res.Width) // Render each brick in the row
				{
					// Bond 5 alternates full and half-length bricks in every row. Bond 6
					// alternates full and 36-pixel bricks on even rows and keeps odd rows at 36.
					if (textureIndex == 5) w = isEvenColumn ? brickWidth : brickWidth / 2;
					else if (textureIndex == 6)
					{
						w = isEvenRow ? 
							isEvenColumn ? brickWidth : (brickWidth - width) / 2 : // Row 1
							w = (brickWidth - width) / 2; // Row 2
					}

					if (info.Bool1 == true)
					{
						gr.FillRectangle(myBrushes[0], x1, y1, w, height);
					}
					else
					{
						// rndIndex stays 0, the plain brick colour, unless a roll under Int3
						// percent picks one of the five darker shades.
						int rndIndex = 0;
						if (rand.Next(100) < info.Int3) rndIndex = 1 + rand.Next(5); 
						Color col = myBrushes[rndIndex].Color;

						if (info.Bool3)
						{
							// Blending pairs the shade with a copy at 3/4 or 5/4 brightness
							// (capped at 255), in random order, for a two-stop horizontal
							// gradient.
							Color col2 = 
								rand.Next(2) == 0 ? 
								Color.FromArgb((int)(col.R * 3f / 4.0), (int)(col.G * 3f / 4.0), (int)(col.B * 3f / 4.0) ) :
								Color.FromArgb(Math.Min(255, (int)(col.R * 5f / 4.0)), 
								               Math.Min(255, (int)(col.G * 5f / 4.0)), 
								               Math.Min(255, (int)(col.B * 5f / 4.0)) );

							if (rand.Next(2) == 0)
							{
								mcGr.SetColor(0, col); mcGr.SetColor(1, col2);
							}
							else
							{
								mcGr.SetColor(0, col2); mcGr.SetColor(1, col);
							}
						}
						
						if (info.Bool2)
						{							
							// For the bevel, the whole brick is filled light, then a dark copy
							// shifted down and right covers all but the top and left edges. The
							// face is then drawn inset on every side, leaving a light top-left
							// edge and a dark bottom-right edge.
							fgBrush.Color = Color.FromArgb(Math.Min(255, (int)(col.R * 5f / 4.0)), 
							                               Math.Min(255, (int)(col.G * 5f / 4.0)), 
							                               Math.Min(255, (int)(col.B * 5f / 4.0)));
							gr.FillRectangle(fgBrush, x1, y1, w, height);

							fgBrush.Color = Color.FromArgb((int)(col.R * 3f / 5f), 
							                               (int)(col.G * 3f / 5f), 
							                               (int)(col.B * 3f / 5f));
							gr.FillRectangle(fgBrush, x1 + outline, y1 + outline, w - outline, height - outline);

							// Even with blending on, only about half the bricks get the gradient;
							// the rest keep the solid shade.
							if (info.Bool3 && rand.Next(100) < 50)
							{								
		                    	mcGr.Draw(gr, new RectangleF(x1 + outline, y1 + outline, w - 2 * outline, height - 2 * outline));								
							}
		                    else
		                    {
		                    	gr.FillRectangle(myBrushes[rndIndex], x1 + outline, y1 + outline, w - 2 * outline, height - 2 * outline);
		                    }
		                }
		                else if (info.Bool3 && rand.Next(100) < 50)
		                {
							mcGr.Draw(gr, new RectangleF(x1, y1, w, height));
							
		                }
		                else
		                {
		                    gr.FillRectangle(myBrushes[rndIndex], x1, y1, w, height);
		                }
					}
					x1 += w + width; // update the x-coordinate for the next brick, 
					isEvenColumn = !isEvenColumn;
				}

				// Rows are separated by one cement width, like the bricks within a row.
				y1 += height + width;
				isEvenRow = !isEvenRow;
			}
			
			gr.Dispose();
			gr = null;
			
			return ApplyBrush(srcImg, res);
		}
	}
}
