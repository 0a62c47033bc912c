/*
 * Builds photo-frame compositions from a bitmap: each photo gets white borders and a deeper
 * gradient bottom strip, and can be shadowed, bent, rotated and captioned before it is drawn onto
 * a background canvas. Apply picks one of four layouts from effectType: a collage of frames cut
 * from one photo, a grid of tiles from one photo, a row of hanging or pinned frames (optionally
 * fed from a folder of image files), or a single or fanned stack built by PolaroidEffect. Init
 * must run before rendering, and the constructor calls it; it fills the nine corner shapes in pts
 * and the per-effect defaults. Several bitmaps (sepia copy, blurred shadow, canvas texture,
 * clouds, ornaments, envelope) are kept between renders and released in Dispose. Every frame drawn
 * is also recorded in layerInfo, which each Apply empties first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using FotoviewLibrary;

namespace PopArtLibrary
{
    /// <summary>
    /// effectType, fixed at construction, selects both the defaults in Init and the rendering path
    /// in Apply. Most user settings live in the inherited info object: Int1 is the frame count,
    /// Bool1 turns shadows on, Bool2 makes photos grayscale, Bool3 allows random tilt, Bool5 turns
    /// bending on, List1 picks the ornament, Color1 is the caption colour and Color2 the background
    /// colour. Bool4 enables lifted frames in BigPicture and, when online, the clouds background in
    /// HangingPolaroids.
    /// </summary>
    public class Polaroid : Filter
    {
        /// <summary>
        /// Cached textured background for VintagePolaroid; rebuilt when the wanted canvas size or
        /// info.Color2 no longer matches what was used to make it.
        /// </summary>
        Bitmap canvasImg = null;
        /// <summary>
        /// Sepia-toned copy of the photo for VintagePolaroid and PostcardWritingEffect; while set,
        /// CreatePolaroidImg draws it instead of the photo, at its own size. Rebuilt only when the
        /// source size changes.
        /// </summary>
        public Bitmap sepiaImg = null;
        /// <summary>
        /// Blurred shadow for the current frame size, padded by Math.Max(d, 50) pixels on every
        /// side; DrawPolaroidImg subtracts that padding when placing it. While null, shadows are
        /// drawn as flat translucent rectangles.
        /// </summary>
        public Bitmap blurImg = null;
        /// <summary>
        /// Loaded from the application startup folder on the first postcard render and kept for
        /// later calls.
        /// </summary>
        Bitmap envelopeImg = null;
        /// <summary>
        /// One slot per ornament choice, indexed by info.List1 in the same order as the pinFile
        /// table in HangingPolaroids; a slot is loaded only when its ornament is first used.
        /// </summary>
        Bitmap[] pinImg = new Bitmap[7];
        /// <summary>
        /// Mirrored copy of the List1 == 2 ornament, drawn instead of the original on a random
        /// share of the frames.
        /// </summary>
        Bitmap pinImg2 = null;
        /// <summary>
        /// Cloud background for HangingPolaroids, kept while the canvas size stays the same.
        /// </summary>
        Bitmap cloudsImg = null;
        /// <summary>
        /// Owned by this filter: the setter disposes the previous brush before storing a new one.
        /// </summary>
        TextureBrush textureBrush;
        /// <summary>
        /// Fills the bottom strip of every frame; Init gives it three stops (white, white, light
        /// gray) at 90 degrees.
        /// </summary>
        MCGradient mcGradient = new MCGradient();
        /// <summary>
        /// Gradient handed to Utility.GetBackGroundImage, exposed by the MCGradient property and
        /// saved under the Background XML element.
        /// </summary>
        MCGradient bgGradient = new MCGradient();
        Canvas canvas = new Canvas();
        Clouds clouds = new Clouds(EffectType.Clouds);

        /// <summary>
        /// Bend filter for frames; its info.List1 also stores Direction, so the shadow direction
        /// and the bend direction are one shared value.
        /// </summary>
        BendImage bendImage = new BendImage();

        /// <summary>
        /// Row of pts used for the corner-pin shape and its matching shadow; since pts has nine
        /// rows, usable values are 0 to 8.
        /// </summary>
        int shapeIndex;
        /// <summary>
        /// Nine quadrilaterals in BasicDistort.Max units, each stored as top-left, top-right,
        /// bottom-left, bottom-right corners; row 8 is the undistorted square.
        /// </summary>
        public PointF[,] pts = new PointF[9, 4];

        /// <summary>
        /// Cursor into files while SlideshowAlbum takes one image per frame; HangingPolaroids
        /// resets it at the start of each render.
        /// </summary>
        int fileIndex;
        string path;
        int fileType;
        /// <summary>
        /// Entries found by ListFiles; each entry's bm is filled lazily by HangingPolaroids and
        /// released by ClearFiles.
        /// </summary>
        List<BitmapInfo> files = new List<BitmapInfo>();

        /// <summary>
        /// startAngle backs Angle, textSize scales caption fonts, and timesD is the bottom strip
        /// height in multiples of the border width d.
        /// </summary>
        int startAngle, textSize, timesD;
        BackgroundType backGround;
        bool square;
        bool bold, italic, underline;
        string familyName = Fonts.ArialFontFamilyName;
        StringFormat format = new StringFormat();
        /// <summary>
        /// Captions indexed by frame number as passed to DrawText; a missing, null or empty entry
        /// leaves that frame without text.
        /// </summary>
        string[] text;
        /// <summary>
        /// While true, the next render (except Vintage and Postcard) copies the top-left source
        /// pixel into info.Color2 unless online, and then clears the flag; Init sets it.
        /// </summary>
        bool initBackgroundColor;
        /// <summary>
        /// Copy of the background before any frame is drawn on it, replaced on each BigPicture or
        /// PolaroidEffect render.
        /// </summary>
        public Bitmap bgImg;

        /// <summary>
        /// effectType is stored before Init because every default Init sets depends on it.
        /// </summary>
        public Polaroid(EffectType effectType)
        {
            this.effectType = effectType;
            Init();
        }

        /// <summary>
        /// A fresh instance with the same effect type, and so the same defaults, is handed to the
        /// inherited Clone overload.
        /// </summary>
        public override IFilter Clone()
        {
            return Clone(new Polaroid(effectType));
        }

        public override void Dispose()
        {
            try
            {
                // Layer bitmaps are released first, then each cached image; each DisposeImage call
                // takes a ref so the field is left cleared.
                ClearLayerInfo(true);
                Utility.DisposeImage(ref canvasImg);
                Utility.DisposeImage(ref sepiaImg);
                Utility.DisposeImage(ref blurImg);
                Utility.DisposeImage(ref envelopeImg);
                Utility.DisposeImage(ref cloudsImg);
                Utility.DisposeImage(ref pinImg2);
                for (int i = 0; i < pinImg.Length; i++)
                {
                    Utility.DisposeImage(ref pinImg[i]);
                }
                base.Dispose();
            }
            catch (Exception ex) { MyMsgBox.ErrorBoxDev(ex); }
        }

        /// <summary>
        /// Reads one comma-split record. The first thirteen fields are required in this order:
        /// Count, Angle, two colours, Bool4, Bool3, Bool5, Bool2, bold, italic, underline,
        /// background type and the gradient. The rest are read only while present, so shorter
        /// records still load.
        /// </summary>
        public override void OpenCSV(string file)
        {
            try
            {
                // An empty or invalid string leaves every setting unchanged.
                if (!Utility.ValidString(file)) return;
                string[] st = filterIO.Split(file);
                int i = 0;
                // Values pass through the property setters, so Count is clamped and an
                // out-of-range Angle is ignored rather than stored.
                Count = int.Parse(st[i++]);
                Angle = int.Parse(st[i++]);
                Color1 = FilterIO.StringToColor(st[i++]);
                Color2 = FilterIO.StringToColor(st[i++]);
                info.Bool4 = bool.Parse(st[i++]);
                info.Bool3 = bool.Parse(st[i++]);
                info.Bool5 = bool.Parse(st[i++]);
                info.Bool2 = bool.Parse(st[i++]);
                Bold = bool.Parse(st[i++]);
                Italic = bool.Parse(st[i++]);
                Underline = bool.Parse(st[i++]);
                // The background is stored as the enum's integer value.
                BackGround = (BackgroundType)int.Parse(st[i++]);
                bgGradient.OpenCSV(st[i++]);
                // A bad optional field is reported here and stops the rest of the optional fields,
                // but the required fields already applied stay in effect.
                try
                {
                    if (i < st.Length) TextSize = int.Parse(st[i++]);
                    if (i < st.Length) TimesD = int.Parse(st[i++]);
                    if (i < st.Length) info.List1 = int.Parse(st[i++]);
                    if (i < st.Length) ShapeIndex = int.Parse(st[i++]);
                    // Direction is written into bendImage, which is where this setting lives.
                    if (i < st.Length) Direction = (DirectionType)int.Parse(st[i++]);
                    if (i < st.Length) info.Bool1 = bool.Parse(st[i++]);
                    if (i < st.Length) Square = bool.Parse(st[i++]);
                }
                catch (Exception ex) { MyMsgBox.ErrorBoxDev(ex); }
            }
            catch (Exception ex) { MyMsgBox.ErrorBoxDev(ex); }
        }

        /// <summary>
        /// One routine both saves and loads: with save true the ref values are written into the
        /// XML, otherwise they are read back into the fields. Fields are passed directly, so the
        /// range checks in the Angle, TextSize and TimesD setters are not involved.
        /// </summary>
        public override void SetXML(bool save, XmlDocument xmlDoc, XmlElement xmlCustomData)
        {
            XmlElement xe = null;
            xe = XML.GetElement(save, xmlDoc, xmlCustomData, "Style");
            XML.SetInt(save, xmlDoc, xe, "Angle", ref startAngle);
            // Direction is a property backed by bendImage and cannot be passed by ref, so it goes
            // through a local copy that is written back only when loading.
            var direction = this.Direction;
            XML.SetEnum(save, xmlDoc, xe, "DirectionType", ref direction);
            XML.SetBool(save, xmlDoc, xe, "Square", ref square);
            XML.SetInt(save, xmlDoc, xe, "ShapeIndex", ref shapeIndex);
            XML.SetInt(save, xmlDoc, xe, "TimesD", ref timesD);

            xe = XML.GetElement(save, xmlDoc, xmlCustomData, "Font");
            XML.SetInt(save, xmlDoc, xe, "TextSize", ref textSize);
            XML.SetBool(save, xmlDoc, xe, "Bold", ref bold);
            XML.SetBool(save, xmlDoc, xe, "Italic", ref italic);
            XML.SetBool(save, xmlDoc, xe, "Underline", ref underline);

            xe = XML.GetElement(save, xmlDoc, xmlCustomData, "Background");
            // The background type is written without an explicit name, alongside the gradient
            // nested under the same element.
            XML.SetEnum(save, xmlDoc, xe, ref backGround);
            XML.SetFilter(save, xmlDoc, xe, "BackgroundGradient", bgGradient);

            if (!save) this.Direction = direction;
        }

        public override void RandomValues()
        {
            // The shared randomizer runs first; the lines after it override the count and the
            // flags with this effect's own odds.
            info.RandomValues(rand);
            // Writes info.Int1 directly, so the Count clamp does not run here; Apply clamps
            // OnePolaroid again for that reason.
            info.Int1 = 4 + Utility.Rand(rand, 9);
            // rand.Next(100) < 80 makes the flag true about 80 percent of the time; Bool2 below is
            // true about 20 percent of the time.
            info.Bool1 = rand.Next(100) < 80;
            info.Bool2 = rand.Next(100) < 20;
            info.Bool3 = rand.Next(100) < 80;
            info.Bool4 = rand.Next(100) < 80;
            info.Bool5 = rand.Next(100) < 80;
        }

        /// <summary>
        /// Declares the user parameters, builds the nine corner shapes, then sets per-effect
        /// defaults. The setting order matters: Angle and Count go through their setters, and Path
        /// and FileType each empty the file list.
        /// </summary>
        public override void Init()
        {
            // HangingPolaroids has its own parameter set, including the seven-entry ornament list
            // whose order matches the pinFile table and pinImg slots.
            if (effectType == EffectType.HangingPolaroids)
            {
                info.Initialize(effectType, false, false, true,
                    new IntParameter(LanguageItem.NumberOfPolaroids, 4, 1, 100, LanguageItem.Number, ""),
                    null, null, null, null, null,
                    new BoolParameter(LanguageItem.Bold, true, LanguageItem.TextStyle),
                    new BoolParameter(LanguageItem.Italicfont, false, LanguageItem.FontStyle),
                    new BoolParameter(LanguageItem.Rotated, true, LanguageItem.RotationAngle),
                    new BoolParameter(LanguageItem.Ornament, false, LanguageItem.Decoration),
                    null, null,
                    null,
                    new ColorParameter(LanguageItem.Background, Color.FromArgb(76, 165, 254), LanguageItem.Color),
                    null, null, null, null,
                    new ListParameter(LanguageItem.Ornament, 0, LanguageItem.Photo, "", false,
                        new LanguageItem[] { LanguageItem.Peg, LanguageItem.Pin, LanguageItem.Pushpin, LanguageItem.Clip, LanguageItem.Tape, LanguageItem.Stamp, LanguageItem.TriangularStamp }),
                    null, null
                    );
            }
            else
            {
                info.Initialize(effectType, false, false, true,
                    new IntParameter(LanguageItem.NumberOfPolaroids, 6, 1, 100, LanguageItem.Number, ""),
                    null,
                    new BoolParameter(LanguageItem.Bold, true, LanguageItem.TextStyle),
                    new BoolParameter(LanguageItem.Italicfont, false, LanguageItem.FontStyle),
                    new BoolParameter(LanguageItem.Rotated, true, LanguageItem.RotationAngle),
                    new BoolParameter(LanguageItem.ColorPhoto, true, LanguageItem.PhotoStyle),
                    new BoolParameter(LanguageItem.DropShadow, true, LanguageItem.ShadowEffect),
                    null, null,
                    new ColorParameter(LanguageItem.Background, Color.FromArgb(192, 192, 192), LanguageItem.Color),
                    null);
            }
            // Shapes are defined on a square of side BasicDistort.Max; CornerPin receives them as
            // they are, and CreateBlurImg scales them to the frame's pixel size.
            float size = BasicDistort.Max;
            int i = 0;
            // Shape 0 is a skewed quadrilateral: the top-left corner moves in by a quarter of the
            // side, the top-right drops by a fifth, and the bottom-left rises by a quarter.
            pts[i, 0] = new PointF(size / 4, 0);
            pts[i, 1] = new PointF(size, size / 5);
            pts[i, 2] = new PointF(0, 3 * size / 4);
            pts[i, 3] = new PointF(size, size);
            // Shape 1 is the horizontal mirror of shape 0; FlipH reads row i - 1.
            i++; FlipH(i);

            // Shapes 2 and 3 pull only the top-right corner in, to 5/6 of the side across and 1/6
            // down, and its mirror.
            float per = size * 5 / 6;
            i++;
            pts[i, 0] = new PointF(0, 0);
            pts[i, 1] = new PointF(per, size - per);
            pts[i, 2] = new PointF(0, size);
            pts[i, 3] = new PointF(size, size);
            i++; FlipH(i);

            // Shapes 4 to 7 each pinch one edge by 1/12 of the side: right edge, left edge, top
            // edge, then bottom edge.
            per = size / 12;
            i++;
            pts[i, 0] = new PointF(0, 0);
            pts[i, 1] = new PointF(size, per);
            pts[i, 2] = new PointF(0, size);
            pts[i, 3] = new PointF(size, size - per);
            i++;
            pts[i, 0] = new PointF(0, per);
            pts[i, 1] = new PointF(size, 0);
            pts[i, 2] = new PointF(0, size - per);
            pts[i, 3] = new PointF(size, size);
            i++;
            pts[i, 0] = new PointF(per, 0);
            pts[i, 1] = new PointF(size - per, 0);
            pts[i, 2] = new PointF(0, size);
            pts[i, 3] = new PointF(size, size);
            i++;
            pts[i, 0] = new PointF(0, 0);
            pts[i, 1] = new PointF(size, 0);
            pts[i, 2] = new PointF(per, size);
            pts[i, 3] = new PointF(size - per, size);
            i++;
            // Shape 8 maps corners to corners, so corner-pinning with it leaves the frame
            // undistorted.
            pts[i, 0] = new PointF(0, 0);
            pts[i, 1] = new PointF(size, 0);
            pts[i, 2] = new PointF(0, size);
            pts[i, 3] = new PointF(size, size);

            // Default frame counts per effect; each assignment goes through the Count setter and
            // its per-effect upper limit.
            if (effectType == EffectType.PolaroidCollage)
            {
                Count = 10;
            }
            else if (effectType == EffectType.BigPicture)
            {
                Count = 6;
            }
            else if (effectType == EffectType.HangingPolaroids)
            {
                Count = 4;
            }
            else if (effectType == EffectType.SlideshowAlbum)
            {
                Count = 3;
            }
            else if (effectType == EffectType.SinglePolaroid || effectType == EffectType.BackPolaroid)
            {
                Count = 1;
            }
            else
            {
                Count = 3;
            }
            // Only OnePolaroid starts tilted, at 10 degrees; PolaroidEffect resets Single and Back
            // to 0 on every render anyway.
            if (effectType == EffectType.SinglePolaroid || effectType == EffectType.BackPolaroid)
            {
                Angle = 0;
            }
            else
            {
                Angle = effectType == EffectType.OnePolaroid ? 10 : 0;
            }

            // TextSize 0 gives captions the base size of 1.5 times the border width (see
            // DrawText).
            TextSize = 0;
            TimesD = 3;
            if (effectType == EffectType.HangingPolaroids || effectType == EffectType.SlideshowAlbum)
            {
                BackGround = BackgroundType.Wood;
            }
            else if (effectType == EffectType.SinglePolaroid || effectType == EffectType.BackPolaroid)
            {
                BackGround = BackgroundType.Background;
            }
            else if (effectType == EffectType.PostcardWritingEffect)
            {
                // Assigns the field, which is the same as the setter since BackGround has no
                // checks.
                backGround = BackgroundType.Paper;
            }
            else
            {
                BackGround = BackgroundType.Wood;
            }
            info.List1 = 0;
            Square = true;
            ShapeIndex = 0;
            Direction = DirectionType.Right;
            this.Color1 = Color.Black;
            // Background colour defaults; HangingPolaroids and SlideshowAlbum leave Color2
            // unchanged here.
            if (effectType == EffectType.VintagePolaroid)
            {
                Color2 = Color.FromArgb(65, 40, 20);
            }
            else if (effectType == EffectType.PostcardWritingEffect)
            {
                Color2 = Color.FromArgb(160, 164, 160);
            }
            else if (effectType == EffectType.HangingPolaroids || effectType == EffectType.SlideshowAlbum)
            {
            }
            else
            {
                Color2 = Color.FromArgb(192, 192, 192);
            }
            bgGradient.SilverGradient();
            // Makes the next render that uses a plain background take its colour from the photo's
            // top-left pixel.
            initBackgroundColor = true;

            Bold = false;
            Italic = false;
            Underline = false;

            // Path and FileType setters both empty the file list, so the folder is scanned again
            // on first use.
            Path = @"C:\";
            FileType = 0;
            // The frame strip gradient: white at the top fading to light gray at the bottom edge.
            mcGradient.Count = 3;
            mcGradient.SetColor(0, Color.White);
            mcGradient.SetColor(1, Color.White);
            mcGradient.SetColor(2, Color.FromArgb(232, 232, 232));
            mcGradient.Angle = 90;
        }

        public override int GetParamCount()
        {
            // The number of preset variants offered for this effect, and so the valid index range
            // 0 to count - 1 for SetParam and GetParamName. BackPolaroid offers every shape paired
            // with each of four directions, 9 * 4 = 36.
            if (effectType == EffectType.PolaroidCollage ||
                effectType == EffectType.BigPicture) return 24;
            else if (effectType == EffectType.HangingPolaroids) return 10;
            else if (effectType == EffectType.SlideshowAlbum) return 0;
            else if (effectType == EffectType.PostcardWritingEffect) return 0;
            else if (effectType == EffectType.SinglePolaroid) return 4;
            else if (effectType == EffectType.BackPolaroid) return pts.GetLength(0) * 4;
            else return 8;
        }

        /// <summary>
        /// Applies preset number index. Count presets are 1-based, so index 0 gives one frame;
        /// BackPolaroid splits the index into a direction and a shape.
        /// </summary>
        public override void SetParam(int index)
        {
            if (effectType == EffectType.PolaroidCollage ||
                effectType == EffectType.BigPicture)
            {
                Count = 1 + index;
            }
            else if (effectType == EffectType.HangingPolaroids)
            {
                Count = 1 + index;
            }
            else if (effectType == EffectType.SinglePolaroid)
            {
                Direction = (DirectionType)index;
            }
            else if (effectType == EffectType.BackPolaroid)
            {
                // Example: index 20 with nine shapes gives direction 20 / 9 = 2 and shape 20 % 9 =
                // 2.
                Direction = (DirectionType)(index / pts.GetLength(0));
                ShapeIndex = index % pts.GetLength(0);
            }
            else if (effectType == EffectType.PostcardWritingEffect)
            {
            }
            else
            {
                // Goes through Count, so presets beyond the effect's limit are clamped; for
                // OnePolaroid index 9 becomes 8.
                Count = 1 + index;
            }
        }

        /// <summary>
        /// Builds the label for preset index by first applying it with SetParam, so the filter
        /// stays configured for the last label requested. Postcard has no presets and gets an empty
        /// label.
        /// </summary>
        public override string GetParamName(int language, int index)
        {
            if (effectType == EffectType.PostcardWritingEffect)
            {
                return "";
            }
            else if (effectType == EffectType.SinglePolaroid)
            {
                SetParam(index);
                return LP.Text(language, LanguageItem.Shadow) + " = " + Utility.GetDirection(language, (int)Direction);
            }
            else if (effectType == EffectType.BackPolaroid)
            {
                SetParam(index);
                // Shapes are shown 1-based, so shapeIndex 2 is labelled as shape 3.
                return LP.Text(language, LanguageItem.Shape) + " " + (shapeIndex + 1).ToString() + ", " + LP.Text(language, LanguageItem.Shadow) + " = " + Utility.GetDirection(language, (int)Direction);
            }
            else
            {
                SetParam(index);
                return LP.Text(language, LanguageItem.Number) + " = " + Count.ToString();
            }
        }

        public BackgroundType BackGround
        {
            get { return backGround; }
            set { backGround = value; }
        }

        /// <summary>
        /// Exposes bgGradient, the background gradient, not the frame strip gradient mcGradient.
        /// </summary>
        public MCGradient MCGradient
        {
            get { return bgGradient; }
            set { bgGradient = value; }
        }

        public TextureBrush TextureBrush
        {
            get { return textureBrush; }
            // Replacing the brush disposes the old one, so a brush handed to this property belongs
            // to the filter from then on.
            set
            {
                if (textureBrush != null)
                {
                    textureBrush.Dispose();
                    textureBrush = null;
                }
                textureBrush = value;
            }
        }

        public int ShapeIndex
        {
            get { return shapeIndex; }
            // No range check; the value is used directly as a row index into pts.
            set { shapeIndex = value; }
        }

        public DirectionType Direction
        {
            // Stored as the bend filter's List1 value, so changing Direction also changes how
            // BendImage bends frames and which offset DrawPolaroidImg uses for shadows.
            get { return (DirectionType)bendImage.info.List1; }
            set { bendImage.info.List1 = (int)value; }
        }

        public bool Square
        {
            get { return square; }
            set { square = value; }
        }

        public int Count
        {
            get { return info.Int1; }
            // Negative values become 0 and the upper limit depends on the effect: 100 for
            // PolaroidCollage, 50 for BigPicture, 8 for OnePolaroid, 20 for the rest. Example: 150
            // on BigPicture is stored as 50.
            set
            {
                info.Int1 = Math.Max(0, value);
                if (effectType == EffectType.PolaroidCollage)
                {
                    info.Int1 = Math.Min(100, info.Int1);
                }
                else if (effectType == EffectType.BigPicture)
                {
                    info.Int1 = Math.Min(50, info.Int1);
                }
                else if (effectType == EffectType.OnePolaroid)
                {
                    info.Int1 = Math.Min(8, info.Int1);
                }
                else
                {
                    info.Int1 = Math.Min(20, info.Int1);
                }
            }
        }

        public int Angle
        {
            get { return startAngle; }
            // Values outside -180 to 180 are ignored and the previous angle stays.
            set { if (value >= -180 && value <= 180) startAngle = value; }
        }

        public int TextSize
        {
            get { return textSize; }
            // Range -10 to 20; DrawText multiplies the base font size by 1 + textSize / 11, so 11
            // doubles it and -10 shrinks it to about a tenth.
            set { if (value >= -10 && value <= 20) textSize = value; }
        }

        public int TimesD
        {
            get { return timesD; }
            // Range 1 to 10; out-of-range values are ignored. The bottom strip of each frame is
            // timesD border widths tall.
            set { if (value >= 1 && value <= 10) timesD = value; }
        }

        public string Path
        {
            get { return path; }
            // Changing the folder empties the cached file list and disposes its bitmaps.
            set { path = value; ClearFiles(); }
        }

        public int FileType
        {
            get { return fileType; }
            set { fileType = value; ClearFiles(); }
        }

        public string FamilyName
        {
            // Falls back to Arial when the name is empty; DrawText makes the same check on the
            // field itself.
            get
            {
                if (familyName.Length > 0) return familyName;
                else return Fonts.ArialFontFamilyName;
            }
            set { familyName = value; }
        }

        public bool Bold
        {
            get { return bold; }
            set { bold = value; }
        }

        public bool Italic
        {
            get { return italic; }
            set { italic = value; }
        }

        public bool Underline
        {
            get { return underline; }
            set { underline = value; }
        }

        public string[] Text
        {
            // Write-only; the array is kept by reference and read at draw time.
            set { text = value; }
        }

        public override Bitmap Apply(Bitmap srcImg)
        {
            // Layer records from the previous render are disposed so layerInfo only describes this
            // one.
            ClearLayerInfo(true);
            if (effectType == EffectType.PolaroidCollage)
            {
                return SinglePhotoPolaroidCollage(srcImg);
            }
            else if (effectType == EffectType.BigPicture)
            {
                return BigPicture(srcImg);
            }
            else if (effectType == EffectType.HangingPolaroids || effectType == EffectType.SlideshowAlbum)
            {
                return HangingPolaroids(srcImg);
            }
            else if (effectType == EffectType.OnePolaroid)
            {
                // OnePolaroid nests frames inside frames: with one frame the photo is returned
                // unchanged as a copy.
                if (info.Int1 == 1) return (Bitmap)srcImg.Clone();
                // Clamped again because info.Int1 can be written without the Count setter, for
                // example by RandomValues.
                info.Int1 = Math.Min(8, info.Int1);
                double per = 1.0;
                for (int i = 0; i < info.Int1 - 1; i++)
                {
                    // Each nesting level scales the innermost photo by 5/8. Example: Int1 = 3
                    // gives per = 25/64, so 1000x800 becomes 390x312.
                    per = per * 5 / 8;
                }
                Resize rz = new Resize((int)(srcImg.Width * per), (int)(srcImg.Height * per), InterpolationMode.Bicubic);
                Bitmap resultImg = rz.Apply(srcImg);
                for (int i = 0; i < info.Int1 - 1; i++)
                {
                    // Each pass frames the previous result and places it on a canvas made from the
                    // full original, so every level adds one frame around the last.
                    Bitmap tempImg = PolaroidEffect(resultImg, srcImg);
                    Utility.DisposeImage(ref resultImg);
                    resultImg = tempImg;
                }
                return resultImg;
            }
            else
            {
                return PolaroidEffect(srcImg, srcImg);
            }
        }

        /// <summary>
        /// Each entry is disposed before the list is emptied; an exception is reported and leaves
        /// the list partly cleared.
        /// </summary>
        private void ClearFiles()
        {
            try
            {
                for (int i = 0; i < files.Count; i++)
                {
                    if (files[i] != null)
                    {
                        files[i].Dispose();
                        files[i] = null;
                    }
                }
                files.Clear();
            }
            catch (Exception ex) { MyMsgBox.ErrorBoxDev(ex); }
        }

        /// <summary>
        /// Rebuilds files from the top level of path and returns how many were found, or 0 after
        /// reporting an error such as a missing folder. Image bitmaps are loaded later by
        /// HangingPolaroids.
        /// </summary>
        public int ListFiles()
        {
            try
            {
                ClearFiles();
                DirectoryInfo dir = new DirectoryInfo(path);
                FileInfo[] fileInfos = dir.GetFiles();
                int ft = fileType;
                foreach (FileInfo fileInfo in fileInfos)
                {
                    // Extensions are compared upper-cased, so matching ignores case.
                    string ext = fileInfo.Extension.ToUpper();
                    // fileType 0 accepts every listed type; 1 is the JPEG family, 2 BMP and DIB, 3
                    // GIF, 4 TIFF, 5 PNG, 6 ICO and 7 WMF. Each pair is its own test because &&
                    // binds tighter than ||.
                    if ((ft == 0 || ft == 1) && ext == ".JPG" ||
                        (ft == 0 || ft == 1) && ext == ".JIF" ||
                        (ft == 0 || ft == 1) && ext == ".JPE" ||
                        (ft == 0 || ft == 1) && ext == ".JPEG" ||
                        (ft == 0 || ft == 2) && ext == ".BMP" ||
                        (ft == 0 || ft == 2) && ext == ".DIB" ||
                        (ft == 0 || ft == 3) && ext == ".GIF" ||
                        (ft == 0 || ft == 4) && ext == ".TIF" ||
                        (ft == 0 || ft == 4) && ext == ".TIFF" ||
                        (ft == 0 || ft == 5) && ext == ".PNG" ||
                        (ft == 0 || ft == 6) && ext == ".ICO" ||
                        (ft == 0 || ft == 7) && ext == ".WMF") files.Add(new BitmapInfo(fileInfo));
                }
                return files.Count;
            }
            catch (Exception ex) { MyMsgBox.ErrorBoxDev(ex); }
            return 0;
        }

        /// <summary>
        /// Lays out info.Int1 frames in a row across a wide canvas, each with an optional ornament.
        /// SlideshowAlbum puts a different file on each frame, while HangingPolaroids repeats the
        /// source photo. All frames share one height, and the canvas size follows from the first
        /// frame.
        /// </summary>
        private Bitmap HangingPolaroids(Bitmap srcImg)
        {
            Bitmap backImg = null;
            fileIndex = 0;
            if (effectType == EffectType.SlideshowAlbum)
            {
                // Prefers a bitmap already loaded into an entry; fileIndex is left just past the
                // one used.
                if (files.Count == 0) ListFiles();
                while (true)
                {
                    if (fileIndex >= files.Count) break;
                    backImg = files[fileIndex].bm;
                    fileIndex++;
                    if (backImg != null) break;
                }
                // With nothing loaded yet, entries are loaded from disk until one succeeds, and
                // that bitmap is cached in its entry, which is at fileIndex - 1 after the loop.
                if (backImg == null)
                {
                    fileIndex = 0;
                    while (backImg == null)
                    {
                        if (fileIndex >= files.Count) break;
                        backImg = MyImage.FromFile(files[fileIndex].fileInfo.FullName);
                        fileIndex++;
                    }
                    if (backImg != null) files[fileIndex - 1].bm = backImg;
                }
                // Without any usable image the source is returned as a copy.
                if (backImg == null) return (Bitmap)srcImg.Clone();
                // The squared image is a separate bitmap that this method disposes later; without
                // squaring, backImg is the cached entry bitmap and is never disposed here.
                if (square) backImg = MyImage.SquareImage(backImg);
                backImg.SetResolution(srcImg.HorizontalResolution, srcImg.VerticalResolution);
            }
            else
            {
                // For HangingPolaroids backImg is the caller's source unless squared, which is why
                // only the squared copy is disposed at the end.
                if (square) backImg = MyImage.SquareImage(srcImg);
                else backImg = srcImg;
            }
            // Bending is switched off for this layout, and the flag stays off after the render.
            info.Bool5 = false;
            // Caps each photo width so the whole row stays near 4000 pixels wide. Example: 4
            // frames and a 3000x2250 photo give w0 = 4000 / 5 = 800, h0 = 600 and d = 1400 / 40 =
            // 35.
            int w0 = Math.Min(backImg.Width, 4000 / (info.Int1 + 1));
            int h0 = w0 * backImg.Height / backImg.Width;
            int d = Math.Max(1, (w0 + h0) / 40);
            Bitmap polaroidImgBase;
            if (info.Bool2)
            {
                Bitmap tempImg = new Grayscale().Apply(backImg);
                polaroidImgBase = CreatePolaroidImg(tempImg, w0, h0, d, Color.White);
                Utility.DisposeImage(ref tempImg);
            }
            else
            {
                polaroidImgBase = CreatePolaroidImg(backImg, w0, h0, d, Color.White);
            }
            CreateBlurImg(polaroidImgBase, d);
            int w = polaroidImgBase.Width;
            int h = polaroidImgBase.Height;
            int w1 = w;
            // Canvas width is Int1 frames plus one extra frame width of margin plus a tenth-frame
            // gap between neighbours. Continuing the example, w = 870 and h = 740 give w2 = 3480 +
            // 870 + 261 = 4611 and h2 = 3 * 740 = 2220; with one frame, h2 is 2h.
            int w2 = w * info.Int1 + w + (info.Int1 - 1) * w / 10;
            int h2 = Math.Min(2, info.Int1) * h + h;
            if (isOnline)
            {
                // Online, the background type is chosen by info.Bool4 instead of the stored
                // setting, and it also overwrites the stored setting.
                backGround = info.Bool4 ? BackgroundType.Clouds : BackgroundType.Wood;
            }
            Bitmap cvsImg;
            // The cloud canvas is rendered once per size; its info.Int1 is half the longer side,
            // but at least 100.
            if (backGround == BackgroundType.Clouds)
            {
                if (cloudsImg != null)
                {
                    if (cloudsImg.Width != w2 || cloudsImg.Height != h2) Utility.DisposeImage(ref cloudsImg);
                }
                if (cloudsImg == null)
                {
                    cloudsImg = MyImage.NewImage(backImg, w2, h2, Color.White);
                    clouds.info.Int1 = Math.Max(100, Math.Max(w2, h2) / 2);
                    clouds.Apply(ref cloudsImg);
                }
                // If no cloud image could be made, a plain canvas in info.Color2 is used instead.
                if (cloudsImg == null) cvsImg = MyImage.NewImage(backImg, w2, h2, info.Color2);
                else cvsImg = (Bitmap)cloudsImg.Clone();
            }
            else
            {
                cvsImg = Utility.GetBackGroundImage(backImg, w2, h2, backGround, info.Color2, bgGradient, textureBrush);
            }

            Graphics g = Graphics.FromImage(cvsImg);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            g.PixelOffsetMode = PixelOffsetMode.Half;

            // Relative paths for the ornament images, in the same order as the List1 choices and
            // the pinImg slots.
            string[] pinFile = {
                                   "\\Resources\\Images\\clothes_peg.png",
                                   "\\Resources\\Images\\pushpin1.png",
                                   "\\Resources\\Images\\pushpin2.png",
                                   "\\Resources\\Images\\sticker1.png",
                                   "\\Resources\\Images\\sticker2.png",
                                   "\\Resources\\Images\\stamp.png",
                                   "\\Resources\\Images\\triangular_stamp.png"
                               };
            // Only the selected ornament is loaded, and it stays cached for later renders.
            for (int i = 0; i < pinImg.Length; i++)
            {
                if (info.List1 == i && pinImg[i] == null)
                    pinImg[i] = MyImage.FromFile(FullPath(pinFile[i]));
            }
            // pin is null when List1 is out of range or loading failed; every ornament step below
            // checks it, so the frames are still drawn.
            Bitmap pin = info.List1 < pinImg.Length ? pinImg[info.List1] : null;
            if (info.List1 == 2 && pin != null)
            {
                pinImg2 = (Bitmap)pin.Clone();
                pinImg2.RotateFlip(RotateFlipType.RotateNoneFlipX);
            }
            // Blurred shadow for the List1 == 0 ornament, made on the first frame that needs it
            // and reused for the rest.
            Bitmap shadow = null;
            for (int i = 0; i < info.Int1; i++)
            {
                if (effectType == EffectType.SlideshowAlbum)
                {
                    // The first frame uses the image chosen above; each later frame takes the next
                    // file that loads, caching the bitmap in its entry.
                    if (i != 0)
                    {
                        Bitmap bm = null;
                        while (bm == null)
                        {
                            if (fileIndex >= files.Count) break;
                            bm = files[fileIndex].bm;
                            if (bm == null)
                            {
                                bm = MyImage.FromFile(files[fileIndex].fileInfo.FullName);
                                if (bm != null) files[fileIndex].bm = bm;
                            }
                            fileIndex++;
                        }
                        // When the files run out, bm stays null and the previous frame is reused
                        // as it is.
                        if (bm != null)
                        {
                            Utility.DisposeImage(ref polaroidImgBase);
                            // Only a squared copy belongs to this method; an unsquared backImg is
                            // a cached entry bitmap.
                            if (square) Utility.DisposeImage(ref backImg);
                            backImg = bm;
                            if (square) backImg = MyImage.SquareImage(backImg);
                            backImg.SetResolution(srcImg.HorizontalResolution, srcImg.VerticalResolution);
                            // Height h0 stays fixed and the width follows the new image's aspect
                            // ratio, so frames of different shapes line up along the row.
                            w0 = h0 * backImg.Width / backImg.Height;
                            if (info.Bool2)
                            {
                                Bitmap tempImg = new Grayscale().Apply(backImg);
                                polaroidImgBase = CreatePolaroidImg(tempImg, w0, h0, d, Color.White);
                                Utility.DisposeImage(ref tempImg);
                            }
                            else
                            {
                                polaroidImgBase = CreatePolaroidImg(backImg, w0, h0, d, Color.White);
                            }
                            CreateBlurImg(polaroidImgBase, d);
                            w = polaroidImgBase.Width;
                            h = polaroidImgBase.Height;
                        }
                    }
                }
                // Tilt of the frame itself, used only when Bool3 is set; angle1 is the ornament's
                // own tilt.
                float angle = info.Bool3 ? Utility.Rand(rand, -20, 41) : 0;
                float angle1 = Utility.Rand(rand, -10, 21);
                // Centre x of frame i: slots are one frame width apart plus a tenth-width gap,
                // starting one width in. With w1 = 870, frame 0 is centred at 870 and frame 1 at
                // 1827.
                float xOffset = (i + 1) * w1 + i * w1 / 10;
                float yOffset = cvsImg.Height / 2;
                // From here on, w2 and h2 hold the ornament size, not the canvas size; the canvas
                // size is read from cvsImg.
                if (info.List1 == 1 || info.List1 == 2)
                {
                    if (pin != null)
                    {
                        // Ornament sizes are multiples of the border width d, with height kept in
                        // proportion to the image; the frame is lowered by part of the ornament
                        // height to leave room above it.
                        w2 = 5 * d / 2;
                        h2 = w2 * pin.Height / pin.Width;
                        yOffset += h2 / 2;
                    }
                }
                if (info.List1 == 3 || info.List1 == 4 || info.List1 == 5)
                {
                    if (pin != null)
                    {
                        w2 = 4 * d;
                        h2 = w2 * pin.Height / pin.Width;
                        yOffset += h2 / 2;
                    }
                }
                // For List1 == 5 both this block and the one above run, so the 8 * d size wins and
                // yOffset is lowered twice.
                if ((info.List1 == 5 || info.List1 == 6) && pin != null)
                {
                    w2 = 8 * d;
                    h2 = w2 * pin.Height / pin.Width;
                    yOffset += h2 / 2;
                }
                // List1 == 0 hangs the frames on a line: the line is drawn once, on the first
                // frame, and every frame then follows its sag.
                if (info.List1 == 0 && pin != null)
                {
                    w2 = 2 * d;
                    h2 = w2 * pin.Height / pin.Width;
                    yOffset += h2 / 3;
                    // The sag grows with the count: d / 4 for one frame, d / 2 for two, d
                    // otherwise. These are integer divisions, so d = 35 gives 8, 17 or 35.
                    float sag = info.Int1 == 1 ? d / 4 : (info.Int1 == 2 ? d / 2 : d);
                    if (i == 0)
                    {
                        // The line runs just above the top edge of the frame, at the height where
                        // the ornament sits.
                        float y = yOffset - h / 2 - h2 / 12;
                        float r = Math.Max(1, d / 3);
                        var shadowPen = new Pen(Color.FromArgb(40, 0, 0, 0), r);
                        var gray = new Pen(Color.FromArgb(128, 128, 128), r);
                        var lightgray = new Pen(Color.LightGray, Math.Max(1f, 3 * r / 4));
                        var light = new Pen(Color.White, Math.Max(1f, r / 4));
                        // This local pts hides the shape table field within this block.
                        PointF[] pts = new PointF[3];
                        // A curve through both canvas edges, lifted by the sag, and the centre,
                        // lowered by it; the ends reach one pixel past the canvas so no gap shows.
                        pts[0] = new PointF(-1, y - sag);
                        pts[1] = new PointF(cvsImg.Width / 2, y + sag);
                        pts[2] = new PointF(cvsImg.Width + 1, y - sag);
                        PointF[] shadowPts = new PointF[pts.Length];
                        PointF[] lightgrayPts = new PointF[pts.Length];
                        PointF[] lightPts = new PointF[pts.Length];
                        // Three offset copies of the curve give a drop shadow below plus light and
                        // highlight strokes above the gray line, drawn back to front.
                        for (int j = 0; j < pts.Length; j++)
                        {
                            shadowPts[j] = new PointF(pts[j].X, pts[j].Y + r / 2);
                            lightgrayPts[j] = new PointF(pts[j].X, pts[j].Y - r / 4);
                            lightPts[j] = new PointF(pts[j].X, pts[j].Y - r / 8);
                        }
                        g.DrawCurve(shadowPen, shadowPts);
                        g.DrawCurve(gray, pts);
                        g.DrawCurve(lightgray, lightgrayPts);
                        g.DrawCurve(light, lightPts);
                        shadowPen.Dispose(); shadowPen = null;
                        gray.Dispose(); gray = null;
                        lightgray.Dispose(); lightgray = null;
                        light.Dispose(); light = null;
                    }
                    // Frame heights follow a V: from -sag at i = 0 to +sag at i = m, then back up.
                    // Example: four frames (m = 2) get -sag, 0, +sag, 0.
                    float m = info.Int1 / 2f;
                    if (i <= m) yOffset = yOffset - sag + 2 * sag * i / m;
                    else yOffset = yOffset + sag - 2 * sag * (i - m) / m;
                }

                PointF xyOffset = new PointF(xOffset, yOffset);
                PointF pos = new PointF(xOffset - w / 2, yOffset - h / 2);
                // Ornament box centred over the frame and raised 5/8 of its height above the top
                // edge, plus a random amount; other ornaments below replace it.
                Rectangle pinR = new Rectangle((int)(xOffset - w2 / 2), (int)(yOffset - h / 2 - 5 * h2 / 8 - Utility.Rand(rand, 1 + h2 / 4)), w2, h2);
                Matrix matrix = new Matrix();
                // The frame rotation about its centre comes first, then the ornament's tilt about
                // its own centre.
                matrix.RotateAt(angle, xyOffset);
                matrix.RotateAt(angle1, new PointF(pinR.X + pinR.Width / 2, pinR.Y + pinR.Width / 2));
                // The List1 == 0 ornament gets a blurred shadow with blur radius at least 40,
                // built from a rectangle inset 2 pixels from the ornament box.
                if (info.List1 == 0 && pin != null && info.Bool1)
                {
                    int r = Math.Max(d, 40);
                    if (shadow == null)
                    {
                        Bitmap tempImg = MyImage.NewImage(pin, w2 + 2 * r, h2 + 2 * r);
                        Graphics tempG = Graphics.FromImage(tempImg);
                        tempG.FillRectangle(shadowBrush, r + 2, r + 2, Math.Max(1, w2 - 4), Math.Max(1, h2 - 4));
                        tempG.Dispose(); tempG = null;
                        shadow = new GaussianBlur(r).Apply(tempImg);
                        Utility.DisposeImage(ref tempImg);
                    }
                    if (shadow != null)
                    {
                        g.Transform = matrix;
                        // The shadow bitmap is padded by r on every side, so it is shifted back by
                        // r and a little to the right.
                        g.DrawImage(shadow, new Rectangle(pinR.X - r + Math.Max(1, d / 6), pinR.Y - r, shadow.Width, shadow.Height), 0, 0, shadow.Width, shadow.Height, GraphicsUnit.Pixel);
                        g.ResetTransform();
                    }
                }
                // Frame and caption are drawn after the shadow; DrawPolaroidImg leaves the frame's
                // rotation on g, so DrawText writes the caption rotated with the frame.
                DrawPolaroidImg(g, polaroidImgBase, pos, xyOffset, angle, d, d / 4f, Color.FromArgb(40, 0, 0, 0));
                DrawText(g, i, pos, w, h, d);
                // A fresh matrix with only the frame rotation, so each ornament adds its own tilt
                // to it.
                matrix.Dispose(); matrix = new Matrix();
                matrix.RotateAt(angle, xyOffset);
                if (info.List1 == 0 && pin != null)
                {
                    matrix.RotateAt(angle1, new PointF(pinR.X + pinR.Width / 2, pinR.Y + pinR.Width / 2));
                    g.Transform = matrix;
                    g.DrawImage(pin, pinR, 0, 0, pin.Width, pin.Height, GraphicsUnit.Pixel);
                }
                // List1 == 1 gets a new random tilt and sits lower, overlapping the frame's top
                // edge by about a quarter of its height.
                if (info.List1 == 1 && pin != null)
                {
                    angle1 = Utility.Rand(rand, -20, 41);
                    pinR = new Rectangle((int)(xOffset - w2 / 2), (int)(yOffset - h / 2 - h2 / 4 - Utility.Rand(rand, h2) / 4), w2, h2);
                    matrix.RotateAt(angle1, new PointF(pinR.X + pinR.Width / 2, pinR.Y + pinR.Width / 2));
                    g.Transform = matrix;
                    g.DrawImage(pin, pinR, 0, 0, pin.Width, pin.Height, GraphicsUnit.Pixel);
                }
                // List1 3 and 4 may take any rotation angle.
                if (info.List1 == 3 || info.List1 == 4)
                {
                    if (pin != null)
                    {
                        angle1 = Utility.Rand(rand, 360);
                        pinR = new Rectangle((int)(xOffset - w2 / 2), (int)(yOffset - h / 2 - h2 / 3 - Utility.Rand(rand, h2) / 3), w2, h2);
                        matrix.RotateAt(angle1, new PointF(pinR.X + pinR.Width / 2, pinR.Y + pinR.Width / 2));
                        g.Transform = matrix;
                        g.DrawImage(pin, pinR, 0, 0, pin.Width, pin.Height, GraphicsUnit.Pixel);
                    }
                }
                // List1 5 shows the photo inside a copy of the ornament image, inset by a tenth of
                // its height on each side, and draws that copy.
                if (info.List1 == 5 && pin != null)
                {
                    angle1 = Utility.Rand(rand, -20, 41);
                    pinR = new Rectangle((int)(xOffset - w2 / 2), (int)(yOffset - h / 2 - h2 / 3 - Utility.Rand(rand, h2) / 3), w2, h2);
                    matrix.RotateAt(angle1, new PointF(pinR.X + pinR.Width / 2, pinR.Y + pinR.Width / 2));
                    g.Transform = matrix;
                    Bitmap tempImg = (Bitmap)pin.Clone();
                    Graphics tempG = Graphics.FromImage(tempImg);
                    tempG.SmoothingMode = SmoothingMode.AntiAlias;
                    tempG.InterpolationMode = InterpolationMode.HighQualityBilinear;
                    tempG.PixelOffsetMode = PixelOffsetMode.Half;
                    int dx = tempImg.Height / 10;
                    tempG.DrawImage(backImg, new Rectangle(dx, dx, tempImg.Width - 2 * dx, tempImg.Height - 2 * dx), 0, 0, backImg.Width, backImg.Height, GraphicsUnit.Pixel);
                    tempG.Dispose(); tempG = null;
                    g.DrawImage(tempImg, pinR, 0, 0, tempImg.Width, tempImg.Height, GraphicsUnit.Pixel);
                    Utility.DisposeImage(ref tempImg);
                }
                // List1 6 fills a triangle inside a copy of the ornament image with the resized
                // photo; the point and size constants are fixed pixel positions within that image.
                if (info.List1 == 6 && pin != null)
                {
                    angle1 = Utility.Rand(rand, -20, 41);
                    pinR = new Rectangle((int)(xOffset - w2 / 2), (int)(yOffset - h / 2 - h2 / 3 - Utility.Rand(rand, h2) / 3), w2, h2);
                    matrix.RotateAt(angle1, new PointF(pinR.X + pinR.Width / 2, pinR.Y + pinR.Width / 2));
                    g.Transform = matrix;
                    Bitmap tempImg = (Bitmap)pin.Clone();
                    Graphics tempG = Graphics.FromImage(tempImg);
                    tempG.SmoothingMode = SmoothingMode.AntiAlias;
                    int xx = 33;
                    int yy = 32;
                    tempG.TranslateTransform(xx, yy);
                    Point[] points1 = new Point[3];
                    points1[0] = new Point(137 - xx, 0);
                    points1[1] = new Point(244 - xx, 147 - yy);
                    points1[2] = new Point(0, 147 - yy);
                    Bitmap innerImg = new Resize(244 - xx + 1, 147 - yy + 1, InterpolationMode.Bicubic).Apply(backImg);
                    TextureBrush tempBrush = new TextureBrush(innerImg);
                    tempG.FillPolygon(tempBrush, points1);
                    tempG.Dispose(); tempG = null;
                    tempBrush.Dispose(); tempBrush = null;
                    Utility.DisposeImage(ref innerImg);
                    g.DrawImage(tempImg, pinR, 0, 0, tempImg.Width, tempImg.Height, GraphicsUnit.Pixel);
                    Utility.DisposeImage(ref tempImg);
                }
                // List1 2 uses the mirrored copy, when there is one, for a random share of the
                // frames.
                if (info.List1 == 2 && pin != null)
                {
                    angle1 = Utility.Rand(rand, -10, 21);
                    pinR = new Rectangle((int)(xOffset - w2 / 2), (int)(yOffset - h / 2 - h2 / 2 - Utility.Rand(rand, h2) / 3), w2, h2);
                    matrix.RotateAt(angle1, new PointF(pinR.X + pinR.Width / 2, pinR.Y + pinR.Width / 2));
                    g.Transform = matrix;
                    if (pinImg2 != null && Utility.Rand(rand, 2) == 0)
                        g.DrawImage(pinImg2, pinR, 0, 0, pinImg2.Width, pinImg2.Height, GraphicsUnit.Pixel);
                    else
                        g.DrawImage(pin, pinR, 0, 0, pin.Width, pin.Height, GraphicsUnit.Pixel);
                }
                matrix.Dispose(); matrix = null;
            }
            g.Dispose(); g = null;
            // Releases the squared copy, which this method created; the canvas is returned to the
            // caller.
            if (square) Utility.DisposeImage(ref backImg);
            return cvsImg;
        }

        /// <summary>
        /// Scatters info.Int1 frames over the photo. Each frame shows the part of the photo it lies
        /// on, so together they rebuild the picture. Placements come from the posi table for up to
        /// 25 frames and from a jittered grid above that.
        /// </summary>
        private Bitmap SinglePhotoPolaroidCollage(Bitmap srcImg)
        {
            info.Bool5 = false;
            int w0 = srcImg.Width;
            int h0 = srcImg.Height;
            Bitmap backImg = null;
            // Only the grayscale copy belongs to this method; otherwise backImg is the caller's
            // source and is not disposed.
            bool disposeBackImg = false;
            if (info.Bool2)
            {
                backImg = new Grayscale().Apply(srcImg);
                disposeBackImg = true;
            }
            else backImg = srcImg;
            // Side of each square photo, chosen so that Int1 squares roughly cover the image area,
            // shrunk to 85 percent for 20 frames or fewer and never above the shorter side.
            // Example: 1200x900 with 10 frames gives sqrt(108000) = 328, then 278, and d = 13.
            int w1 = (int)Math.Sqrt(w0 * h0 / info.Int1);
            if (info.Int1 <= 20) w1 = w1 * 85 / 100;
            w1 = Math.Min(w1, Math.Min(w0, h0));
            int d = Math.Max(1, w1 / 20);
            // A frame template with only the borders and strip painted; the photo area is left as
            // created, so the photo fill drawn beneath it shows through.
            Bitmap polaroidImg = MyImage.NewImage(srcImg, w1 + 2 * d, w1 + d + d * timesD);
            Graphics polaroidG = Graphics.FromImage(polaroidImg);
            polaroidG.SmoothingMode = SmoothingMode.None;
            mcGradient.Draw(polaroidG, new RectangleF(0, polaroidImg.Height - d * timesD, polaroidImg.Width, d * timesD));
            // The side borders run one pixel into the strip so no seam appears between them.
            polaroidG.FillRectangle(Brushes.White, 0, 0, d, polaroidImg.Height - d * timesD + 1);
            polaroidG.FillRectangle(Brushes.White, 0, 0, polaroidImg.Width, d);
            polaroidG.FillRectangle(Brushes.White, polaroidImg.Width - d, 0, d, polaroidImg.Height - d * timesD + 1);
            polaroidG.Dispose(); polaroidG = null;
            CreateBlurImg(polaroidImg, d);

            // Row k holds the placements for k + 1 frames as fractions of the width (X) and height
            // (Y); AddRow appends count points at one height. Rows may hold more points than
            // needed, and only the first Int1 are read.
            PointF[,] posi = new PointF[100, 100];
            // Fractions from 1/6 to 5/6, used as column or row positions.
            float d1 = 0.166f, d2 = 0.2f, d3 = 0.25f, d4 = 0.33f, d5 = 0.4f, d6 = 0.5f,
                d7 = 0.6f, d8 = 0.66f, d9 = 0.75f, d10 = 0.8f, d11 = 0.833f;
            int k, m;
            k = 0; m = 0; AddRow(posi, k, ref m, 1, d6);
            k++; m = 0; AddRow(posi, k, ref m, 2, d6);
            k++; m = 0; AddRow(posi, k, ref m, 3, d6);
            k++; m = 0; AddRow(posi, k, ref m, 2, d4); AddRow(posi, k, ref m, 2, d8);
            // Rows added later are drawn later and so lie on top; here the middle row, at 0.5,
            // covers the rows at 0.25 and 0.75.
            k++; m = 0; AddRow(posi, k, ref m, 2, d3); AddRow(posi, k, ref m, 2, d9); AddRow(posi, k, ref m, 3, d6);
            k++; m = 0; AddRow(posi, k, ref m, 2, d3); AddRow(posi, k, ref m, 2, d9); AddRow(posi, k, ref m, 2, d6);
            k++; m = 0; AddRow(posi, k, ref m, 2, d3); AddRow(posi, k, ref m, 2, d9); AddRow(posi, k, ref m, 3, d6);
            k++; m = 0; AddRow(posi, k, ref m, 2, d3); AddRow(posi, k, ref m, 3, d9); AddRow(posi, k, ref m, 3, d6);
            k++; m = 0; AddRow(posi, k, ref m, 3, d3); AddRow(posi, k, ref m, 3, d9); AddRow(posi, k, ref m, 3, d6);
            k++; m = 0; AddRow(posi, k, ref m, 3, d3); AddRow(posi, k, ref m, 3, d9); AddRow(posi, k, ref m, 4, d6);
            k++; m = 0; AddRow(posi, k, ref m, 3, d3); AddRow(posi, k, ref m, 4, d9); AddRow(posi, k, ref m, 4, d6);
            k++; m = 0; AddRow(posi, k, ref m, 4, d3); AddRow(posi, k, ref m, 4, d9); AddRow(posi, k, ref m, 4, d6);
            k++; m = 0; AddRow(posi, k, ref m, 3, d2); AddRow(posi, k, ref m, 3, d10); AddRow(posi, k, ref m, 3, d7); AddRow(posi, k, ref m, 4, d5);
            k++; m = 0; AddRow(posi, k, ref m, 3, d2); AddRow(posi, k, ref m, 3, d10); AddRow(posi, k, ref m, 4, d7); AddRow(posi, k, ref m, 4, d5);
            k++; m = 0; AddRow(posi, k, ref m, 3, d2); AddRow(posi, k, ref m, 4, d10); AddRow(posi, k, ref m, 4, d7); AddRow(posi, k, ref m, 4, d5);
            k++; m = 0; AddRow(posi, k, ref m, 4, d2); AddRow(posi, k, ref m, 4, d10); AddRow(posi, k, ref m, 4, d7); AddRow(posi, k, ref m, 4, d5);
            k++; m = 0; AddRow(posi, k, ref m, 4, d2); AddRow(posi, k, ref m, 4, d10); AddRow(posi, k, ref m, 4, d7); AddRow(posi, k, ref m, 4, d5); AddRow(posi, k, ref m, 1, d6);
            k++; m = 0; AddRow(posi, k, ref m, 4, d2); AddRow(posi, k, ref m, 4, d10); AddRow(posi, k, ref m, 4, d7); AddRow(posi, k, ref m, 4, d5); AddRow(posi, k, ref m, 2, d6);
            k++; m = 0; AddRow(posi, k, ref m, 4, d2); AddRow(posi, k, ref m, 5, d10); AddRow(posi, k, ref m, 5, d7); AddRow(posi, k, ref m, 5, d5);
            k++; m = 0; AddRow(posi, k, ref m, 5, d2); AddRow(posi, k, ref m, 5, d10); AddRow(posi, k, ref m, 5, d7); AddRow(posi, k, ref m, 5, d5);
            k++; m = 0; AddRow(posi, k, ref m, 4, d1); AddRow(posi, k, ref m, 4, d11); AddRow(posi, k, ref m, 4, d4); AddRow(posi, k, ref m, 4, d8); AddRow(posi, k, ref m, 5, d6);
            k++; m = 0; AddRow(posi, k, ref m, 5, d1); AddRow(posi, k, ref m, 5, d11); AddRow(posi, k, ref m, 4, d4); AddRow(posi, k, ref m, 4, d8); AddRow(posi, k, ref m, 4, d6);
            k++; m = 0; AddRow(posi, k, ref m, 4, d1); AddRow(posi, k, ref m, 4, d11); AddRow(posi, k, ref m, 5, d4); AddRow(posi, k, ref m, 5, d8); AddRow(posi, k, ref m, 5, d6);
            k++; m = 0; AddRow(posi, k, ref m, 5, d1); AddRow(posi, k, ref m, 5, d11); AddRow(posi, k, ref m, 5, d4); AddRow(posi, k, ref m, 5, d8); AddRow(posi, k, ref m, 4, d6);
            k++; m = 0; AddRow(posi, k, ref m, 5, d1); AddRow(posi, k, ref m, 5, d11); AddRow(posi, k, ref m, 5, d4); AddRow(posi, k, ref m, 5, d8); AddRow(posi, k, ref m, 5, d6);

            if (initBackgroundColor)
            {
                if (!isOnline) info.Color2 = Utility.GetPixel(srcImg, 0, 0);
                initBackgroundColor = false;
            }
            Bitmap cvsImg = Utility.GetBackGroundImage(backImg, backImg.Width, backImg.Height, backGround, info.Color2, bgGradient, textureBrush);
            Graphics g = Graphics.FromImage(cvsImg);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            // The brush tiles the photo in canvas coordinates, so any shape filled with it shows
            // the photo pixels at that spot.
            TextureBrush tempBrush = new TextureBrush(backImg);
            SolidBrush shadowBrush = new SolidBrush(Color.FromArgb(60, 0, 0, 0));
            for (int i = 0; i < info.Int1; i++)
            {
                float xOffset = 0;
                float yOffset = 0;
                // About one frame in four gets a wide tilt; the rest get a smaller one.
                float angle = Utility.Rand(rand, 4) == 0 ? -40 + Utility.Rand(rand, 81) : -15 + Utility.Rand(rand, 31);
                // Jitter shrinks as the count grows: integer maths gives 15 for up to 6 frames, 14
                // for 10 and 0 for 100.
                int ra = 15 - 15 * info.Int1 / 100;
                int rb = 15 - 15 * info.Int1 / 100;
                if (info.Int1 <= 25)
                {
                    // For portrait images X and Y swap, so the rows of the table become columns.
                    if (w0 < h0)
                    {
                        // posi gives the centre of the square; subtracting half its side gives the
                        // top-left. Example: one frame on 1200x900 gives (461, 311) before jitter.
                        xOffset = posi[info.Int1 - 1, i].Y * w0 - w1 / 2;
                        yOffset = posi[info.Int1 - 1, i].X * h0 - w1 / 2;
                    }
                    else
                    {
                        xOffset = posi[info.Int1 - 1, i].X * w0 - w1 / 2;
                        yOffset = posi[info.Int1 - 1, i].Y * h0 - w1 / 2;
                    }
                    // Each offset is scaled by a random percentage near 100, taken from a window
                    // of 2 * ra + 1 values.
                    xOffset = (xOffset - d) * (100 - ra + Utility.Rand(rand, 2 * ra + 1)) / 100f;
                    yOffset = (yOffset - d) * (100 - rb + Utility.Rand(rand, 2 * rb + 1)) / 100f;
                }
                else
                {
                    // Over 25 frames a grid is used with (int)sqrt(n) columns, and rows keep being
                    // added until every frame has a cell. Example: 30 frames give 5 columns of
                    // width w0 / 5.48, so frame 29 lands in row 5.
                    float gridSize = (float)Math.Sqrt(info.Int1);
                    xOffset = i % (int)gridSize * w0 / gridSize;
                    yOffset = i / (int)gridSize * h0 / gridSize;
                    xOffset = xOffset + w1 / 4;
                    yOffset = yOffset + w1 / 4;
                    xOffset = -w1 / 8 + Utility.Rand(rand, w1 / 4) + (xOffset - d) * (100 - ra + Utility.Rand(rand, 2 * ra + 1)) / 100f;
                    yOffset = -w1 / 8 + Utility.Rand(rand, w1 / 4) + (yOffset - d) * (100 - rb + Utility.Rand(rand, 2 * rb + 1)) / 100f;
                    // A position outside the image, or too close to its far edge, is replaced by a
                    // random one inside.
                    if (xOffset > w0 || w0 - xOffset < w1 / 2) xOffset = w1 / 4 + Utility.Rand(rand, w0 - w1 / 2);
                    if (yOffset > h0 || h0 - yOffset < w1 / 2) yOffset = w1 / 4 + Utility.Rand(rand, h0 - w1 / 2);
                }
                // pos is the frame's top-left, one border width outside the photo square; center
                // is the middle of the photo square and is the rotation pivot.
                PointF pos = new PointF(xOffset - d, yOffset - d);
                PointF center = new PointF(pos.X + d + w1 / 2, pos.Y + d + w1 / 2);
                Matrix matrix = new Matrix();
                if (info.Bool3)
                {
                    matrix.RotateAt(angle, center);
                    g.Transform = matrix;
                }

                if (info.Bool1)
                {
                    if (blurImg == null)
                    {
                        // Without a blurred shadow a flat translucent rectangle is offset down and
                        // right instead.
                        g.FillRectangle(shadowBrush, pos.X + Math.Max(1, d / 5), pos.Y + Math.Max(1, d / 4), polaroidImg.Width, polaroidImg.Height);
                    }
                    else
                    {
                        int r = Math.Max(d, 50);
                        // The blurred shadow is padded by Math.Max(d, 50), so it is shifted back
                        // by that much and slightly lowered.
                        g.DrawImage(blurImg, pos.X - r, pos.Y - r + Math.Max(1, d / 4));
                    }
                }
                if (info.Bool3)
                {
                    // The photo fill is drawn without the transform because a world transform
                    // would also rotate the texture. The polygon is rotated by hand instead, so
                    // the frame tilts while the photo inside stays aligned with the picture
                    // underneath.
                    g.ResetTransform();
                    PointF[] pts = new PointF[4];
                    // The fill reaches half a border width beyond the photo square so it runs
                    // under the frame edges.
                    pts[0] = new PointF(pos.X + d / 2, pos.Y + d / 2);
                    pts[1] = new PointF(pos.X + d + d / 2 + w1, pos.Y + d / 2);
                    pts[2] = new PointF(pos.X + d + d / 2 + w1, pos.Y + d + d / 2 + w1);
                    pts[3] = new PointF(pos.X + d / 2, pos.Y + d + d / 2 + w1);
                    MyMath.RotatePoints(center, ref pts, angle);
                    g.FillPolygon(tempBrush, pts);
                    // The rotation is restored so the frame template and caption are drawn tilted.
                    g.Transform = matrix;
                }
                else
                {
                    g.FillRectangle(tempBrush, pos.X + d / 2, pos.Y + d / 2, w1 + d, w1 + d);
                }
                g.DrawImage(polaroidImg, pos.X, pos.Y);
                // Captions are assigned in reverse, so the last frame drawn, which is on top,
                // shows text[0].
                DrawText(g, info.Int1 - 1 - i, pos, polaroidImg.Width, polaroidImg.Height, d);
                matrix.Dispose(); matrix = null;
            }
            tempBrush.Dispose(); tempBrush = null;
            shadowBrush.Dispose(); shadowBrush = null;
            g.Dispose(); g = null;
            Utility.DisposeImage(ref polaroidImg);
            if (disposeBackImg) Utility.DisposeImage(ref backImg);
            return cvsImg;
        }

        /// <summary>
        /// Tiles the photo into a grid of frames with info.Int1 columns, each tile showing the
        /// patch of the photo behind it. With Bool4, some tiles are lifted, scattered and drawn on
        /// top.
        /// </summary>
        private Bitmap BigPicture(Bitmap srcImg)
        {
            int w0 = srcImg.Width;
            int h0 = srcImg.Height;
            int w1;
            // One frame is w1 * 22 / 20 wide and w1 * (21 + timesD) / 20 tall, so a single frame
            // takes the largest w1 that fits both ways; with several columns the widths must fit
            // across.
            if (info.Int1 == 1) w1 = Math.Min(w0 * 20 / 22, h0 * 20 / (21 + timesD));
            else w1 = w0 * 20 / 22 / info.Int1;
            int d = Math.Max(1, w1 / 20);
            int w2 = w1 + 2 * d;
            int h2 = w1 + d + d * timesD;
            if (info.Int1 > 1)
            {
                // If the rows leave more than half a frame of height unused, w1 shrinks so one
                // more row fits. Example: height 900 leaves 252 of 324, so w1 becomes 272 - 72 / 2
                // = 236 and frames become 280 tall, fitting three rows.
                int n = h0 % h2;
                if (n > h2 / 2) w1 = Math.Max(1, w1 - (h2 - n) / Math.Max(1, h0 / h2));
            }
            d = Math.Max(1, w1 / 20);
            w2 = w1 + 2 * d;
            h2 = w1 + d + d * timesD;
            Bitmap polaroidImg = MyImage.NewImage(srcImg, w2, h2);
            Graphics polaroidG = Graphics.FromImage(polaroidImg);
            polaroidG.SmoothingMode = SmoothingMode.None;
            mcGradient.Draw(polaroidG, new RectangleF(0, polaroidImg.Height - d * timesD, polaroidImg.Width, d * timesD));
            polaroidG.FillRectangle(Brushes.White, 0, 0, d, polaroidImg.Height - d * timesD + 1);
            polaroidG.FillRectangle(Brushes.White, 0, 0, polaroidImg.Width, d);
            polaroidG.FillRectangle(Brushes.White, polaroidImg.Width - d, 0, d, polaroidImg.Height - d * timesD + 1);
            polaroidG.Dispose(); polaroidG = null;
            CreateBlurImg(polaroidImg, d);
            if (initBackgroundColor)
            {
                if (!isOnline) info.Color2 = Utility.GetPixel(srcImg, 0, 0);
                initBackgroundColor = false;
            }
            // bgImg keeps the bare background and the canvas is drawn on a copy.
            Utility.DisposeImage(ref bgImg);
            bgImg = Utility.GetBackGroundImage(srcImg, srcImg.Width, srcImg.Height, backGround, info.Color2, bgGradient, textureBrush);
            Bitmap cvsImg = (Bitmap)bgImg.Clone();
            Graphics g = Graphics.FromImage(cvsImg);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            SolidBrush shadowBrush = new SolidBrush(Color.FromArgb(60, 0, 0, 0));
            int index = 0;
            // Two extra rows are tried; cells whose bottom would pass the canvas are skipped by
            // the test below.
            int j2 = h0 / h2 + 2;
            // Leftover width and height are split evenly so the grid is centred.
            int xOff = w0 % w2 / 2;
            int yOff = h0 % h2 / 2;
            bool[,] hyper = new bool[info.Int1, j2];
            int hyperNum = 0;
            for (int j = 0; j < j2; j++)
            {
                for (int i = 0; i < info.Int1; i++)
                {
                    hyper[i, j] = false;
                    int x = xOff + i * w2;
                    int y = yOff + j * h2;
                    if (x <= cvsImg.Width && y + h2 <= cvsImg.Height)
                    {
                        // The range given to Utility.Rand widens with each lifted tile, making
                        // further lifts less likely.
                        int maxHyperNum = info.Int1 * (hyperNum + 1);
                        if (info.Bool4 && info.Int1 > 1 && Utility.Rand(rand, maxHyperNum) == 0)
                        {
                            // Lifted tiles are only marked here and drawn after all the others so
                            // they lie on top.
                            hyper[i, j] = true;
                            hyperNum++;
                        }
                        else
                        {
                            // With more than three columns some tiles are drawn in place with a
                            // small random shift and wide tilt.
                            if (info.Bool4 && info.Int1 > 3 && Utility.Rand(rand, maxHyperNum) == 0)
                            {
                                DrawBigPicture(i, j, index, xOff, yOff, w0, h0, w1, d, g, srcImg, cvsImg, polaroidImg, true, true);
                                hyperNum++;
                            }
                            else
                            {
                                DrawBigPicture(i, j, index, xOff, yOff, w0, h0, w1, d, g, srcImg, cvsImg, polaroidImg, false, false);
                            }
                            // Caption numbers follow drawing order, and lifted tiles are numbered
                            // after the rest.
                            index++;
                        }
                    }
                }
            }
            for (int j = 0; j < j2; j++)
            {
                for (int i = 0; i < info.Int1; i++)
                {
                    if (hyper[i, j])
                    {
                        DrawBigPicture(i, j, index, xOff, yOff, w0, h0, w1, d, g, srcImg, cvsImg, polaroidImg, true, false);
                        index++;
                    }
                }
            }

            shadowBrush.Dispose(); shadowBrush = null;
            g.Dispose(); g = null;
            Utility.DisposeImage(ref polaroidImg);
            return cvsImg;
        }

        /// <summary>
        /// Draws one grid tile: the photo patch for cell (i, j) is copied into a white bitmap,
        /// covered with the frame template, captioned with text[k], optionally bent, and drawn with
        /// shadow at the cell position. s is the photo side and d the border width.
        /// </summary>
        private void DrawBigPicture(int i, int j, int k, int xOffset, int yOffset, int w, int h, int s, int d, Graphics g, Bitmap srcImg, Bitmap dstImg, Bitmap polaroidImg,
            bool drawLater, bool near)
        {
            int xx = xOffset + i * polaroidImg.Width;
            int yy = yOffset + j * polaroidImg.Height;
            int tx = 0;
            int ty = 0;
            // Regular tiles tilt within a few degrees when Bool3 is set.
            float angle = info.Bool3 ? -5 + Utility.Rand(rand, 11) : 0;
            if (drawLater)
            {
                // Lifted tiles move randomly by up to half a photo side, or, for tiles not marked
                // near, one time in five by up to a full side, and take the wider tilt used by the
                // collage.
                if (near || Utility.Rand(rand, 5) != 0)
                {
                    tx = -s / 2 + Utility.Rand(rand, s + 1);
                    ty = -s / 2 + Utility.Rand(rand, s + 1);
                }
                else
                {
                    tx = -s + Utility.Rand(rand, 2 * s + 1);
                    ty = -s + Utility.Rand(rand, 2 * s + 1);
                }
                angle = Utility.Rand(rand, 4) == 0 ? -40 + Utility.Rand(rand, 81) : -15 + Utility.Rand(rand, 31);
            }
            Rectangle rct = new Rectangle(xx + d, yy + d, s, s);
            // The patch is clipped to the photo, so tiles on the edge show a smaller patch and
            // white fills the rest.
            rct.Intersect(new Rectangle(0, 0, w, h));
            Bitmap bm = MyImage.NewImage(polaroidImg, Color.White);
            Graphics tempG = Graphics.FromImage(bm);
            tempG.DrawImage(srcImg, d, d, rct, GraphicsUnit.Pixel);
            tempG.DrawImage(polaroidImg, 0, 0);
            DrawText(tempG, k, new PointF(0, 0), bm.Width, bm.Height, d);
            tempG.Dispose(); tempG = null;
            // Bending uses a random strength for each tile.
            if (info.Bool5)
            {
                bendImage.info.Int1 = Utility.Rand(rand, 40, 21);
                Bitmap tempImg = bendImage.Apply(bm);
                Utility.DisposeImage(ref bm);
                bm = tempImg;
            }
            PointF pos = new PointF(xx + tx, yy + ty);
            PointF center = new PointF(pos.X + d + s / 2, pos.Y + d + s / 2);
            // bm is not disposed here; DrawPolaroidImg stores it in layerInfo, and ClearLayerInfo
            // releases it later.
            DrawPolaroidImg(g, bm, pos, center, angle, d, d / 6f, Color.FromArgb(40, 0, 0, 0));
        }

        /// <summary>
        /// Disposes layer bitmaps and removes their entries. With all false the newest entry is
        /// kept, so callers pass false only when the list is not empty.
        /// </summary>
        private void ClearLayerInfo(bool all)
        {
            try
            {
                int n = all ? layerInfo.Count : layerInfo.Count - 1;
                for (int i = 0; i < n; i++)
                {
                    if (layerInfo[i] != null && layerInfo[i].bm != null)
                    {
                        layerInfo[i].bm.Dispose();
                        layerInfo[i].bm = null;
                    }
                }
                layerInfo.RemoveRange(0, n);
            }
            catch (Exception ex) { MyMsgBox.ErrorBoxDev(ex); }
        }

        /// <summary>
        /// Frames srcImg once and places it, or a fan of copies, on a canvas sized from the frame.
        /// orgImg is used only as OnePolaroid's background. Steps: optional sepia cache, frame,
        /// caption and corner-pin for Back and Postcard, shadow, canvas, optional bend, then
        /// drawing.
        /// </summary>
        public Bitmap PolaroidEffect(Bitmap srcImg, Bitmap orgImg)
        {
            if (effectType == EffectType.VintagePolaroid ||
                effectType == EffectType.PostcardWritingEffect)
            {
                if (sepiaImg != null)
                {
                    if (sepiaImg.Width != srcImg.Width || sepiaImg.Height != srcImg.Height) Utility.DisposeImage(ref sepiaImg);
                }
                if (sepiaImg == null)
                {
                    // The sepia copy is then passed through RedGreenBlue and Grayscale filters
                    // with fixed settings, and cached by size.
                    sepiaImg = new Sepia().Apply(srcImg);
                    new RedGreenBlue(-10, 5, -10, 0).Apply(ref sepiaImg);
                    new Grayscale(20).Apply(ref sepiaImg);
                }
            }
            if (effectType == EffectType.SinglePolaroid || effectType == EffectType.BackPolaroid)
            {
                // Single and Back always render one upright frame, whatever was set before.
                Count = 1;
                Angle = 0;
            }

            int w0 = srcImg.Width;
            int h0 = srcImg.Height;
            // Border width is a fortieth of width plus height. Example: 800x600 gives d = 35 and a
            // frame of 870x740 with timesD 3.
            int d = Math.Max(1, (w0 + h0) / 40);
            Bitmap polaroidImgBase;
            if (effectType == EffectType.SinglePolaroid || effectType == EffectType.BackPolaroid)
            {
                if (info.Bool2)
                {
                    Bitmap tempImg = new Grayscale().Apply(srcImg);
                    polaroidImgBase = CreatePolaroidImg(tempImg, w0, h0, d, Color.White);
                    Utility.DisposeImage(ref tempImg);
                }
                else polaroidImgBase = CreatePolaroidImg(srcImg, w0, h0, d, Color.White);
            }
            else polaroidImgBase = CreatePolaroidImg(srcImg, w0, h0, d, Color.White);
            Graphics g;
            // Back and Postcard get their caption before the corner-pin, so the text is distorted
            // along with the frame.
            if (effectType == EffectType.PostcardWritingEffect ||
                effectType == EffectType.BackPolaroid)
            {
                g = Graphics.FromImage(polaroidImgBase);
                DrawText(g, 0, new PointF(0, 0), polaroidImgBase.Width, polaroidImgBase.Height, d);
                g.Dispose(); g = null;
            }

            if (effectType == EffectType.PostcardWritingEffect ||
                effectType == EffectType.BackPolaroid)
            {
                // The frame is warped to shape pts[shapeIndex], and the bend strength is fixed for
                // these effects.
                CornerPin cp = new CornerPin();
                for (int j = 0; j < 4; j++)
                {
                    cp.SetPointF(j, pts[shapeIndex, j]);
                }
                Bitmap tempImg = cp.Apply(polaroidImgBase);
                Utility.DisposeImage(ref polaroidImgBase);
                polaroidImgBase = tempImg;
                bendImage.info.Int1 = 10;
            }
            else
            {
                bendImage.info.Int1 = Utility.Rand(rand, 40, 21);
            }

            // The shadow is made after the frame is warped, so its size and shape follow the final
            // frame.
            CreateBlurImg(polaroidImgBase, d);
            w0 = polaroidImgBase.Width;
            h0 = polaroidImgBase.Height;
            // The canvas averages each frame dimension with the longer side, times 11/8. Example:
            // 870x740 gives 1740 * 11 / 8 / 2 = 1196 and 1610 * 11 / 8 / 2 = 1106.
            int w3 = (w0 + Math.Max(w0, h0)) * 11 / 8 / 2;
            int h3 = (h0 + Math.Max(w0, h0)) * 11 / 8 / 2;
            if (effectType == EffectType.OnePolaroid)
            {
                w3 = w0 * 12 / 8;
                // OnePolaroid uses 12/8 of the frame, minus the strip height beyond one border
                // width.
                h3 = (h0 - (timesD - 1) * d) * 12 / 8;
            }
            else if (effectType == EffectType.SinglePolaroid)
            {
                // Single and Back add fixed vertical room and keep the frame's aspect ratio for
                // the width.
                h3 = h0 + Math.Max(2 * d, 100);
                w3 = w0 * h3 / h0;
            }
            else if (effectType == EffectType.BackPolaroid)
            {
                h3 = h0 + Math.Max(4 * d, 200);
                w3 = w0 * h3 / h0;
            }

            // Vintage and Postcard keep their own colour and never sample the photo.
            if (effectType != EffectType.VintagePolaroid && effectType != EffectType.PostcardWritingEffect)
            {
                if (initBackgroundColor)
                {
                    if (!isOnline) info.Color2 = Utility.GetPixel(srcImg, 0, 0);
                    initBackgroundColor = false;
                }
            }
            Bitmap cvsImg;
            if (effectType == EffectType.VintagePolaroid)
            {
                if (canvasImg != null)
                {
                    if (w3 != canvasImg.Width || h3 != canvasImg.Height ||
                        canvas.Color2 != info.Color2) Utility.DisposeImage(ref canvasImg);
                }
                if (canvasImg == null)
                {
                    canvas.Color2 = info.Color2;
                    // The texture's second colour is slightly darker: 15, 10 and 5 below the
                    // background in red, green and blue, but not below 0.
                    canvas.Color1 = Color.FromArgb(Math.Max(0, info.Color2.R - 15), Math.Max(0, info.Color2.G - 10), Math.Max(0, info.Color2.B - 5));
                    canvasImg = MyImage.NewImage(srcImg, w3, h3, info.Color2);
                    canvas.Apply(ref canvasImg);
                }
                cvsImg = (Bitmap)canvasImg.Clone();
            }
            else if (effectType == EffectType.OnePolaroid)
            {
                // OnePolaroid's background is the full original scaled to the canvas, which
                // creates the nested look.
                cvsImg = new Resize(w3, h3, InterpolationMode.Bicubic).Apply(orgImg);
            }
            else if (effectType == EffectType.SinglePolaroid || effectType == EffectType.BackPolaroid)
            {
                cvsImg = MyImage.NewImage(srcImg, w3, h3);
            }
            else
            {
                cvsImg = Utility.GetBackGroundImage(srcImg, w3, h3, backGround, info.Color2, bgGradient, textureBrush);
            }
            Utility.DisposeImage(ref bgImg);
            // bgImg keeps the canvas as it was before any frame is drawn on it.
            bgImg = (Bitmap)cvsImg.Clone();

            // r is the top frame; copies underneath use polaroidImgBase. With several frames and
            // bending, only r carries the caption.
            Bitmap r = polaroidImgBase;
            if (info.Bool5)
            {
                // With one frame, or for OnePolaroid, the caption is drawn before bending so the
                // text bends with the frame.
                if (info.Int1 == 1 || effectType == EffectType.OnePolaroid)
                {
                    if (effectType != EffectType.BackPolaroid &&
                        effectType != EffectType.PostcardWritingEffect)
                    {
                        g = Graphics.FromImage(polaroidImgBase);
                        DrawText(g, 0, new PointF(0, 0), polaroidImgBase.Width, polaroidImgBase.Height, d);
                        g.Dispose(); g = null;
                    }
                    Bitmap tempImg = bendImage.Apply(polaroidImgBase);
                    Utility.DisposeImage(ref polaroidImgBase);
                    polaroidImgBase = tempImg;
                    r = polaroidImgBase;
                }
                else
                {
                    r = (Bitmap)polaroidImgBase.Clone();
                    if (effectType != EffectType.BackPolaroid &&
                        effectType != EffectType.PostcardWritingEffect)
                    {
                        g = Graphics.FromImage(r);
                        DrawText(g, 0, new PointF(0, 0), polaroidImgBase.Width, polaroidImgBase.Height, d);
                        g.Dispose(); g = null;
                    }
                    Bitmap tempImg1 = bendImage.Apply(polaroidImgBase);
                    Utility.DisposeImage(ref polaroidImgBase);
                    polaroidImgBase = tempImg1;
                    Bitmap tempImg2 = bendImage.Apply(r);
                    Utility.DisposeImage(ref r);
                    r = tempImg2;
                }
            }

            g = Graphics.FromImage(cvsImg);
            Matrix matrix = new Matrix();
            // The frame is centred on the canvas and rotated about the canvas centre.
            PointF center = new PointF(w3 / 2, h3 / 2);
            PointF pos0 = new PointF((w3 - w0) / 2, (h3 - h0) / 2);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            if (effectType == EffectType.PostcardWritingEffect)
            {
                // The postcard is lowered by one border width and rotates about its own centre.
                pos0.Y = pos0.Y + d;
                center = new PointF(pos0.X + r.Width / 2, pos0.Y + r.Height / 2);
                if (envelopeImg == null) envelopeImg = MyImage.FromFile(Application.StartupPath + "\\Resources\\Images\\envelope.png");
                if (envelopeImg != null)
                {
                    // The envelope keeps its aspect ratio and spans the canvas width minus two
                    // border widths on each side; a copy is kept as its own layer.
                    Rectangle rct = new Rectangle(2 * d, 2 * d, w3 - 4 * d, (w3 - 4 * d) * envelopeImg.Height / envelopeImg.Width);
                    g.DrawImage(envelopeImg, rct, 0, 0, envelopeImg.Width, envelopeImg.Height, GraphicsUnit.Pixel);
                    layerInfo.Add(new LayerInfo((Bitmap)envelopeImg.Clone(), "Envelope", rct.X, rct.Y, rct.Width, rct.Height, 0));
                }
                DrawPolaroidImg(g, r, pos0, center, startAngle, d, d / 6f, Color.FromArgb(40, 0, 0, 0));
            }
            else if (effectType == EffectType.BackPolaroid)
            {
                DrawPolaroidImg(g, r, pos0, center, startAngle, d, d / 6f, Color.FromArgb(40, 0, 0, 0));
            }
            else if (effectType == EffectType.OnePolaroid)
            {
                DrawPolaroidImg(g, r, pos0, center, startAngle, d, d / 6f, Color.FromArgb(40, 0, 0, 0));
                // Only the layer just drawn is kept, so each nesting level replaces the previous
                // record.
                if (layerInfo.Count > 0) ClearLayerInfo(false);
            }
            else if (info.Int1 > 3)
            {
                // Fan of more than three frames. Example: Angle 0 and 6 frames give step per = 5 -
                // 0.6 = 4.4, lower copies at -22, -17.6 up to -4.4, and the top frame at -22 + 7 *
                // 4.4 = 8.8.
                float per = (float)startAngle / (float)info.Int1 + 5 - (info.Int1 - 3) * 0.2f;
                float angle = -per * info.Int1 + per;
                for (int i = 0; i < info.Int1 - 1; i++)
                {
                    DrawPolaroidImg(g, polaroidImgBase, pos0, center, angle + per * i, d, d / 8f, Color.FromArgb(60, 0, 0, 0));
                }
                DrawPolaroidImg(g, r, pos0, center, angle + per * (info.Int1 + 1), d, d / 6f, Color.FromArgb(40, 0, 0, 0));
            }
            else if (info.Int1 == 3)
            {
                // Three frames: with Angle 0 the copies sit at -10 and -5 degrees and the top
                // frame at +10, with the shadow alpha falling from 80 to 40 towards the top.
                DrawPolaroidImg(g, polaroidImgBase, pos0, center, -startAngle - 10, d, d / 10f, Color.FromArgb(80, 0, 0, 0));
                DrawPolaroidImg(g, polaroidImgBase, pos0, center, -startAngle / 2f - 5, d, d / 8f, Color.FromArgb(60, 0, 0, 0));
                DrawPolaroidImg(g, r, pos0, center, startAngle + 10, d, d / 6f, Color.FromArgb(40, 0, 0, 0));
            }
            else if (info.Int1 == 2)
            {
                DrawPolaroidImg(g, polaroidImgBase, pos0, center, -startAngle - 7.5f, d, d / 8f, Color.FromArgb(60, 0, 0, 0));
                DrawPolaroidImg(g, r, pos0, center, startAngle + 7.5f, d, d / 6f, Color.FromArgb(40, 0, 0, 0));
            }
            else
            {
                DrawPolaroidImg(g, r, pos0, center, startAngle, d, d / 6f, Color.FromArgb(40, 0, 0, 0));
            }
            // Without bending, the caption goes straight onto the canvas; the rotation left on g
            // by the last DrawPolaroidImg call tilts it with the top frame.
            if (!info.Bool5 && effectType != EffectType.BackPolaroid &&
                effectType != EffectType.PostcardWritingEffect)
            {
                DrawText(g, 0, pos0, r.Width, r.Height, d);
            }

            matrix.Dispose(); matrix = null;
            g.Dispose(); g = null;
            return cvsImg;
        }

        /// <summary>
        /// Makes a frame w + 2d wide and h + d + timesD * d tall. Example: 800x600 with d = 35 and
        /// timesD 3 gives 870x740.
        /// </summary>
        private Bitmap CreatePolaroidImg(Bitmap srcImg, int w, int h, int d, Color color)
        {
            Bitmap polaroidImg = MyImage.NewImage(srcImg, w + 2 * d, h + d + d * timesD, color);
            Graphics polaroidG = Graphics.FromImage(polaroidImg);
            polaroidG.SmoothingMode = SmoothingMode.None;
            // Only a white frame gets the gradient strip; the white fill overlaps the strip by one
            // pixel so no seam shows.
            if (color.R == 255 && color.G == 255 && color.B == 255)
            {
                mcGradient.Draw(polaroidG, new RectangleF(0, polaroidImg.Height - d * timesD, polaroidImg.Width, d * timesD));
                polaroidG.FillRectangle(Brushes.White, 0, 0, polaroidImg.Width, polaroidImg.Height - d * timesD + 1);
            }
            polaroidG.SmoothingMode = SmoothingMode.None;
            // The sepia copy is drawn at its own size and not scaled to w by h.
            if ((effectType == EffectType.VintagePolaroid || effectType == EffectType.PostcardWritingEffect) && sepiaImg != null)
                polaroidG.DrawImage(sepiaImg, d, d);
            else
            {
                // A photo already w by h is drawn unscaled; otherwise it is stretched into the w
                // by h photo area.
                if (srcImg.Width == w && srcImg.Height == h)
                {
                    polaroidG.DrawImage(srcImg, d, d);
                }
                else
                {
                    polaroidG.DrawImage(srcImg, new Rectangle(d, d, w, h), 0, 0, srcImg.Width, srcImg.Height, GraphicsUnit.Pixel);
                }
            }
            polaroidG.Dispose(); polaroidG = null;
            return polaroidImg;
        }

        /// <summary>
        /// Renders the blurred shadow into blurImg for a frame of this size, only when shadows are
        /// on. Padding and blur radius are Math.Max(d, 50), so small frames still get a soft
        /// shadow.
        /// </summary>
        private void CreateBlurImg(Bitmap polaroidImg, int d)
        {
            if (!info.Bool1) return;
            try
            {
                d = Math.Max(d, 50);
                int w0 = polaroidImg.Width;
                int h0 = polaroidImg.Height;
                int w4 = w0 + 2 * d;
                int h4 = h0 + 2 * d;
                // For warped frames the shadow is the same quadrilateral, scaled from
                // BasicDistort.Max units to the frame size.
                if (effectType == EffectType.BackPolaroid ||
                    effectType == EffectType.PostcardWritingEffect)
                {
                    if (blurImg != null)
                    {
                        if (blurImg.Width != w4 || blurImg.Height != h4) Utility.DisposeImage(ref blurImg);
                    }
                    if (blurImg == null)
                    {
                        PointF[] points1 = new PointF[4];
                        float max1 = BasicDistort.Max;
                        points1[0] = new PointF(d + pts[shapeIndex, 0].X * w0 / max1, d + pts[shapeIndex, 0].Y * h0 / max1);
                        points1[1] = new PointF(d + pts[shapeIndex, 1].X * w0 / max1, d + pts[shapeIndex, 1].Y * h0 / max1);
                        // Rows store TL, TR, BL, BR, so corners 3 and 2 are taken in swapped order
                        // to trace the outline around.
                        points1[2] = new PointF(d + pts[shapeIndex, 3].X * w0 / max1, d + pts[shapeIndex, 3].Y * h0 / max1);
                        points1[3] = new PointF(d + pts[shapeIndex, 2].X * w0 / max1, d + pts[shapeIndex, 2].Y * h0 / max1);
                        Bitmap tempImg = MyImage.NewImage(polaroidImg, w4, h4);
                        Graphics tempG = Graphics.FromImage(tempImg);
                        shadowBrush.Color = Color.FromArgb(128, 0, 0, 0);
                        tempG.FillPolygon(shadowBrush, points1);
                        tempG.Dispose(); tempG = null;
                        if (info.Bool5)
                        {
                            // A bent shadow uses 1.5 times the frame's bend strength, and
                            // directions 0 and 1 both map to 0.
                            BendImage bi = new BendImage();
                            bi.info.Int1 = 3 * bendImage.info.Int1 / 2;
                            if (bendImage.info.List1 == 0)
                                bi.info.List1 = 0;
                            else if (bendImage.info.List1 == 1)
                                bi.info.List1 = 0;
                            else if (bendImage.info.List1 == 2)
                                bi.info.List1 = 2;
                            else if (bendImage.info.List1 == 3)
                                bi.info.List1 = 3;
                            bi.Apply(ref tempImg);
                        }
                        blurImg = new GaussianBlur(d).Apply(tempImg);
                        Utility.DisposeImage(ref tempImg);
                    }
                }
                else
                {
                    if (info.Bool5)
                    {
                        // A bent frame's shadow is shortened by half a border width.
                        h4 = h0 + 3 * d / 2;
                    }
                    if (blurImg != null)
                    {
                        if (blurImg.Width != w4 || blurImg.Height != h4) Utility.DisposeImage(ref blurImg);
                    }
                    if (blurImg == null)
                    {
                        Bitmap tempImg = MyImage.NewImage(polaroidImg, w4, h4);
                        Graphics tempG = Graphics.FromImage(tempImg);
                        if (info.Bool5)
                            tempG.FillRectangle(shadowBrush, d, d, w0, Math.Max(1, h0 - d / 2));
                        else
                            tempG.FillRectangle(shadowBrush, d, d, w0, h0);
                        tempG.Dispose(); tempG = null;
                        blurImg = new GaussianBlur(d).Apply(tempImg);
                        Utility.DisposeImage(ref tempImg);
                    }
                }
            }
            catch (Exception ex) { MyMsgBox.ErrorBoxDev(ex); }
        }

        /// <summary>
        /// Draws one frame at p, rotated about c, with its shadow beneath, and records it in
        /// layerInfo. The transform is reset at the start but left in place afterwards, so text
        /// drawn next by the caller is rotated with the frame.
        /// </summary>
        public void DrawPolaroidImg(Graphics g, Bitmap polaroidImg, PointF p, PointF c, float angle, int d, float di, Color color)
        {
            try
            {
                Matrix matrix = new Matrix();
                g.ResetTransform();
                if (angle != 0)
                {
                    matrix.RotateAt(angle, c);
                    g.Transform = matrix;
                }
                if (info.Bool1)
                {
                    // di sets the flat shadow offset and is at least 1 pixel.
                    int size = (int)Math.Max(1, di);
                    if (blurImg == null)
                    {
                        SolidBrush tempBrush = new SolidBrush(color);
                        if (info.Bool5)
                            g.FillRectangle(tempBrush, p.X + size / 2, p.Y + 4 * size, polaroidImg.Width, polaroidImg.Height - 3 * size);
                        else
                            g.FillRectangle(tempBrush, p.X + size, p.Y + size, polaroidImg.Width, polaroidImg.Height);
                        tempBrush.Dispose(); tempBrush = null;
                    }
                    else
                    {
                        // Subtracting the padding used in CreateBlurImg centres the shadow under
                        // the frame; bent frames lower it less, by a different amount for each
                        // direction.
                        int r = Math.Max(d, 50);
                        if (info.Bool5)
                        {
                            if (effectType == EffectType.BackPolaroid || effectType == EffectType.PostcardWritingEffect)
                            {
                                if (Direction == DirectionType.Right)
                                {
                                    if (blurImg.Height > blurImg.Width)
                                        g.DrawImage(blurImg, p.X - r, p.Y - r / 2 + d / 2);
                                    else
                                        g.DrawImage(blurImg, p.X - r, p.Y - r / 2 + d);
                                }
                                else if (Direction == DirectionType.Left)
                                {
                                    g.DrawImage(blurImg, p.X - r, p.Y - r + d);
                                }
                                else
                                {
                                    g.DrawImage(blurImg, p.X - r, p.Y - r + d / 2);
                                }
                            }
                            else
                                g.DrawImage(blurImg, p.X - r, p.Y - r / 2 + d / 2);
                        }
                        else
                            g.DrawImage(blurImg, p.X - r + size, p.Y - r + size);
                    }
                }
                g.DrawImage(polaroidImg, p);
                // Layer names are numbered from 1 by the current list length, so an envelope added
                // earlier also counts.
                layerInfo.Add(new LayerInfo(polaroidImg, "Polaroid" + (layerInfo.Count + 1).ToString(), (int)p.X, (int)p.Y, angle));
                matrix.Dispose(); matrix = null;
            }
            catch (Exception ex) { MyMsgBox.ErrorBoxDev(ex); }
        }

        /// <summary>
        /// Writes text[index] into the bottom strip of a frame whose top-left is p and size w by h,
        /// inset one border width on each side and centred vertically.
        /// </summary>
        private void DrawText(Graphics g, int index, PointF p, int w, int h, int d)
        {
            try
            {
                if (text == null || index >= text.Length || text[index] == null || text[index].Length == 0) return;
                FontStyle fontStyle = FontStyle.Regular;
                if (bold) fontStyle |= FontStyle.Bold;
                if (italic) fontStyle |= FontStyle.Italic;
                if (underline) fontStyle |= FontStyle.Underline;
                Font font;
                // Font size is 1.5 border widths scaled by 1 + textSize / 11, never under 4
                // pixels. Example: d = 35 gives 52.5 pixels at textSize 0 and 105 at 11.
                float s1 = d * 3f / 2f;
                s1 *= 1 + textSize / 11f;
                s1 = Math.Max(4, s1);
                if (familyName.Length == 0)
                {
                    font = Fonts.GetArialFont(s1, fontStyle, GraphicsUnit.Pixel);
                }
                else
                {
                    font = Fonts.GetFont(familyName, s1, fontStyle, GraphicsUnit.Pixel);
                }
                SolidBrush brush = new SolidBrush(info.Color1);
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                format.LineAlignment = StringAlignment.Center;
                g.DrawString(text[index], font, brush, new RectangleF(p.X + d, p.Y + h - timesD * d, w - 2 * d, timesD * d), format);
                brush.Dispose(); brush = null;
            }
            catch (Exception ex) { MyMsgBox.ErrorBoxDev(ex); }
        }

        /// <summary>
        /// Fills row i of pts with the horizontal mirror of row i - 1. Left and right corners swap
        /// so each row keeps TL, TR, BL, BR order; for example, a TR of (Max, Max/5) becomes a TL
        /// of (0, Max/5). Row 0, or an index beyond the table, is left unchanged.
        /// </summary>
        private void FlipH(int i)
        {
            try
            {
                if (i > 0 && i < pts.GetLength(0))
                {
                    float max = BasicDistort.Max;
                    int j = i - 1;
                    pts[i, 0] = new PointF(max - pts[j, 1].X, pts[j, 1].Y);
                    pts[i, 1] = new PointF(max - pts[j, 0].X, pts[j, 0].Y);
                    pts[i, 2] = new PointF(max - pts[j, 3].X, pts[j, 3].Y);
                    pts[i, 3] = new PointF(max - pts[j, 2].X, pts[j, 2].Y);
                }
            }
            catch (Exception ex) { MyMsgBox.ErrorBoxDev(ex); }
        }

        /// <summary>
        /// Appends count points at height h to row i of pos, starting at column j and advancing it.
        /// Columns are the centre for 1, thirds for 2, quarters for 3, fifths for 4 and sixths for
        /// 5; the order is randomized because later points are drawn on top. A count outside 1 to 5
        /// adds nothing.
        /// </summary>
        private void AddRow(PointF[,] pos, int i, ref int j, int count, float h)
        {
            float d1 = 0.166f, d2 = 0.2f, d3 = 0.25f, d4 = 0.33f, d5 = 0.4f, d6 = 0.5f,
                d7 = 0.6f, d8 = 0.66f, d9 = 0.75f, d10 = 0.8f, d11 = 0.833f;
            if (count >= 1 && count <= 5)
            {
                int r;
                if (count == 1)
                {
                    pos[i, j++] = new PointF(d6, h);
                }
                else if (count == 2)
                {
                    if (Utility.Rand(rand, 2) == 0)
                    {
                        pos[i, j++] = new PointF(d4, h);
                        pos[i, j++] = new PointF(d8, h);
                    }
                    else
                    {
                        pos[i, j++] = new PointF(d8, h);
                        pos[i, j++] = new PointF(d4, h);
                    }
                }
                else if (count == 3)
                {
                    // Three points: left to right or right to left, each for two of twelve values;
                    // the middle first for one value each; otherwise both outer points first and
                    // the middle last, on top.
                    r = Utility.Rand(rand, 12);
                    if (r == 0 || r == 1)
                    {
                        pos[i, j++] = new PointF(d3, h);
                        pos[i, j++] = new PointF(d6, h);
                        pos[i, j++] = new PointF(d9, h);
                    }
                    else if (r == 2 || r == 3)
                    {
                        pos[i, j++] = new PointF(d9, h);
                        pos[i, j++] = new PointF(d6, h);
                        pos[i, j++] = new PointF(d3, h);
                    }
                    else if (r == 4)
                    {
                        pos[i, j++] = new PointF(d6, h);
                        pos[i, j++] = new PointF(d3, h);
                        pos[i, j++] = new PointF(d9, h);
                    }
                    else if (r == 5)
                    {
                        pos[i, j++] = new PointF(d6, h);
                        pos[i, j++] = new PointF(d9, h);
                        pos[i, j++] = new PointF(d3, h);
                    }
                    else
                    {
                        pos[i, j++] = new PointF(d3, h);
                        pos[i, j++] = new PointF(d9, h);
                        pos[i, j++] = new PointF(d6, h);
                    }
                }
                else if (count == 4)
                {
                    // The outer points come first so the inner two are drawn over them, in random
                    // order.
                    pos[i, j++] = new PointF(d2, h);
                    pos[i, j++] = new PointF(d10, h);
                    if (Utility.Rand(rand, 2) == 0)
                    {
                        pos[i, j++] = new PointF(d5, h);
                        pos[i, j++] = new PointF(d7, h);
                    }
                    else
                    {
                        pos[i, j++] = new PointF(d7, h);
                        pos[i, j++] = new PointF(d5, h);
                    }
                }
                else if (count == 5)
                {
                    // The outer points come first and the middle three follow in one of five
                    // orders, each picked by a separate random test.
                    pos[i, j++] = new PointF(d1, h);
                    pos[i, j++] = new PointF(d11, h);
                    if (Utility.Rand(rand, 5) == 0)
                    {
                        pos[i, j++] = new PointF(d6, h);
                        pos[i, j++] = new PointF(d4, h);
                        pos[i, j++] = new PointF(d8, h);
                    }
                    else if (Utility.Rand(rand, 4) == 0)
                    {
                        pos[i, j++] = new PointF(d6, h);
                        pos[i, j++] = new PointF(d8, h);
                        pos[i, j++] = new PointF(d4, h);
                    }
                    else if (Utility.Rand(rand, 3) == 0)
                    {
                        pos[i, j++] = new PointF(d4, h);
                        pos[i, j++] = new PointF(d6, h);
                        pos[i, j++] = new PointF(d8, h);
                    }
                    else if (Utility.Rand(rand, 2) == 0)
                    {
                        pos[i, j++] = new PointF(d8, h);
                        pos[i, j++] = new PointF(d6, h);
                        pos[i, j++] = new PointF(d4, h);
                    }
                    else
                    {
                        pos[i, j++] = new PointF(d4, h);
                        pos[i, j++] = new PointF(d8, h);
                        pos[i, j++] = new PointF(d6, h);
                    }
                }
            }
        }
    }
}
