/*
 * Checks the wishes pages: a guest's list with search, refresh and opening a wish, and the
 * administrators' read-only list of all wishes. It also checks that a new wish is saved, shown
 * once and counted on the home badge.
 */
using Xunit;

namespace Wedding.Tests
{
    public class WishesTests
    {
        [Fact]
        public void WishesAreListedFilteredAndOpened()
        {
            var screen = Phone.RunAs(Phone.LogInAsGuest, "tap Wishes", "type Search dance", "type Search", "refresh", "tap Claire Morvic");

            var list = screen.After("tap Wishes");
            Assert.Contains("- Théo Galrofen |", list);
            Assert.Contains("- Jean & Rose Pellavan |", list);
            var filtered = screen.After("type Search dance");
            Assert.Contains("- Théo Galrofen |", filtered);
            // Cut at the clearing of the search, since the full list comes back after it.
            Assert.DoesNotContain("- Claire Morvic |", filtered.Substring(0, filtered.IndexOf("> type Search\n")));
            Assert.Contains("- Claire Morvic |", screen.After("type Search"));
            Assert.Contains("Claire Morvic\nEverything is ready. Enjoy every minute of your day!", screen.After("tap Claire Morvic"));
        }

        [Fact]
        public void AdministratorsSeeAllWishesButWriteNone()
        {
            // Signs in with this number and code directly, instead of using a shared login step
            // list.
            var list = Phone.RunAs(new[] { "type Phone number 0639982345", "type Code 2345", "tap Sign in" }, "tap All wishes").After("tap All wishes");

            Assert.Contains("=== All wishes ===", list);
            Assert.DoesNotContain("(ic_add.png)", list);
        }

        [Fact]
        public void NewWishIsSavedListedAndCounted()
        {
            var screen = Phone.RunAs(Phone.LogInAsGuest, "tap Wishes", "tap ic_add.png", "type Write your wishes here Be happy forever!",
                                     "tap save_24dp.png", "back");

            Assert.Contains("[save_24dp.png disabled]", screen.After("tap ic_add.png"));
            var saved = screen.After("tap save_24dp.png");
            Assert.Contains("- Nadia Querivel |", saved);
            var list = saved.Until("back");
            // The last Wishes screen before going back must contain the new text exactly once, so
            // saving adds no duplicate entry.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(list.Substring(list.LastIndexOf("=== Wishes ===")), "Be happy forever!"));
            Assert.Contains("toast: Operation completed", saved);
            // The badge under Wishes goes from 3 on a fresh guest home to 4.
            Assert.Contains("(Wishes)\n<4 Red>", screen.After("back"));
        }
    }
}
