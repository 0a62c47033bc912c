/*
 * Renders a single water drop over the centre of the picture. A square of the source is cut out
 * and run through a chain of reused helper filters: map, optional highlight, noise, drop shadow,
 * optional twist, blur. The drop is then either drawn back, rotated by the angle setting, or
 * handed out as a separate layer. Apply chooses the output, ApplyDrop places and rotates the drop,
 * and GetDropImage builds it. The helper filters are fields whose settings GetDropImage rewrites
 * on every call, so calls on one instance share their state.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using FotoviewLibrary;

namespace PopArtLibrary
{
	/// <summary>
	/// WaterDrop
	/// </summary>
	public class WaterDrop : Filter
	{

		#region Private Fields

		private MapImage mapImage = new MapImage(EffectType.MapImage);
		private GammaCorrection gammaCorrection = new GammaCorrection(110);
		private GaussianBlur gaussianBlur = new GaussianBlur();
		private AddNoise addNoise = new AddNoise();
		private DropShadow dropShadow = new DropShadow();
		private Twist twist = new Twist();
		/// <summary>
		/// Highlight brush; GetDropImage sets a new random colour before each use.
		/// </summary>
		private SolidBrush solidBrush = new SolidBrush(Color.FromArgb(255, 240, 240, 255));

		#endregion


		#region Constructors

		public WaterDrop()
			: base()
		{
			this.Init();
		}

		#endregion


		#region Public Methods

		public override void Init()
		{
			this.effectType = EffectType.WaterDrop;
			this.info.Initialize(this.effectType, false, true, true, new IntParameter(LanguageItem.Size, 100, 10, 1000, LanguageItem.X1P, "px"), new IntParameter(LanguageItem.AngleSmall, 0, -180, 180, LanguageItem.Degree, ""), new IntParameter(LanguageItem.Drops, 10, 0, 100, LanguageItem.Number, "%"), null, new BoolParameter(LanguageItem.GradientMap, true, LanguageItem.RW_ITEM_SIMULATE_LIGHT), new BoolParameter(LanguageItem.Deform, false, LanguageItem.Default), null, null, null, null, null, null);
			this.mapImage.WaterDrop = true;
			this.info.HasLayers = true;
		}

		public override void RandomValues()
		{
			this.info.RandomValues(this.rand);
			// After the general randomization, the size is redrawn from 50 upward, the angle is
			// reset to 0 and Int3 is set to 5.
			this.info.Int1 = Utility.Rand(this.rand, 50, 351);
			this.info.Int2 = 0;
			this.info.Int3 = 5;
		}

		public override IFilter Clone()
		{
			return base.Clone(new WaterDrop());
		}

		public override int GetParamCount()
		{
			return 20;
		}

		public override void SetParam(int index)
		{
			// Preset index 0 to 19 gives sizes 10 to 200 px in steps of 10.
			this.info.Int1 = (1 + index) * 10;
		}

		public override string GetParamName(int language, int index)
		{
			SetParam(index);
			return this.info.TextInt1(language);
		}

		public override Bitmap Apply(Bitmap srcImg)
		{
			return this.Apply(srcImg, LanguageType.English);
		}

		public override Bitmap Apply(Bitmap srcImg, LanguageType language)
		{
			this.layerInfo.Clear();

			Bitmap dstImg = (Bitmap)srcImg.Clone();

			int size = this.info.Int1;
			// Centres a square of side Int1, clamped to the top-left: an 800 by 600 image with
			// size 100 gives x 350 and y 250, and a size wider than the image gives x 0.
			int x = Math.Max(0, (srcImg.Width - size) / 2);
			int y = Math.Max(0, (srcImg.Height - size) / 2);

			// When exporting layers outside preview, the drop becomes its own layer at x, y, and
			// dstImg stays an unchanged copy of the source.
			if (info.HasLayers && this.exportLayers && !this.isPreview)
			{
				Bitmap layerImg = GetDropImage(srcImg, dstImg, x, y, size);
				if (layerImg != null)
					this.layerInfo.Add(new LayerInfo(layerImg, LP.Name((int)language, EffectType.WaterDrop) + (this.layerInfo.Count + 1).ToString(), x, y, this.info.Int2, 100));
			}
			else
				this.ApplyDrop(srcImg, dstImg, x, y, size);
			return base.ApplyBrush(srcImg, dstImg);
		}

		public void ApplyDrop(Bitmap srcImg, Bitmap dstImg, int x, int y, int size)
		{
			try
			{
				Bitmap dropImg = GetDropImage(srcImg, dstImg, x, y, size);
				if (dropImg != null)
				{
					Graphics g = Graphics.FromImage(dstImg);
					// The square is cut at the right and bottom edges, matching the box
					// GetDropImage used.
					int w = size, h = size;
					if (x + size > srcImg.Width)
						w = srcImg.Width - x;
					if (y + size > srcImg.Height)
						h = srcImg.Height - y;
					// The drop can differ in size from the box after the shadow and twist steps,
					// so it is centred in the box with integer offsets. A 110 px drop in a 100 px
					// box starts 5 px left of x.
					PointF p = new PointF(x + (w - dropImg.Width) / 2, y + (h - dropImg.Height) / 2);
					if (this.info.Int2 != 0)
					{
						g.SmoothingMode = SmoothingMode.AntiAlias;
						Matrix m = new Matrix();
						// Rotation is Int2 degrees about the drop's own centre; with no rotation,
						// smoothing stays off so pixels are copied unblended.
						m.RotateAt(this.info.Int2, new PointF(p.X + dropImg.Width / 2, p.Y + dropImg.Height / 2));
						g.Transform = m;
					}
					else
						g.SmoothingMode = SmoothingMode.None;
					g.DrawImage(dropImg, p.X, p.Y);
					g.Dispose(); g = null;
					Utility.DisposeImage(ref dropImg);
				}
			}
			catch (Exception err) { MyMsgBox.ErrorBoxDev(err); }
		}

		public Bitmap GetDropImage(Bitmap srcImg, Bitmap dstImg, int x, int y, int size)
		{
			Bitmap dropImg = null;

			try
			{
				int w = size, h = size;
				if (x + size > srcImg.Width)
					w = srcImg.Width - x;
				if (y + size > srcImg.Height)
					h = srcImg.Height - y;
				// Returns null when no part of the square falls inside the image.
				if (w <= 0 || h <= 0) return null;

				dropImg = MyImage.Clone(srcImg, new Rectangle(x, y, w, h));
				this.mapImage.Apply(ref dropImg);

				if (this.info.Bool1)
				{
					// The highlight diameter starts at a sixth of the width, computed in integers.
					// It becomes three quarters of that plus a random term bounded by half of it,
					// and at least 1; width 120 gives 15 plus up to 10.
					float highlightDiameter = dropImg.Width / 6;
					highlightDiameter = Math.Max(1.0f, highlightDiameter - highlightDiameter / 4 + Utility.Rand(this.rand, (int)(highlightDiameter / 2.0f)));
					this.solidBrush.Color = Color.FromArgb(160 + Utility.Rand(this.rand, 96), 224 + Utility.Rand(this.rand, 32), 224 + Utility.Rand(this.rand, 32), 255);
					Graphics g = Graphics.FromImage(dropImg); g.SmoothingMode = SmoothingMode.AntiAlias;
					// The same ellipse is drawn three times, offset one pixel right and one pixel
					// down, to thicken its edge.
					g.FillEllipse(this.solidBrush, 7.0f * highlightDiameter / 4.0f, 7.0f * highlightDiameter / 4.0f, highlightDiameter, highlightDiameter);
					g.FillEllipse(this.solidBrush, 7.0f * highlightDiameter / 4.0f + 1, 7.0f * highlightDiameter / 4.0f, highlightDiameter, highlightDiameter);
					g.FillEllipse(this.solidBrush, 7.0f * highlightDiameter / 4.0f, 7.0f * highlightDiameter / 4.0f + 1, highlightDiameter, highlightDiameter);
					g.Dispose(); g = null;
				}

				this.addNoise.info.Int1 = 20;
				this.addNoise.info.Bool1 = true;
				this.addNoise.Apply(ref dropImg);

				// Shadow settings scale with the drop: Int2 is a tenth of the width, Int3 is 5 +
				// size/6 (25 for size 120), and Int4 is the drops setting.
				this.dropShadow.info.Int2 = (int)Math.Max(1.0f, dropImg.Width / 10.0f);
				this.dropShadow.info.Int1 = this.dropShadow.info.Int1;
				this.dropShadow.info.Int3 = 5 + this.info.Int1 / 6;
				this.dropShadow.info.Int4 = this.info.Int3;
				this.dropShadow.Apply(ref dropImg);

				if (!this.info.Bool2)
				{
					// When Bool2 is false, the drop goes into a blank w by h canvas at a random
					// corner, so the twist bends it relative to that corner.
					Rectangle rect = new Rectangle(Utility.Rand(this.rand, 2) == 0 ? 0 : w - dropImg.Width, Utility.Rand(this.rand, 2) == 0 ? 0 : h - dropImg.Height, dropImg.Width, dropImg.Height);
					Bitmap temp = MyImage.NewImage(srcImg, w, h);
					Graphics g = Graphics.FromImage(temp);
					g.DrawImage(dropImg, rect.X, rect.Y);
					g.Dispose(); g = null;
					Utility.DisposeImage(ref dropImg);
					dropImg = temp;

					int xAngle = Utility.Rand(this.rand, 8, 7);
					if (Utility.Rand(this.rand, 100) > 50)
						xAngle = -xAngle;
					this.twist.info.Int1 = xAngle;
					this.twist.Apply(ref dropImg);

					try
					{
						// The drop is cut back to the placed rectangle only when the canvas is
						// larger in both directions.
						if (rect.Width < dropImg.Width && rect.Height < dropImg.Height)
						{
							temp = MyImage.Clone(dropImg, rect);
							Utility.DisposeImage(ref dropImg);
							dropImg = temp;
						}
					}
					catch (Exception err) { MyMsgBox.ErrorBoxDev(err); }
				}

				this.gaussianBlur.info.Int1 = 6;
				this.gaussianBlur.Apply(ref dropImg);
			}
			catch (Exception err) { MyMsgBox.ErrorBoxDev(err); }

			// On an exception the image returned is the one reached before the failure, possibly
			// null or only partly processed.
			return dropImg;
		}

		#endregion

	}
}
