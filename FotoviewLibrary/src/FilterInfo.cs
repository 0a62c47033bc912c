//===========================================================================================
using System;
using System.Collections.Generic;
using System.Drawing;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The parameters of a filter. Initialize declares the parameters the dialog offers; the
	/// argument count decides the layout (the k-th parameter of a kind is IntK, BoolK, ColorK or
	/// ListK). A declared value lives in its parameter, which keeps it in range; an undeclared
	/// slot still holds a value for the filter's own use.
	/// </summary>
	public partial class FilterInfo
	{
		/// <summary>
		/// The editor previews the filter alone, not over an image.
		/// </summary>
		public bool previewSingle;
		public EffectType effectType;
		/// <summary>
		/// Set copies these flags and effectType from the Initialize arguments each time. CopyTo
		/// leaves them alone, so a destination keeps its own kind and flags along with its
		/// parameter declarations.
		/// </summary>
		public bool hasScale, hasBlur, hasIntensity;

		/// <summary>
		/// Slot k-1 holds the k-th declared parameter of a kind, or null when the filter does not
		/// declare one. Set replaces these arrays with new ones of the same lengths (6, 6, 7, 3),
		/// so the 0-based indexes used by GetInt, GetBool, GetColor and GetList stay valid after
		/// any Initialize.
		/// </summary>
		public IntParameter[] intPar = new IntParameter[6];
		public BoolParameter[] boolPar = new BoolParameter[6];
		public ColorParameter[] colorPar = new ColorParameter[7];
		public ListParameter[] listPar = new ListParameter[3];
		/// <summary>
		/// Only the overloads that take a StringParameter fill this, and they must do it after Set,
		/// because Set nulls it.
		/// </summary>
		public StringParameter stringPar;

		/// <summary>
		/// These hold the values of undeclared slots. Set replaces them with fresh arrays, so each
		/// Initialize starts an undeclared slot at 0, false, an empty Color or 0.
		/// </summary>
		int[] ints = new int[6];
		bool[] bools = new bool[6];
		Color[] colors = new Color[7];
		int[] lists = new int[3];
		/// <summary>
		/// Never null: it is assigned only here, in Set, and in the String1 setter, which turns
		/// null into "".
		/// </summary>
		string string1 = "";

		/// <summary>
		/// Only the font-taking Initialize overload writes these two fields. Set does not reset
		/// them, so they keep their values across a later Initialize of another layout.
		/// </summary>
		public string FamilyName = "Arial";
		public FontStyle fontStyle = FontStyle.Regular;
		/// <summary>
		/// Percent of the result ApplyBrush lays over the source.
		/// </summary>
		public int Opacity = 100;
		/// <summary>
		/// InitExportButton reads this to decide whether the third button is shown and centred with
		/// the others.
		/// </summary>
		public bool HasLayers;
		public bool Maximized;
		/// <summary>
		/// Set nulls this, so the overloads that take points assign it after calling Set.
		/// </summary>
		public PointF[,] points;
		public Filter filter1;

		/// <summary>
		/// Per-cell values of filters that vary their tiles, indexed [x, y].
		/// </summary>
		public int[,] ints1, ints2;
		/// <summary>
		/// Only the gridSize overload allocates colors1, as a square grid. Set does not clear these
		/// grids, so they outlive a later Initialize. RandomColors fills colors1 and colors2
		/// whenever they exist.
		/// </summary>
		public Color[,] colors1, colors2;

		//===========================================================================================
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity)
		{
			// With no parameters declared, every IntK, BoolK, ColorK and ListK property reads and
			// writes the backing arrays directly.
			Set(effectType, hasScale, hasBlur, hasIntensity, null, null, null, null);
		}
		/// <summary>
		/// Each overload packs its arguments, in order, into one array per kind, so the argument's
		/// position decides its slot. For example, (i1, b1) puts i1 at intPar[0] and b1 at
		/// boolPar[0], and Int1 and Bool1 then go through them. A null argument leaves its slot
		/// undeclared.
		/// </summary>
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1 }, null, null, null); }
		/// <summary>
		/// SetString comes after Set, because Set clears stringPar.
		/// </summary>
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, StringParameter s1)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, null, null, null, null); SetString(s1); }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, PointF[,] points)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, null, null, null, null); this.points = points; }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, IntParameter i2)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1, i2 }, null, null, null); }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, BoolParameter b1)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1 }, new[] { b1 }, null, null); }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, ColorParameter c1)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1 }, null, new[] { c1 }, null); }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, IntParameter i2, IntParameter i3)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1, i2, i3 }, null, null, null); }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, BoolParameter b1, ColorParameter c1)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1 }, new[] { b1 }, new[] { c1 }, null); }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, BoolParameter b1, BoolParameter b2)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1 }, new[] { b1, b2 }, null, null); }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, IntParameter i2, BoolParameter b1)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1, i2 }, new[] { b1 }, null, null); }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, IntParameter i2, IntParameter i3, IntParameter i4)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1, i2, i3, i4 }, null, null, null); }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, IntParameter i2, BoolParameter b1, BoolParameter b2)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1, i2 }, new[] { b1, b2 }, null, null); }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, IntParameter i2, ColorParameter c1, ColorParameter c2)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1, i2 }, null, new[] { c1, c2 }, null); }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, BoolParameter b1, ColorParameter c1, ListParameter l1)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1 }, new[] { b1 }, new[] { c1 }, new[] { l1 }); }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, BoolParameter b1, BoolParameter b2, ColorParameter c1, ColorParameter c2)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1 }, new[] { b1, b2 }, new[] { c1, c2 }, null); }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, IntParameter i2, BoolParameter b1, BoolParameter b2, ColorParameter c1)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1, i2 }, new[] { b1, b2 }, new[] { c1 }, null); }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, IntParameter i2, BoolParameter b1, BoolParameter b2, ColorParameter c1, ColorParameter c2)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1, i2 }, new[] { b1, b2 }, new[] { c1, c2 }, null); }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, IntParameter i2, BoolParameter b1, BoolParameter b2, ColorParameter c1, ColorParameter c2, ListParameter l1)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1, i2 }, new[] { b1, b2 }, new[] { c1, c2 }, new[] { l1 }); }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, IntParameter i2, IntParameter i3, IntParameter i4, BoolParameter b1, BoolParameter b2, BoolParameter b3, ColorParameter c1)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1, i2, i3, i4 }, new[] { b1, b2, b3 }, new[] { c1 }, null); }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, IntParameter i2, IntParameter i3, IntParameter i4, BoolParameter b1, BoolParameter b2, BoolParameter b3, ColorParameter c1, ColorParameter c2, ColorParameter c3)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1, i2, i3, i4 }, new[] { b1, b2, b3 }, new[] { c1, c2, c3 }, null); }
		/// <summary>
		/// Six bool slots are filled here, but the properties stop at Bool5. Slot index 5 is
		/// reached through GetBool/SetBool, as CopyTo does, and through dialog index 6.
		/// </summary>
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, IntParameter i2, BoolParameter b1, BoolParameter b2, BoolParameter b3, BoolParameter b4, BoolParameter b5, BoolParameter b6, ColorParameter c1, ColorParameter c2, PointF[,] points)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1, i2 }, new[] { b1, b2, b3, b4, b5, b6 }, new[] { c1, c2 }, null); this.points = points; }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, IntParameter i2, IntParameter i3, IntParameter i4, BoolParameter b1, BoolParameter b2, BoolParameter b3, ColorParameter c1, ColorParameter c2, ColorParameter c3, ColorParameter c4, ColorParameter c5)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1, i2, i3, i4 }, new[] { b1, b2, b3 }, new[] { c1, c2, c3, c4, c5 }, null); }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, IntParameter i2, IntParameter i3, IntParameter i4, BoolParameter b1, BoolParameter b2, BoolParameter b3, BoolParameter b4, ColorParameter c1, ColorParameter c2, ColorParameter c3, ColorParameter c4, ColorParameter c5, ColorParameter c6)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1, i2, i3, i4 }, new[] { b1, b2, b3, b4 }, new[] { c1, c2, c3, c4, c5, c6 }, null); }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, IntParameter i2, IntParameter i3, IntParameter i4, BoolParameter b1, BoolParameter b2, BoolParameter b3, BoolParameter b4, ColorParameter c1, ColorParameter c2, ColorParameter c3, ColorParameter c4, ColorParameter c5, ColorParameter c6, ColorParameter c7)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1, i2, i3, i4 }, new[] { b1, b2, b3, b4 }, new[] { c1, c2, c3, c4, c5, c6, c7 }, null); }
		/// <summary>
		/// SetColors runs after Set and gives colors1 a new gridSize by gridSize grid of empty
		/// colours. Any earlier per-cell colours are dropped.
		/// </summary>
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, IntParameter i2, IntParameter i3, IntParameter i4, IntParameter i5, BoolParameter b1, BoolParameter b2, BoolParameter b3, BoolParameter b4, BoolParameter b5, ColorParameter c1, ColorParameter c2, ColorParameter c3, ColorParameter c4, ColorParameter c5, ListParameter l1, ListParameter l2, int gridSize)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1, i2, i3, i4, i5 }, new[] { b1, b2, b3, b4, b5 }, new[] { c1, c2, c3, c4, c5 }, new[] { l1, l2 }); SetColors(ref colors1, gridSize); }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, IntParameter i2, IntParameter i3, IntParameter i4, IntParameter i5, IntParameter i6, BoolParameter b1, BoolParameter b2, BoolParameter b3, BoolParameter b4, BoolParameter b5, BoolParameter b6, ColorParameter c1, ColorParameter c2, ColorParameter c3, ColorParameter c4, ColorParameter c5, ColorParameter c6, ListParameter l1)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1, i2, i3, i4, i5, i6 }, new[] { b1, b2, b3, b4, b5, b6 }, new[] { c1, c2, c3, c4, c5, c6 }, new[] { l1 }); }
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, IntParameter i2, IntParameter i3, IntParameter i4, IntParameter i5, IntParameter i6, BoolParameter b1, BoolParameter b2, BoolParameter b3, BoolParameter b4, BoolParameter b5, BoolParameter b6, ColorParameter c1, ColorParameter c2, ColorParameter c3, ColorParameter c4, ColorParameter c5, ColorParameter c6, ListParameter l1, ListParameter l2, ListParameter l3)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1, i2, i3, i4, i5, i6 }, new[] { b1, b2, b3, b4, b5, b6 }, new[] { c1, c2, c3, c4, c5, c6 }, new[] { l1, l2, l3 }); }
		/// <summary>
		/// FamilyName and fontStyle are set after Set. Set would leave them as they are, but they
		/// must take this filter's font.
		/// </summary>
		public void Initialize(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter i1, IntParameter i2, IntParameter i3, IntParameter i4, IntParameter i5, BoolParameter b1, BoolParameter b2, BoolParameter b3, BoolParameter b4, BoolParameter b5, ColorParameter c1, ColorParameter c2, ColorParameter c3, ColorParameter c4, ColorParameter c5, ListParameter l1, ListParameter l2, ListParameter l3, StringParameter s1, string familyName, float size, FontStyle style)
		{ Set(effectType, hasScale, hasBlur, hasIntensity, new[] { i1, i2, i3, i4, i5 }, new[] { b1, b2, b3, b4, b5 }, new[] { c1, c2, c3, c4, c5 }, new[] { l1, l2, l3 }); SetString(s1); FamilyName = familyName; fontStyle = style; }
		//===========================================================================================
		void Set(EffectType effectType, bool hasScale, bool hasBlur, bool hasIntensity, IntParameter[] i, BoolParameter[] b, ColorParameter[] c, ListParameter[] l)
		{
			this.effectType = effectType;
			this.hasScale = hasScale;
			this.hasBlur = hasBlur;
			this.hasIntensity = hasIntensity;
			// Slots pads each given array with nulls up to the fixed count. No overload passes
			// more than the count for its kind: at most 6 ints, 6 bools, 7 colours and 3 lists.
			intPar = Slots(i, 6);
			boolPar = Slots(b, 6);
			colorPar = Slots(c, 7);
			listPar = Slots(l, 3);
			stringPar = null;
			// Values from a previous layout are dropped here, so a filter that is re-initialized
			// does not inherit old undeclared values.
			ints = new int[6];
			bools = new bool[6];
			colors = new Color[7];
			lists = new int[3];
			string1 = "";
			points = null;
		}
		//===========================================================================================
		static T[] Slots<T>(T[] given, int count)
		{
			// The new array starts all null. A null given array leaves every slot undeclared, and
			// a shorter one fills only the leading slots.
			T[] slots = new T[count];
			// Array.Copy copies given.Length items, so a given array longer than count would fail
			// here rather than be cut short.
			if (given != null) Array.Copy(given, slots, given.Length);
			return slots;
		}
		//===========================================================================================
		void SetString(StringParameter s)
		{
			stringPar = s;
		}
		//===========================================================================================
		internal int GetInt(int i) { return intPar[i] != null ? intPar[i].Value : ints[i]; }
		/// <summary>
		/// The write goes to the declared parameter's own Value setter, or straight into ints when
		/// none is declared. i is 0-based, from 0 to 5, and anything else is out of the array's
		/// bounds.
		/// </summary>
		internal void SetInt(int i, int v) { if (intPar[i] != null) intPar[i].Value = v; else ints[i] = v; }
		internal bool GetBool(int i) { return boolPar[i] != null ? boolPar[i].Value : bools[i]; }
		internal void SetBool(int i, bool v) { if (boolPar[i] != null) boolPar[i].Value = v; else bools[i] = v; }
		internal Color GetColor(int i) { return colorPar[i] != null ? colorPar[i].Value : colors[i]; }
		internal void SetColor(int i, Color v) { if (colorPar[i] != null) colorPar[i].Value = v; else colors[i] = v; }
		internal int GetList(int i) { return listPar[i] != null ? listPar[i].Value : lists[i]; }
		internal void SetList(int i, int v) { if (listPar[i] != null) listPar[i].Value = v; else lists[i] = v; }

		/// <summary>
		/// The properties are 1-based wrappers over the 0-based slots. For example, Int3 reads and
		/// writes slot 2.
		/// </summary>
		public int Int1 { get { return GetInt(0); } set { SetInt(0, value); } }
		public int Int2 { get { return GetInt(1); } set { SetInt(1, value); } }
		public int Int3 { get { return GetInt(2); } set { SetInt(2, value); } }
		public int Int4 { get { return GetInt(3); } set { SetInt(3, value); } }
		public int Int5 { get { return GetInt(4); } set { SetInt(4, value); } }
		public int Int6 { get { return GetInt(5); } set { SetInt(5, value); } }
		public bool Bool1 { get { return GetBool(0); } set { SetBool(0, value); } }
		public bool Bool2 { get { return GetBool(1); } set { SetBool(1, value); } }
		public bool Bool3 { get { return GetBool(2); } set { SetBool(2, value); } }
		public bool Bool4 { get { return GetBool(3); } set { SetBool(3, value); } }
		public bool Bool5 { get { return GetBool(4); } set { SetBool(4, value); } }
		public Color Color1 { get { return GetColor(0); } set { SetColor(0, value); } }
		public Color Color2 { get { return GetColor(1); } set { SetColor(1, value); } }
		public Color Color3 { get { return GetColor(2); } set { SetColor(2, value); } }
		public Color Color4 { get { return GetColor(3); } set { SetColor(3, value); } }
		public Color Color5 { get { return GetColor(4); } set { SetColor(4, value); } }
		public Color Color6 { get { return GetColor(5); } set { SetColor(5, value); } }
		public Color Color7 { get { return GetColor(6); } set { SetColor(6, value); } }
		public int List1 { get { return GetList(0); } set { SetList(0, value); } }
		public int List2 { get { return GetList(1); } set { SetList(1, value); } }
		public int List3 { get { return GetList(2); } set { SetList(2, value); } }
		public string String1
		{
			get { return stringPar != null ? stringPar.Value : string1; }
			// Null is stored as "", so String1 never returns null.
			set { if (stringPar != null) stringPar.Value = value ?? ""; else string1 = value ?? ""; }
		}

		//===========================================================================================
		public void SetInts(ref int[,] grid, int size)
		{
			// The caller's field, ints1 or ints2, is replaced by a zeroed size by size grid passed
			// by ref. Earlier cell values are lost.
			grid = new int[size, size];
		}
		//===========================================================================================
		public void SetColors(ref Color[,] grid, int size)
		{
			grid = new Color[size, size];
		}
		//===========================================================================================
		public int GetInt1(int x, int y) { return ints1[x, y]; }
		/// <summary>
		/// The per-cell getters and setters index the grid as [x, y] without checks. The grid must
		/// first be allocated by SetInts or SetColors, or copied in by CopyTo.
		/// </summary>
		public int GetInt2(int x, int y) { return ints2[x, y]; }
		public Color GetColor1(int x, int y) { return colors1[x, y]; }
		public Color GetColor2(int x, int y) { return colors2[x, y]; }
		public void SetInt1(int value, int x, int y) { ints1[x, y] = value; }
		public void SetInt2(int value, int x, int y) { ints2[x, y] = value; }
		public void SetColor1(Color value, int x, int y) { colors1[x, y] = value; }
		public void SetColor2(Color value, int x, int y) { colors2[x, y] = value; }

		//===========================================================================================
		/// <summary>
		/// Every declared parameter gets a random value within its range.
		/// </summary>
		public void RandomValues(Random rand)
		{
			foreach (IntParameter p in intPar)
				if (p != null && !p.dummy) p.Value = Utility.Rand(rand, p.Minimum, p.Maximum + 1);
			foreach (BoolParameter p in boolPar)
				if (p != null) p.Value = rand.Next(2) == 1;
			foreach (ListParameter p in listPar)
				if (p != null) p.Value = Utility.Rand(rand, p.Minimum, p.Maximum + 1);
			// Colours are always drawn in popArt mode here, and the per-cell colour grids are
			// refreshed as well.
			RandomColors(rand, true);
		}
		//===========================================================================================
		/// <summary>
		/// New random colours for the declared colour parameters and the per-cell colours.
		/// </summary>
		public void RandomColors(Random rand, bool popArt)
		{
			// Undeclared colour slots keep their backing values. Only declared parameters and the
			// allocated grids change.
			foreach (ColorParameter p in colorPar)
				if (p != null) p.Value = RandomColor(rand, popArt);
			// colors1 and colors2 are each skipped when null. Otherwise every cell gets its own
			// independent draw. ints1 and ints2 are never touched.
			foreach (Color[,] grid in new[] { colors1, colors2 })
				if (grid != null)
					for (int x = 0; x < grid.GetLength(0); x++)
						for (int y = 0; y < grid.GetLength(1); y++)
							grid[x, y] = RandomColor(rand, popArt);
		}
		//===========================================================================================
		static Color RandomColor(Random rand, bool popArt)
		{
			// Every random colour in this class is drawn by ColorSpace.PMS.RandomColor.
			return ColorSpace.PMS.RandomColor(rand, popArt);
		}
		//===========================================================================================
		/// <summary>
		/// Loads a preset, a semicolon list such as "20;#840a0a;#6bdae9;5". The fields fill the
		/// declared parameters in the order ints, bools, colours, lists, string; a parameter whose
		/// kind does not fit the next field keeps its value and the field goes to the next one.
		/// </summary>
		public void Open(string preset)
		{
			// When the preset fails Utility.ValidString, every value stays as it was.
			if (!Utility.ValidString(preset)) return;
			string[] fields = preset.Split(';');
			int f = 0;
			// Parameters are visited in Declared order, and f moves on only when a field is taken.
			// For example, with i1, b1 and c1 declared and the preset "true;#112233", i1 cannot
			// parse "true" and keeps its value, b1 takes true, and c1 takes the colour.
			foreach (FilterParameter p in Declared())
			{
				// A preset shorter than the declared list leaves the remaining parameters
				// unchanged. Extra fields are ignored.
				if (f >= fields.Length) break;
				string s = fields[f].Trim();
				int n; bool b;
				// A colour field must start with '#'. A string parameter takes whatever field it
				// reaches. A parameter that matches no branch is passed over, and the same field
				// is offered to the next parameter.
				if (p is IntParameter && int.TryParse(s, out n)) ((IntParameter)p).Value = n;
				else if (p is BoolParameter && bool.TryParse(s, out b)) ((BoolParameter)p).Value = b;
				else if (p is ColorParameter && s.StartsWith("#")) ((ColorParameter)p).Value = FilterIO.StringToColor(s);
				else if (p is StringParameter) ((StringParameter)p).Value = s;
				else continue;
				f++;
			}
		}
		//===========================================================================================
		IEnumerable<FilterParameter> Declared()
		{
			// The order here, non-dummy ints, then bools, colours, lists and the string, is the
			// order in which Open consumes preset fields.
			foreach (IntParameter p in intPar) if (p != null && !p.dummy) yield return p;
			foreach (BoolParameter p in boolPar) if (p != null) yield return p;
			foreach (ColorParameter p in colorPar) if (p != null) yield return p;
			foreach (ListParameter p in listPar) if (p != null) yield return p;
			if (stringPar != null) yield return stringPar;
		}
		//===========================================================================================
		/// <summary>
		/// Copies every value into another filter's info (Filter.Clone), whose own parameter
		/// declarations stay.
		/// </summary>
		internal void CopyTo(FilterInfo dst)
		{
			// Values go through dst's SetX, so a slot dst declares gets the value through its
			// parameter even when this side keeps it undeclared in a backing array, and the
			// reverse. effectType and the has* flags are not copied.
			for (int i = 0; i < 6; i++) dst.SetInt(i, GetInt(i));
			for (int i = 0; i < 6; i++) dst.SetBool(i, GetBool(i));
			for (int i = 0; i < 7; i++) dst.SetColor(i, GetColor(i));
			for (int i = 0; i < 3; i++) dst.SetList(i, GetList(i));
			// The String1 setter routes the text to dst's string parameter or to its string1
			// field.
			dst.String1 = String1;
			dst.FamilyName = FamilyName;
			dst.fontStyle = fontStyle;
			dst.Opacity = Opacity;
			dst.HasLayers = HasLayers;
			dst.Maximized = Maximized;
			dst.previewSingle = previewSingle;
			// PointF and Color are structs, so the cloned arrays share no cells with the source. A
			// null source array leaves dst's own array in place rather than clearing it.
			if (points != null) dst.points = (PointF[,])points.Clone();
			if (ints1 != null) dst.ints1 = (int[,])ints1.Clone();
			if (ints2 != null) dst.ints2 = (int[,])ints2.Clone();
			if (colors1 != null) dst.colors1 = (Color[,])colors1.Clone();
			if (colors2 != null) dst.colors2 = (Color[,])colors2.Clone();
			// Filter.Clone makes the nested filter, so dst does not hold the same filter1 object
			// as the source.
			if (filter1 != null) dst.filter1 = (Filter)filter1.Clone();
		}

		//===========================================================================================
		// Texts for the preset names (GetParamName): "Name = value unit" of the named parameters,
		// joined by commas. The numbers are 1-based (Int k, Bool k); an undeclared one is left out.
		//===========================================================================================
		string TextI(int language, int k) { IntParameter p = k >= 1 && k <= 6 ? intPar[k - 1] : null; return p == null || p.dummy ? "" : p.Text(language); }
		/// <summary>
		/// A k outside 1 to 6, or an undeclared slot, gives "". Join then drops that empty text.
		/// </summary>
		string TextB(int language, int k) { BoolParameter p = k >= 1 && k <= 6 ? boolPar[k - 1] : null; return p == null ? "" : p.Text(language); }
		/// <summary>
		/// List texts are built here as the name, " = " and the entry text for the given value, not
		/// from the parameter's own Text.
		/// </summary>
		string TextL(int language, int k, int value) { ListParameter p = k >= 1 && k <= 3 ? listPar[k - 1] : null; return p == null ? "" : p.Name(language) + " = " + p.Text(language, value); }
		/// <summary>
		/// This version shows the list's current value, read with GetList(k - 1).
		/// </summary>
		string TextL(int language, int k) { return TextL(language, k, GetList(k - 1)); }
		/// <summary>
		/// Empty parts are dropped before joining. For example, parts "A", "" and "B" give "A, B",
		/// and all-empty parts give "".
		/// </summary>
		static string Join(params string[] parts) { return string.Join(", ", Array.FindAll(parts, s => s.Length > 0)); }

		public string TextInt1(int language) { return TextI(language, 1); }
		/// <summary>
		/// The second argument chooses which int parameter is described, 1-based, not a value. For
		/// example, 3 describes Int3.
		/// </summary>
		public string TextInt1(int language, int i) { return TextI(language, i); }
		public string TextInt12(int language) { return Join(TextI(language, 1), TextI(language, 2)); }
		public string TextInt123(int language) { return Join(TextI(language, 1), TextI(language, 2), TextI(language, 3)); }
		/// <summary>
		/// i and j are 1-based slot numbers. For example, (language, 1, 3) joins the texts of Int1
		/// and Int3.
		/// </summary>
		public string TextInt2(int language, int i, int j) { return Join(TextI(language, i), TextI(language, j)); }
		/// <summary>
		/// This defaults to Int1 with Bool1.
		/// </summary>
		public string TextInt1Bool1(int language) { return TextInt1Bool1(language, 1, 1); }
		public string TextInt1Bool1(int language, int i, int b) { return Join(TextI(language, i), TextB(language, b)); }
		public string TextInt1Bool2(int language, int i, int b1, int b2) { return Join(TextI(language, i), TextB(language, b1), TextB(language, b2)); }
		public string TextInt2Bool1(int language, int i, int j, int b) { return Join(TextI(language, i), TextI(language, j), TextB(language, b)); }
		public string TextBool1(int language, int b) { return TextB(language, b); }
		public string TextList1(int language) { return TextL(language, 1); }
		/// <summary>
		/// This describes the given value of List1 rather than its current one, for example to
		/// label an entry that is not selected.
		/// </summary>
		public string TextList1(int language, int value) { return TextL(language, 1, value); }
		public string TextList12(int language) { return Join(TextL(language, 1), TextL(language, 2)); }
		/// <summary>
		/// The list text comes before the bool text, and an undeclared part is left out.
		/// </summary>
		public string TextList1Bool1(int language) { return Join(TextL(language, 1), TextB(language, 1)); }
	}
}
