//===========================================================================================
// The languages the programs offer. The upper-case and short spellings some files use are the
// same values.
//===========================================================================================
namespace FotoviewLibrary
{
	public enum LanguageType
	{
		NONE = -1,
		English = 0,
		French = 1,
		German = 2,
		Spanish = 3,
		Italian = 4,
		Portuguese = 5,
		Dutch = 6,
		Russian = 7,
		Polish = 8,
		ENGLISH = English,
		FRENCH = French,
		GERMAN = German,
		SPANISH = Spanish,
		ITALIAN = Italian,
		PORTUGUESE = Portuguese,
		DUTCH = Dutch,
		RUSSIAN = Russian,
		POLISH = Polish,
		EN = English,
		eDefaultLanguage = English,
	}
}
