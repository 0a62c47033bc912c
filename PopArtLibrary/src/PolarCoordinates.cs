/*
 * Maps an image between a rectangular and a polar layout around the image center, using a radius
 * of half the shorter side. With Bool1 set, each output column becomes an angle and each row a
 * distance, which unrolls the disc into a strip. Otherwise, each output pixel inside the disc is
 * sampled from the source by its angle and distance. This wraps the image into a circle with a
 * faded rim. Afterwards the result can be cropped to a centered square or placed on the background
 * color, before ApplyBrush.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;
using static System.Math;

namespace PopArtLibrary
{
	public class PolarCoordinates : Filter
	{
		public override void Init()
		{
			effectType = EffectType.PolarCoordinates;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.IntAngle, 0, 0, 360, LanguageItem.Degrees),
				null,
				null,
				null,
				new BoolParameter(LanguageItem.PcCartesian, false, LanguageItem.PcCartesianInfo),
				new BoolParameter(LanguageItem.RepeatVertically, true, LanguageItem.Distort),
				new BoolParameter(LanguageItem.RepeatHorizontally, true, LanguageItem.Scale),
				new ColorParameter(LanguageItem.Backcolor, Color.White, LanguageItem.backcolor_info));
		}

		public override IFilter Clone()
		{
			return Clone(new PolarCoordinates());
		}

		public override int GetParamCount()
		{
			return 4;
		}

		public override void SetParam(int index)
		{
			info.Int1 = 0;
			// There are four presets. Bool1 is on for presets 1 and 3, Bool3 is on for presets 0
			// and 1, and Bool2 is always on.
			info.Bool1 = index == 1 || index == 3;
			info.Bool2 = true;
			info.Bool3 = index == 0 || index == 1;
			info.Color1 = Color.White;
		}

		public override string GetParamName(int language, int index)
		{
			SetParam(index);
			return info.TextInt1Bool1(language, 1, 1);
		}

		public PolarCoordinates()
		{
			Init();
		}

		public unsafe override Bitmap Apply(Bitmap srcImg)
		{
			int width = srcImg.Width;
			int height = srcImg.Height;
			double centerX = width / 2.0;
			double centerY = height / 2.0;
			double radius = Min(centerX, centerY);
			double angleOffset = (info.Int1 * PI) / 180.0;
			Bitmap dstImg = MyImage.NewImage(srcImg);
			BitmapData dstData = Utility.LockBits(dstImg, width, height);
			BitmapData srcData = Utility.LockBits(srcImg, width, height, ImageLockMode.ReadOnly);
			int rowPadding = srcData.Stride - width * 4;

			var scan0 = srcData.Scan0;
			byte* srcP = (byte*)scan0.ToPointer();
			byte* ptr = srcP;
			var scan02 = dstData.Scan0;
			byte* dstP = (byte*)scan02.ToPointer();

			double sampleX, sampleY;
			if (info.Bool1)
			{
				double distance;
				double angle;
				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						// Row y maps to a radius from 0 up to just under the half of the smaller
						// side, e.g. height 200 and radius 100 gives distance 50 at y = 100.
						distance = (y * radius) / height;
						// The columns span one full turn, so column width/4 sits a quarter turn
						// from column 0. The angle setting is not used in this branch.
						angle = x * 2.0 * PI / width;
						sampleX = centerX + distance * Sin(angle);
						sampleY = centerY + distance * Cos(angle);

						// ClampBicubic is given the fractional source position and the current
						// destination pixel.
						ClampBicubic(width, height, sampleX, sampleY, dstP, srcP, srcData.Stride);

						ptr += rowPadding;
						dstP += rowPadding;

						ptr += 4;
						dstP += 4;
					}
				}
			}

			else
			{
				double dy;
				for (int y = 0; y < height; y++)
				{
					dy = y - centerY;
					for (int x = 0; x < width; x++)
					{
						double dx = x - centerX;
						double distance = MyMath.Pythagoras(dx, dy);
						// Pixels outside the disc are left as NewImage created them.
						if (distance <= radius)
						{
							double angle = angleOffset + Atan2(dy, dx);
							// Atan2 returns -π to π and the offset adds 0 to 2π, so one correction
							// brings the angle into the range 0 to 2π.
							if (angle < 0.0)
							{
								angle += 2.0 * PI;
							}
							else if (angle > 2.0 * PI)
							{
								angle -= 2.0 * PI;
							}

							// The angle picks the source column and the distance picks the source
							// row. In a 400 by 200 image with no offset, the pixel at (300, 100)
							// has distance 100 and angle 0. That gives source column 0 and row
							// 199.
							sampleX = angle * (width - 1.0) / (2.0 * PI);
							sampleY = distance * (height - 1.0) / radius;
							ClampBicubic(width, height, sampleX, sampleY, dstP, srcP, srcData.Stride);

							if (distance >= radius-1)
							{
								// Within one pixel of the rim, alpha is scaled by the remaining
								// distance. For example, distance 99.6 with radius 100 keeps 40
								// percent of the alpha.
								var alpha = radius - distance;
								*(dstP + 3) = (byte)(alpha * *(dstP + 3));
							}
						}

						ptr += rowPadding;
						dstP += rowPadding;

						ptr += 4;
						dstP += 4;
					}
				}
			}

			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(srcImg, srcData);

			// Bool2 crops the result to a centered square of the shorter side. For example, 400 by
			// 200 becomes 200 by 200, drawn at offset (-100, 0). With Bool3 off, the new image is
			// built through the overload that takes Color1.
			if (info.Bool2 || !info.Bool3)
			{
				int newWidth = width;
				int newHeight = height;
				if (info.Bool2)
				{
					newWidth = Min(width, height);
					newHeight = newWidth;
				}

				Bitmap dst;
				if (info.Bool3)
				{
					dst = MyImage.NewImage(dstImg, newWidth, newHeight);
				}
				else
				{
					dst = MyImage.NewImage(dstImg, newWidth, newHeight, info.Color1);
				}

				var g = Graphics.FromImage(dst);
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
				g.DrawImage(dstImg, (newWidth - width) / 2, (newHeight - height) / 2);
				g.Dispose();
				g = null;

				Utility.DisposeImage(ref dstImg);
				dstImg = dst;
			}

			return ApplyBrush(srcImg, dstImg);
		}
	}
}
