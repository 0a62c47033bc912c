//===========================================================================================
// STAND-INS for the filters that only FilterCollection's registry names. Their code is not part
// of this repository, so what they do cannot be known: each has the constructor the registry
// calls, reports the registry's code for it, and its Apply returns an unchanged copy.
//===========================================================================================
using System;
using FotoviewLibrary;

namespace PopArtLibrary
{
	//===========================================================================================
	/// <summary>
	/// Base of the stand-ins: Init makes the code given the filter's effectType; Apply
	/// (Filter's) returns a copy of the source.
	/// </summary>
	internal abstract class RegistryFilter : Filter
	{
		private readonly EffectType code;
		protected RegistryFilter(EffectType code)
		{
			this.code = code;
			Init();
		}
		public override void Init()
		{
			effectType = code;
			info.Initialize(effectType, false, false, false);
		}
		public override IFilter Clone()
		{
			object[] args = GetType().GetConstructor(Type.EmptyTypes) == null ? new object[] { effectType } : new object[0];
			return Clone((IFilter)Activator.CreateInstance(GetType(), args));
		}
	}
	internal class AsciiArt : RegistryFilter { public AsciiArt() : base((EffectType)562) { } }
	internal class BlackMask : RegistryFilter { public BlackMask() : base((EffectType)807) { } }
	internal class BrooklynBridge2 : RegistryFilter { public BrooklynBridge2() : base((EffectType)23) { } }
	internal class CanvasSize : RegistryFilter { public CanvasSize() : base((EffectType)162) { } }
	internal class ChannelFilter : RegistryFilter { public ChannelFilter(EffectType effectType) : base(effectType) { } }
	internal class ChannelFiltering : RegistryFilter { public ChannelFiltering() : base((EffectType)321) { } }
	internal class Checkerboard : RegistryFilter { public Checkerboard() : base((EffectType)385) { } }
	internal class ClearImage : RegistryFilter { public ClearImage(EffectType effectType) : base(effectType) { } }
	internal class CocaCola2 : RegistryFilter { public CocaCola2() : base((EffectType)220) { } }
	internal class Correlation : RegistryFilter { public Correlation(EffectType effectType) : base(effectType) { } }
	internal class Crop : RegistryFilter { public Crop() : base((EffectType)166) { } }
	internal class Cube : RegistryFilter { public Cube() : base((EffectType)338) { } }
	internal class CurledPage : RegistryFilter { public CurledPage() : base((EffectType)405) { } }
	internal class DistortFlag : RegistryFilter { public DistortFlag() : base((EffectType)407) { } }
	internal class DollarBillsInACircle : RegistryFilter { public DollarBillsInACircle() : base((EffectType)518) { } }
	internal class Dots : RegistryFilter { public Dots() : base((EffectType)221) { } }
	internal class Elvis : RegistryFilter { public Elvis(EffectType effectType) : base(effectType) { } }
	internal class Extrude : RegistryFilter { public Extrude() : base((EffectType)531) { } }
	internal class Fifties : RegistryFilter { public Fifties() : base((EffectType)388) { } }
	internal class Flags : RegistryFilter { public Flags(EffectType effectType) : base(effectType) { } }
	internal class FrameBrush : RegistryFilter { public FrameBrush(EffectType effectType) : base(effectType) { } }
	internal class FrostedGlass : RegistryFilter { public FrostedGlass() : base((EffectType)532) { } }
	internal class Galatea : RegistryFilter { public Galatea() : base((EffectType)477) { } }
	internal class Glass : RegistryFilter { public Glass() : base((EffectType)409) { } }
	internal class GrammyArt : RegistryFilter { public GrammyArt() : base((EffectType)563) { } }
	internal class HSLFiltering : RegistryFilter { public HSLFiltering() : base((EffectType)10) { } }
	internal class HSLLinear : RegistryFilter { public HSLLinear() : base((EffectType)11) { } }
	internal class HexagonMaze : RegistryFilter { public HexagonMaze() : base((EffectType)461) { } }
	internal class Honeycomb : RegistryFilter { public Honeycomb() : base((EffectType)389) { } }
	internal class ImageFill : RegistryFilter { public ImageFill() : base((EffectType)169) { } }
	internal class Levels : RegistryFilter { public Levels() : base((EffectType)13) { } }
	internal class Lichtenstein : RegistryFilter { public Lichtenstein() : base((EffectType)232) { } }
	internal class MCEscher : RegistryFilter { public MCEscher() : base((EffectType)539) { } }
	internal class MCShape : RegistryFilter { public MCShape() : base((EffectType)719) { } }
	internal class Maze : RegistryFilter { public Maze() : base((EffectType)391) { } }
	internal class MazeFromShape : RegistryFilter { public MazeFromShape() : base((EffectType)463) { } }
	internal class Meander : RegistryFilter { public Meander(EffectType effectType) : base(effectType) { } }
	internal class MeshWarp : RegistryFilter { public MeshWarp() : base((EffectType)675) { } }
	internal class Mondriaan : RegistryFilter { public Mondriaan() : base((EffectType)473) { } }
	internal class Movie : RegistryFilter { public Movie() : base((EffectType)522) { } }
	internal class Multiply : RegistryFilter { public Multiply() : base((EffectType)173) { } }
	internal class NeonGlow2 : RegistryFilter { public NeonGlow2() : base((EffectType)228) { } }
	internal class Outline : RegistryFilter { public Outline() : base((EffectType)425) { } }
	internal class PictureFrame : RegistryFilter { public PictureFrame() : base((EffectType)442) { } }
	internal class Puzzle : RegistryFilter { public Puzzle() : base((EffectType)450) { } }
	internal class RandomImage : RegistryFilter { public RandomImage(EffectType effectType) : base(effectType) { } }
	internal class RandomKaleidoscope : RegistryFilter { public RandomKaleidoscope() : base((EffectType)458) { } }
	internal class RedEyeRemoval : RegistryFilter { public RedEyeRemoval() : base((EffectType)286) { } }
	internal class RetroCircles : RegistryFilter { public RetroCircles() : base((EffectType)395) { } }
	internal class RotateByAngle : RegistryFilter { public RotateByAngle() : base((EffectType)592) { } }
	internal class RotateChannels : RegistryFilter { public RotateChannels(EffectType effectType) : base(effectType) { } }
	internal class Ruminations : RegistryFilter { public Ruminations(EffectType effectType) : base(effectType) { } }
	internal class Sachiko : RegistryFilter { public Sachiko(EffectType effectType) : base(effectType) { } }
	internal class Sand : RegistryFilter { public Sand(EffectType effectType) : base(effectType) { } }
	internal class Shatter : RegistryFilter { public Shatter() : base((EffectType)534) { } }
	internal class SkyWriting : RegistryFilter { public SkyWriting() : base((EffectType)564) { } }
	internal class SlidingPuzzle : RegistryFilter { public SlidingPuzzle() : base((EffectType)451) { } }
	internal class StarLens : RegistryFilter { public StarLens() : base((EffectType)536) { } }
	internal class TankBattalion : RegistryFilter { public TankBattalion() : base((EffectType)466) { } }
	internal class TechnoSquares : RegistryFilter { public TechnoSquares(EffectType effectType) : base(effectType) { } }
	internal class TetrisPen : RegistryFilter { public TetrisPen() : base((EffectType)686) { } }
	internal class Texture : RegistryFilter { public Texture() : base((EffectType)550) { } }
	internal class TheMatrix : RegistryFilter { public TheMatrix() : base((EffectType)528) { } }
	internal class TileReflection : RegistryFilter { public TileReflection() : base((EffectType)490) { } }
	internal class TridemK : RegistryFilter { public TridemK() : base((EffectType)478) { } }
	internal class WaterDrops : RegistryFilter { public WaterDrops() : base((EffectType)512) { } }
	internal class WaterReflection : RegistryFilter { public WaterReflection() : base((EffectType)491) { } }
	internal class Watermark : RegistryFilter { public Watermark() : base((EffectType)180) { } }
	internal class Waves : RegistryFilter { public Waves() : base((EffectType)421) { } }
	internal class WetFloorReflection : RegistryFilter { public WetFloorReflection() : base((EffectType)492) { } }
	internal class Whisky1 : RegistryFilter { public Whisky1() : base((EffectType)760) { } }
	internal class Whisky3 : RegistryFilter { public Whisky3() : base((EffectType)762) { } }
	internal class Whisky5 : RegistryFilter { public Whisky5() : base((EffectType)765) { } }
	internal class Whisky6 : RegistryFilter { public Whisky6() : base((EffectType)763) { } }
	internal class WovenPhoto : RegistryFilter { public WovenPhoto() : base((EffectType)552) { } }
}
