using Xunit;
using RaltaLia.Localization;

namespace RaltaLia.Tests
{
	public class StartTests
	{
		[Fact]
		public void LanguageCanBeSet()
		{
			LVLanguage.SetLanguage("en");
			Assert.Equal("en", LVLanguage.GetLanguage());
		}
	}
}
