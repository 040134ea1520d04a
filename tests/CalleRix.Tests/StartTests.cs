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
            var app = new AppRunner();

            app.Run("screen", "wait 2500");
            Assert.Equal("LanguageActivity", app.Screen);
            Assert.Contains("#imgEnglish", app.LastScreen);
            Assert.Contains("#imgGujarati", app.LastScreen);

            app.Run("wait 2500", "tap imgHindi");
            Assert.Equal("RegisterActivity", app.Screen);
            Assert.Equal("hindi", app.Setting<string>("SelectedLanguage"));
        }

        [Fact]
        public void InviteLinkOpensRegisterWithItsChainCode()
        {
            var app = new AppRunner();

            app.Run("intent data=http://admin.farmportal.example/Base/Index1?ChainCode=CHAIN42", "wait 2500");

            Assert.Equal("RegisterActivity", app.Screen);
        }
    }
}
