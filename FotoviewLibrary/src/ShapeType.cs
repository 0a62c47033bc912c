//===========================================================================================
namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The shapes ShapeProvider draws. Filters store them as numbers (FrameParty's Int1), so the
	/// order is fixed.
	/// </summary>
	public enum ShapeType
	{
		/// <summary>
		/// Values run in the written order from 0 (RECTANGLE) to 67 (Balloon); moving or inserting
		/// a member changes what stored numbers mean.
		/// </summary>
		RECTANGLE, CIRCLE, GRID, Lines, RoundedSquare, Star, Stars, Triangle, RightTriangle, Diamond,
		Pentagon, Hexagon, Heptagon, Octagon, Decagon, Dodecagon, Star4, Star5_1, Star6, Star7,
		/// <summary>
		/// ArrowRight, ArrowLeft, ArrowUp and ArrowDown stay consecutive in this order, since
		/// ShapeProvider picks each arrow's turn by its distance from ArrowRight.
		/// </summary>
		Star8, Star10, Star12, Star16, Sun, Heart, Cross, XCross, ArrowRight, ArrowLeft,
		ArrowUp, ArrowDown, DoubleArrow, Chevron, Parallelogram, Trapezoid, Moon, Drop, Flower4, Flower5,
		Flower6, Flower8, Cloud, Gear, Ring, AcentricCircles, Lightning, House, Shield, SpeechBubble,
		Tag, Bowtie, Hourglass, Egg, Leaf, Wave, Zigzag, Spiral, Trefoil, Cardioid,
		Astroid, Squircle, Seal, Crown, Semicircle, QuarterCircle, Pacman, Balloon
	}
}
