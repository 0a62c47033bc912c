//===========================================================================================
namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The programs of the library. The number names the program's settings file.
	/// </summary>
	public enum ProgramType
	{
		PLOTTER = 1,
		FRACTAL = 2,
	}

	//===========================================================================================
	public enum RegistrationType
	{
		UNREGISTERED = 0,
		FreeEdition = 1,
	}

	//===========================================================================================
	/// <summary>
	/// What a program and the dialogs it opens share: language, registration and settings.
	/// </summary>
	public class StaticVariables
	{
		internal readonly ProgramType programType;
		internal readonly string startupPath;
		public Settings settings;
		/// <summary>
		/// The language as a number; languageType is the same value as a LanguageType.
		/// </summary>
		public int language;
		public string regName = "";
		public RegistrationType regType = RegistrationType.UNREGISTERED;

		//===========================================================================================
		public StaticVariables(ProgramType programType, string startupPath)
		{
			this.programType = programType;
			this.startupPath = startupPath;
			settings = new Settings(programType);
		}
		//===========================================================================================
		public LanguageType languageType
		{
			get { return (LanguageType)language; }
			set { language = (int)value; }
		}
	}
}
