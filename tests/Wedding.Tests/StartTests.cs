/*
 * Drives the app's login screen through Phone, which hands back the rendered screens as text. The
 * tests check what the phone number and code fields are prefilled with, that a guest reaches their
 * home page, and that a failed sign-in clears the code.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Wedding.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartOffersTheSimNumberAndALaterStartTheLastLogin()
        {
            // A fresh folder per run, so a login stored by another test or an earlier run cannot
            // decide what is prefilled.
            var data = Path.Combine(Path.GetTempPath(), "wedding-test-" + Guid.NewGuid().ToString("N"));
            try
            {
                var first = Phone.RunIn(data, "0639983456", "screen");
                Assert.Contains("[Phone number: 0639983456]\n[Code: 3456]", first);

                // Signs in with a different number in the same folder, so the next start must
                // offer this number instead of the SIM number.
                Phone.RunIn(data, null, "type Phone number 0639984567", "type Code 4567", "tap Sign in");
                var later = Phone.RunIn(data, null, "screen");
                Assert.Contains("[Phone number: 0639984567]\n[Code: 4567]", later);
            }
            finally
            {
                Directory.Delete(data, true);
            }
        }

        [Fact]
        public void GuestLogsInToTheGuestHome()
        {
            var screen = Phone.Run(Phone.LogInAsGuest);

            Assert.Contains("=== Login ===\n[Phone number: ]\n[Code: ]\n(Sign in) disabled", screen);
            var home = screen.After("tap Sign in");
            Assert.Contains("=== Alex & Sam ===", home);
            Assert.Contains("(Your invitation)\n<1 OrangeRed>\n(Our engagement)\n(Events)\n<4 Red>\n(Wishes)\n<3 Red>", home);
            Assert.DoesNotContain("(Tables)", home);
        }

        [Fact]
        public void WrongCodeShowsTheFailureAndClearsTheCode()
        {
            var screen = Phone.Run("type Phone number 0639984567", "type Code 1111", "tap Sign in");

            Assert.Contains("[Code: ]\n(Sign in) disabled\nWrong phone number or code.", screen.After("tap Sign in"));
            Assert.DoesNotContain("Alex & Sam", screen);
        }
    }
}
