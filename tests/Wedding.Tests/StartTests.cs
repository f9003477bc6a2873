using Xunit;

namespace Wedding.Tests
{
    public class StartTests
    {
        [Fact]
        public void GuestLogsInFromTheLoginPage()
        {
            var screen = Phone.Run("type Phone number 0639984567", "type Code 4567", "tap Sign in");

            Assert.Contains("=== Login ===", screen);
            Assert.Contains("(Sign in) disabled", screen);
            Assert.Contains("=== Alex & Sam ===", screen);
            Assert.Contains("(Your invitation)", screen);
        }
    }
}
