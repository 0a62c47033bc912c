/*
 * Builds, caches and replaces one filter object for each supported effect type, keyed by the
 * effect type's integer value. GetFilter and SetFilter both pass to the private Filter method,
 * which switches on (int)effectType and works only on the private field that belongs to that
 * value. In get mode it builds the object on first request and returns the cached one afterwards.
 * In set mode it disposes the current object when the incoming one is not Equal to it, then stores
 * the incoming one. Both public methods swallow every exception, so a failure shows up as a null
 * from GetFilter or as an unreported, possibly partial change from SetFilter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using FotoviewLibrary;
namespace PopArtLibrary
{
	//======================================================
	public class FilterCollection : IFilterCollection
	{

		/// <summary>
		/// Each field is the cache slot for exactly one mapped effect value. Fields are numbered in
		/// the same ascending order as the case labels in Filter, so filter1 serves 2 and filter327
		/// serves 840. Every slot starts null and stays null until Filter builds an object for it
		/// or receives one through SetFilter.
		/// </summary>
		private BrightnessContrast filter1;		
		/// <summary>
		/// Slot for effect 6. Like every slot here, it holds the concrete class rather than
		/// IFilter, so SetFilter accepts only that class or a class derived from it.
		/// </summary>
		private Curves filter2;		
		private CyanMagentaYellowKey filter3;		
		private GammaCorrection filter4;		
		private GaussianBlur filter5;		
		private HSLFiltering filter6;		
		private HSLLinear filter7;		
		private HSLCorrection filter8;		
		private Levels filter9;		
		/// <summary>
		/// Slot for effect 14. Mean is separate from the Median slot at 320, so each keeps its own
		/// instance.
		/// </summary>
		private Mean filter10;		
		private RedGreenBlue filter11;		
		private Sharpen filter12;		
		private TransparencyFromColor filter13;		
		/// <summary>
		/// First of three UnsharpMask slots, together with filter82 and filter84. Each one is built
		/// with its own effect value, and none is shared between effects.
		/// </summary>
		private UnsharpMask filter14;		
		private Coupe filter15;		
		private BasicEffect filter16;		
		private BrooklynBridge1 filter17;		
		private BrooklynBridge2 filter18;		
		private BrooklynBridge3 filter19;		
		private Guns filter20;		
		private KarenKain filter21;		
		private MildredScheel filter22;		
		private Sachiko filter23;		
		/// <summary>
		/// Second slot of the same class as filter23. It holds the instance for 35, separate from
		/// the one for 34, so replacing one never disposes the other.
		/// </summary>
		private Sachiko filter24;		
		private SpeedSkater filter25;		
		/// <summary>
		/// Second of three slots of the class used by filter25, serving effect 38.
		/// </summary>
		private SpeedSkater filter26;		
		/// <summary>
		/// Third slot of that class, serving effect 39.
		/// </summary>
		private SpeedSkater filter27;		
		private WillyBrandt filter28;		
		private GIFQuality filter29;		
		private JPGQuality filter30;		
		private AdvancedMultiply filter31;		
		private CanvasSize filter32;		
		private ContentAwareScale filter33;		
		private Crop filter34;		
		private DropShadow filter35;		
		private ImageFill filter36;		
		private GalleryWrap filter37;		
		private Multiply filter38;		
		private Offset filter39;		
		private Resize filter40;		
		private Watermark filter41;		
		/// <summary>
		/// First of four MCGradient slots, together with filter66, filter283 and filter304, each
		/// holding its own instance.
		/// </summary>
		private MCGradient filter42;		
		private Buddha1 filter43;		
		private Buddha2 filter44;		
		private CocaCola2 filter45;		
		private Dots filter46;		
		private Elvis filter47;		
		/// <summary>
		/// Second slot of the class used by filter47, serving 223.
		/// </summary>
		private Elvis filter48;		
		/// <summary>
		/// Third slot of that class, serving 224.
		/// </summary>
		private Elvis filter49;		
		private Halftone filter50;		
		private Martini filter51;		
		private NeonArt filter52;		
		private NeonGlow2 filter53;		
		private Lichtenstein filter54;		
		private EndlessSummer filter55;		
		private YesWeCan filter56;		
		private ClearImage filter57;		
		private RedEyeRemoval filter58;		
		private AddNoise filter59;		
		private Despeckle filter60;		
		private EdgePreservingBlur filter61;		
		private Median filter62;		
		/// <summary>
		/// ChannelFiltering is a different class from the ChannelFilter slots that follow. Objects
		/// of one cannot be stored in the other's slot.
		/// </summary>
		private ChannelFiltering filter63;		
		/// <summary>
		/// First of six ChannelFilter slots, serving 329. The others are filter65, filter67,
		/// filter69, filter70 and filter71.
		/// </summary>
		private ChannelFilter filter64;		
		/// <summary>
		/// ChannelFilter slot for 330.
		/// </summary>
		private ChannelFilter filter65;		
		/// <summary>
		/// Second MCGradient slot, serving 331, which sits between the ChannelFilter values.
		/// </summary>
		private MCGradient filter66;		
		/// <summary>
		/// ChannelFilter slot for 332.
		/// </summary>
		private ChannelFilter filter67;		
		private Hue filter68;		
		/// <summary>
		/// ChannelFilter slot for 334.
		/// </summary>
		private ChannelFilter filter69;		
		/// <summary>
		/// ChannelFilter slot for 335.
		/// </summary>
		private ChannelFilter filter70;		
		/// <summary>
		/// Last ChannelFilter slot, for 336.
		/// </summary>
		private ChannelFilter filter71;		
		private BevelEdges filter72;		
		private Cube filter73;		
		private MapImage filter74;		
		private Photobend filter75;		
		private Photofold filter76;		
		private BlackPencil filter77;		
		/// <summary>
		/// First of seven slots of this class. The others are filter79 and filter290 to filter294.
		/// </summary>
		private TomSlaughter filter78;		
		/// <summary>
		/// Second slot of the class in filter78, serving 345.
		/// </summary>
		private TomSlaughter filter79;		
		private ColorAccent filter80;		
		private DiscoLights filter81;		
		/// <summary>
		/// Second UnsharpMask slot, serving 348.
		/// </summary>
		private UnsharpMask filter82;		
		private Graffiti filter83;		
		/// <summary>
		/// Third UnsharpMask slot, serving 350.
		/// </summary>
		private UnsharpMask filter84;		
		private PhotoMosaicSimple filter85;		
		private Posterize filter86;		
		private Psychedelic filter87;		
		private Sketch filter88;		
		private Solarize filter89;		
		private StainedGlass filter90;		
		private StreetArtStencil filter91;		
		private ThresholdLines filter92;		
		private UrbanInk filter93;		
		private Correlation filter94;		
		private MotionBlur filter95;		
		private RadialBlur filter96;		
		private SpinBlur filter97;		
		private ZoomBlur filter98;		
		/// <summary>
		/// First of ten slots of this class, serving 365. The others are filter195 to filter199 and
		/// filter201 to filter204.
		/// </summary>
		private Polaroid filter99;		
		private Grayscale filter100;		
		private Holga filter101;		
		/// <summary>
		/// Second slot of the class in filter101, serving 376.
		/// </summary>
		private Holga filter102;		
		private Invert filter103;		
		private InvertLuminance filter104;		
		private ReduceColors filter105;		
		private ReplaceColor filter106;		
		/// <summary>
		/// First of six RotateChannels slots, serving 381. The other five are filter321 to
		/// filter325.
		/// </summary>
		private RotateChannels filter107;		
		private Sepia filter108;		
		private BrickWall filter109;		
		private Checkerboard filter110;		
		/// <summary>
		/// First of four RenderWaves slots, serving 386. The others are filter115, filter119 and
		/// filter127.
		/// </summary>
		private RenderWaves filter111;		
		private ColoredCircles filter112;		
		private Fifties filter113;		
		private Honeycomb filter114;		
		/// <summary>
		/// Second RenderWaves slot, serving 390.
		/// </summary>
		private RenderWaves filter115;		
		private Maze filter116;		
		private RandomSizedDots filter117;		
		private Rays filter118;		
		/// <summary>
		/// Third RenderWaves slot, serving 394.
		/// </summary>
		private RenderWaves filter119;		
		private RetroCircles filter120;		
		private RetroPopCircles filter121;		
		/// <summary>
		/// Second slot of RetroPopCircles, serving 397 separately from 396.
		/// </summary>
		private RetroPopCircles filter122;		
		private RetroPopSquares filter123;		
		private RetroSquares filter124;		
		/// <summary>
		/// TechnoDots slot for 400. filter261 holds a second instance for 555.
		/// </summary>
		private TechnoDots filter125;		
		/// <summary>
		/// TechnoSquares slot for 401. filter263 holds a second instance for 559.
		/// </summary>
		private TechnoSquares filter126;		
		/// <summary>
		/// Fourth and last RenderWaves slot, serving 402.
		/// </summary>
		private RenderWaves filter127;		
		private BendImage filter128;		
		private Bulge filter129;		
		private CurledPage filter130;		
		private Curls filter131;		
		private DistortFlag filter132;		
		private Fold filter133;		
		private Glass filter134;		
		private InsideOut filter135;		
		private Pixelate filter136;		
		private PolarCoordinates filter137;		
		private PolarInversion filter138;		
		private Ripple filter139;		
		private Shift filter140;		
		private Skew filter141;		
		private Sphere filter142;		
		private Swirl filter143;		
		private TimeWarp filter144;		
		private Twist filter145;		
		private Waves filter146;		
		private Contour filter147;		
		private GlowingEdges filter148;		
		private Laplace filter149;		
		private Outline filter150;		
		private Sobel filter151;		
		private Canny filter152;		
		/// <summary>
		/// Flags slot for 430. filter154 holds a separate instance for 431.
		/// </summary>
		private Flags filter153;		
		/// <summary>
		/// Second Flags slot, serving 431.
		/// </summary>
		private Flags filter154;		
		/// <summary>
		/// First of three FrameBrush slots, serving 435. The others are filter157 and filter158.
		/// </summary>
		private FrameBrush filter155;		
		/// <summary>
		/// InsideCircles slot for 436. filter163 holds the instance for 444.
		/// </summary>
		private InsideCircles filter156;		
		/// <summary>
		/// FrameBrush slot for 437.
		/// </summary>
		private FrameBrush filter157;		
		/// <summary>
		/// FrameBrush slot for 438.
		/// </summary>
		private FrameBrush filter158;		
		/// <summary>
		/// Meander slot for 439. filter247 holds a separate instance for 540.
		/// </summary>
		private Meander filter159;		
		private OutsideFrame filter160;		
		private PictureFrame filter161;		
		/// <summary>
		/// Stripes slot for 443. filter165 serves 446.
		/// </summary>
		private Stripes filter162;		
		/// <summary>
		/// Second InsideCircles slot, serving 444.
		/// </summary>
		private InsideCircles filter163;		
		private Squares filter164;		
		/// <summary>
		/// Second Stripes slot, serving 446.
		/// </summary>
		private Stripes filter165;		
		private Vignette filter166;		
		/// <summary>
		/// First of two slots of this class, serving 448. filter168 serves 449.
		/// </summary>
		private Lego filter167;		
		/// <summary>
		/// Second slot of that class, serving 449.
		/// </summary>
		private Lego filter168;		
		private Puzzle filter169;		
		private SlidingPuzzle filter170;		
		private Tetris filter171;		
		private Kaleidoscope30 filter172;		
		private Kaleidoscope45 filter173;		
		private Kaleidoscope60 filter174;		
		private KaleidoscopeDouble filter175;		
		private KaleidoscopePattern filter176;		
		private RandomKaleidoscope filter177;		
		private KaleidoscopeSeamlessTile filter178;		
		private ArcadeStyle filter179;		
		private HexagonMaze filter180;		
		private MazeFromClipArt filter181;		
		private MazeFromShape filter182;		
		private MazeGenerator filter183;		
		private PacMan filter184;		
		private TankBattalion filter185;		
		private Cubism filter186;		
		private Impressionism filter187;		
		private Klee filter188;		
		private Mondriaan filter189;		
		private MondriaanMosaic filter190;		
		private OilPainting filter191;		
		private Pointillism filter192;		
		private Galatea filter193;		
		private TridemK filter194;		
		/// <summary>
		/// Slots filter195 to filter199 and filter201 to filter204 continue the class of filter99.
		/// Each holds its own instance built with its own effect value.
		/// </summary>
		private Polaroid filter195;		
		private Polaroid filter196;		
		private Polaroid filter197;		
		private Polaroid filter198;		
		private Polaroid filter199;		
		/// <summary>
		/// A different class sits between the runs, serving 484 on its own.
		/// </summary>
		private PolaroidPhoto filter200;		
		private Polaroid filter201;		
		private Polaroid filter202;		
		private Polaroid filter203;		
		/// <summary>
		/// Tenth and last slot of the class first seen in filter99, serving 488.
		/// </summary>
		private Polaroid filter204;		
		private Mirror filter205;		
		private TileReflection filter206;		
		private WaterReflection filter207;		
		private WetFloorReflection filter208;		
		private BloodSplatters filter209;		
		private Canvas filter210;		
		/// <summary>
		/// Clouds slot for 495. filter212 holds a separate instance for 498.
		/// </summary>
		private Clouds filter211;		
		/// <summary>
		/// Second Clouds slot, serving 498.
		/// </summary>
		private Clouds filter212;		
		private Rain filter213;		
		private Rainbow filter214;		
		/// <summary>
		/// Sand slot for 507. filter234 holds a separate instance for 527.
		/// </summary>
		private Sand filter215;		
		private Snow filter216;		
		private Stars filter217;		
		private WaterDrop filter218;		
		private WaterDrops filter219;		
		private BackgroundOfDollarBills filter220;		
		private Blueprint filter221;		
		private CloudsPortrait filter222;		
		private DiscoBall filter223;		
		private DollarBill filter224;		
		private DollarBillsInACircle filter225;		
		private DrosteEffect filter226;		
		private FadeToEffect filter227;		
		private MoneySky filter228;		
		private Movie filter229;		
		private NightVision filter230;		
		private OldPhoto filter231;		
		private OutOfBounds filter232;		
		private PhotosInTheSky filter233;		
		/// <summary>
		/// Second Sand slot, serving 527.
		/// </summary>
		private Sand filter234;		
		private TheMatrix filter235;		
		private TiltShift filter236;		
		private BrokenGlass filter237;		
		private Extrude filter238;		
		private FrostedGlass filter239;		
		private ImageOnFire filter240;		
		private Shatter filter241;		
		private Smooth filter242;		
		private StarLens filter243;		
		private Wind filter244;		
		/// <summary>
		/// Tessellation slot for 538. filter248 and filter249 serve 541 and 542.
		/// </summary>
		private Tessellation filter245;		
		private MCEscher filter246;		
		/// <summary>
		/// Second Meander slot, serving 540.
		/// </summary>
		private Meander filter247;		
		/// <summary>
		/// Second Tessellation slot, serving 541.
		/// </summary>
		private Tessellation filter248;		
		/// <summary>
		/// Third Tessellation slot, serving 542.
		/// </summary>
		private Tessellation filter249;		
		private Emboss filter250;		
		/// <summary>
		/// Engraved slot for 544. filter258 holds a separate instance for 551.
		/// </summary>
		private Engraved filter251;		
		private MosaicTiles filter252;		
		private PaintingOnCrackedWall filter253;		
		private ReliefMap filter254;		
		private SeamlessBackground filter255;		
		private SeamlessTile filter256;		
		private Texture filter257;		
		/// <summary>
		/// Second Engraved slot, serving 551.
		/// </summary>
		private Engraved filter258;		
		private WovenPhoto filter259;		
		/// <summary>
		/// Dithering slot for 554. Its object is built with a fixed value rather than 554, as the
		/// case in Filter shows.
		/// </summary>
		private Dithering filter260;		
		/// <summary>
		/// Second TechnoDots slot, serving 555.
		/// </summary>
		private TechnoDots filter261;		
		/// <summary>
		/// Dithering slot for 556, built with its own value.
		/// </summary>
		private Dithering filter262;		
		/// <summary>
		/// Second TechnoSquares slot, serving 559.
		/// </summary>
		private TechnoSquares filter263;		
		private Threshold filter264;		
		private AsciiArt filter265;		
		private GrammyArt filter266;		
		private SkyWriting filter267;		
		private TypoEffect filter268;		
		/// <summary>
		/// First of five RotateFlip slots, serving 583 to 591. Each is built with a fixed
		/// RotateFlipType rather than an effect value.
		/// </summary>
		private RotateFlip filter269;		
		/// <summary>
		/// RotateFlip slot for 584.
		/// </summary>
		private RotateFlip filter270;		
		/// <summary>
		/// RotateFlip slot for 589.
		/// </summary>
		private RotateFlip filter271;		
		/// <summary>
		/// RotateFlip slot for 590.
		/// </summary>
		private RotateFlip filter272;		
		/// <summary>
		/// RotateFlip slot for 591.
		/// </summary>
		private RotateFlip filter273;		
		private RotateByAngle filter274;		
		/// <summary>
		/// First of seven Panels slots, one for each value from 633 to 639.
		/// </summary>
		private Panels filter275;		
		private Panels filter276;		
		private Panels filter277;		
		private Panels filter278;		
		private Panels filter279;		
		private Panels filter280;		
		/// <summary>
		/// Seventh and last Panels slot, serving 639.
		/// </summary>
		private Panels filter281;		
		private RandomImage filter282;		
		/// <summary>
		/// Third MCGradient slot, serving 641.
		/// </summary>
		private MCGradient filter283;		
		/// <summary>
		/// First of three PopArtGirls slots, for 643 to 645.
		/// </summary>
		private PopArtGirls filter284;		
		private PopArtGirls filter285;		
		private PopArtGirls filter286;		
		/// <summary>
		/// First of three Ruminations slots, for 646 to 648.
		/// </summary>
		private Ruminations filter287;		
		private Ruminations filter288;		
		private Ruminations filter289;		
		/// <summary>
		/// The class of filter78 returns here for five more slots, serving 652 to 656.
		/// </summary>
		private TomSlaughter filter290;		
		private TomSlaughter filter291;		
		private TomSlaughter filter292;		
		private TomSlaughter filter293;		
		private TomSlaughter filter294;		
		/// <summary>
		/// DodgeBurn slot for 670. filter296 holds a separate instance for 671.
		/// </summary>
		private DodgeBurn filter295;		
		/// <summary>
		/// Second DodgeBurn slot, serving 671.
		/// </summary>
		private DodgeBurn filter296;		
		private CornerPin filter297;		
		private MeshWarp filter298;		
		private FourColorGradient filter299;		
		private SolidColor filter300;		
		private ConicalGradient filter301;		
		/// <summary>
		/// Gradient slot for 681. filter303 serves 682.
		/// </summary>
		private Gradient filter302;		
		/// <summary>
		/// Second Gradient slot, serving 682.
		/// </summary>
		private Gradient filter303;		
		/// <summary>
		/// Fourth and last MCGradient slot, serving 683.
		/// </summary>
		private MCGradient filter304;		
		private RetroPen filter305;		
		private TetrisPen filter306;		
		private ContentAwareFill filter307;		
		private GridLines filter308;		
		private MCShape filter309;		
		/// <summary>
		/// Shape slot for 720. filter311 serves 721. Both are separate from MCShape in filter309.
		/// </summary>
		private Shape filter310;		
		/// <summary>
		/// Second Shape slot, serving 721.
		/// </summary>
		private Shape filter311;		
		/// <summary>
		/// The six Whisky slots serve 760 to 765 in the order Whisky1, 4, 3, 6, 2, 5. The class
		/// digits do not follow the effect values.
		/// </summary>
		private Whisky1 filter312;		
		private Whisky4 filter313;		
		private Whisky3 filter314;		
		private Whisky6 filter315;		
		private Whisky2 filter316;		
		private Whisky5 filter317;		
		/// <summary>
		/// First of three FrameParty slots, for 780 to 782.
		/// </summary>
		private FrameParty filter318;		
		private FrameParty filter319;		
		private FrameParty filter320;		
		/// <summary>
		/// RotateChannels slots two to six, serving 793 to 797 and joining filter107.
		/// </summary>
		private RotateChannels filter321;		
		private RotateChannels filter322;		
		private RotateChannels filter323;		
		private RotateChannels filter324;		
		private RotateChannels filter325;		
		private BlackMask filter326;		
		/// <summary>
		/// Slot for 840, the highest value mapped anywhere in Filter.
		/// </summary>
		private AboriginalArt filter327;		
		//----------------------------------------
		public IFilter GetFilter(EffectType effectType)
		{
			// Any exception from Filter, such as a constructor failing for the requested effect,
			// becomes a null result. The slot stays null, so the next call for that effect tries
			// to build the object again.
			try
			{
				// Passing null with get set to true means the filter argument plays no part. The
				// call only reads the cached object or creates it lazily.
				return Filter(effectType, null,true);

			}
			catch 
			{}
			
			// Reached only after an exception. An unmapped effect value also yields null, but
			// through Filter's own return at the end of the switch.
			return null;

		}

		//----------------------------------------
		public void SetFilter(EffectType effectType, IFilter filter)
		{
			// Exceptions are swallowed, so the caller cannot tell whether the new filter was
			// stored. A failing Dispose leaves the old object in place, and a filter of the wrong
			// class leaves the slot empty after the old one was disposed.
			try 
			{
				// get set to false takes the replace path. The returned value is not needed and is
				// dropped.
				Filter(effectType, filter, false);

			}
			catch
			{}

		}

		//----------------------------------------
		private IFilter Filter(EffectType effectType,IFilter filter,bool get)
		{
			// The switch uses the raw integer value, so the mapping depends on the numeric values
			// of EffectType, not on its member names. Values between the labels, such as 3, 4, 5
			// or 20, fall through to return null.
			switch((int)effectType)
			{
				// Effect 2 uses filter1, a BrightnessContrast. Every case below repeats this
				// block's shape with its own field and class, so the notes on this block hold for
				// all of them.
				case 2:
				{
					 // Get mode builds an object only while the slot is empty. The first GetFilter
					 // for effect 2 allocates it, and every later call returns the same instance
					 // until SetFilter replaces or clears it.
					 if(get && (filter1 == null))
						filter1 = new BrightnessContrast();

					 // Set mode never creates anything. It only swaps what the slot holds.
					 if(!get)
					 {
						// The old object is disposed only when it exists and is not Equal to the
						// incoming one, so handing back the cached instance itself keeps it alive.
						// With an Equals that returns false for null, passing null disposes the
						// current object and leaves the slot empty.
						if((filter1 != null) && (!filter1.Equals(filter)))
						{
							// Dispose runs before the slot is cleared. If it throws, the slot
							// still holds the old object, the new one is never stored, and
							// SetFilter swallows the exception.
							filter1.Dispose();
							// Clearing here, before the cast, means that if the cast below throws,
							// the slot ends up null rather than pointing at a disposed object.
							filter1 = null;
						}

						// The incoming filter must be a BrightnessContrast, a derived class, or
						// null. Any other IFilter throws InvalidCastException here after the old
						// object has already been disposed, so the slot ends up empty.
						filter1 = (BrightnessContrast)filter;
					 }

					 // In get mode this is the cached or newly built object. In set mode it is the
					 // value just stored, which SetFilter discards.
					 return filter1;
				}
				// Effect 6 is held in filter2, a Curves built with no arguments.
				case 6:
				{
					 if(get && (filter2 == null))
						filter2 = new Curves();

					 if(!get)
					 {
						if((filter2 != null) && (!filter2.Equals(filter)))
						{
							filter2.Dispose();
							filter2 = null;
						}

						filter2 = (Curves)filter;
					 }

					 return filter2;
				}
				// Effect 7 is held in filter3, a CyanMagentaYellowKey built with no arguments.
				case 7:
				{
					 if(get && (filter3 == null))
						filter3 = new CyanMagentaYellowKey();

					 if(!get)
					 {
						if((filter3 != null) && (!filter3.Equals(filter)))
						{
							filter3.Dispose();
							filter3 = null;
						}

						filter3 = (CyanMagentaYellowKey)filter;
					 }

					 return filter3;
				}
				// Effect 8 is held in filter4, a GammaCorrection.
				case 8:
				{
					 if(get && (filter4 == null))
						filter4 = new GammaCorrection();

					 if(!get)
					 {
						if((filter4 != null) && (!filter4.Equals(filter)))
						{
							filter4.Dispose();
							filter4 = null;
						}

						filter4 = (GammaCorrection)filter;
					 }

					 return filter4;
				}
				// Effect 9 is held in filter5, a GaussianBlur. Values 6 to 19 are all mapped, with
				// no gaps.
				case 9:
				{
					 if(get && (filter5 == null))
						filter5 = new GaussianBlur();

					 if(!get)
					 {
						if((filter5 != null) && (!filter5.Equals(filter)))
						{
							filter5.Dispose();
							filter5 = null;
						}

						filter5 = (GaussianBlur)filter;
					 }

					 return filter5;
				}
				// Effect 10 is held in filter6, an HSLFiltering.
				case 10:
				{
					 if(get && (filter6 == null))
						filter6 = new HSLFiltering();

					 if(!get)
					 {
						if((filter6 != null) && (!filter6.Equals(filter)))
						{
							filter6.Dispose();
							filter6 = null;
						}

						filter6 = (HSLFiltering)filter;
					 }

					 return filter6;
				}
				// Effect 11 is held in filter7, an HSLLinear. It is a separate object from the
				// other two HSL slots.
				case 11:
				{
					 if(get && (filter7 == null))
						filter7 = new HSLLinear();

					 if(!get)
					 {
						if((filter7 != null) && (!filter7.Equals(filter)))
						{
							filter7.Dispose();
							filter7 = null;
						}

						filter7 = (HSLLinear)filter;
					 }

					 return filter7;
				}
				// Effect 12 is held in filter8, an HSLCorrection.
				case 12:
				{
					 if(get && (filter8 == null))
						filter8 = new HSLCorrection();

					 if(!get)
					 {
						if((filter8 != null) && (!filter8.Equals(filter)))
						{
							filter8.Dispose();
							filter8 = null;
						}

						filter8 = (HSLCorrection)filter;
					 }

					 return filter8;
				}
				// Effect 13 is held in filter9, a Levels.
				case 13:
				{
					 if(get && (filter9 == null))
						filter9 = new Levels();

					 if(!get)
					 {
						if((filter9 != null) && (!filter9.Equals(filter)))
						{
							filter9.Dispose();
							filter9 = null;
						}

						filter9 = (Levels)filter;
					 }

					 return filter9;
				}
				// Effect 14 is held in filter10, a Mean.
				case 14:
				{
					 if(get && (filter10 == null))
						filter10 = new Mean();

					 if(!get)
					 {
						if((filter10 != null) && (!filter10.Equals(filter)))
						{
							filter10.Dispose();
							filter10 = null;
						}

						filter10 = (Mean)filter;
					 }

					 return filter10;
				}
				// Effect 15 is held in filter11, a RedGreenBlue.
				case 15:
				{
					 if(get && (filter11 == null))
						filter11 = new RedGreenBlue();

					 if(!get)
					 {
						if((filter11 != null) && (!filter11.Equals(filter)))
						{
							filter11.Dispose();
							filter11 = null;
						}

						filter11 = (RedGreenBlue)filter;
					 }

					 return filter11;
				}
				// Effect 16 is held in filter12, a Sharpen.
				case 16:
				{
					 if(get && (filter12 == null))
						filter12 = new Sharpen();

					 if(!get)
					 {
						if((filter12 != null) && (!filter12.Equals(filter)))
						{
							filter12.Dispose();
							filter12 = null;
						}

						filter12 = (Sharpen)filter;
					 }

					 return filter12;
				}
				// Effect 17 is held in filter13, a TransparencyFromColor.
				case 17:
				{
					 if(get && (filter13 == null))
						filter13 = new TransparencyFromColor();

					 if(!get)
					 {
						if((filter13 != null) && (!filter13.Equals(filter)))
						{
							filter13.Dispose();
							filter13 = null;
						}

						filter13 = (TransparencyFromColor)filter;
					 }

					 return filter13;
				}
				// Effect 18 is held in filter14, the first UnsharpMask. The constructor receives
				// effectType, here 18, while the slots for 348 and 350 receive their own values.
				case 18:
				{
					 if(get && (filter14 == null))
						filter14 = new UnsharpMask(effectType);

					 if(!get)
					 {
						if((filter14 != null) && (!filter14.Equals(filter)))
						{
							filter14.Dispose();
							filter14 = null;
						}

						// An UnsharpMask cached for 348 or 350 also passes this cast, so SetFilter
						// can place an object built for another value into this slot.
						filter14 = (UnsharpMask)filter;
					 }

					 return filter14;
				}
				// Effect 19 is held in filter15. Value 20 has no case and returns null.
				case 19:
				{
					 if(get && (filter15 == null))
						filter15 = new Coupe();

					 if(!get)
					 {
						if((filter15 != null) && (!filter15.Equals(filter)))
						{
							filter15.Dispose();
							filter15 = null;
						}

						filter15 = (Coupe)filter;
					 }

					 return filter15;
				}
				// Effect 21 is held in filter16, a BasicEffect built with no arguments.
				case 21:
				{
					 if(get && (filter16 == null))
						filter16 = new BasicEffect();

					 if(!get)
					 {
						if((filter16 != null) && (!filter16.Equals(filter)))
						{
							filter16.Dispose();
							filter16 = null;
						}

						filter16 = (BasicEffect)filter;
					 }

					 return filter16;
				}
				// Effect 22 is held in filter17. Values 22, 23 and 24 use three separate classes
				// with numbered names rather than one class given the effect value.
				case 22:
				{
					 if(get && (filter17 == null))
						filter17 = new BrooklynBridge1();

					 if(!get)
					 {
						if((filter17 != null) && (!filter17.Equals(filter)))
						{
							filter17.Dispose();
							filter17 = null;
						}

						filter17 = (BrooklynBridge1)filter;
					 }

					 return filter17;
				}
				// Effect 23 is held in filter18.
				case 23:
				{
					 if(get && (filter18 == null))
						filter18 = new BrooklynBridge2();

					 if(!get)
					 {
						if((filter18 != null) && (!filter18.Equals(filter)))
						{
							filter18.Dispose();
							filter18 = null;
						}

						filter18 = (BrooklynBridge2)filter;
					 }

					 return filter18;
				}
				// Effect 24 is held in filter19. Values 25 to 27 are not mapped.
				case 24:
				{
					 if(get && (filter19 == null))
						filter19 = new BrooklynBridge3();

					 if(!get)
					 {
						if((filter19 != null) && (!filter19.Equals(filter)))
						{
							filter19.Dispose();
							filter19 = null;
						}

						filter19 = (BrooklynBridge3)filter;
					 }

					 return filter19;
				}
				// Effect 28 is held in filter20.
				case 28:
				{
					 if(get && (filter20 == null))
						filter20 = new Guns();

					 if(!get)
					 {
						if((filter20 != null) && (!filter20.Equals(filter)))
						{
							filter20.Dispose();
							filter20 = null;
						}

						filter20 = (Guns)filter;
					 }

					 return filter20;
				}
				// Effect 29 is held in filter21. Values 30 to 32 have no case.
				case 29:
				{
					 if(get && (filter21 == null))
						filter21 = new KarenKain();

					 if(!get)
					 {
						if((filter21 != null) && (!filter21.Equals(filter)))
						{
							filter21.Dispose();
							filter21 = null;
						}

						filter21 = (KarenKain)filter;
					 }

					 return filter21;
				}
				// Effect 33 is held in filter22.
				case 33:
				{
					 if(get && (filter22 == null))
						filter22 = new MildredScheel();

					 if(!get)
					 {
						if((filter22 != null) && (!filter22.Equals(filter)))
						{
							filter22.Dispose();
							filter22 = null;
						}

						filter22 = (MildredScheel)filter;
					 }

					 return filter22;
				}
				// Effect 34 is held in filter23, built with effectType 34. Effect 35 uses a second
				// instance of the same class.
				case 34:
				{
					 if(get && (filter23 == null))
						filter23 = new Sachiko(effectType);

					 if(!get)
					 {
						if((filter23 != null) && (!filter23.Equals(filter)))
						{
							filter23.Dispose();
							filter23 = null;
						}

						filter23 = (Sachiko)filter;
					 }

					 return filter23;
				}
				// Effect 35 is held in filter24, the same class as filter23 but a separate object
				// built with 35. Replacing one through SetFilter never disposes the other.
				case 35:
				{
					 if(get && (filter24 == null))
						filter24 = new Sachiko(effectType);

					 if(!get)
					 {
						if((filter24 != null) && (!filter24.Equals(filter)))
						{
							filter24.Dispose();
							filter24 = null;
						}

						filter24 = (Sachiko)filter;
					 }

					 return filter24;
				}
				// Effect 37 is held in filter25, the first of three slots for 37, 38 and 39 that
				// share one class. Each is built with its own value. Value 36 has no case.
				case 37:
				{
					 if(get && (filter25 == null))
						filter25 = new SpeedSkater(effectType);

					 if(!get)
					 {
						if((filter25 != null) && (!filter25.Equals(filter)))
						{
							filter25.Dispose();
							filter25 = null;
						}

						filter25 = (SpeedSkater)filter;
					 }

					 return filter25;
				}
				// Effect 38 is held in filter26, built with 38.
				case 38:
				{
					 if(get && (filter26 == null))
						filter26 = new SpeedSkater(effectType);

					 if(!get)
					 {
						if((filter26 != null) && (!filter26.Equals(filter)))
						{
							filter26.Dispose();
							filter26 = null;
						}

						filter26 = (SpeedSkater)filter;
					 }

					 return filter26;
				}
				// Effect 39 is held in filter27, built with 39. Value 40 is not mapped.
				case 39:
				{
					 if(get && (filter27 == null))
						filter27 = new SpeedSkater(effectType);

					 if(!get)
					 {
						if((filter27 != null) && (!filter27.Equals(filter)))
						{
							filter27.Dispose();
							filter27 = null;
						}

						filter27 = (SpeedSkater)filter;
					 }

					 return filter27;
				}
				// Effect 41 is held in filter28. Nothing is mapped from 42 up to 103, so all those
				// values return null.
				case 41:
				{
					 if(get && (filter28 == null))
						filter28 = new WillyBrandt();

					 if(!get)
					 {
						if((filter28 != null) && (!filter28.Equals(filter)))
						{
							filter28.Dispose();
							filter28 = null;
						}

						filter28 = (WillyBrandt)filter;
					 }

					 return filter28;
				}
				// Effect 104 is held in filter29, a GIFQuality.
				case 104:
				{
					 if(get && (filter29 == null))
						filter29 = new GIFQuality();

					 if(!get)
					 {
						if((filter29 != null) && (!filter29.Equals(filter)))
						{
							filter29.Dispose();
							filter29 = null;
						}

						filter29 = (GIFQuality)filter;
					 }

					 return filter29;
				}
				// Effect 105 is held in filter30, a JPGQuality. The next mapped value is 161.
				case 105:
				{
					 if(get && (filter30 == null))
						filter30 = new JPGQuality();

					 if(!get)
					 {
						if((filter30 != null) && (!filter30.Equals(filter)))
						{
							filter30.Dispose();
							filter30 = null;
						}

						filter30 = (JPGQuality)filter;
					 }

					 return filter30;
				}
				// Effect 161 is held in filter31, an AdvancedMultiply.
				case 161:
				{
					 if(get && (filter31 == null))
						filter31 = new AdvancedMultiply();

					 if(!get)
					 {
						if((filter31 != null) && (!filter31.Equals(filter)))
						{
							filter31.Dispose();
							filter31 = null;
						}

						filter31 = (AdvancedMultiply)filter;
					 }

					 return filter31;
				}
				// Effect 162 is held in filter32, a CanvasSize. Value 163 is not mapped.
				case 162:
				{
					 if(get && (filter32 == null))
						filter32 = new CanvasSize();

					 if(!get)
					 {
						if((filter32 != null) && (!filter32.Equals(filter)))
						{
							filter32.Dispose();
							filter32 = null;
						}

						filter32 = (CanvasSize)filter;
					 }

					 return filter32;
				}
				// Effect 164 is held in filter33, a ContentAwareScale. Value 165 is not mapped.
				case 164:
				{
					 if(get && (filter33 == null))
						filter33 = new ContentAwareScale();

					 if(!get)
					 {
						if((filter33 != null) && (!filter33.Equals(filter)))
						{
							filter33.Dispose();
							filter33 = null;
						}

						filter33 = (ContentAwareScale)filter;
					 }

					 return filter33;
				}
				// Effect 166 is held in filter34, a Crop.
				case 166:
				{
					 if(get && (filter34 == null))
						filter34 = new Crop();

					 if(!get)
					 {
						if((filter34 != null) && (!filter34.Equals(filter)))
						{
							filter34.Dispose();
							filter34 = null;
						}

						filter34 = (Crop)filter;
					 }

					 return filter34;
				}
				// Effect 167 is held in filter35, a DropShadow. Value 168 is not mapped.
				case 167:
				{
					 if(get && (filter35 == null))
						filter35 = new DropShadow();

					 if(!get)
					 {
						if((filter35 != null) && (!filter35.Equals(filter)))
						{
							filter35.Dispose();
							filter35 = null;
						}

						filter35 = (DropShadow)filter;
					 }

					 return filter35;
				}
				// Effect 169 is held in filter36, an ImageFill. Value 170 is not mapped.
				case 169:
				{
					 if(get && (filter36 == null))
						filter36 = new ImageFill();

					 if(!get)
					 {
						if((filter36 != null) && (!filter36.Equals(filter)))
						{
							filter36.Dispose();
							filter36 = null;
						}

						filter36 = (ImageFill)filter;
					 }

					 return filter36;
				}
				// Effect 171 is held in filter37, a GalleryWrap. Value 172 is not mapped.
				case 171:
				{
					 if(get && (filter37 == null))
						filter37 = new GalleryWrap();

					 if(!get)
					 {
						if((filter37 != null) && (!filter37.Equals(filter)))
						{
							filter37.Dispose();
							filter37 = null;
						}

						filter37 = (GalleryWrap)filter;
					 }

					 return filter37;
				}
				// Effect 173 is held in filter38, a Multiply. It is a separate class and slot from
				// AdvancedMultiply at 161.
				case 173:
				{
					 if(get && (filter38 == null))
						filter38 = new Multiply();

					 if(!get)
					 {
						if((filter38 != null) && (!filter38.Equals(filter)))
						{
							filter38.Dispose();
							filter38 = null;
						}

						filter38 = (Multiply)filter;
					 }

					 return filter38;
				}
				// Effect 174 is held in filter39, an Offset. Values 175 and 176 are not mapped.
				case 174:
				{
					 if(get && (filter39 == null))
						filter39 = new Offset();

					 if(!get)
					 {
						if((filter39 != null) && (!filter39.Equals(filter)))
						{
							filter39.Dispose();
							filter39 = null;
						}

						filter39 = (Offset)filter;
					 }

					 return filter39;
				}
				// Effect 177 is held in filter40, a Resize. Values 178 and 179 are not mapped.
				case 177:
				{
					 if(get && (filter40 == null))
						filter40 = new Resize();

					 if(!get)
					 {
						if((filter40 != null) && (!filter40.Equals(filter)))
						{
							filter40.Dispose();
							filter40 = null;
						}

						filter40 = (Resize)filter;
					 }

					 return filter40;
				}
				// Effect 180 is held in filter41, a Watermark. The next mapped value is 211.
				case 180:
				{
					 if(get && (filter41 == null))
						filter41 = new Watermark();

					 if(!get)
					 {
						if((filter41 != null) && (!filter41.Equals(filter)))
						{
							filter41.Dispose();
							filter41 = null;
						}

						filter41 = (Watermark)filter;
					 }

					 return filter41;
				}
				// Effect 211 is held in filter42, the first of four MCGradient slots (211, 331,
				// 641, 683). Each is built with its own value and cached on its own.
				case 211:
				{
					 if(get && (filter42 == null))
						filter42 = new MCGradient(effectType);

					 if(!get)
					 {
						if((filter42 != null) && (!filter42.Equals(filter)))
						{
							filter42.Dispose();
							filter42 = null;
						}

						// Any MCGradient passes this cast, including one built for 331, 641 or
						// 683.
						filter42 = (MCGradient)filter;
					 }

					 return filter42;
				}
				// Effect 218 is held in filter43. Values 212 to 217 are not mapped.
				case 218:
				{
					 if(get && (filter43 == null))
						filter43 = new Buddha1();

					 if(!get)
					 {
						if((filter43 != null) && (!filter43.Equals(filter)))
						{
							filter43.Dispose();
							filter43 = null;
						}

						filter43 = (Buddha1)filter;
					 }

					 return filter43;
				}
				// Effect 219 is held in filter44, a separate class from filter43's.
				case 219:
				{
					 if(get && (filter44 == null))
						filter44 = new Buddha2();

					 if(!get)
					 {
						if((filter44 != null) && (!filter44.Equals(filter)))
						{
							filter44.Dispose();
							filter44 = null;
						}

						filter44 = (Buddha2)filter;
					 }

					 return filter44;
				}
				// Effect 220 is held in filter45.
				case 220:
				{
					 if(get && (filter45 == null))
						filter45 = new CocaCola2();

					 if(!get)
					 {
						if((filter45 != null) && (!filter45.Equals(filter)))
						{
							filter45.Dispose();
							filter45 = null;
						}

						filter45 = (CocaCola2)filter;
					 }

					 return filter45;
				}
				// Effect 221 is held in filter46, a Dots.
				case 221:
				{
					 if(get && (filter46 == null))
						filter46 = new Dots();

					 if(!get)
					 {
						if((filter46 != null) && (!filter46.Equals(filter)))
						{
							filter46.Dispose();
							filter46 = null;
						}

						filter46 = (Dots)filter;
					 }

					 return filter46;
				}
				// Effect 222 is held in filter47, the first of three slots for 222 to 224 that
				// share one class. Each is built with its own value.
				case 222:
				{
					 if(get && (filter47 == null))
						filter47 = new Elvis(effectType);

					 if(!get)
					 {
						if((filter47 != null) && (!filter47.Equals(filter)))
						{
							filter47.Dispose();
							filter47 = null;
						}

						filter47 = (Elvis)filter;
					 }

					 return filter47;
				}
				// Effect 223 is held in filter48, built with 223.
				case 223:
				{
					 if(get && (filter48 == null))
						filter48 = new Elvis(effectType);

					 if(!get)
					 {
						if((filter48 != null) && (!filter48.Equals(filter)))
						{
							filter48.Dispose();
							filter48 = null;
						}

						filter48 = (Elvis)filter;
					 }

					 return filter48;
				}
				// Effect 224 is held in filter49, built with 224.
				case 224:
				{
					 if(get && (filter49 == null))
						filter49 = new Elvis(effectType);

					 if(!get)
					 {
						if((filter49 != null) && (!filter49.Equals(filter)))
						{
							filter49.Dispose();
							filter49 = null;
						}

						filter49 = (Elvis)filter;
					 }

					 return filter49;
				}
				// Effect 225 is held in filter50, a Halftone.
				case 225:
				{
					 if(get && (filter50 == null))
						filter50 = new Halftone();

					 if(!get)
					 {
						if((filter50 != null) && (!filter50.Equals(filter)))
						{
							filter50.Dispose();
							filter50 = null;
						}

						filter50 = (Halftone)filter;
					 }

					 return filter50;
				}
				// Effect 226 is held in filter51.
				case 226:
				{
					 if(get && (filter51 == null))
						filter51 = new Martini();

					 if(!get)
					 {
						if((filter51 != null) && (!filter51.Equals(filter)))
						{
							filter51.Dispose();
							filter51 = null;
						}

						filter51 = (Martini)filter;
					 }

					 return filter51;
				}
				// Effect 227 is held in filter52, a NeonArt.
				case 227:
				{
					 if(get && (filter52 == null))
						filter52 = new NeonArt();

					 if(!get)
					 {
						if((filter52 != null) && (!filter52.Equals(filter)))
						{
							filter52.Dispose();
							filter52 = null;
						}

						filter52 = (NeonArt)filter;
					 }

					 return filter52;
				}
				// Effect 228 is held in filter53, a NeonGlow2. Values 229 to 231 are not mapped.
				case 228:
				{
					 if(get && (filter53 == null))
						filter53 = new NeonGlow2();

					 if(!get)
					 {
						if((filter53 != null) && (!filter53.Equals(filter)))
						{
							filter53.Dispose();
							filter53 = null;
						}

						filter53 = (NeonGlow2)filter;
					 }

					 return filter53;
				}
				// Effect 232 is held in filter54.
				case 232:
				{
					 if(get && (filter54 == null))
						filter54 = new Lichtenstein();

					 if(!get)
					 {
						if((filter54 != null) && (!filter54.Equals(filter)))
						{
							filter54.Dispose();
							filter54 = null;
						}

						filter54 = (Lichtenstein)filter;
					 }

					 return filter54;
				}
				// Effect 233 is held in filter55, an EndlessSummer. Values 234 and 235 are not
				// mapped.
				case 233:
				{
					 if(get && (filter55 == null))
						filter55 = new EndlessSummer();

					 if(!get)
					 {
						if((filter55 != null) && (!filter55.Equals(filter)))
						{
							filter55.Dispose();
							filter55 = null;
						}

						filter55 = (EndlessSummer)filter;
					 }

					 return filter55;
				}
				// Effect 236 is held in filter56.
				case 236:
				{
					 if(get && (filter56 == null))
						filter56 = new YesWeCan();

					 if(!get)
					 {
						if((filter56 != null) && (!filter56.Equals(filter)))
						{
							filter56.Dispose();
							filter56 = null;
						}

						filter56 = (YesWeCan)filter;
					 }

					 return filter56;
				}
				// Effect 237 is held in filter57, a ClearImage built with the effect value. The
				// next mapped value is 286.
				case 237:
				{
					 if(get && (filter57 == null))
						filter57 = new ClearImage(effectType);

					 if(!get)
					 {
						if((filter57 != null) && (!filter57.Equals(filter)))
						{
							filter57.Dispose();
							filter57 = null;
						}

						filter57 = (ClearImage)filter;
					 }

					 return filter57;
				}
				// Effect 286 is held in filter58, a RedEyeRemoval. Values 287 to 316 are not
				// mapped.
				case 286:
				{
					 if(get && (filter58 == null))
						filter58 = new RedEyeRemoval();

					 if(!get)
					 {
						if((filter58 != null) && (!filter58.Equals(filter)))
						{
							filter58.Dispose();
							filter58 = null;
						}

						filter58 = (RedEyeRemoval)filter;
					 }

					 return filter58;
				}
				// Effect 317 is held in filter59, an AddNoise.
				case 317:
				{
					 if(get && (filter59 == null))
						filter59 = new AddNoise();

					 if(!get)
					 {
						if((filter59 != null) && (!filter59.Equals(filter)))
						{
							filter59.Dispose();
							filter59 = null;
						}

						filter59 = (AddNoise)filter;
					 }

					 return filter59;
				}
				// Effect 318 is held in filter60, a Despeckle.
				case 318:
				{
					 if(get && (filter60 == null))
						filter60 = new Despeckle();

					 if(!get)
					 {
						if((filter60 != null) && (!filter60.Equals(filter)))
						{
							filter60.Dispose();
							filter60 = null;
						}

						filter60 = (Despeckle)filter;
					 }

					 return filter60;
				}
				// Effect 319 is held in filter61, an EdgePreservingBlur.
				case 319:
				{
					 if(get && (filter61 == null))
						filter61 = new EdgePreservingBlur();

					 if(!get)
					 {
						if((filter61 != null) && (!filter61.Equals(filter)))
						{
							filter61.Dispose();
							filter61 = null;
						}

						filter61 = (EdgePreservingBlur)filter;
					 }

					 return filter61;
				}
				// Effect 320 is held in filter62, a Median.
				case 320:
				{
					 if(get && (filter62 == null))
						filter62 = new Median();

					 if(!get)
					 {
						if((filter62 != null) && (!filter62.Equals(filter)))
						{
							filter62.Dispose();
							filter62 = null;
						}

						filter62 = (Median)filter;
					 }

					 return filter62;
				}
				// Effect 321 is held in filter63, a ChannelFiltering. Values 322 to 328 are not
				// mapped.
				case 321:
				{
					 if(get && (filter63 == null))
						filter63 = new ChannelFiltering();

					 if(!get)
					 {
						if((filter63 != null) && (!filter63.Equals(filter)))
						{
							filter63.Dispose();
							filter63 = null;
						}

						filter63 = (ChannelFiltering)filter;
					 }

					 return filter63;
				}
				// Effect 329 is held in filter64, the first ChannelFilter slot. The values 329,
				// 330, 332, 334, 335 and 336 each get a separate ChannelFilter built with their
				// own value.
				case 329:
				{
					 if(get && (filter64 == null))
						filter64 = new ChannelFilter(effectType);

					 if(!get)
					 {
						if((filter64 != null) && (!filter64.Equals(filter)))
						{
							filter64.Dispose();
							filter64 = null;
						}

						// Any ChannelFilter passes this cast, so an instance built for a different
						// channel value can be stored here.
						filter64 = (ChannelFilter)filter;
					 }

					 return filter64;
				}
				// Effect 330 is held in filter65, a ChannelFilter built with 330.
				case 330:
				{
					 if(get && (filter65 == null))
						filter65 = new ChannelFilter(effectType);

					 if(!get)
					 {
						if((filter65 != null) && (!filter65.Equals(filter)))
						{
							filter65.Dispose();
							filter65 = null;
						}

						filter65 = (ChannelFilter)filter;
					 }

					 return filter65;
				}
				// Effect 331 is held in filter66, the second MCGradient, even though it sits
				// inside the ChannelFilter run.
				case 331:
				{
					 if(get && (filter66 == null))
						filter66 = new MCGradient(effectType);

					 if(!get)
					 {
						if((filter66 != null) && (!filter66.Equals(filter)))
						{
							filter66.Dispose();
							filter66 = null;
						}

						filter66 = (MCGradient)filter;
					 }

					 return filter66;
				}
				// Effect 332 is held in filter67, a ChannelFilter built with 332.
				case 332:
				{
					 if(get && (filter67 == null))
						filter67 = new ChannelFilter(effectType);

					 if(!get)
					 {
						if((filter67 != null) && (!filter67.Equals(filter)))
						{
							filter67.Dispose();
							filter67 = null;
						}

						filter67 = (ChannelFilter)filter;
					 }

					 return filter67;
				}
				// Effect 333 is held in filter68, a Hue built with no arguments.
				case 333:
				{
					 if(get && (filter68 == null))
						filter68 = new Hue();

					 if(!get)
					 {
						if((filter68 != null) && (!filter68.Equals(filter)))
						{
							filter68.Dispose();
							filter68 = null;
						}

						filter68 = (Hue)filter;
					 }

					 return filter68;
				}
				// Effect 334 is held in filter69, a ChannelFilter built with 334.
				case 334:
				{
					 if(get && (filter69 == null))
						filter69 = new ChannelFilter(effectType);

					 if(!get)
					 {
						if((filter69 != null) && (!filter69.Equals(filter)))
						{
							filter69.Dispose();
							filter69 = null;
						}

						filter69 = (ChannelFilter)filter;
					 }

					 return filter69;
				}
				// Effect 335 is held in filter70, a ChannelFilter built with 335.
				case 335:
				{
					 if(get && (filter70 == null))
						filter70 = new ChannelFilter(effectType);

					 if(!get)
					 {
						if((filter70 != null) && (!filter70.Equals(filter)))
						{
							filter70.Dispose();
							filter70 = null;
						}

						filter70 = (ChannelFilter)filter;
					 }

					 return filter70;
				}
				// Effect 336 is held in filter71, the last ChannelFilter.
				case 336:
				{
					 if(get && (filter71 == null))
						filter71 = new ChannelFilter(effectType);

					 if(!get)
					 {
						if((filter71 != null) && (!filter71.Equals(filter)))
						{
							filter71.Dispose();
							filter71 = null;
						}

						filter71 = (ChannelFilter)filter;
					 }

					 return filter71;
				}
				// Effect 337 is held in filter72, a BevelEdges.
				case 337:
				{
					 if(get && (filter72 == null))
						filter72 = new BevelEdges();

					 if(!get)
					 {
						if((filter72 != null) && (!filter72.Equals(filter)))
						{
							filter72.Dispose();
							filter72 = null;
						}

						filter72 = (BevelEdges)filter;
					 }

					 return filter72;
				}
				// Effect 338 is held in filter73, a Cube.
				case 338:
				{
					 if(get && (filter73 == null))
						filter73 = new Cube();

					 if(!get)
					 {
						if((filter73 != null) && (!filter73.Equals(filter)))
						{
							filter73.Dispose();
							filter73 = null;
						}

						filter73 = (Cube)filter;
					 }

					 return filter73;
				}
				// Effect 339 is held in filter74, a MapImage.
				case 339:
				{
					 if(get && (filter74 == null))
						filter74 = new MapImage();

					 if(!get)
					 {
						if((filter74 != null) && (!filter74.Equals(filter)))
						{
							filter74.Dispose();
							filter74 = null;
						}

						filter74 = (MapImage)filter;
					 }

					 return filter74;
				}
				// Effect 340 is held in filter75, a Photobend.
				case 340:
				{
					 if(get && (filter75 == null))
						filter75 = new Photobend();

					 if(!get)
					 {
						if((filter75 != null) && (!filter75.Equals(filter)))
						{
							filter75.Dispose();
							filter75 = null;
						}

						filter75 = (Photobend)filter;
					 }

					 return filter75;
				}
				// Effect 341 is held in filter76, a Photofold. Value 342 is not mapped.
				case 341:
				{
					 if(get && (filter76 == null))
						filter76 = new Photofold();

					 if(!get)
					 {
						if((filter76 != null) && (!filter76.Equals(filter)))
						{
							filter76.Dispose();
							filter76 = null;
						}

						filter76 = (Photofold)filter;
					 }

					 return filter76;
				}
				// Effect 343 is held in filter77, a BlackPencil.
				case 343:
				{
					 if(get && (filter77 == null))
						filter77 = new BlackPencil();

					 if(!get)
					 {
						if((filter77 != null) && (!filter77.Equals(filter)))
						{
							filter77.Dispose();
							filter77 = null;
						}

						filter77 = (BlackPencil)filter;
					 }

					 return filter77;
				}
				// Effect 344 is held in filter78, the first of seven slots of one class (344, 345
				// and 652 to 656). Each is built with its own value.
				case 344:
				{
					 if(get && (filter78 == null))
						filter78 = new TomSlaughter(effectType);

					 if(!get)
					 {
						if((filter78 != null) && (!filter78.Equals(filter)))
						{
							filter78.Dispose();
							filter78 = null;
						}

						filter78 = (TomSlaughter)filter;
					 }

					 return filter78;
				}
				// Effect 345 is held in filter79, built with 345.
				case 345:
				{
					 if(get && (filter79 == null))
						filter79 = new TomSlaughter(effectType);

					 if(!get)
					 {
						if((filter79 != null) && (!filter79.Equals(filter)))
						{
							filter79.Dispose();
							filter79 = null;
						}

						filter79 = (TomSlaughter)filter;
					 }

					 return filter79;
				}
				// Effect 346 is held in filter80, a ColorAccent.
				case 346:
				{
					 if(get && (filter80 == null))
						filter80 = new ColorAccent();

					 if(!get)
					 {
						if((filter80 != null) && (!filter80.Equals(filter)))
						{
							filter80.Dispose();
							filter80 = null;
						}

						filter80 = (ColorAccent)filter;
					 }

					 return filter80;
				}
				// Effect 347 is held in filter81, a DiscoLights.
				case 347:
				{
					 if(get && (filter81 == null))
						filter81 = new DiscoLights();

					 if(!get)
					 {
						if((filter81 != null) && (!filter81.Equals(filter)))
						{
							filter81.Dispose();
							filter81 = null;
						}

						filter81 = (DiscoLights)filter;
					 }

					 return filter81;
				}
				// Effect 348 is held in filter82, the second UnsharpMask, built with 348.
				case 348:
				{
					 if(get && (filter82 == null))
						filter82 = new UnsharpMask(effectType);

					 if(!get)
					 {
						if((filter82 != null) && (!filter82.Equals(filter)))
						{
							filter82.Dispose();
							filter82 = null;
						}

						filter82 = (UnsharpMask)filter;
					 }

					 return filter82;
				}
				// Effect 349 is held in filter83, a Graffiti.
				case 349:
				{
					 if(get && (filter83 == null))
						filter83 = new Graffiti();

					 if(!get)
					 {
						if((filter83 != null) && (!filter83.Equals(filter)))
						{
							filter83.Dispose();
							filter83 = null;
						}

						filter83 = (Graffiti)filter;
					 }

					 return filter83;
				}
				// Effect 350 is held in filter84, the third UnsharpMask, built with 350.
				case 350:
				{
					 if(get && (filter84 == null))
						filter84 = new UnsharpMask(effectType);

					 if(!get)
					 {
						if((filter84 != null) && (!filter84.Equals(filter)))
						{
							filter84.Dispose();
							filter84 = null;
						}

						filter84 = (UnsharpMask)filter;
					 }

					 return filter84;
				}
				// Effect 351 is held in filter85, a PhotoMosaicSimple.
				case 351:
				{
					 if(get && (filter85 == null))
						filter85 = new PhotoMosaicSimple();

					 if(!get)
					 {
						if((filter85 != null) && (!filter85.Equals(filter)))
						{
							filter85.Dispose();
							filter85 = null;
						}

						filter85 = (PhotoMosaicSimple)filter;
					 }

					 return filter85;
				}
				// Effect 352 is held in filter86, a Posterize.
				case 352:
				{
					 if(get && (filter86 == null))
						filter86 = new Posterize();

					 if(!get)
					 {
						if((filter86 != null) && (!filter86.Equals(filter)))
						{
							filter86.Dispose();
							filter86 = null;
						}

						filter86 = (Posterize)filter;
					 }

					 return filter86;
				}
				// Effect 353 is held in filter87, a Psychedelic.
				case 353:
				{
					 if(get && (filter87 == null))
						filter87 = new Psychedelic();

					 if(!get)
					 {
						if((filter87 != null) && (!filter87.Equals(filter)))
						{
							filter87.Dispose();
							filter87 = null;
						}

						filter87 = (Psychedelic)filter;
					 }

					 return filter87;
				}
				// Effect 354 is held in filter88, a Sketch.
				case 354:
				{
					 if(get && (filter88 == null))
						filter88 = new Sketch();

					 if(!get)
					 {
						if((filter88 != null) && (!filter88.Equals(filter)))
						{
							filter88.Dispose();
							filter88 = null;
						}

						filter88 = (Sketch)filter;
					 }

					 return filter88;
				}
				// Effect 355 is held in filter89, a Solarize.
				case 355:
				{
					 if(get && (filter89 == null))
						filter89 = new Solarize();

					 if(!get)
					 {
						if((filter89 != null) && (!filter89.Equals(filter)))
						{
							filter89.Dispose();
							filter89 = null;
						}

						filter89 = (Solarize)filter;
					 }

					 return filter89;
				}
				// Effect 356 is held in filter90, a StainedGlass.
				case 356:
				{
					 if(get && (filter90 == null))
						filter90 = new StainedGlass();

					 if(!get)
					 {
						if((filter90 != null) && (!filter90.Equals(filter)))
						{
							filter90.Dispose();
							filter90 = null;
						}

						filter90 = (StainedGlass)filter;
					 }

					 return filter90;
				}
				// Effect 357 is held in filter91, a StreetArtStencil.
				case 357:
				{
					 if(get && (filter91 == null))
						filter91 = new StreetArtStencil();

					 if(!get)
					 {
						if((filter91 != null) && (!filter91.Equals(filter)))
						{
							filter91.Dispose();
							filter91 = null;
						}

						filter91 = (StreetArtStencil)filter;
					 }

					 return filter91;
				}
				// Effect 358 is held in filter92, a ThresholdLines, which is separate from
				// Threshold at 561.
				case 358:
				{
					 if(get && (filter92 == null))
						filter92 = new ThresholdLines();

					 if(!get)
					 {
						if((filter92 != null) && (!filter92.Equals(filter)))
						{
							filter92.Dispose();
							filter92 = null;
						}

						filter92 = (ThresholdLines)filter;
					 }

					 return filter92;
				}
				// Effect 359 is held in filter93, an UrbanInk.
				case 359:
				{
					 if(get && (filter93 == null))
						filter93 = new UrbanInk();

					 if(!get)
					 {
						if((filter93 != null) && (!filter93.Equals(filter)))
						{
							filter93.Dispose();
							filter93 = null;
						}

						filter93 = (UrbanInk)filter;
					 }

					 return filter93;
				}
				// Effect 360 is held in filter94, a Correlation built with the effect value. It is
				// the only slot of that class.
				case 360:
				{
					 if(get && (filter94 == null))
						filter94 = new Correlation(effectType);

					 if(!get)
					 {
						if((filter94 != null) && (!filter94.Equals(filter)))
						{
							filter94.Dispose();
							filter94 = null;
						}

						filter94 = (Correlation)filter;
					 }

					 return filter94;
				}
				// Effect 361 is held in filter95, a MotionBlur.
				case 361:
				{
					 if(get && (filter95 == null))
						filter95 = new MotionBlur();

					 if(!get)
					 {
						if((filter95 != null) && (!filter95.Equals(filter)))
						{
							filter95.Dispose();
							filter95 = null;
						}

						filter95 = (MotionBlur)filter;
					 }

					 return filter95;
				}
				// Effect 362 is held in filter96, a RadialBlur.
				case 362:
				{
					 if(get && (filter96 == null))
						filter96 = new RadialBlur();

					 if(!get)
					 {
						if((filter96 != null) && (!filter96.Equals(filter)))
						{
							filter96.Dispose();
							filter96 = null;
						}

						filter96 = (RadialBlur)filter;
					 }

					 return filter96;
				}
				// Effect 363 is held in filter97, a SpinBlur.
				case 363:
				{
					 if(get && (filter97 == null))
						filter97 = new SpinBlur();

					 if(!get)
					 {
						if((filter97 != null) && (!filter97.Equals(filter)))
						{
							filter97.Dispose();
							filter97 = null;
						}

						filter97 = (SpinBlur)filter;
					 }

					 return filter97;
				}
				// Effect 364 is held in filter98, a ZoomBlur.
				case 364:
				{
					 if(get && (filter98 == null))
						filter98 = new ZoomBlur();

					 if(!get)
					 {
						if((filter98 != null) && (!filter98.Equals(filter)))
						{
							filter98.Dispose();
							filter98 = null;
						}

						filter98 = (ZoomBlur)filter;
					 }

					 return filter98;
				}
				// Effect 365 is held in filter99, the first of ten slots of one class (365, 479 to
				// 483 and 485 to 488). Each is built with its own value. Values 366 to 372 are not
				// mapped.
				case 365:
				{
					 if(get && (filter99 == null))
						filter99 = new Polaroid(effectType);

					 if(!get)
					 {
						if((filter99 != null) && (!filter99.Equals(filter)))
						{
							filter99.Dispose();
							filter99 = null;
						}

						filter99 = (Polaroid)filter;
					 }

					 return filter99;
				}
				// Effect 373 is held in filter100, a Grayscale. Value 374 is not mapped.
				case 373:
				{
					 if(get && (filter100 == null))
						filter100 = new Grayscale();

					 if(!get)
					 {
						if((filter100 != null) && (!filter100.Equals(filter)))
						{
							filter100.Dispose();
							filter100 = null;
						}

						filter100 = (Grayscale)filter;
					 }

					 return filter100;
				}
				// Effect 375 is held in filter101, the first of two slots of one class, with 376
				// in filter102.
				case 375:
				{
					 if(get && (filter101 == null))
						filter101 = new Holga(effectType);

					 if(!get)
					 {
						if((filter101 != null) && (!filter101.Equals(filter)))
						{
							filter101.Dispose();
							filter101 = null;
						}

						filter101 = (Holga)filter;
					 }

					 return filter101;
				}
				// Effect 376 is held in filter102, built with 376.
				case 376:
				{
					 if(get && (filter102 == null))
						filter102 = new Holga(effectType);

					 if(!get)
					 {
						if((filter102 != null) && (!filter102.Equals(filter)))
						{
							filter102.Dispose();
							filter102 = null;
						}

						filter102 = (Holga)filter;
					 }

					 return filter102;
				}
				// Effect 377 is held in filter103, an Invert.
				case 377:
				{
					 if(get && (filter103 == null))
						filter103 = new Invert();

					 if(!get)
					 {
						if((filter103 != null) && (!filter103.Equals(filter)))
						{
							filter103.Dispose();
							filter103 = null;
						}

						filter103 = (Invert)filter;
					 }

					 return filter103;
				}
				// Effect 378 is held in filter104, an InvertLuminance, which has its own slot
				// apart from Invert.
				case 378:
				{
					 if(get && (filter104 == null))
						filter104 = new InvertLuminance();

					 if(!get)
					 {
						if((filter104 != null) && (!filter104.Equals(filter)))
						{
							filter104.Dispose();
							filter104 = null;
						}

						filter104 = (InvertLuminance)filter;
					 }

					 return filter104;
				}
				// Effect 379 is held in filter105, a ReduceColors.
				case 379:
				{
					 if(get && (filter105 == null))
						filter105 = new ReduceColors();

					 if(!get)
					 {
						if((filter105 != null) && (!filter105.Equals(filter)))
						{
							filter105.Dispose();
							filter105 = null;
						}

						filter105 = (ReduceColors)filter;
					 }

					 return filter105;
				}
				// Effect 380 is held in filter106, a ReplaceColor.
				case 380:
				{
					 if(get && (filter106 == null))
						filter106 = new ReplaceColor();

					 if(!get)
					 {
						if((filter106 != null) && (!filter106.Equals(filter)))
						{
							filter106.Dispose();
							filter106 = null;
						}

						filter106 = (ReplaceColor)filter;
					 }

					 return filter106;
				}
				// Effect 381 is held in filter107, the first of six RotateChannels slots (381 and
				// 793 to 797). Each is built with its own value.
				case 381:
				{
					 if(get && (filter107 == null))
						filter107 = new RotateChannels(effectType);

					 if(!get)
					 {
						if((filter107 != null) && (!filter107.Equals(filter)))
						{
							filter107.Dispose();
							filter107 = null;
						}

						filter107 = (RotateChannels)filter;
					 }

					 return filter107;
				}
				// Effect 382 is held in filter108, a Sepia. Value 383 is not mapped.
				case 382:
				{
					 if(get && (filter108 == null))
						filter108 = new Sepia();

					 if(!get)
					 {
						if((filter108 != null) && (!filter108.Equals(filter)))
						{
							filter108.Dispose();
							filter108 = null;
						}

						filter108 = (Sepia)filter;
					 }

					 return filter108;
				}
				// Effect 384 is held in filter109, a BrickWall.
				case 384:
				{
					 if(get && (filter109 == null))
						filter109 = new BrickWall();

					 if(!get)
					 {
						if((filter109 != null) && (!filter109.Equals(filter)))
						{
							filter109.Dispose();
							filter109 = null;
						}

						filter109 = (BrickWall)filter;
					 }

					 return filter109;
				}
				// Effect 385 is held in filter110, a Checkerboard.
				case 385:
				{
					 if(get && (filter110 == null))
						filter110 = new Checkerboard();

					 if(!get)
					 {
						if((filter110 != null) && (!filter110.Equals(filter)))
						{
							filter110.Dispose();
							filter110 = null;
						}

						filter110 = (Checkerboard)filter;
					 }

					 return filter110;
				}
				// Effect 386 is held in filter111, the first of four RenderWaves slots (386, 390,
				// 394, 402). Each is built with its own value.
				case 386:
				{
					 if(get && (filter111 == null))
						filter111 = new RenderWaves(effectType);

					 if(!get)
					 {
						if((filter111 != null) && (!filter111.Equals(filter)))
						{
							filter111.Dispose();
							filter111 = null;
						}

						filter111 = (RenderWaves)filter;
					 }

					 return filter111;
				}
				// Effect 387 is held in filter112, a ColoredCircles.
				case 387:
				{
					 if(get && (filter112 == null))
						filter112 = new ColoredCircles();

					 if(!get)
					 {
						if((filter112 != null) && (!filter112.Equals(filter)))
						{
							filter112.Dispose();
							filter112 = null;
						}

						filter112 = (ColoredCircles)filter;
					 }

					 return filter112;
				}
				// Effect 388 is held in filter113, a Fifties.
				case 388:
				{
					 if(get && (filter113 == null))
						filter113 = new Fifties();

					 if(!get)
					 {
						if((filter113 != null) && (!filter113.Equals(filter)))
						{
							filter113.Dispose();
							filter113 = null;
						}

						filter113 = (Fifties)filter;
					 }

					 return filter113;
				}
				// Effect 389 is held in filter114, a Honeycomb.
				case 389:
				{
					 if(get && (filter114 == null))
						filter114 = new Honeycomb();

					 if(!get)
					 {
						if((filter114 != null) && (!filter114.Equals(filter)))
						{
							filter114.Dispose();
							filter114 = null;
						}

						filter114 = (Honeycomb)filter;
					 }

					 return filter114;
				}
				// Effect 390 is held in filter115, the second RenderWaves, built with 390.
				case 390:
				{
					 if(get && (filter115 == null))
						filter115 = new RenderWaves(effectType);

					 if(!get)
					 {
						if((filter115 != null) && (!filter115.Equals(filter)))
						{
							filter115.Dispose();
							filter115 = null;
						}

						filter115 = (RenderWaves)filter;
					 }

					 return filter115;
				}
				// Effect 391 is held in filter116, a Maze, separate from the maze classes at 461
				// to 464.
				case 391:
				{
					 if(get && (filter116 == null))
						filter116 = new Maze();

					 if(!get)
					 {
						if((filter116 != null) && (!filter116.Equals(filter)))
						{
							filter116.Dispose();
							filter116 = null;
						}

						filter116 = (Maze)filter;
					 }

					 return filter116;
				}
				// Effect 392 is held in filter117, a RandomSizedDots.
				case 392:
				{
					 if(get && (filter117 == null))
						filter117 = new RandomSizedDots();

					 if(!get)
					 {
						if((filter117 != null) && (!filter117.Equals(filter)))
						{
							filter117.Dispose();
							filter117 = null;
						}

						filter117 = (RandomSizedDots)filter;
					 }

					 return filter117;
				}
				// Effect 393 is held in filter118, a Rays.
				case 393:
				{
					 if(get && (filter118 == null))
						filter118 = new Rays();

					 if(!get)
					 {
						if((filter118 != null) && (!filter118.Equals(filter)))
						{
							filter118.Dispose();
							filter118 = null;
						}

						filter118 = (Rays)filter;
					 }

					 return filter118;
				}
				// Effect 394 is held in filter119, the third RenderWaves, built with 394.
				case 394:
				{
					 if(get && (filter119 == null))
						filter119 = new RenderWaves(effectType);

					 if(!get)
					 {
						if((filter119 != null) && (!filter119.Equals(filter)))
						{
							filter119.Dispose();
							filter119 = null;
						}

						filter119 = (RenderWaves)filter;
					 }

					 return filter119;
				}
				// Effect 395 is held in filter120, a RetroCircles built with no arguments.
				case 395:
				{
					 if(get && (filter120 == null))
						filter120 = new RetroCircles();

					 if(!get)
					 {
						if((filter120 != null) && (!filter120.Equals(filter)))
						{
							filter120.Dispose();
							filter120 = null;
						}

						filter120 = (RetroCircles)filter;
					 }

					 return filter120;
				}
				// Effect 396 is held in filter121, a RetroPopCircles built with 396. Effect 397
				// has its own instance.
				case 396:
				{
					 if(get && (filter121 == null))
						filter121 = new RetroPopCircles(effectType);

					 if(!get)
					 {
						if((filter121 != null) && (!filter121.Equals(filter)))
						{
							filter121.Dispose();
							filter121 = null;
						}

						filter121 = (RetroPopCircles)filter;
					 }

					 return filter121;
				}
				// Effect 397 is held in filter122, a second RetroPopCircles built with 397.
				case 397:
				{
					 if(get && (filter122 == null))
						filter122 = new RetroPopCircles(effectType);

					 if(!get)
					 {
						if((filter122 != null) && (!filter122.Equals(filter)))
						{
							filter122.Dispose();
							filter122 = null;
						}

						filter122 = (RetroPopCircles)filter;
					 }

					 return filter122;
				}
				// Effect 398 is held in filter123, a RetroPopSquares, which takes no effect value,
				// unlike RetroPopCircles.
				case 398:
				{
					 if(get && (filter123 == null))
						filter123 = new RetroPopSquares();

					 if(!get)
					 {
						if((filter123 != null) && (!filter123.Equals(filter)))
						{
							filter123.Dispose();
							filter123 = null;
						}

						filter123 = (RetroPopSquares)filter;
					 }

					 return filter123;
				}
				// Effect 399 is held in filter124, a RetroSquares.
				case 399:
				{
					 if(get && (filter124 == null))
						filter124 = new RetroSquares();

					 if(!get)
					 {
						if((filter124 != null) && (!filter124.Equals(filter)))
						{
							filter124.Dispose();
							filter124 = null;
						}

						filter124 = (RetroSquares)filter;
					 }

					 return filter124;
				}
				// Effect 400 is held in filter125, a TechnoDots built with 400. The same class
				// serves 555 from filter261.
				case 400:
				{
					 if(get && (filter125 == null))
						filter125 = new TechnoDots(effectType);

					 if(!get)
					 {
						if((filter125 != null) && (!filter125.Equals(filter)))
						{
							filter125.Dispose();
							filter125 = null;
						}

						filter125 = (TechnoDots)filter;
					 }

					 return filter125;
				}
				// Effect 401 is held in filter126, a TechnoSquares built with 401. The same class
				// serves 559 from filter263.
				case 401:
				{
					 if(get && (filter126 == null))
						filter126 = new TechnoSquares(effectType);

					 if(!get)
					 {
						if((filter126 != null) && (!filter126.Equals(filter)))
						{
							filter126.Dispose();
							filter126 = null;
						}

						filter126 = (TechnoSquares)filter;
					 }

					 return filter126;
				}
				// Effect 402 is held in filter127, the fourth and last RenderWaves.
				case 402:
				{
					 if(get && (filter127 == null))
						filter127 = new RenderWaves(effectType);

					 if(!get)
					 {
						if((filter127 != null) && (!filter127.Equals(filter)))
						{
							filter127.Dispose();
							filter127 = null;
						}

						filter127 = (RenderWaves)filter;
					 }

					 return filter127;
				}
				// Effect 403 is held in filter128, a BendImage. Values 403 to 427 run with no
				// gaps.
				case 403:
				{
					 if(get && (filter128 == null))
						filter128 = new BendImage();

					 if(!get)
					 {
						if((filter128 != null) && (!filter128.Equals(filter)))
						{
							filter128.Dispose();
							filter128 = null;
						}

						filter128 = (BendImage)filter;
					 }

					 return filter128;
				}
				// Effect 404 is held in filter129, a Bulge.
				case 404:
				{
					 if(get && (filter129 == null))
						filter129 = new Bulge();

					 if(!get)
					 {
						if((filter129 != null) && (!filter129.Equals(filter)))
						{
							filter129.Dispose();
							filter129 = null;
						}

						filter129 = (Bulge)filter;
					 }

					 return filter129;
				}
				// Effect 405 is held in filter130, a CurledPage.
				case 405:
				{
					 if(get && (filter130 == null))
						filter130 = new CurledPage();

					 if(!get)
					 {
						if((filter130 != null) && (!filter130.Equals(filter)))
						{
							filter130.Dispose();
							filter130 = null;
						}

						filter130 = (CurledPage)filter;
					 }

					 return filter130;
				}
				// Effect 406 is held in filter131, a Curls.
				case 406:
				{
					 if(get && (filter131 == null))
						filter131 = new Curls();

					 if(!get)
					 {
						if((filter131 != null) && (!filter131.Equals(filter)))
						{
							filter131.Dispose();
							filter131 = null;
						}

						filter131 = (Curls)filter;
					 }

					 return filter131;
				}
				// Effect 407 is held in filter132, a DistortFlag, which is a separate class from
				// Flags at 430 and 431.
				case 407:
				{
					 if(get && (filter132 == null))
						filter132 = new DistortFlag();

					 if(!get)
					 {
						if((filter132 != null) && (!filter132.Equals(filter)))
						{
							filter132.Dispose();
							filter132 = null;
						}

						filter132 = (DistortFlag)filter;
					 }

					 return filter132;
				}
				// Effect 408 is held in filter133, a Fold.
				case 408:
				{
					 if(get && (filter133 == null))
						filter133 = new Fold();

					 if(!get)
					 {
						if((filter133 != null) && (!filter133.Equals(filter)))
						{
							filter133.Dispose();
							filter133 = null;
						}

						filter133 = (Fold)filter;
					 }

					 return filter133;
				}
				// Effect 409 is held in filter134, a Glass, separate from BrokenGlass and
				// FrostedGlass later on.
				case 409:
				{
					 if(get && (filter134 == null))
						filter134 = new Glass();

					 if(!get)
					 {
						if((filter134 != null) && (!filter134.Equals(filter)))
						{
							filter134.Dispose();
							filter134 = null;
						}

						filter134 = (Glass)filter;
					 }

					 return filter134;
				}
				// Effect 410 is held in filter135, an InsideOut.
				case 410:
				{
					 if(get && (filter135 == null))
						filter135 = new InsideOut();

					 if(!get)
					 {
						if((filter135 != null) && (!filter135.Equals(filter)))
						{
							filter135.Dispose();
							filter135 = null;
						}

						filter135 = (InsideOut)filter;
					 }

					 return filter135;
				}
				// Effect 411 is held in filter136, a Pixelate.
				case 411:
				{
					 if(get && (filter136 == null))
						filter136 = new Pixelate();

					 if(!get)
					 {
						if((filter136 != null) && (!filter136.Equals(filter)))
						{
							filter136.Dispose();
							filter136 = null;
						}

						filter136 = (Pixelate)filter;
					 }

					 return filter136;
				}
				// Effect 412 is held in filter137, a PolarCoordinates.
				case 412:
				{
					 if(get && (filter137 == null))
						filter137 = new PolarCoordinates();

					 if(!get)
					 {
						if((filter137 != null) && (!filter137.Equals(filter)))
						{
							filter137.Dispose();
							filter137 = null;
						}

						filter137 = (PolarCoordinates)filter;
					 }

					 return filter137;
				}
				// Effect 413 is held in filter138, a PolarInversion.
				case 413:
				{
					 if(get && (filter138 == null))
						filter138 = new PolarInversion();

					 if(!get)
					 {
						if((filter138 != null) && (!filter138.Equals(filter)))
						{
							filter138.Dispose();
							filter138 = null;
						}

						filter138 = (PolarInversion)filter;
					 }

					 return filter138;
				}
				// Effect 414 is held in filter139, a Ripple.
				case 414:
				{
					 if(get && (filter139 == null))
						filter139 = new Ripple();

					 if(!get)
					 {
						if((filter139 != null) && (!filter139.Equals(filter)))
						{
							filter139.Dispose();
							filter139 = null;
						}

						filter139 = (Ripple)filter;
					 }

					 return filter139;
				}
				// Effect 415 is held in filter140, a Shift.
				case 415:
				{
					 if(get && (filter140 == null))
						filter140 = new Shift();

					 if(!get)
					 {
						if((filter140 != null) && (!filter140.Equals(filter)))
						{
							filter140.Dispose();
							filter140 = null;
						}

						filter140 = (Shift)filter;
					 }

					 return filter140;
				}
				// Effect 416 is held in filter141, a Skew.
				case 416:
				{
					 if(get && (filter141 == null))
						filter141 = new Skew();

					 if(!get)
					 {
						if((filter141 != null) && (!filter141.Equals(filter)))
						{
							filter141.Dispose();
							filter141 = null;
						}

						filter141 = (Skew)filter;
					 }

					 return filter141;
				}
				// Effect 417 is held in filter142, a Sphere.
				case 417:
				{
					 if(get && (filter142 == null))
						filter142 = new Sphere();

					 if(!get)
					 {
						if((filter142 != null) && (!filter142.Equals(filter)))
						{
							filter142.Dispose();
							filter142 = null;
						}

						filter142 = (Sphere)filter;
					 }

					 return filter142;
				}
				// Effect 418 is held in filter143, a Swirl.
				case 418:
				{
					 if(get && (filter143 == null))
						filter143 = new Swirl();

					 if(!get)
					 {
						if((filter143 != null) && (!filter143.Equals(filter)))
						{
							filter143.Dispose();
							filter143 = null;
						}

						filter143 = (Swirl)filter;
					 }

					 return filter143;
				}
				// Effect 419 is held in filter144, a TimeWarp.
				case 419:
				{
					 if(get && (filter144 == null))
						filter144 = new TimeWarp();

					 if(!get)
					 {
						if((filter144 != null) && (!filter144.Equals(filter)))
						{
							filter144.Dispose();
							filter144 = null;
						}

						filter144 = (TimeWarp)filter;
					 }

					 return filter144;
				}
				// Effect 420 is held in filter145, a Twist.
				case 420:
				{
					 if(get && (filter145 == null))
						filter145 = new Twist();

					 if(!get)
					 {
						if((filter145 != null) && (!filter145.Equals(filter)))
						{
							filter145.Dispose();
							filter145 = null;
						}

						filter145 = (Twist)filter;
					 }

					 return filter145;
				}
				// Effect 421 is held in filter146, a Waves, which is not one of the RenderWaves
				// slots.
				case 421:
				{
					 if(get && (filter146 == null))
						filter146 = new Waves();

					 if(!get)
					 {
						if((filter146 != null) && (!filter146.Equals(filter)))
						{
							filter146.Dispose();
							filter146 = null;
						}

						filter146 = (Waves)filter;
					 }

					 return filter146;
				}
				// Effect 422 is held in filter147, a Contour.
				case 422:
				{
					 if(get && (filter147 == null))
						filter147 = new Contour();

					 if(!get)
					 {
						if((filter147 != null) && (!filter147.Equals(filter)))
						{
							filter147.Dispose();
							filter147 = null;
						}

						filter147 = (Contour)filter;
					 }

					 return filter147;
				}
				// Effect 423 is held in filter148, a GlowingEdges.
				case 423:
				{
					 if(get && (filter148 == null))
						filter148 = new GlowingEdges();

					 if(!get)
					 {
						if((filter148 != null) && (!filter148.Equals(filter)))
						{
							filter148.Dispose();
							filter148 = null;
						}

						filter148 = (GlowingEdges)filter;
					 }

					 return filter148;
				}
				// Effect 424 is held in filter149, a Laplace.
				case 424:
				{
					 if(get && (filter149 == null))
						filter149 = new Laplace();

					 if(!get)
					 {
						if((filter149 != null) && (!filter149.Equals(filter)))
						{
							filter149.Dispose();
							filter149 = null;
						}

						filter149 = (Laplace)filter;
					 }

					 return filter149;
				}
				// Effect 425 is held in filter150, an Outline.
				case 425:
				{
					 if(get && (filter150 == null))
						filter150 = new Outline();

					 if(!get)
					 {
						if((filter150 != null) && (!filter150.Equals(filter)))
						{
							filter150.Dispose();
							filter150 = null;
						}

						filter150 = (Outline)filter;
					 }

					 return filter150;
				}
				// Effect 426 is held in filter151, a Sobel.
				case 426:
				{
					 if(get && (filter151 == null))
						filter151 = new Sobel();

					 if(!get)
					 {
						if((filter151 != null) && (!filter151.Equals(filter)))
						{
							filter151.Dispose();
							filter151 = null;
						}

						filter151 = (Sobel)filter;
					 }

					 return filter151;
				}
				// Effect 427 is held in filter152, a Canny. Values 428 and 429 are not mapped.
				case 427:
				{
					 if(get && (filter152 == null))
						filter152 = new Canny();

					 if(!get)
					 {
						if((filter152 != null) && (!filter152.Equals(filter)))
						{
							filter152.Dispose();
							filter152 = null;
						}

						filter152 = (Canny)filter;
					 }

					 return filter152;
				}
				// Effect 430 is held in filter153, a Flags built with 430. Effect 431 gets a
				// second instance.
				case 430:
				{
					 if(get && (filter153 == null))
						filter153 = new Flags(effectType);

					 if(!get)
					 {
						if((filter153 != null) && (!filter153.Equals(filter)))
						{
							filter153.Dispose();
							filter153 = null;
						}

						filter153 = (Flags)filter;
					 }

					 return filter153;
				}
				// Effect 431 is held in filter154, built with 431. Values 432 to 434 are not
				// mapped.
				case 431:
				{
					 if(get && (filter154 == null))
						filter154 = new Flags(effectType);

					 if(!get)
					 {
						if((filter154 != null) && (!filter154.Equals(filter)))
						{
							filter154.Dispose();
							filter154 = null;
						}

						filter154 = (Flags)filter;
					 }

					 return filter154;
				}
				// Effect 435 is held in filter155, the first of three FrameBrush slots (435, 437,
				// 438). Each is built with its own value.
				case 435:
				{
					 if(get && (filter155 == null))
						filter155 = new FrameBrush(effectType);

					 if(!get)
					 {
						if((filter155 != null) && (!filter155.Equals(filter)))
						{
							filter155.Dispose();
							filter155 = null;
						}

						filter155 = (FrameBrush)filter;
					 }

					 return filter155;
				}
				// Effect 436 is held in filter156, an InsideCircles built with 436. Effect 444 has
				// its own instance.
				case 436:
				{
					 if(get && (filter156 == null))
						filter156 = new InsideCircles(effectType);

					 if(!get)
					 {
						if((filter156 != null) && (!filter156.Equals(filter)))
						{
							filter156.Dispose();
							filter156 = null;
						}

						filter156 = (InsideCircles)filter;
					 }

					 return filter156;
				}
				// Effect 437 is held in filter157, a FrameBrush built with 437.
				case 437:
				{
					 if(get && (filter157 == null))
						filter157 = new FrameBrush(effectType);

					 if(!get)
					 {
						if((filter157 != null) && (!filter157.Equals(filter)))
						{
							filter157.Dispose();
							filter157 = null;
						}

						filter157 = (FrameBrush)filter;
					 }

					 return filter157;
				}
				// Effect 438 is held in filter158, a FrameBrush built with 438.
				case 438:
				{
					 if(get && (filter158 == null))
						filter158 = new FrameBrush(effectType);

					 if(!get)
					 {
						if((filter158 != null) && (!filter158.Equals(filter)))
						{
							filter158.Dispose();
							filter158 = null;
						}

						filter158 = (FrameBrush)filter;
					 }

					 return filter158;
				}
				// Effect 439 is held in filter159, a Meander built with 439. Effect 540 has a
				// separate instance.
				case 439:
				{
					 if(get && (filter159 == null))
						filter159 = new Meander(effectType);

					 if(!get)
					 {
						if((filter159 != null) && (!filter159.Equals(filter)))
						{
							filter159.Dispose();
							filter159 = null;
						}

						filter159 = (Meander)filter;
					 }

					 return filter159;
				}
				// Effect 440 is held in filter160, an OutsideFrame. Value 441 is not mapped.
				case 440:
				{
					 if(get && (filter160 == null))
						filter160 = new OutsideFrame();

					 if(!get)
					 {
						if((filter160 != null) && (!filter160.Equals(filter)))
						{
							filter160.Dispose();
							filter160 = null;
						}

						filter160 = (OutsideFrame)filter;
					 }

					 return filter160;
				}
				// Effect 442 is held in filter161, a PictureFrame.
				case 442:
				{
					 if(get && (filter161 == null))
						filter161 = new PictureFrame();

					 if(!get)
					 {
						if((filter161 != null) && (!filter161.Equals(filter)))
						{
							filter161.Dispose();
							filter161 = null;
						}

						filter161 = (PictureFrame)filter;
					 }

					 return filter161;
				}
				// Effect 443 is held in filter162, a Stripes built with 443. Effect 446 has a
				// separate instance.
				case 443:
				{
					 if(get && (filter162 == null))
						filter162 = new Stripes(effectType);

					 if(!get)
					 {
						if((filter162 != null) && (!filter162.Equals(filter)))
						{
							filter162.Dispose();
							filter162 = null;
						}

						filter162 = (Stripes)filter;
					 }

					 return filter162;
				}
				// Effect 444 is held in filter163, the second InsideCircles, built with 444.
				case 444:
				{
					 if(get && (filter163 == null))
						filter163 = new InsideCircles(effectType);

					 if(!get)
					 {
						if((filter163 != null) && (!filter163.Equals(filter)))
						{
							filter163.Dispose();
							filter163 = null;
						}

						filter163 = (InsideCircles)filter;
					 }

					 return filter163;
				}
				// Effect 445 is held in filter164, a Squares built with no arguments.
				case 445:
				{
					 if(get && (filter164 == null))
						filter164 = new Squares();

					 if(!get)
					 {
						if((filter164 != null) && (!filter164.Equals(filter)))
						{
							filter164.Dispose();
							filter164 = null;
						}

						filter164 = (Squares)filter;
					 }

					 return filter164;
				}
				// Effect 446 is held in filter165, the second Stripes, built with 446.
				case 446:
				{
					 if(get && (filter165 == null))
						filter165 = new Stripes(effectType);

					 if(!get)
					 {
						if((filter165 != null) && (!filter165.Equals(filter)))
						{
							filter165.Dispose();
							filter165 = null;
						}

						filter165 = (Stripes)filter;
					 }

					 return filter165;
				}
				// Effect 447 is held in filter166, a Vignette.
				case 447:
				{
					 if(get && (filter166 == null))
						filter166 = new Vignette();

					 if(!get)
					 {
						if((filter166 != null) && (!filter166.Equals(filter)))
						{
							filter166.Dispose();
							filter166 = null;
						}

						filter166 = (Vignette)filter;
					 }

					 return filter166;
				}
				// Effect 448 is held in filter167, the first of two slots of one class, each built
				// with its own value.
				case 448:
				{
					 if(get && (filter167 == null))
						filter167 = new Lego(effectType);

					 if(!get)
					 {
						if((filter167 != null) && (!filter167.Equals(filter)))
						{
							filter167.Dispose();
							filter167 = null;
						}

						filter167 = (Lego)filter;
					 }

					 return filter167;
				}
				// Effect 449 is held in filter168, built with 449.
				case 449:
				{
					 if(get && (filter168 == null))
						filter168 = new Lego(effectType);

					 if(!get)
					 {
						if((filter168 != null) && (!filter168.Equals(filter)))
						{
							filter168.Dispose();
							filter168 = null;
						}

						filter168 = (Lego)filter;
					 }

					 return filter168;
				}
				// Effect 450 is held in filter169, a Puzzle.
				case 450:
				{
					 if(get && (filter169 == null))
						filter169 = new Puzzle();

					 if(!get)
					 {
						if((filter169 != null) && (!filter169.Equals(filter)))
						{
							filter169.Dispose();
							filter169 = null;
						}

						filter169 = (Puzzle)filter;
					 }

					 return filter169;
				}
				// Effect 451 is held in filter170, a SlidingPuzzle, separate from Puzzle.
				case 451:
				{
					 if(get && (filter170 == null))
						filter170 = new SlidingPuzzle();

					 if(!get)
					 {
						if((filter170 != null) && (!filter170.Equals(filter)))
						{
							filter170.Dispose();
							filter170 = null;
						}

						filter170 = (SlidingPuzzle)filter;
					 }

					 return filter170;
				}
				// Effect 452 is held in filter171.
				case 452:
				{
					 if(get && (filter171 == null))
						filter171 = new Tetris();

					 if(!get)
					 {
						if((filter171 != null) && (!filter171.Equals(filter)))
						{
							filter171.Dispose();
							filter171 = null;
						}

						filter171 = (Tetris)filter;
					 }

					 return filter171;
				}
				// Effect 453 is held in filter172, a Kaleidoscope30. Values 453 to 459 each use a
				// different kaleidoscope class, and none of them takes the effect value.
				case 453:
				{
					 if(get && (filter172 == null))
						filter172 = new Kaleidoscope30();

					 if(!get)
					 {
						if((filter172 != null) && (!filter172.Equals(filter)))
						{
							filter172.Dispose();
							filter172 = null;
						}

						filter172 = (Kaleidoscope30)filter;
					 }

					 return filter172;
				}
				// Effect 454 is held in filter173, a Kaleidoscope45.
				case 454:
				{
					 if(get && (filter173 == null))
						filter173 = new Kaleidoscope45();

					 if(!get)
					 {
						if((filter173 != null) && (!filter173.Equals(filter)))
						{
							filter173.Dispose();
							filter173 = null;
						}

						filter173 = (Kaleidoscope45)filter;
					 }

					 return filter173;
				}
				// Effect 455 is held in filter174, a Kaleidoscope60.
				case 455:
				{
					 if(get && (filter174 == null))
						filter174 = new Kaleidoscope60();

					 if(!get)
					 {
						if((filter174!= null) && (!filter174.Equals(filter)))
						{
							filter174.Dispose();
							filter174 = null;
						}

						filter174 = (Kaleidoscope60)filter;
					 }

					 return filter174;
				}
				// Effect 456 is held in filter175, a KaleidoscopeDouble.
				case 456:
				{
					 if(get && (filter175 == null))
						filter175 = new KaleidoscopeDouble();

					 if(!get)
					 {
						if((filter175 != null) && (!filter175.Equals(filter)))
						{
							filter175.Dispose();
							filter175 = null;
						}

						filter175 = (KaleidoscopeDouble)filter;
					 }

					 return filter175;
				}
				// Effect 457 is held in filter176, a KaleidoscopePattern.
				case 457:
				{
					 if(get && (filter176 == null))
						filter176 = new KaleidoscopePattern();

					 if(!get)
					 {
						if((filter176 != null) && (!filter176.Equals(filter)))
						{
							filter176.Dispose();
							filter176 = null;
						}

						filter176 = (KaleidoscopePattern)filter;
					 }

					 return filter176;
				}
				// Effect 458 is held in filter177, a RandomKaleidoscope.
				case 458:
				{
					 if(get && (filter177 == null))
						filter177 = new RandomKaleidoscope();

					 if(!get)
					 {
						if((filter177 != null) && (!filter177.Equals(filter)))
						{
							filter177.Dispose();
							filter177 = null;
						}

						filter177 = (RandomKaleidoscope)filter;
					 }

					 return filter177;
				}
				// Effect 459 is held in filter178, a KaleidoscopeSeamlessTile, separate from
				// SeamlessTile at 549.
				case 459:
				{
					 if(get && (filter178 == null))
						filter178 = new KaleidoscopeSeamlessTile();

					 if(!get)
					 {
						if((filter178 != null) && (!filter178.Equals(filter)))
						{
							filter178.Dispose();
							filter178 = null;
						}

						filter178 = (KaleidoscopeSeamlessTile)filter;
					 }

					 return filter178;
				}
				// Effect 460 is held in filter179, an ArcadeStyle.
				case 460:
				{
					 if(get && (filter179 == null))
						filter179 = new ArcadeStyle();

					 if(!get)
					 {
						if((filter179 != null) && (!filter179.Equals(filter)))
						{
							filter179.Dispose();
							filter179 = null;
						}

						filter179 = (ArcadeStyle)filter;
					 }

					 return filter179;
				}
				// Effect 461 is held in filter180, a HexagonMaze.
				case 461:
				{
					 if(get && (filter180 == null))
						filter180 = new HexagonMaze();

					 if(!get)
					 {
						if((filter180 != null) && (!filter180.Equals(filter)))
						{
							filter180.Dispose();
							filter180 = null;
						}

						filter180 = (HexagonMaze)filter;
					 }

					 return filter180;
				}
				// Effect 462 is held in filter181, a MazeFromClipArt.
				case 462:
				{
					 if(get && (filter181 == null))
						filter181 = new MazeFromClipArt();

					 if(!get)
					 {
						if((filter181 != null) && (!filter181.Equals(filter)))
						{
							filter181.Dispose();
							filter181 = null;
						}

						filter181 = (MazeFromClipArt)filter;
					 }

					 return filter181;
				}
				// Effect 463 is held in filter182, a MazeFromShape.
				case 463:
				{
					 if(get && (filter182 == null))
						filter182 = new MazeFromShape();

					 if(!get)
					 {
						if((filter182 != null) && (!filter182.Equals(filter)))
						{
							filter182.Dispose();
							filter182 = null;
						}

						filter182 = (MazeFromShape)filter;
					 }

					 return filter182;
				}
				// Effect 464 is held in filter183, a MazeGenerator.
				case 464:
				{
					 if(get && (filter183 == null))
						filter183 = new MazeGenerator();

					 if(!get)
					 {
						if((filter183 != null) && (!filter183.Equals(filter)))
						{
							filter183.Dispose();
							filter183 = null;
						}

						filter183 = (MazeGenerator)filter;
					 }

					 return filter183;
				}
				// Effect 465 is held in filter184.
				case 465:
				{
					 if(get && (filter184 == null))
						filter184 = new PacMan();

					 if(!get)
					 {
						if((filter184 != null) && (!filter184.Equals(filter)))
						{
							filter184.Dispose();
							filter184 = null;
						}

						filter184 = (PacMan)filter;
					 }

					 return filter184;
				}
				// Effect 466 is held in filter185. Values 467 to 469 are not mapped.
				case 466:
				{
					 if(get && (filter185 == null))
						filter185 = new TankBattalion();

					 if(!get)
					 {
						if((filter185 != null) && (!filter185.Equals(filter)))
						{
							filter185.Dispose();
							filter185 = null;
						}

						filter185 = (TankBattalion)filter;
					 }

					 return filter185;
				}
				// Effect 470 is held in filter186, a Cubism.
				case 470:
				{
					 if(get && (filter186 == null))
						filter186 = new Cubism();

					 if(!get)
					 {
						if((filter186 != null) && (!filter186.Equals(filter)))
						{
							filter186.Dispose();
							filter186 = null;
						}

						filter186 = (Cubism)filter;
					 }

					 return filter186;
				}
				// Effect 471 is held in filter187, an Impressionism.
				case 471:
				{
					 if(get && (filter187 == null))
						filter187 = new Impressionism();

					 if(!get)
					 {
						if((filter187 != null) && (!filter187.Equals(filter)))
						{
							filter187.Dispose();
							filter187 = null;
						}

						filter187 = (Impressionism)filter;
					 }

					 return filter187;
				}
				// Effect 472 is held in filter188.
				case 472:
				{
					 if(get && (filter188 == null))
						filter188 = new Klee();

					 if(!get)
					 {
						if((filter188 != null) && (!filter188.Equals(filter)))
						{
							filter188.Dispose();
							filter188 = null;
						}

						filter188 = (Klee)filter;
					 }

					 return filter188;
				}
				// Effect 473 is held in filter189. Effect 474 uses a different mosaic class.
				case 473:
				{
					 if(get && (filter189 == null))
						filter189 = new Mondriaan();

					 if(!get)
					 {
						if((filter189 != null) && (!filter189.Equals(filter)))
						{
							filter189.Dispose();
							filter189 = null;
						}

						filter189 = (Mondriaan)filter;
					 }

					 return filter189;
				}
				// Effect 474 is held in filter190, in its own slot apart from 473.
				case 474:
				{
					 if(get && (filter190 == null))
						filter190 = new MondriaanMosaic();

					 if(!get)
					 {
						if((filter190 != null) && (!filter190.Equals(filter)))
						{
							filter190.Dispose();
							filter190 = null;
						}

						filter190 = (MondriaanMosaic)filter;
					 }

					 return filter190;
				}
				// Effect 475 is held in filter191, an OilPainting.
				case 475:
				{
					 if(get && (filter191 == null))
						filter191 = new OilPainting();

					 if(!get)
					 {
						if((filter191 != null) && (!filter191.Equals(filter)))
						{
							filter191.Dispose();
							filter191 = null;
						}

						filter191 = (OilPainting)filter;
					 }

					 return filter191;
				}
				// Effect 476 is held in filter192, a Pointillism.
				case 476:
				{
					 if(get && (filter192 == null))
						filter192 = new Pointillism();

					 if(!get)
					 {
						if((filter192 != null) && (!filter192.Equals(filter)))
						{
							filter192.Dispose();
							filter192 = null;
						}

						filter192 = (Pointillism)filter;
					 }

					 return filter192;
				}
				// Effect 477 is held in filter193.
				case 477:
				{
					 if(get && (filter193 == null))
						filter193 = new Galatea();

					 if(!get)
					 {
						if((filter193 != null) && (!filter193.Equals(filter)))
						{
							filter193.Dispose();
							filter193 = null;
						}

						filter193 = (Galatea)filter;
					 }

					 return filter193;
				}
				// Effect 478 is held in filter194, a TridemK.
				case 478:
				{
					 if(get && (filter194 == null))
						filter194 = new TridemK();

					 if(!get)
					 {
						if((filter194 != null) && (!filter194.Equals(filter)))
						{
							filter194.Dispose();
							filter194 = null;
						}

						filter194 = (TridemK)filter;
					 }

					 return filter194;
				}
				// Effect 479 is held in filter195, the start of a run of five more slots (479 to
				// 483) of filter99's class, each built with its own value.
				case 479:
				{
					 if(get && (filter195 == null))
						filter195 = new Polaroid(effectType);

					 if(!get)
					 {
						if((filter195 != null) && (!filter195.Equals(filter)))
						{
							filter195.Dispose();
							filter195 = null;
						}

						// Any instance of this class passes the cast, including the object cached
						// for 365 or for any other value in the run.
						filter195 = (Polaroid)filter;
					 }

					 return filter195;
				}
				// Effect 480 is held in filter196, built with 480.
				case 480:
				{
					 if(get && (filter196 == null))
						filter196 = new Polaroid(effectType);

					 if(!get)
					 {
						if((filter196 != null) && (!filter196.Equals(filter)))
						{
							filter196.Dispose();
							filter196 = null;
						}

						filter196 = (Polaroid)filter;
					 }

					 return filter196;
				}
				// Effect 481 is held in filter197, built with 481.
				case 481:
				{
					 if(get && (filter197 == null))
						filter197 = new Polaroid(effectType);

					 if(!get)
					 {
						if((filter197 != null) && (!filter197.Equals(filter)))
						{
							filter197.Dispose();
							filter197 = null;
						}

						filter197 = (Polaroid)filter;
					 }

					 return filter197;
				}
				// Effect 482 is held in filter198, built with 482.
				case 482:
				{
					 if(get && (filter198 == null))
						filter198 = new Polaroid(effectType);

					 if(!get)
					 {
						if((filter198 != null) && (!filter198.Equals(filter)))
						{
							filter198.Dispose();
							filter198 = null;
						}

						filter198 = (Polaroid)filter;
					 }

					 return filter198;
				}
				// Effect 483 is held in filter199, built with 483.
				case 483:
				{
					 if(get && (filter199 == null))
						filter199 = new Polaroid(effectType);

					 if(!get)
					 {
						if((filter199 != null) && (!filter199.Equals(filter)))
						{
							filter199.Dispose();
							filter199 = null;
						}

						filter199 = (Polaroid)filter;
					 }

					 return filter199;
				}
				// Effect 484 is held in filter200, a different class built with no arguments,
				// which breaks the run of 479 to 488.
				case 484:
				{
					 if(get && (filter200 == null))
						filter200 = new PolaroidPhoto();

					 if(!get)
					 {
						if((filter200 != null) && (!filter200.Equals(filter)))
						{
							filter200.Dispose();
							filter200 = null;
						}

						filter200 = (PolaroidPhoto)filter;
					 }

					 return filter200;
				}
				// Effect 485 is held in filter201, where the run resumes, built with 485.
				case 485:
				{
					 if(get && (filter201 == null))
						filter201 = new Polaroid(effectType);

					 if(!get)
					 {
						if((filter201 != null) && (!filter201.Equals(filter)))
						{
							filter201.Dispose();
							filter201 = null;
						}

						filter201 = (Polaroid)filter;
					 }

					 return filter201;
				}
				// Effect 486 is held in filter202, built with 486.
				case 486:
				{
					 if(get && (filter202 == null))
						filter202 = new Polaroid(effectType);

					 if(!get)
					 {
						if((filter202 != null) && (!filter202.Equals(filter)))
						{
							filter202.Dispose();
							filter202 = null;
						}

						filter202 = (Polaroid)filter;
					 }

					 return filter202;
				}
				// Effect 487 is held in filter203, built with 487.
				case 487:
				{
					 if(get && (filter203 == null))
						filter203 = new Polaroid(effectType);

					 if(!get)
					 {
						if((filter203 != null) && (!filter203.Equals(filter)))
						{
							filter203.Dispose();
							filter203 = null;
						}

						filter203 = (Polaroid)filter;
					 }

					 return filter203;
				}
				// Effect 488 is held in filter204, the tenth and last slot of that class.
				case 488:
				{
					 if(get && (filter204 == null))
						filter204 = new Polaroid(effectType);

					 if(!get)
					 {
						if((filter204 != null) && (!filter204.Equals(filter)))
						{
							filter204.Dispose();
							filter204 = null;
						}

						filter204 = (Polaroid)filter;
					 }

					 return filter204;
				}
				// Effect 489 is held in filter205, a Mirror.
				case 489:
				{
					 if(get && (filter205 == null))
						filter205 = new Mirror();

					 if(!get)
					 {
						if((filter205 != null) && (!filter205.Equals(filter)))
						{
							filter205.Dispose();
							filter205 = null;
						}

						filter205 = (Mirror)filter;
					 }

					 return filter205;
				}
				// Effect 490 is held in filter206, a TileReflection.
				case 490:
				{
					 if(get && (filter206 == null))
						filter206 = new TileReflection();

					 if(!get)
					 {
						if((filter206 != null) && (!filter206.Equals(filter)))
						{
							filter206.Dispose();
							filter206 = null;
						}

						filter206 = (TileReflection)filter;
					 }

					 return filter206;
				}
				// Effect 491 is held in filter207, a WaterReflection.
				case 491:
				{
					 if(get && (filter207 == null))
						filter207 = new WaterReflection();

					 if(!get)
					 {
						if((filter207 != null) && (!filter207.Equals(filter)))
						{
							filter207.Dispose();
							filter207 = null;
						}

						filter207 = (WaterReflection)filter;
					 }

					 return filter207;
				}
				// Effect 492 is held in filter208, a WetFloorReflection.
				case 492:
				{
					 if(get && (filter208 == null))
						filter208 = new WetFloorReflection();

					 if(!get)
					 {
						if((filter208 != null) && (!filter208.Equals(filter)))
						{
							filter208.Dispose();
							filter208 = null;
						}

						filter208 = (WetFloorReflection)filter;
					 }

					 return filter208;
				}
				// Effect 493 is held in filter209, a BloodSplatters.
				case 493:
				{
					 if(get && (filter209 == null))
						filter209 = new BloodSplatters();

					 if(!get)
					 {
						if((filter209 != null) && (!filter209.Equals(filter)))
						{
							filter209.Dispose();
							filter209 = null;
						}

						filter209 = (BloodSplatters)filter;
					 }

					 return filter209;
				}
				// Effect 494 is held in filter210, a Canvas.
				case 494:
				{
					 if(get && (filter210 == null))
						filter210 = new Canvas();

					 if(!get)
					 {
						if((filter210 != null) && (!filter210.Equals(filter)))
						{
							filter210.Dispose();
							filter210 = null;
						}

						filter210 = (Canvas)filter;
					 }

					 return filter210;
				}
				// Effect 495 is held in filter211, a Clouds built with 495. Effect 498 gets a
				// separate instance.
				case 495:
				{
					 if(get && (filter211 == null))
						filter211 = new Clouds(effectType);

					 if(!get)
					 {
						if((filter211 != null) && (!filter211.Equals(filter)))
						{
							filter211.Dispose();
							filter211 = null;
						}

						filter211 = (Clouds)filter;
					 }

					 return filter211;
				}
				// Effect 498 is held in filter212, built with 498. Values 496 and 497 are not
				// mapped.
				case 498:
				{
					 if(get && (filter212 == null))
						filter212 = new Clouds(effectType);

					 if(!get)
					 {
						if((filter212 != null) && (!filter212.Equals(filter)))
						{
							filter212.Dispose();
							filter212 = null;
						}

						filter212 = (Clouds)filter;
					 }

					 return filter212;
				}
				// Effect 503 is held in filter213, a Rain. Values 499 to 502 are not mapped.
				case 503:
				{
					 if(get && (filter213 == null))
						filter213 = new Rain();

					 if(!get)
					 {
						if((filter213 != null) && (!filter213.Equals(filter)))
						{
							filter213.Dispose();
							filter213 = null;
						}

						filter213 = (Rain)filter;
					 }

					 return filter213;
				}
				// Effect 504 is held in filter214, a Rainbow. Values 505 and 506 are not mapped.
				case 504:
				{
					 if(get && (filter214 == null))
						filter214 = new Rainbow();

					 if(!get)
					 {
						if((filter214 != null) && (!filter214.Equals(filter)))
						{
							filter214.Dispose();
							filter214 = null;
						}

						filter214 = (Rainbow)filter;
					 }

					 return filter214;
				}
				// Effect 507 is held in filter215, a Sand built with 507. Effect 527 gets a
				// separate instance.
				case 507:
				{
					 if(get && (filter215 == null))
						filter215 = new Sand(effectType);

					 if(!get)
					 {
						if((filter215 != null) && (!filter215.Equals(filter)))
						{
							filter215.Dispose();
							filter215 = null;
						}

						filter215 = (Sand)filter;
					 }

					 return filter215;
				}
				// Effect 508 is held in filter216, a Snow.
				case 508:
				{
					 if(get && (filter216 == null))
						filter216 = new Snow();

					 if(!get)
					 {
						if((filter216 != null) && (!filter216.Equals(filter)))
						{
							filter216.Dispose();
							filter216 = null;
						}

						filter216 = (Snow)filter;
					 }

					 return filter216;
				}
				// Effect 509 is held in filter217, a Stars. Value 510 is not mapped.
				case 509:
				{
					 if(get && (filter217 == null))
						filter217 = new Stars();

					 if(!get)
					 {
						if((filter217 != null) && (!filter217.Equals(filter)))
						{
							filter217.Dispose();
							filter217 = null;
						}

						filter217 = (Stars)filter;
					 }

					 return filter217;
				}
				// Effect 511 is held in filter218, a WaterDrop.
				case 511:
				{
					 if(get && (filter218 == null))
						filter218 = new WaterDrop();

					 if(!get)
					 {
						if((filter218 != null) && (!filter218.Equals(filter)))
						{
							filter218.Dispose();
							filter218 = null;
						}

						filter218 = (WaterDrop)filter;
					 }

					 return filter218;
				}
				// Effect 512 is held in filter219, a WaterDrops, which is a separate class from
				// WaterDrop.
				case 512:
				{
					 if(get && (filter219 == null))
						filter219 = new WaterDrops();

					 if(!get)
					 {
						if((filter219 != null) && (!filter219.Equals(filter)))
						{
							filter219.Dispose();
							filter219 = null;
						}

						filter219 = (WaterDrops)filter;
					 }

					 return filter219;
				}
				// Effect 513 is held in filter220, a BackgroundOfDollarBills. Values 513 to 552
				// run with no gaps.
				case 513:
				{
					 if(get && (filter220 == null))
						filter220 = new BackgroundOfDollarBills();

					 if(!get)
					 {
						if((filter220 != null) && (!filter220.Equals(filter)))
						{
							filter220.Dispose();
							filter220 = null;
						}

						filter220 = (BackgroundOfDollarBills)filter;
					 }

					 return filter220;
				}
				// Effect 514 is held in filter221, a Blueprint.
				case 514:
				{
					 if(get && (filter221 == null))
						filter221 = new Blueprint();

					 if(!get)
					 {
						if((filter221 != null) && (!filter221.Equals(filter)))
						{
							filter221.Dispose();
							filter221 = null;
						}

						filter221 = (Blueprint)filter;
					 }

					 return filter221;
				}
				// Effect 515 is held in filter222, a CloudsPortrait, which is not one of the
				// Clouds slots.
				case 515:
				{
					 if(get && (filter222 == null))
						filter222 = new CloudsPortrait();

					 if(!get)
					 {
						if((filter222 != null) && (!filter222.Equals(filter)))
						{
							filter222.Dispose();
							filter222 = null;
						}

						filter222 = (CloudsPortrait)filter;
					 }

					 return filter222;
				}
				// Effect 516 is held in filter223, a DiscoBall.
				case 516:
				{
					 if(get && (filter223 == null))
						filter223 = new DiscoBall();

					 if(!get)
					 {
						if((filter223 != null) && (!filter223.Equals(filter)))
						{
							filter223.Dispose();
							filter223 = null;
						}

						filter223 = (DiscoBall)filter;
					 }

					 return filter223;
				}
				// Effect 517 is held in filter224, a DollarBill.
				case 517:
				{
					 if(get && (filter224 == null))
						filter224 = new DollarBill();

					 if(!get)
					 {
						if((filter224 != null) && (!filter224.Equals(filter)))
						{
							filter224.Dispose();
							filter224 = null;
						}

						filter224 = (DollarBill)filter;
					 }

					 return filter224;
				}
				// Effect 518 is held in filter225, a DollarBillsInACircle.
				case 518:
				{
					 if(get && (filter225 == null))
						filter225 = new DollarBillsInACircle();

					 if(!get)
					 {
						if((filter225 != null) && (!filter225.Equals(filter)))
						{
							filter225.Dispose();
							filter225 = null;
						}

						filter225 = (DollarBillsInACircle)filter;
					 }

					 return filter225;
				}
				// Effect 519 is held in filter226, a DrosteEffect.
				case 519:
				{
					 if(get && (filter226 == null))
						filter226 = new DrosteEffect();

					 if(!get)
					 {
						if((filter226 != null) && (!filter226.Equals(filter)))
						{
							filter226.Dispose();
							filter226 = null;
						}

						filter226 = (DrosteEffect)filter;
					 }

					 return filter226;
				}
				// Effect 520 is held in filter227, a FadeToEffect.
				case 520:
				{
					 if(get && (filter227 == null))
						filter227 = new FadeToEffect();

					 if(!get)
					 {
						if((filter227 != null) && (!filter227.Equals(filter)))
						{
							filter227.Dispose();
							filter227 = null;
						}

						filter227 = (FadeToEffect)filter;
					 }

					 return filter227;
				}
				// Effect 521 is held in filter228, a MoneySky.
				case 521:
				{
					 if(get && (filter228 == null))
						filter228 = new MoneySky();

					 if(!get)
					 {
						if((filter228 != null) && (!filter228.Equals(filter)))
						{
							filter228.Dispose();
							filter228 = null;
						}

						filter228 = (MoneySky)filter;
					 }

					 return filter228;
				}
				// Effect 522 is held in filter229, a Movie.
				case 522:
				{
					 if(get && (filter229 == null))
						filter229 = new Movie();

					 if(!get)
					 {
						if((filter229 != null) && (!filter229.Equals(filter)))
						{
							filter229.Dispose();
							filter229 = null;
						}

						filter229 = (Movie)filter;
					 }

					 return filter229;
				}
				// Effect 523 is held in filter230, a NightVision.
				case 523:
				{
					 if(get && (filter230 == null))
						filter230 = new NightVision();

					 if(!get)
					 {
						if((filter230 != null) && (!filter230.Equals(filter)))
						{
							filter230.Dispose();
							filter230 = null;
						}

						filter230 = (NightVision)filter;
					 }

					 return filter230;
				}
				// Effect 524 is held in filter231, an OldPhoto.
				case 524:
				{
					 if(get && (filter231 == null))
						filter231 = new OldPhoto();

					 if(!get)
					 {
						if((filter231 != null) && (!filter231.Equals(filter)))
						{
							filter231.Dispose();
							filter231 = null;
						}

						filter231 = (OldPhoto)filter;
					 }

					 return filter231;
				}
				// Effect 525 is held in filter232, an OutOfBounds.
				case 525:
				{
					 if(get && (filter232 == null))
						filter232 = new OutOfBounds();

					 if(!get)
					 {
						if((filter232 != null) && (!filter232.Equals(filter)))
						{
							filter232.Dispose();
							filter232 = null;
						}

						filter232 = (OutOfBounds)filter;
					 }

					 return filter232;
				}
				// Effect 526 is held in filter233, a PhotosInTheSky.
				case 526:
				{
					 if(get && (filter233 == null))
						filter233 = new PhotosInTheSky();

					 if(!get)
					 {
						if((filter233 != null) && (!filter233.Equals(filter)))
						{
							filter233.Dispose();
							filter233 = null;
						}

						filter233 = (PhotosInTheSky)filter;
					 }

					 return filter233;
				}
				// Effect 527 is held in filter234, the second Sand, built with 527.
				case 527:
				{
					 if(get && (filter234 == null))
						filter234 = new Sand(effectType);

					 if(!get)
					 {
						if((filter234 != null) && (!filter234.Equals(filter)))
						{
							filter234.Dispose();
							filter234 = null;
						}

						filter234 = (Sand)filter;
					 }

					 return filter234;
				}
				// Effect 528 is held in filter235, a TheMatrix.
				case 528:
				{
					 if(get && (filter235 == null))
						filter235 = new TheMatrix();

					 if(!get)
					 {
						if((filter235 != null) && (!filter235.Equals(filter)))
						{
							filter235.Dispose();
							filter235 = null;
						}

						filter235 = (TheMatrix)filter;
					 }

					 return filter235;
				}
				// Effect 529 is held in filter236, a TiltShift.
				case 529:
				{
					 if(get && (filter236 == null))
						filter236 = new TiltShift();

					 if(!get)
					 {
						if((filter236 != null) && (!filter236.Equals(filter)))
						{
							filter236.Dispose();
							filter236 = null;
						}

						filter236 = (TiltShift)filter;
					 }

					 return filter236;
				}
				// Effect 530 is held in filter237, a BrokenGlass.
				case 530:
				{
					 if(get && (filter237 == null))
						filter237 = new BrokenGlass();

					 if(!get)
					 {
						if((filter237 != null) && (!filter237.Equals(filter)))
						{
							filter237.Dispose();
							filter237 = null;
						}

						filter237 = (BrokenGlass)filter;
					 }

					 return filter237;
				}
				// Effect 531 is held in filter238, an Extrude.
				case 531:
				{
					 if(get && (filter238 == null))
						filter238 = new Extrude();

					 if(!get)
					 {
						if((filter238 != null) && (!filter238.Equals(filter)))
						{
							filter238.Dispose();
							filter238 = null;
						}

						filter238 = (Extrude)filter;
					 }

					 return filter238;
				}
				// Effect 532 is held in filter239, a FrostedGlass.
				case 532:
				{
					 if(get && (filter239 == null))
						filter239 = new FrostedGlass();

					 if(!get)
					 {
						if((filter239 != null) && (!filter239.Equals(filter)))
						{
							filter239.Dispose();
							filter239 = null;
						}

						filter239 = (FrostedGlass)filter;
					 }

					 return filter239;
				}
				// Effect 533 is held in filter240, an ImageOnFire.
				case 533:
				{
					 if(get && (filter240 == null))
						filter240 = new ImageOnFire();

					 if(!get)
					 {
						if((filter240 != null) && (!filter240.Equals(filter)))
						{
							filter240.Dispose();
							filter240 = null;
						}

						filter240 = (ImageOnFire)filter;
					 }

					 return filter240;
				}
				// Effect 534 is held in filter241, a Shatter.
				case 534:
				{
					 if(get && (filter241 == null))
						filter241 = new Shatter();

					 if(!get)
					 {
						if((filter241 != null) && (!filter241.Equals(filter)))
						{
							filter241.Dispose();
							filter241 = null;
						}

						filter241 = (Shatter)filter;
					 }

					 return filter241;
				}
				// Effect 535 is held in filter242, a Smooth.
				case 535:
				{
					 if(get && (filter242 == null))
						filter242 = new Smooth();

					 if(!get)
					 {
						if((filter242 != null) && (!filter242.Equals(filter)))
						{
							filter242.Dispose();
							filter242 = null;
						}

						filter242 = (Smooth)filter;
					 }

					 return filter242;
				}
				// Effect 536 is held in filter243, a StarLens.
				case 536:
				{
					 if(get && (filter243 == null))
						filter243 = new StarLens();

					 if(!get)
					 {
						if((filter243 != null) && (!filter243.Equals(filter)))
						{
							filter243.Dispose();
							filter243 = null;
						}

						filter243 = (StarLens)filter;
					 }

					 return filter243;
				}
				// Effect 537 is held in filter244, a Wind.
				case 537:
				{
					 if(get && (filter244 == null))
						filter244 = new Wind();

					 if(!get)
					 {
						if((filter244 != null) && (!filter244.Equals(filter)))
						{
							filter244.Dispose();
							filter244 = null;
						}

						filter244 = (Wind)filter;
					 }

					 return filter244;
				}
				// Effect 538 is held in filter245, a Tessellation built with 538. Effects 541 and
				// 542 get their own instances.
				case 538:
				{
					 if(get && (filter245 == null))
						filter245 = new Tessellation(effectType);

					 if(!get)
					 {
						if((filter245 != null) && (!filter245.Equals(filter)))
						{
							filter245.Dispose();
							filter245 = null;
						}

						filter245 = (Tessellation)filter;
					 }

					 return filter245;
				}
				// Effect 539 is held in filter246, a class built with no arguments.
				case 539:
				{
					 if(get && (filter246 == null))
						filter246 = new MCEscher();

					 if(!get)
					 {
						if((filter246 != null) && (!filter246.Equals(filter)))
						{
							filter246.Dispose();
							filter246 = null;
						}

						filter246 = (MCEscher)filter;
					 }

					 return filter246;
				}
				// Effect 540 is held in filter247, the second Meander, built with 540.
				case 540:
				{
					 if(get && (filter247 == null))
						filter247 = new Meander(effectType);

					 if(!get)
					 {
						if((filter247 != null) && (!filter247.Equals(filter)))
						{
							filter247.Dispose();
							filter247 = null;
						}

						filter247 = (Meander)filter;
					 }

					 return filter247;
				}
				// Effect 541 is held in filter248, the second Tessellation.
				case 541:
				{
					 if(get && (filter248 == null))
						filter248 = new Tessellation(effectType);

					 if(!get)
					 {
						if((filter248 != null) && (!filter248.Equals(filter)))
						{
							filter248.Dispose();
							filter248 = null;
						}

						filter248 = (Tessellation)filter;
					 }

					 return filter248;
				}
				// Effect 542 is held in filter249, the third Tessellation.
				case 542:
				{
					 if(get && (filter249 == null))
						filter249 = new Tessellation(effectType);

					 if(!get)
					 {
						if((filter249 != null) && (!filter249.Equals(filter)))
						{
							filter249.Dispose();
							filter249 = null;
						}

						filter249 = (Tessellation)filter;
					 }

					 return filter249;
				}
				// Effect 543 is held in filter250, an Emboss.
				case 543:
				{
					 if(get && (filter250 == null))
						filter250 = new Emboss();

					 if(!get)
					 {
						if((filter250 != null) && (!filter250.Equals(filter)))
						{
							filter250.Dispose();
							filter250 = null;
						}

						filter250 = (Emboss)filter;
					 }

					 return filter250;
				}
				// Effect 544 is held in filter251, an Engraved built with 544. Effect 551 gets its
				// own instance.
				case 544:
				{
					 if(get && (filter251 == null))
						filter251 = new Engraved(effectType);

					 if(!get)
					 {
						if((filter251 != null) && (!filter251.Equals(filter)))
						{
							filter251.Dispose();
							filter251 = null;
						}

						filter251 = (Engraved)filter;
					 }

					 return filter251;
				}
				// Effect 545 is held in filter252, a MosaicTiles.
				case 545:
				{
					 if(get && (filter252 == null))
						filter252 = new MosaicTiles();

					 if(!get)
					 {
						if((filter252 != null) && (!filter252.Equals(filter)))
						{
							filter252.Dispose();
							filter252 = null;
						}

						filter252 = (MosaicTiles)filter;
					 }

					 return filter252;
				}
				// Effect 546 is held in filter253, a PaintingOnCrackedWall.
				case 546:
				{
					 if(get && (filter253 == null))
						filter253 = new PaintingOnCrackedWall();

					 if(!get)
					 {
						if((filter253 != null) && (!filter253.Equals(filter)))
						{
							filter253.Dispose();
							filter253 = null;
						}

						filter253 = (PaintingOnCrackedWall)filter;
					 }

					 return filter253;
				}
				// Effect 547 is held in filter254, a ReliefMap.
				case 547:
				{
					 if(get && (filter254 == null))
						filter254 = new ReliefMap();

					 if(!get)
					 {
						if((filter254 != null) && (!filter254.Equals(filter)))
						{
							filter254.Dispose();
							filter254 = null;
						}

						filter254 = (ReliefMap)filter;
					 }

					 return filter254;
				}
				// Effect 548 is held in filter255, a SeamlessBackground.
				case 548:
				{
					 if(get && (filter255 == null))
						filter255 = new SeamlessBackground();

					 if(!get)
					 {
						if((filter255 != null) && (!filter255.Equals(filter)))
						{
							filter255.Dispose();
							filter255 = null;
						}

						filter255 = (SeamlessBackground)filter;
					 }

					 return filter255;
				}
				// Effect 549 is held in filter256, a SeamlessTile.
				case 549:
				{
					 if(get && (filter256 == null))
						filter256 = new SeamlessTile();

					 if(!get)
					 {
						if((filter256 != null) && (!filter256.Equals(filter)))
						{
							filter256.Dispose();
							filter256 = null;
						}

						filter256 = (SeamlessTile)filter;
					 }

					 return filter256;
				}
				// Effect 550 is held in filter257, a Texture.
				case 550:
				{
					 if(get && (filter257 == null))
						filter257 = new Texture();

					 if(!get)
					 {
						if((filter257 != null) && (!filter257.Equals(filter)))
						{
							filter257.Dispose();
							filter257 = null;
						}

						filter257 = (Texture)filter;
					 }

					 return filter257;
				}
				// Effect 551 is held in filter258, the second Engraved, built with 551.
				case 551:
				{
					 if(get && (filter258 == null))
						filter258 = new Engraved(effectType);

					 if(!get)
					 {
						if((filter258 != null) && (!filter258.Equals(filter)))
						{
							filter258.Dispose();
							filter258 = null;
						}

						filter258 = (Engraved)filter;
					 }

					 return filter258;
				}
				// Effect 552 is held in filter259, a WovenPhoto. Value 553 is not mapped.
				case 552:
				{
					 if(get && (filter259 == null))
						filter259 = new WovenPhoto();

					 if(!get)
					 {
						if((filter259 != null) && (!filter259.Equals(filter)))
						{
							filter259.Dispose();
							filter259 = null;
						}

						filter259 = (WovenPhoto)filter;
					 }

					 return filter259;
				}
				// Effect 554 is held in filter260, a Dithering. Unlike the other classes that take
				// an effect value, its constructor does not receive effectType.
				case 554:
				{
					 // The constructor receives the fixed value 558 instead of effectType, so the
					 // object cached for 554 is built as if for 558. Value 558 has no case of its
					 // own here, and the other Dithering slot, at 556, receives its own value.
					 if(get && (filter260 == null))
						filter260 = new Dithering((EffectType)558);

					 if(!get)
					 {
						if((filter260 != null) && (!filter260.Equals(filter)))
						{
							filter260.Dispose();
							filter260 = null;
						}

						// This cast accepts any Dithering, so the instance cached for 556 can be
						// stored here even though it was built with a different value.
						filter260 = (Dithering)filter;
					 }

					 return filter260;
				}
				// Effect 555 is held in filter261, the second TechnoDots, built with 555.
				case 555:
				{
					 if(get && (filter261 == null))
						filter261 = new TechnoDots(effectType);

					 if(!get)
					 {
						if((filter261 != null) && (!filter261.Equals(filter)))
						{
							filter261.Dispose();
							filter261 = null;
						}

						filter261 = (TechnoDots)filter;
					 }

					 return filter261;
				}
				// Effect 556 is held in filter262, a Dithering built with 556. Values 557 and 558
				// are not mapped.
				case 556:
				{
					 if(get && (filter262 == null))
						filter262 = new Dithering(effectType);

					 if(!get)
					 {
						if((filter262 != null) && (!filter262.Equals(filter)))
						{
							filter262.Dispose();
							filter262 = null;
						}

						filter262 = (Dithering)filter;
					 }

					 return filter262;
				}
				// Effect 559 is held in filter263, the second TechnoSquares, built with 559. Value
				// 560 is not mapped.
				case 559:
				{
					 if(get && (filter263 == null))
						filter263 = new TechnoSquares(effectType);

					 if(!get)
					 {
						if((filter263 != null) && (!filter263.Equals(filter)))
						{
							filter263.Dispose();
							filter263 = null;
						}

						filter263 = (TechnoSquares)filter;
					 }

					 return filter263;
				}
				// Effect 561 is held in filter264, a Threshold.
				case 561:
				{
					 if(get && (filter264 == null))
						filter264 = new Threshold();

					 if(!get)
					 {
						if((filter264 != null) && (!filter264.Equals(filter)))
						{
							filter264.Dispose();
							filter264 = null;
						}

						filter264 = (Threshold)filter;
					 }

					 return filter264;
				}
				// Effect 562 is held in filter265, an AsciiArt.
				case 562:
				{
					 if(get && (filter265 == null))
						filter265 = new AsciiArt();

					 if(!get)
					 {
						if((filter265 != null) && (!filter265.Equals(filter)))
						{
							filter265.Dispose();
							filter265 = null;
						}

						filter265 = (AsciiArt)filter;
					 }

					 return filter265;
				}
				// Effect 563 is held in filter266.
				case 563:
				{
					 if(get && (filter266 == null))
						filter266 = new GrammyArt();

					 if(!get)
					 {
						if((filter266 != null) && (!filter266.Equals(filter)))
						{
							filter266.Dispose();
							filter266 = null;
						}

						filter266 = (GrammyArt)filter;
					 }

					 return filter266;
				}
				// Effect 564 is held in filter267, a SkyWriting.
				case 564:
				{
					 if(get && (filter267 == null))
						filter267 = new SkyWriting();

					 if(!get)
					 {
						if((filter267 != null) && (!filter267.Equals(filter)))
						{
							filter267.Dispose();
							filter267 = null;
						}

						filter267 = (SkyWriting)filter;
					 }

					 return filter267;
				}
				// Effect 565 is held in filter268, a TypoEffect. The next mapped value is 583.
				case 565:
				{
					 if(get && (filter268 == null))
						filter268 = new TypoEffect();

					 if(!get)
					 {
						if((filter268 != null) && (!filter268.Equals(filter)))
						{
							filter268.Dispose();
							filter268 = null;
						}

						filter268 = (TypoEffect)filter;
					 }

					 return filter268;
				}
				// Effect 583 is held in filter269, the first of five RotateFlip slots. Each is
				// given a fixed System.Drawing RotateFlipType instead of the effect value.
				case 583:
				{
					 // RotateNoneFlipX mirrors left to right with no rotation, so width and height
					 // are unchanged.
					 if(get && (filter269 == null))
						filter269 = new RotateFlip(RotateFlipType.RotateNoneFlipX);

					 if(!get)
					 {
						if((filter269 != null) && (!filter269.Equals(filter)))
						{
							filter269.Dispose();
							filter269 = null;
						}

						filter269 = (RotateFlip)filter;
					 }

					 return filter269;
				}
				// Effect 584 is held in filter270. Values 585 to 588 are not mapped.
				case 584:
				{
					 // In System.Drawing, Rotate180FlipX has the same numeric value as
					 // RotateNoneFlipY, so this one mirrors top to bottom.
					 if(get && (filter270 == null))
						filter270 = new RotateFlip(RotateFlipType.Rotate180FlipX);

					 if(!get)
					 {
						if((filter270 != null) && (!filter270.Equals(filter)))
						{
							filter270.Dispose();
							filter270 = null;
						}

						// Any RotateFlip passes this cast, including one built with a different
						// RotateFlipType, so after SetFilter the slot can hold a transform other
						// than the one get mode would build.
						filter270 = (RotateFlip)filter;
					 }

					 return filter270;
				}
				// Effect 589 is held in filter271.
				case 589:
				{
					 // Rotate180FlipNone turns the image upside down without mirroring. Width and
					 // height stay as they are.
					 if(get && (filter271 == null))
						filter271 = new RotateFlip(RotateFlipType.Rotate180FlipNone);

					 if(!get)
					 {
						if((filter271 != null) && (!filter271.Equals(filter)))
						{
							filter271.Dispose();
							filter271 = null;
						}

						filter271 = (RotateFlip)filter;
					 }

					 return filter271;
				}
				// Effect 590 is held in filter272.
				case 590:
				{
					 // Rotate270FlipNone turns 270 degrees clockwise, which is 90 degrees
					 // counterclockwise. As with any quarter turn, a 640 by 480 image becomes 480
					 // by 640.
					 if(get && (filter272 == null))
						filter272 = new RotateFlip(RotateFlipType.Rotate270FlipNone);

					 if(!get)
					 {
						if((filter272 != null) && (!filter272.Equals(filter)))
						{
							filter272.Dispose();
							filter272 = null;
						}

						filter272 = (RotateFlip)filter;
					 }

					 return filter272;
				}
				// Effect 591 is held in filter273.
				case 591:
				{
					 // Rotate90FlipNone turns 90 degrees clockwise, which also swaps width and
					 // height.
					 if(get && (filter273 == null))
						filter273 = new RotateFlip(RotateFlipType.Rotate90FlipNone);

					 if(!get)
					 {
						if((filter273 != null) && (!filter273.Equals(filter)))
						{
							filter273.Dispose();
							filter273 = null;
						}

						filter273 = (RotateFlip)filter;
					 }

					 return filter273;
				}
				// Effect 592 is held in filter274, a RotateByAngle built with no arguments. The
				// next mapped value is 633.
				case 592:
				{
					 if(get && (filter274 == null))
						filter274 = new RotateByAngle();

					 if(!get)
					 {
						if((filter274 != null) && (!filter274.Equals(filter)))
						{
							filter274.Dispose();
							filter274 = null;
						}

						filter274 = (RotateByAngle)filter;
					 }

					 return filter274;
				}
				// Effect 633 is held in filter275, the first of seven Panels slots for 633 to 639.
				// Each is built with its own value.
				case 633:
				{
					 if(get && (filter275 == null))
						filter275 = new Panels(effectType);

					 if(!get)
					 {
						if((filter275 != null) && (!filter275.Equals(filter)))
						{
							filter275.Dispose();
							filter275 = null;
						}

						filter275 = (Panels)filter;
					 }

					 return filter275;
				}
				// Effect 634 is held in filter276, a Panels built with 634.
				case 634:
				{
					 if(get && (filter276 == null))
						filter276 = new Panels(effectType);

					 if(!get)
					 {
						if((filter276 != null) && (!filter276.Equals(filter)))
						{
							filter276.Dispose();
							filter276 = null;
						}

						filter276 = (Panels)filter;
					 }

					 return filter276;
				}
				// Effect 635 is held in filter277, a Panels built with 635.
				case 635:
				{
					 if(get && (filter277 == null))
						filter277 = new Panels(effectType);

					 if(!get)
					 {
						if((filter277 != null) && (!filter277.Equals(filter)))
						{
							filter277.Dispose();
							filter277 = null;
						}

						filter277 = (Panels)filter;
					 }

					 return filter277;
				}
				// Effect 636 is held in filter278, a Panels built with 636.
				case 636:
				{
					 if(get && (filter278 == null))
						filter278 = new Panels(effectType);

					 if(!get)
					 {
						if((filter278 != null) && (!filter278.Equals(filter)))
						{
							filter278.Dispose();
							filter278 = null;
						}

						filter278 = (Panels)filter;
					 }

					 return filter278;
				}
				// Effect 637 is held in filter279, a Panels built with 637.
				case 637:
				{
					 if(get && (filter279 == null))
						filter279 = new Panels(effectType);

					 if(!get)
					 {
						if((filter279 != null) && (!filter279.Equals(filter)))
						{
							filter279.Dispose();
							filter279 = null;
						}

						filter279 = (Panels)filter;
					 }

					 return filter279;
				}
				// Effect 638 is held in filter280, a Panels built with 638.
				case 638:
				{
					 if(get && (filter280 == null))
						filter280 = new Panels(effectType);

					 if(!get)
					 {
						if((filter280 != null) && (!filter280.Equals(filter)))
						{
							filter280.Dispose();
							filter280 = null;
						}

						filter280 = (Panels)filter;
					 }

					 return filter280;
				}
				// Effect 639 is held in filter281, the last Panels slot.
				case 639:
				{
					 if(get && (filter281 == null))
						filter281 = new Panels(effectType);

					 if(!get)
					 {
						if((filter281 != null) && (!filter281.Equals(filter)))
						{
							filter281.Dispose();
							filter281 = null;
						}

						filter281 = (Panels)filter;
					 }

					 return filter281;
				}
				// Effect 640 is held in filter282, a RandomImage built with the effect value.
				case 640:
				{
					 if(get && (filter282 == null))
						filter282 = new RandomImage(effectType);

					 if(!get)
					 {
						if((filter282 != null) && (!filter282.Equals(filter)))
						{
							filter282.Dispose();
							filter282 = null;
						}

						filter282 = (RandomImage)filter;
					 }

					 return filter282;
				}
				// Effect 641 is held in filter283, the third MCGradient, built with 641. Value 642
				// is not mapped.
				case 641:
				{
					 if(get && (filter283 == null))
						filter283 = new MCGradient(effectType);

					 if(!get)
					 {
						if((filter283 != null) && (!filter283.Equals(filter)))
						{
							filter283.Dispose();
							filter283 = null;
						}

						filter283 = (MCGradient)filter;
					 }

					 return filter283;
				}
				// Effect 643 is held in filter284, the first of three PopArtGirls slots for 643 to
				// 645, each built with its own value.
				case 643:
				{
					 if(get && (filter284 == null))
						filter284 = new PopArtGirls(effectType);

					 if(!get)
					 {
						if((filter284 != null) && (!filter284.Equals(filter)))
						{
							filter284.Dispose();
							filter284 = null;
						}

						filter284 = (PopArtGirls)filter;
					 }

					 return filter284;
				}
				// Effect 644 is held in filter285, built with 644.
				case 644:
				{
					 if(get && (filter285 == null))
						filter285 = new PopArtGirls(effectType);

					 if(!get)
					 {
						if((filter285 != null) && (!filter285.Equals(filter)))
						{
							filter285.Dispose();
							filter285 = null;
						}

						filter285 = (PopArtGirls)filter;
					 }

					 return filter285;
				}
				// Effect 645 is held in filter286, built with 645.
				case 645:
				{
					 if(get && (filter286 == null))
						filter286 = new PopArtGirls(effectType);

					 if(!get)
					 {
						if((filter286 != null) && (!filter286.Equals(filter)))
						{
							filter286.Dispose();
							filter286 = null;
						}

						filter286 = (PopArtGirls)filter;
					 }

					 return filter286;
				}
				// Effect 646 is held in filter287, the first of three Ruminations slots for 646 to
				// 648.
				case 646:
				{
					 if(get && (filter287 == null))
						filter287 = new Ruminations(effectType);

					 if(!get)
					 {
						if((filter287 != null) && (!filter287.Equals(filter)))
						{
							filter287.Dispose();
							filter287 = null;
						}

						filter287 = (Ruminations)filter;
					 }

					 return filter287;
				}
				// Effect 647 is held in filter288, built with 647.
				case 647:
				{
					 if(get && (filter288 == null))
						filter288 = new Ruminations(effectType);

					 if(!get)
					 {
						if((filter288 != null) && (!filter288.Equals(filter)))
						{
							filter288.Dispose();
							filter288 = null;
						}

						filter288 = (Ruminations)filter;
					 }

					 return filter288;
				}
				// Effect 648 is held in filter289, built with 648. Values 649 to 651 are not
				// mapped.
				case 648:
				{
					 if(get && (filter289 == null))
						filter289 = new Ruminations(effectType);

					 if(!get)
					 {
						if((filter289 != null) && (!filter289.Equals(filter)))
						{
							filter289.Dispose();
							filter289 = null;
						}

						filter289 = (Ruminations)filter;
					 }

					 return filter289;
				}
				// Effect 652 is held in filter290, which resumes the class of filter78 and
				// filter79. Values 652 to 656 each get a separate instance.
				case 652:
				{
					 if(get && (filter290 == null))
						filter290 = new TomSlaughter(effectType);

					 if(!get)
					 {
						if((filter290 != null) && (!filter290.Equals(filter)))
						{
							filter290.Dispose();
							filter290 = null;
						}

						filter290 = (TomSlaughter)filter;
					 }

					 return filter290;
				}
				// Effect 653 is held in filter291, built with 653.
				case 653:
				{
					 if(get && (filter291 == null))
						filter291 = new TomSlaughter(effectType);

					 if(!get)
					 {
						if((filter291 != null) && (!filter291.Equals(filter)))
						{
							filter291.Dispose();
							filter291 = null;
						}

						filter291 = (TomSlaughter)filter;
					 }

					 return filter291;
				}
				// Effect 654 is held in filter292, built with 654.
				case 654:
				{
					 if(get && (filter292 == null))
						filter292 = new TomSlaughter(effectType);

					 if(!get)
					 {
						if((filter292 != null) && (!filter292.Equals(filter)))
						{
							filter292.Dispose();
							filter292 = null;
						}

						filter292 = (TomSlaughter)filter;
					 }

					 return filter292;
				}
				// Effect 655 is held in filter293, built with 655.
				case 655:
				{
					 if(get && (filter293 == null))
						filter293 = new TomSlaughter(effectType);

					 if(!get)
					 {
						if((filter293 != null) && (!filter293.Equals(filter)))
						{
							filter293.Dispose();
							filter293 = null;
						}

						filter293 = (TomSlaughter)filter;
					 }

					 return filter293;
				}
				// Effect 656 is held in filter294, built with 656. The next mapped value is 670.
				case 656:
				{
					 if(get && (filter294 == null))
						filter294 = new TomSlaughter(effectType);

					 if(!get)
					 {
						if((filter294 != null) && (!filter294.Equals(filter)))
						{
							filter294.Dispose();
							filter294 = null;
						}

						filter294 = (TomSlaughter)filter;
					 }

					 return filter294;
				}
				// Effect 670 is held in filter295, a DodgeBurn built with 670. Effect 671 gets a
				// separate instance.
				case 670:
				{
					 if(get && (filter295 == null))
						filter295 = new DodgeBurn(effectType);

					 if(!get)
					 {
						if((filter295 != null) && (!filter295.Equals(filter)))
						{
							filter295.Dispose();
							filter295 = null;
						}

						filter295 = (DodgeBurn)filter;
					 }

					 return filter295;
				}
				// Effect 671 is held in filter296, built with 671. Value 672 is not mapped.
				case 671:
				{
					 if(get && (filter296 == null))
						filter296 = new DodgeBurn(effectType);

					 if(!get)
					 {
						if((filter296 != null) && (!filter296.Equals(filter)))
						{
							filter296.Dispose();
							filter296 = null;
						}

						filter296 = (DodgeBurn)filter;
					 }

					 return filter296;
				}
				// Effect 673 is held in filter297, a CornerPin. Value 674 is not mapped.
				case 673:
				{
					 if(get && (filter297 == null))
						filter297 = new CornerPin();

					 if(!get)
					 {
						if((filter297 != null) && (!filter297.Equals(filter)))
						{
							filter297.Dispose();
							filter297 = null;
						}

						filter297 = (CornerPin)filter;
					 }

					 return filter297;
				}
				// Effect 675 is held in filter298, a MeshWarp. Values 676 and 677 are not mapped.
				case 675:
				{
					 if(get && (filter298 == null))
						filter298 = new MeshWarp();

					 if(!get)
					 {
						if((filter298 != null) && (!filter298.Equals(filter)))
						{
							filter298.Dispose();
							filter298 = null;
						}

						filter298 = (MeshWarp)filter;
					 }

					 return filter298;
				}
				// Effect 678 is held in filter299, a FourColorGradient built with the effect
				// value.
				case 678:
				{
					 if(get && (filter299 == null))
						filter299 = new FourColorGradient(effectType);

					 if(!get)
					 {
						if((filter299 != null) && (!filter299.Equals(filter)))
						{
							filter299.Dispose();
							filter299 = null;
						}

						filter299 = (FourColorGradient)filter;
					 }

					 return filter299;
				}
				// Effect 679 is held in filter300, a SolidColor.
				case 679:
				{
					 if(get && (filter300 == null))
						filter300 = new SolidColor();

					 if(!get)
					 {
						if((filter300 != null) && (!filter300.Equals(filter)))
						{
							filter300.Dispose();
							filter300 = null;
						}

						filter300 = (SolidColor)filter;
					 }

					 return filter300;
				}
				// Effect 680 is held in filter301, a ConicalGradient built with no arguments.
				case 680:
				{
					 if(get && (filter301 == null))
						filter301 = new ConicalGradient();

					 if(!get)
					 {
						if((filter301 != null) && (!filter301.Equals(filter)))
						{
							filter301.Dispose();
							filter301 = null;
						}

						filter301 = (ConicalGradient)filter;
					 }

					 return filter301;
				}
				// Effect 681 is held in filter302, a Gradient built with 681. Effect 682 gets a
				// separate instance.
				case 681:
				{
					 if(get && (filter302 == null))
						filter302 = new Gradient(effectType);

					 if(!get)
					 {
						if((filter302 != null) && (!filter302.Equals(filter)))
						{
							filter302.Dispose();
							filter302 = null;
						}

						filter302 = (Gradient)filter;
					 }

					 return filter302;
				}
				// Effect 682 is held in filter303, the second Gradient, built with 682.
				case 682:
				{
					 if(get && (filter303 == null))
						filter303 = new Gradient(effectType);

					 if(!get)
					 {
						if((filter303 != null) && (!filter303.Equals(filter)))
						{
							filter303.Dispose();
							filter303 = null;
						}

						filter303 = (Gradient)filter;
					 }

					 return filter303;
				}
				// Effect 683 is held in filter304, the fourth and last MCGradient. Value 684 is
				// not mapped.
				case 683:
				{
					 if(get && (filter304 == null))
						filter304 = new MCGradient(effectType);

					 if(!get)
					 {
						if((filter304 != null) && (!filter304.Equals(filter)))
						{
							filter304.Dispose();
							filter304 = null;
						}

						filter304 = (MCGradient)filter;
					 }

					 return filter304;
				}
				// Effect 685 is held in filter305, a RetroPen.
				case 685:
				{
					 if(get && (filter305 == null))
						filter305 = new RetroPen();

					 if(!get)
					 {
						if((filter305 != null) && (!filter305.Equals(filter)))
						{
							filter305.Dispose();
							filter305 = null;
						}

						filter305 = (RetroPen)filter;
					 }

					 return filter305;
				}
				// Effect 686 is held in filter306. The next mapped value is 711.
				case 686:
				{
					 if(get && (filter306 == null))
						filter306 = new TetrisPen();

					 if(!get)
					 {
						if((filter306 != null) && (!filter306.Equals(filter)))
						{
							filter306.Dispose();
							filter306 = null;
						}

						filter306 = (TetrisPen)filter;
					 }

					 return filter306;
				}
				// Effect 711 is held in filter307, a ContentAwareFill, separate from
				// ContentAwareScale at 164.
				case 711:
				{
					 if(get && (filter307 == null))
						filter307 = new ContentAwareFill();

					 if(!get)
					 {
						if((filter307 != null) && (!filter307.Equals(filter)))
						{
							filter307.Dispose();
							filter307 = null;
						}

						filter307 = (ContentAwareFill)filter;
					 }

					 return filter307;
				}
				// Effect 718 is held in filter308, a GridLines. Values 712 to 717 are not mapped.
				case 718:
				{
					 if(get && (filter308 == null))
						filter308 = new GridLines();

					 if(!get)
					 {
						if((filter308 != null) && (!filter308.Equals(filter)))
						{
							filter308.Dispose();
							filter308 = null;
						}

						filter308 = (GridLines)filter;
					 }

					 return filter308;
				}
				// Effect 719 is held in filter309, an MCShape built with no arguments, which is a
				// separate class from Shape.
				case 719:
				{
					 if(get && (filter309 == null))
						filter309 = new MCShape();

					 if(!get)
					 {
						if((filter309 != null) && (!filter309.Equals(filter)))
						{
							filter309.Dispose();
							filter309 = null;
						}

						filter309 = (MCShape)filter;
					 }

					 return filter309;
				}
				// Effect 720 is held in filter310, a Shape built with 720.
				case 720:
				{
					 if(get && (filter310 == null))
						filter310 = new Shape(effectType);

					 if(!get)
					 {
						if((filter310 != null) && (!filter310.Equals(filter)))
						{
							filter310.Dispose();
							filter310 = null;
						}

						filter310 = (Shape)filter;
					 }

					 return filter310;
				}
				// Effect 721 is held in filter311, the second Shape, built with 721. The next
				// mapped value is 760.
				case 721:
				{
					 if(get && (filter311 == null))
						filter311 = new Shape(effectType);

					 if(!get)
					 {
						if((filter311 != null) && (!filter311.Equals(filter)))
						{
							filter311.Dispose();
							filter311 = null;
						}

						filter311 = (Shape)filter;
					 }

					 return filter311;
				}
				// Effect 760 is held in filter312, a Whisky1. In this run the class digits do not
				// follow the effect values: 761 uses Whisky4, 762 Whisky3, 763 Whisky6, 764
				// Whisky2 and 765 Whisky5.
				case 760:
				{
					 if(get && (filter312 == null))
						filter312 = new Whisky1();

					 if(!get)
					 {
						if((filter312 != null) && (!filter312.Equals(filter)))
						{
							filter312.Dispose();
							filter312 = null;
						}

						filter312 = (Whisky1)filter;
					 }

					 return filter312;
				}
				// Effect 761 is held in filter313, a Whisky4.
				case 761:
				{
					 if(get && (filter313 == null))
						filter313 = new Whisky4();

					 if(!get)
					 {
						if((filter313 != null) && (!filter313.Equals(filter)))
						{
							filter313.Dispose();
							filter313 = null;
						}

						filter313 = (Whisky4)filter;
					 }

					 return filter313;
				}
				// Effect 762 is held in filter314, a Whisky3.
				case 762:
				{
					 if(get && (filter314 == null))
						filter314 = new Whisky3();

					 if(!get)
					 {
						if((filter314 != null) && (!filter314.Equals(filter)))
						{
							filter314.Dispose();
							filter314 = null;
						}

						filter314 = (Whisky3)filter;
					 }

					 return filter314;
				}
				// Effect 763 is held in filter315, a Whisky6.
				case 763:
				{
					 if(get && (filter315 == null))
						filter315 = new Whisky6();

					 if(!get)
					 {
						if((filter315 != null) && (!filter315.Equals(filter)))
						{
							filter315.Dispose();
							filter315 = null;
						}

						filter315 = (Whisky6)filter;
					 }

					 return filter315;
				}
				// Effect 764 is held in filter316, a Whisky2.
				case 764:
				{
					 if(get && (filter316 == null))
						filter316 = new Whisky2();

					 if(!get)
					 {
						if((filter316 != null) && (!filter316.Equals(filter)))
						{
							filter316.Dispose();
							filter316 = null;
						}

						filter316 = (Whisky2)filter;
					 }

					 return filter316;
				}
				// Effect 765 is held in filter317, a Whisky5. The next mapped value is 780.
				case 765:
				{
					 if(get && (filter317 == null))
						filter317 = new Whisky5();

					 if(!get)
					 {
						if((filter317 != null) && (!filter317.Equals(filter)))
						{
							filter317.Dispose();
							filter317 = null;
						}

						filter317 = (Whisky5)filter;
					 }

					 return filter317;
				}
				// Effect 780 is held in filter318, the first of three FrameParty slots for 780 to
				// 782, each built with its own value.
				case 780:
				{
					 if(get && (filter318 == null))
						filter318 = new FrameParty(effectType);

					 if(!get)
					 {
						if((filter318 != null) && (!filter318.Equals(filter)))
						{
							filter318.Dispose();
							filter318 = null;
						}

						filter318 = (FrameParty)filter;
					 }

					 return filter318;
				}
				// Effect 781 is held in filter319, built with 781.
				case 781:
				{
					 if(get && (filter319 == null))
						filter319 = new FrameParty(effectType);

					 if(!get)
					 {
						if((filter319 != null) && (!filter319.Equals(filter)))
						{
							filter319.Dispose();
							filter319 = null;
						}

						filter319 = (FrameParty)filter;
					 }

					 return filter319;
				}
				// Effect 782 is held in filter320, built with 782. The next mapped value is 793.
				case 782:
				{
					 if(get && (filter320 == null))
						filter320 = new FrameParty(effectType);

					 if(!get)
					 {
						if((filter320 != null) && (!filter320.Equals(filter)))
						{
							filter320.Dispose();
							filter320 = null;
						}

						filter320 = (FrameParty)filter;
					 }

					 return filter320;
				}
				// Effect 793 is held in filter321, the second RotateChannels slot. Values 793 to
				// 797 each get their own instance, in addition to the one at 381.
				case 793:
				{
					 if(get && (filter321 == null))
						filter321 = new RotateChannels(effectType);

					 if(!get)
					 {
						if((filter321 != null) && (!filter321.Equals(filter)))
						{
							filter321.Dispose();
							filter321 = null;
						}

						filter321 = (RotateChannels)filter;
					 }

					 return filter321;
				}
				// Effect 794 is held in filter322, a RotateChannels built with 794.
				case 794:
				{
					 if(get && (filter322 == null))
						filter322 = new RotateChannels(effectType);

					 if(!get)
					 {
						if((filter322 != null) && (!filter322.Equals(filter)))
						{
							filter322.Dispose();
							filter322 = null;
						}

						filter322 = (RotateChannels)filter;
					 }

					 return filter322;
				}
				// Effect 795 is held in filter323, a RotateChannels built with 795.
				case 795:
				{
					 if(get && (filter323 == null))
						filter323 = new RotateChannels(effectType);

					 if(!get)
					 {
						if((filter323 != null) && (!filter323.Equals(filter)))
						{
							filter323.Dispose();
							filter323 = null;
						}

						filter323 = (RotateChannels)filter;
					 }

					 return filter323;
				}
				// Effect 796 is held in filter324, a RotateChannels built with 796.
				case 796:
				{
					 if(get && (filter324 == null))
						filter324 = new RotateChannels(effectType);

					 if(!get)
					 {
						if((filter324 != null) && (!filter324.Equals(filter)))
						{
							filter324.Dispose();
							filter324 = null;
						}

						filter324 = (RotateChannels)filter;
					 }

					 return filter324;
				}
				// Effect 797 is held in filter325, the sixth and last RotateChannels slot.
				case 797:
				{
					 if(get && (filter325 == null))
						filter325 = new RotateChannels(effectType);

					 if(!get)
					 {
						if((filter325 != null) && (!filter325.Equals(filter)))
						{
							filter325.Dispose();
							filter325 = null;
						}

						filter325 = (RotateChannels)filter;
					 }

					 return filter325;
				}
				// Effect 807 is held in filter326, a BlackMask. Values 798 to 806 are not mapped.
				case 807:
				{
					 if(get && (filter326 == null))
						filter326 = new BlackMask();

					 if(!get)
					 {
						if((filter326 != null) && (!filter326.Equals(filter)))
						{
							filter326.Dispose();
							filter326 = null;
						}

						filter326 = (BlackMask)filter;
					 }

					 return filter326;
				}
				// Effect 840 is held in filter327, an AboriginalArt. It is the highest mapped
				// value, so anything above 840 returns null.
				case 840:
				{
					 if(get && (filter327 == null))
						filter327 = new AboriginalArt();

					 if(!get)
					 {
						if((filter327 != null) && (!filter327.Equals(filter)))
						{
							filter327.Dispose();
							filter327 = null;
						}

						filter327 = (AboriginalArt)filter;
					 }

					 return filter327;
				}
			}

			// Unmapped effect values end here in both modes. GetFilter returns null, SetFilter
			// stores nothing, and the passed filter is neither kept nor disposed.
			return null;

		}

	}
//ENDNAMESPACE
}
