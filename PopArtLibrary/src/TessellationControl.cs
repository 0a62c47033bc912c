/*
 * Editable colour grid of up to 40 by 40 cells that the user paints with the mouse and that is
 * drawn as triangles, squares or hexagons according to effectType. Painting and hit-testing derive
 * the cell size the same way, from the client width (and, for squares, the height) less a 2 px
 * border on each side, so they stay in step. Mouse down captures the mouse and paints, moves paint
 * while the button is held, and each change redraws and raises ValuesChanged. The pencil tool sets
 * one cell; the bucket tool copies the grid into a bitmap, floods it with PaintBucket and copies
 * it back.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using FotoviewLibrary;

#endregion

namespace PopArtLibrary
{
    public class TessellationControl : Control
    {
        /// <summary>
        /// Upper bound on each grid dimension; colors is allocated at this size once, and smaller
        /// tile sizes use only its top-left part.
        /// </summary>
        public const int MAX_SIZE = 40;

        private IContainer components;

        #region Constructor, Dispose, InitializeComponent 생성자, Dispose, 컴포넌트 디자이너에서 생성한 코드

        public TessellationControl(IContainer container)
        {
            // Registers with the given container, so disposing the container also disposes this
            // control.
            container.Add(this);

            InitializeComponent();

            new SortTabIndex().Sort(this);

            // Double buffering with all painting in OnPaint avoids flicker, and ResizeRedraw
            // repaints after every resize.
            SetStyle(
                ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);
            // Every cell starts white, which the square painter also treats as empty.
            for (var i = 0; i < MAX_SIZE; i++)
            {
                for (var j = 0; j < MAX_SIZE; j++)
                {
                    colors[i, j] = Color.White;
                }
            }

            // If a cursor is null, the mouse-enter handler leaves the cursor unchanged for that
            // tool.
            cursorPencil = Settings.CURSOR_PENCIL;
            cursorPaintBucket = Settings.CURSOR_PAINTBUCKET;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            MouseLeave += new EventHandler(SquaresControl_MouseLeave);
            MouseMove += new MouseEventHandler(SquaresControl_MouseMove);
            MouseDown += new MouseEventHandler(SquaresControl_MouseDown);
            MouseUp += new MouseEventHandler(SquaresControl_MouseUp);
            MouseEnter += new EventHandler(SquaresControl_MouseEnter);
            ResumeLayout(false);
        }

        #endregion

        #region Property 프로퍼티

        public int TileSize
        {
            get { return size; }
            // Values outside 1 to MAX_SIZE are ignored and the old size is kept.
            set
            {
                if (value > 0 && value <= MAX_SIZE)
                {
                    size = value;
                    Invalidate();
                }
            }
        }

        public Color LeftColor
        {
            get { return leftColor; }
            set { leftColor = value; }
        }

        public Color RightColor
        {
            get { return rightColor; }
            set { rightColor = value; }
        }

        #endregion

        private int size = 4;
        /// <summary>
        /// Indexed [column, row]; which cells are in use depends on effectType and size, as worked
        /// out in UpdateColors.
        /// </summary>
        public Color[,] colors = new Color[MAX_SIZE, MAX_SIZE];
        public EffectType effectType = EffectType.Tessellation;

        /// <summary>
        /// 0 selects the pencil and any other value the bucket fill, though the cursor changes only
        /// for 1.
        /// </summary>
        public int tool = 0;

        private Color leftColor = Color.Black;
        private Color rightColor = Color.White;

        /// <summary>
        /// True between mouse down and mouse up, so moves paint only while a button is held.
        /// </summary>
        private bool down = false;

        private Cursor cursorPencil;
        private Cursor cursorPaintBucket;

        #region OnPaint 페인팅

        protected override void OnPaint(PaintEventArgs pe)
        {
            var g = pe.Graphics;
            if (effectType == EffectType.Tessellation)
            {
                PaintTriangles(g);
            }
            else if (effectType == EffectType.Squares)
            {
                PaintSquares(g);
            }
            else if (effectType == EffectType.Honeycombs)
            {
                PaintHexagons(g);
            }
        }

        private void PaintTriangles(Graphics g)
        {
            try
            {
                var rect = ClientRectangle;

                ControlPaint.DrawBorder3D(g, rect, Border3DStyle.Sunken, Border3DSide.All);

                var brush = new SolidBrush(Color.White);
                var pen = new Pen(Color.LightGray, 1);

                // Cell width is the inner width divided by 4*size+1 in integer division; for width
                // 204 and size 4 that is 200 / 17 = 11 px. Drawing starts at the left edge, at
                // mid-height.
                Tessellation.DrawTriangle(g, brush, pen, colors,
                                          new PointF(rect.X + 2, rect.Top + rect.Height / 2),
                                          (rect.Width - 4) / (4 * size + 1), size);

                brush.Dispose();
                pen.Dispose();
            }
            catch (Exception ex)
            {
                MyMsgBox.ErrorBoxDev(this, ex);
            }
        }

        private void PaintSquares(Graphics g)
        {
            try
            {
                var rect = ClientRectangle;

                ControlPaint.DrawBorder3D(g, rect, Border3DStyle.Sunken, Border3DSide.All);

                // The division is done in integers before the float conversion: for width 204 and
                // size 3, wid is 66, so the grid spans 198 px and leaves a strip at the right.
                float wid = (rect.Width - 4) / Math.Max(1, size);
                float hei = (rect.Height - 4) / Math.Max(1, size);

                var brush = new SolidBrush(Color.White);
                // Background is filled white once, so only non-white cells need their own
                // rectangle; the test compares RGB and ignores alpha.
                g.FillRectangle(Brushes.White, rect.X + 2, rect.Y + 2, size * wid, size * hei);
                for (var i = 0; i < size; i++)
                {
                    for (var j = 0; j < size; j++)
                    {
                        var color = colors[i, j];
                        if (color.R != 255 || color.G != 255 || color.B != 255)
                        {
                            brush.Color = color;
                            g.FillRectangle(brush, rect.X + 2 + i * wid, rect.Y + 2 + j * hei, wid, hei);
                        }
                    }
                }
                brush.Dispose();

                var pen = new Pen(Color.LightGray, 1);
                // One line sits on the left or top edge of each column or row; the closing right
                // and bottom edges are not drawn here.
                for (var i = 0; i < size; i++)
                {
                    g.DrawLine(pen, rect.X + 2 + i * wid, rect.Top + 2, rect.X + 2 + i * wid,
                               rect.Bottom - 2);
                }
                for (var i = 0; i < size; i++)
                {
                    g.DrawLine(pen, rect.Left + 2, rect.Y + 2 + i * hei, rect.Right - 2,
                               rect.Y + 2 + i * hei);
                }
                pen.Dispose();
            }
            catch (Exception ex)
            {
                MyMsgBox.ErrorBoxDev(this, ex);
            }
        }

        private void PaintHexagons(Graphics g)
        {
            try
            {
                var rect = ClientRectangle;

                ControlPaint.DrawBorder3D(g, rect, Border3DStyle.Sunken, Border3DSide.All);

                var brush = new SolidBrush(Color.White);
                var pen = new Pen(Color.LightGray, 1);

                // Hexagon cells divide the inner width by 4*size, without the extra 1 used for
                // triangles; UpdateColors uses the same divisor.
                Tessellation.DrawHexagon(g, brush, pen, colors,
                                         new PointF(rect.X + 2, rect.Top + rect.Height / 2),
                                         (rect.Width - 4) / (4 * size), size);

                brush.Dispose();
                pen.Dispose();
            }
            catch (Exception ex)
            {
                MyMsgBox.ErrorBoxDev(this, ex);
            }
        }

        #endregion

        #region SquaresControl 스퀘어 컨트롤

        #region SquaresControl_SizeChanged 스퀘어 컨트롤 사이즈가 바뀔때

        private void SquaresControl_SizeChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        #endregion

        #region RefreshSquaresControl 스퀘어 컨트롤 새로 고침

        // 스퀘어 컨트롤 새로 고침
        public void RefreshSquaresControl()
        {
            // Lets callers that changed colors or effectType directly ask for a repaint.
            Invalidate();
        }

        #endregion

        #region SquaresControl_MouseDown 스퀘어 컨트롤 마우스 다운

        private void SquaresControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Capture keeps MouseMove and MouseUp arriving while the pointer is dragged outside;
            // points off the grid are then dropped by the bounds check.
            Capture = true;
            down = true;
            UpdateColors(e);
        }

        #endregion

        #region SquaresControl_MouseUp 스퀘어 컨트롤 마우스 업

        private void SquaresControl_MouseUp(object sender, MouseEventArgs e)
        {
            Capture = false;
            down = false;
        }

        #endregion

        #region SquaresControl_MouseMove 스퀘어 컨트롤 마우스 무브

        private void SquaresControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (down)
                UpdateColors(e);
        }

        #endregion

        /// <summary>
        /// Converts the pointer to a cell index using the same origin and cell size as the matching
        /// paint method, then picks the grid bounds for that layout.
        /// </summary>
        private void UpdateColors(MouseEventArgs e)
        {
            var rect = ClientRectangle;
            try
            {
                if (effectType == EffectType.Tessellation)
                {
                    var p = Tessellation.GetTriangleColorIndex(new PointF(rect.X + 2, rect.Top + rect.Height / 2),
                                                               new Point(e.X, e.Y),
                                                               (rect.Width - 4) / (4 * size + 1), size);
                    // Triangles use a grid of 4*size by 2*size clamped to MAX_SIZE; size 15 gives
                    // 60 and 30, clamped to 40 and 30.
                    UpdateColors(p, Math.Min(4 * size, MAX_SIZE), Math.Min(2 * size, MAX_SIZE), e);
                }
                else if (effectType == EffectType.Squares)
                {
                    // Scales pixels to cells; for width 204, size 4 and e.X 102: (100 * 4) / 200 =
                    // 2.
                    UpdateColors(
                        new Point((e.X - 2) * size / (rect.Width - 4), (e.Y - 2) * size / (rect.Height - 4)), size,
                        size,
                        e);
                }
                else if (effectType == EffectType.Honeycombs)
                {
                    var p = Tessellation.GetHexagonColorIndex(new PointF(rect.X + 2, rect.Top + rect.Height / 2),
                                                              new Point(e.X, e.Y), (rect.Width - 4) / (4 * size), size);
                    UpdateColors(p, Math.Min(4 * size, MAX_SIZE), Math.Min(2 * size, MAX_SIZE), e);
                }
            }
            catch (Exception ex)
            {
                MyMsgBox.ErrorBoxDev(this, ex);
            }
        }

        private unsafe void UpdateColors(Point p, int w, int h, MouseEventArgs e)
        {
            try
            {
                // Drops points outside the w by h area in use, including those from captured drags
                // beyond the control.
                if (p.X < 0 || p.Y < 0 || p.X > w - 1 || p.Y > h - 1)
                {
                    return;
                }

                var color = colors[p.X, p.Y];
                // The right button paints with RightColor and every other button with LeftColor.
                var color2 = e.Button == MouseButtons.Right ? rightColor : leftColor;
                // Nothing happens when the cell already holds the chosen RGB, which also skips the
                // repaint and event on repeated moves within one cell.
                if (color.R != color2.R || color.G != color2.G || color.B != color2.B)
                {
                    if (tool == 0)
                    {
                        colors[p.X, p.Y] = color2;
                    }
                    else
                    {
                        // Bucket fill works on a w by h bitmap that mirrors the used part of the
                        // grid, one pixel per cell.
                        var bmp = MyImage.NewImage(w, h, colors[0, 0], 180f, 180f);
                        var data = Utility.LockBits(bmp, w, h, ImageLockMode.ReadWrite,
                                                    PixelFormat.Format32bppArgb);
                        var offset = data.Stride - w * 4;
                        var ptr = (byte*)data.Scan0.ToPointer();

                        for (var y = 0; y < h; y++)
                        {
                            for (var x = 0; x < w; x++)
                            {
                                // Only the B, G and R bytes are written; alpha keeps the bitmap's
                                // initial value.
                                var color3 = colors[x, y];
                                *(ptr + 2) = color3.R;
                                *(ptr + 1) = color3.G;
                                *ptr = color3.B;
                                ptr += 4;
                            }
                            ptr += offset;
                        }
                        Utility.UnlockBits(bmp, data);

                        // Floods from the clicked cell with the chosen colour; the other arguments
                        // are fixed settings passed to PaintBucket.
                        var fillColor = new PaintBucket(p, color2, FloodModeType.Diff, 0, 100, false);
                        fillColor.Apply(ref bmp);

                        data = Utility.LockBits(bmp, w, h, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                        offset = data.Stride - w * 4;
                        ptr = (byte*)data.Scan0.ToPointer();

                        for (var y = 0; y < h; y++)
                        {
                            for (var x = 0; x < w; x++)
                            {
                                // Read back with FromArgb(r, g, b), so every cell becomes fully
                                // opaque.
                                colors[x, y] = Color.FromArgb(*(ptr + 2), *(ptr + 1), *ptr);
                                ptr += 4;
                            }
                            ptr += offset;
                        }

                        Utility.UnlockBits(bmp, data);
                        Utility.DisposeImage(ref bmp);
                    }

                    // Refresh repaints at once, unlike Invalidate, so each change shows during a
                    // drag.
                    Refresh();
                    // Raised after every change, so once per changed cell during a pencil drag.
                    Utility.RaiseEvent(this, ValuesChanged);
                }
            }
            catch (Exception ex)
            {
                MyMsgBox.ErrorBoxDev(this, ex);
            }
        }

        #endregion

        #region SquaresControl_MouseEnter 스퀘어 컨트롤 마우스 이넨터

        private void SquaresControl_MouseEnter(object sender, EventArgs e)
        {
            // The cursor is chosen only on entry, so a tool change shows on the next entry.
            if (tool == 0 && cursorPencil != null)
            {
                Cursor = cursorPencil;
            }
            else if (tool == 1 && cursorPaintBucket != null)
            {
                Cursor = cursorPaintBucket;
            }
        }

        #endregion

        #region SquaresControl_MouseLeave 스퀘어 컨트롤 마우스 리브

        private void SquaresControl_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }

        #endregion

        #region ValuesChanged 값들이 바뀔 때

        /// <summary>
        /// Raised when a mouse edit changes the grid; the TileSize and colour setters do not raise
        /// it.
        /// </summary>
        public event EventHandler ValuesChanged;

        #endregion
    }
}
