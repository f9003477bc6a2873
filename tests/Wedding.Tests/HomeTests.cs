/*
 * Drives the Device program from sign-in through the home page: its counters and tiles, the About
 * and Emergency screens, signing out and back in with another account in the same run, and Exit.
 */
using System.Linq;
using Xunit;

namespace Wedding.Tests
{
    public class HomeTests
    {
        [Fact]
        public void MarriedHomeShowsGuestsAndTablesWithTheirCounts()
        {
            // Signs in only and checks the first screen shown after signing in.
            var home = Phone.Run(Phone.LogInAsMarried).After("tap Sign in");

            // The countdown shows zero days, hours and minutes.
            Assert.Contains("00\nDays\n:\n00\nHours\n:\n00\nMinutes", home);
            // Each tile shows its item count in red: 6 guests, 4 tables, 4 events and 3 wishes.
            Assert.Contains("(All guests)\n<6 Red>\n(Tables)\n<4 Red>\n(Events)\n<4 Red>\n(All wishes)\n<3 Red>", home);
            Assert.DoesNotContain("(Our engagement)", home);
        }

        [Fact]
        public void AboutNamesTheAppItsVersionAndPartner()
        {
            // "OK" closes the About dialog, so nothing printed after it may show a dialog.
            var screen = Phone.Run(Phone.LogInAsGuest.Concat(new[] { "tap About", "OK" }).ToArray());

            Assert.Contains("dialog: Wedding - Wedding\nBundle: Wedding.Core\nVersion: 1.0.0.0 (1.0)", screen.After("tap About"));
            Assert.Contains("Made with Sample Partners", screen);
            Assert.DoesNotContain("dialog:", screen.After("OK"));
        }

        [Fact]
        public void EmergencyListsTheContacts()
        {
            var screen = Phone.Run(Phone.LogInAsGuest.Concat(new[] { "tap ic_action_emergency.png" }).ToArray());

            Assert.Contains("=== Emergency ===\ntoolbar: [ic_action_cast_on.png]\nContacts\nMarie Pellavan\n0639980101", screen.After("tap ic_action_emergency.png"));
        }

        [Fact]
        public void SignOutReturnsToLoginAndAnotherAccountSeesItsOwnHome()
        {
            var screen = Phone.Run(Phone.LogInAsGuest.Concat(new[] { "tap Sign out" }).Concat(Phone.LogInAsMarried).ToArray());

            // The login page keeps the phone number of the account that just signed out.
            Assert.Contains("=== Login ===\n[Phone number: 0639984567]", screen.After("tap Sign out"));
            Assert.Contains("(All guests)", screen.After("tap Sign in"));
        }

        [Fact]
        public void ExitEndsTheProgram()
        {
            // Once Exit ends the process, the "screen" command typed after it produces nothing, so
            // the output ends with the Exit line itself.
            var screen = Phone.Run(Phone.LogInAsGuest.Concat(new[] { "tap Exit", "screen" }).ToArray());

            Assert.EndsWith("> tap Exit\n", screen);
        }
    }
}
