/*
 * Pairs one evaluatable expression with the color to draw it in and a flag for whether it is
 * shown. Each property reads or replaces its field without checks, so null expressions are
 * accepted.
 */
using System.Drawing;

namespace GraphingLibrary
{
    public class Exp
    {
        IEvaluatable expression;
        Color color;
        bool visible;

        public Exp(IEvaluatable expression, Color color, bool visible)
        {
            this.expression = expression;
            this.color = color;
            this.visible = visible;
        }

        public IEvaluatable Expression
        {
            get { return expression; }
            set { expression = value; }
        }
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }
    }
}
