/*
 * Checks the first launch of a fresh install: the splash, then the language choice after the wait,
 * and that picking Hindi stores the setting and opens registration.
 */
using Xunit;

namespace CalleRix.Tests
{
    public class StartTests : ApiTest
    {
        public StartTests(ApiFixture api) : base(api)
        {
        }

        [Fact]
        public void FreshInstallChoosesLanguageThenRegisters()
        {
            using var app = new AppRunner();

            Assert.Contains("== SplashActivity", app.Send("screen"));
            app.Send("wait 2500");
            Assert.Equal("LanguageActivity", app.Screen);
            Assert.Contains("#imgEnglish", app.LastScreen);
            Assert.Contains("#imgGujarati", app.LastScreen);

            app.Send("tap imgHindi");
            Assert.Equal("RegisterActivity", app.Screen);
            // The choice is stored in lowercase under SelectedLanguage.
            Assert.Equal("hindi", app.Setting<string>("SelectedLanguage"));
        }
    }
}
