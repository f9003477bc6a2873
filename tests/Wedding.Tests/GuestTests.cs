/*
 * Drives the Device program as a guest, the married couple or the administrator through invitation
 * confirmation, guest search, editing, adding, deleting, reloading and scanning. Each run is a
 * fresh process with its own data folder, so every test starts from the seed data.
 */
using Xunit;

namespace Wedding.Tests
{
    public class GuestTests
    {
        [Fact]
        public void ConfirmingTheInvitationOffersTheFirstEventToTheCalendar()
        {
            // The first confirm is cancelled. On the second, the first "Yes" confirms and the
            // second accepts the offer to add the first event to the calendar.
            var screen = Phone.RunAs(Phone.LogInAsGuest, "tap Your invitation", "tap ic_action_confirm.png", "Cancel",
                                     "tap ic_action_confirm.png", "Yes", "Yes", "back");

            // The invitation shows as unconfirmed and its QR code holds the guest's id.
            Assert.Contains("<Unconfirmed OrangeRed>\n<QR_CODE: guest4>", screen.After("tap Your invitation"));
            Assert.Contains("<Unconfirmed OrangeRed>", screen.After("Cancel"));
            // After gives the last tap, so this is the output of the confirm that was accepted.
            var confirmed = screen.After("tap ic_action_confirm.png");
            Assert.Contains("<Confirmed ForestGreen>", confirmed);
            Assert.Contains("[ic_action_school.png disabled]", confirmed);
            Assert.Contains("toast: Operation completed", confirmed);
            Assert.Matches("intent: android.intent.action.INSERT content://com.android.calendar/events \\{.*title=Civil wedding, description=15:00 Welcome", confirmed);
            // Back on the home page, the invitation tile now shows a count of 1 in green.
            Assert.Contains("(Your invitation)\n<1 ForestGreen>", screen.After("back"));
        }

        [Fact]
        public void GuestListAndGroupedViewFilterBySearchText()
        {
            // Searching for "mimosa" matches the table name, and the group icon switches to the
            // grouped view before the second search.
            var screen = Phone.RunAs(Phone.LogInAsMarried, "tap All guests", "type Search mimosa", "tap group.png", "type Search lilac");

            var list = screen.After("type Search mimosa");
            Assert.Contains("- Nadia Querivel | 0639984567 | Table: Mimosa", list);
            // The list is cut at the group tap, so only the list filtered by "mimosa" is checked.
            Assert.DoesNotContain("Théo", list.Substring(0, list.IndexOf("> tap group.png")));
            var grouped = screen.After("type Search lilac");
            Assert.Contains("# Lilac\n- Théo Galrofen", grouped);
            Assert.DoesNotContain("# Mimosa", grouped);
        }

        [Fact]
        public void EditedGuestIsSavedAndListed()
        {
            // The first "type Last name" with no text clears the field, which disables save until
            // a new name is typed.
            var screen = Phone.RunAs(Phone.LogInAsMarried, "tap All guests", "tap Nadia Querivel", "tap ic_edit.png",
                                     "type Last name", "type Last name Querivel-Ode", "pick Table Wisteria", "tap save_24dp.png", "back");

            Assert.Contains("{Table: Mimosa}", screen.After("tap ic_edit.png"));
            Assert.Contains("[save_24dp.png disabled]", screen.After("type Last name"));
            Assert.Contains("[save_24dp.png]", screen.After("pick Table Wisteria"));
            Assert.Contains("toast: Operation completed", screen.After("tap save_24dp.png"));
            Assert.Contains("- Nadia Querivel-Ode | 0639984567 | Table: Wisteria", screen.After("back"));
        }

        [Fact]
        public void MarriedCoupleAddsAGuestWhoLogsInWithTheLastFourDigits()
        {
            // The phone number is typed with dashes, and the code for signing in is its last four
            // digits, 3344.
            var screen = Phone.RunAs(Phone.LogInAsMarried, "tap All guests", "tap ic_add.png", "type Last name Ferrand",
                                     "type Phone 06-11-22-33-44", "pick Table Wisteria", "tap save_24dp.png", "back", "tap Sign out",
                                     "type Phone number 06-11-22-33-44", "type Code 3344", "tap Sign in");

            Assert.Contains("[save_24dp.png]", screen.After("pick Table Wisteria"));
            var list = screen.After("tap save_24dp.png").Until("back");
            // Uses only the last guest list printed before back, and expects exactly one Ferrand
            // row there, so saving did not add the guest twice.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(list.Substring(list.LastIndexOf("=== Guests ===")), "- Ferrand \\| 06-11-22-33-44 \\| Table: Wisteria"));
            Assert.Contains("(Your invitation)", screen.After("tap Sign in"));
        }

        [Fact]
        public void AdministratorReloadsButDoesNotAddGuests()
        {
            // The administrator account, which signs in with the last four digits of its own
            // number.
            var screen = Phone.RunAs(new[] { "type Phone number 0639982345", "type Code 2345", "tap Sign in" }, "tap All guests");

            var list = screen.After("tap All guests");
            Assert.Contains("[Reload guests]", list);
            // The administrator can reload guests but has no add button.
            Assert.DoesNotContain("(ic_add.png)", list);
        }

        [Fact]
        public void DeletedGuestLeavesTheList()
        {
            var screen = Phone.RunAs(Phone.LogInAsMarried, "tap All guests", "tap Lucas Galrofen", "tap ic_edit.png",
                                     "tap ic_action_delete.png", "Yes", "back");

            Assert.Contains("(ic_action_delete.png)\n", screen.After("tap ic_edit.png"));
            // Deleting asks for confirmation by full name first.
            Assert.Contains("dialog: Wedding - Delete Lucas Galrofen? [Yes] [Cancel]", screen.After("tap ic_action_delete.png"));
            Assert.DoesNotContain("Lucas", screen.After("back"));
        }

        [Fact]
        public void ReloadReplacesGuestsWithTheSamePhoneAndAddsNewOnes()
        {
            // The final "Yes" confirms the reload.
            var screen = Phone.RunAs(Phone.LogInAsMarried, "tap All guests", "tap Reload guests", "Yes");

            var list = screen.After("Yes");
            Assert.Contains("- Yann Dorvenn | 0639987812", list);
            // A reloaded phone number keeps the form it was stored in, dashes included.
            Assert.Contains("- Maëlle Trévarin | 06-39-98-89-23", list);
            // Nadia's number was already known, so the reload replaces her row rather than adding
            // a second one; only the last guest list printed is searched.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(list.Substring(list.LastIndexOf("=== Guests ===")), "Nadia Querivel"));
        }

        [Fact]
        public void ReloadedGuestsLogInWithTheLastFourDigits()
        {
            var screen = Phone.RunAs(Phone.LogInAsMarried, "tap All guests", "tap Reload guests", "Yes", "back", "tap Sign out",
                                     "type Phone number 0639987812", "type Code 7812", "tap Sign in");

            // A reloaded guest can sign in with the last four digits of their number.
            Assert.Contains("(Your invitation)", screen.After("tap Sign in"));
        }

        [Fact]
        public void ScanningAGuestCodeOpensTheGuest()
        {
            // An unknown code only shows a toast, so the test goes back and opens the scanner
            // again before scanning a real guest id.
            var screen = Phone.RunAs(Phone.LogInAsMarried, "tap All guests", "tap ic_action_scanner.png", "scan nobody",
                                     "back", "tap ic_action_scanner.png", "scan guest3");

            Assert.Contains("toast: No guest has this code.", screen.After("scan nobody"));
            Assert.Contains("=== Théo Galrofen ===", screen.After("scan guest3"));
        }
    }
}
