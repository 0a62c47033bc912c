/*
 * German items missing from the caption table fall back to English built from the member name.
 */
using FotoviewLibrary;
using Xunit;

namespace Tests.Library
{
	public class LanguageTests
	{
		[Fact]
		public void MemberMissingFromTheCaptionTableKeepsEnglishMadeFromItsName()
		{
			Assert.Equal("Offset Horizontally", LP.Text((int)LanguageType.German, LanguageItem.LBL_OFFSET_HORIZONTALLY));
		}
	}
}
