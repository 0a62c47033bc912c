using FotoviewLibrary;
using Xunit;

namespace Tests.Library
{
	public class LanguageTests
	{
		[Fact]
		public void UpperCaseLanguageNamesAreTheSameLanguages()
		{
			Assert.Equal(LanguageType.English, LanguageType.ENGLISH);
			Assert.Equal(LanguageType.Polish, LanguageType.POLISH);
		}
	}
}
