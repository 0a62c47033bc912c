/*
 * Holds a snapshot of one kind of plot state. The constructor used sets action to LAYOUT for graph
 * colors, PLOTTER for the x and y range, or EXPRESSIONS for the function list with its check
 * states. Fields that do not belong to that action keep their defaults.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace GraphingLibrary
{
    public class History
    {
        public HisAction action;
        public double startX;
        public double endX;
        public double startY;
        public double endY;
        public Color[] colors;
        public string[] expressions;
        public bool[] expressions_checked;

        #region Constructors
        /// <summary>
        /// Leaves action at its default value and every array null.
        /// </summary>
        public History()
        {
        }

        public History(Color[] colors)
        {
            action = HisAction.LAYOUT;
            // Goes through the Colors setter, so the snapshot holds its own array; passing null
            // throws when the setter reads Length.
            Colors = colors;
        }

        public History(double startX, double endX, double startY, double endY)
        {
            action = HisAction.PLOTTER;
            this.startX = startX;
            this.endX = endX;
            this.startY = startY;
            this.endY = endY;
        }

        public History(CheckedListBox listFunctions)
        {
            action = HisAction.EXPRESSIONS;
            // Both arrays are sized from the item count, so an empty list gives zero-length
            // arrays, not null.
            expressions = new string[listFunctions.Items.Count];
            expressions_checked = new bool[listFunctions.Items.Count];
            for (int i = 0; i < expressions.Length; i++)
            {
                expressions[i] = listFunctions.Items[i].ToString();
                // Check state is recorded per index, parallel to expressions.
                expressions_checked[i] = listFunctions.CheckedIndices.Contains(i);
            }
        }
        #endregion
        #region Colors
        public Color[] Colors
        {
            set
            {
                // Copies element by element into a new array, so later changes to the caller's
                // array do not alter this History.
                colors = new Color[value.Length];
                for (int i = 0; i < colors.Length; i++)
                    colors[i] = value[i];
            }
        }
        #endregion

        public void Dispose()
        {

        }
    }

}
