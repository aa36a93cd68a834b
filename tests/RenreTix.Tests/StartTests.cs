/*
 * Checks the first start, which shows the welcome screen and creates the phone's files, and that a
 * restart before activation goes straight to number entry.
 */
using System.IO;
using Xunit;

namespace RenreTix.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartGoesThroughWelcomeToOtpThenStraightToOtp()
        {
            using (var app = new AppSession())
            {
                Assert.Contains("activity WelcomeActivity", app.Run("show"));
                var shown = app.Run("tab viewpager 2", "click txtRegister");
                Assert.Contains("activity OTP_Home", shown);
                Assert.Contains("txtHp EditText", shown);
                // By the time number entry shows, the Agen and Log files exist in the phone's data
                // folder.
                Assert.True(File.Exists(Path.Combine(AppSession.Data, "Agen")));
                Assert.True(File.Exists(Path.Combine(AppSession.Data, "Log")));

                // The restart skips the welcome screen.
                app.Restart();
                Assert.Contains("activity OTP_Home", app.Run("show"));
            }
        }
    }
}
