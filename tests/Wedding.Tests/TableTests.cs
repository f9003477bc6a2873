/*
 * Exercises the married couple's table management: searching the table list, opening a table with
 * its guests, editing, adding and deleting tables, and reloading the table list.
 */
using Xunit;

namespace Wedding.Tests
{
    public class TableTests
    {
        [Fact]
        public void TablesAreFilteredAndATableShowsItsGuests()
        {
            var screen = Phone.RunAs(Phone.LogInAsMarried, "tap Tables", "type Search li", "type Search", "tap Honour");

            var filtered = screen.After("type Search li");
            Assert.Contains("- Lilac | Galrofen |", filtered);
            // Only the text up to the clearing of the search is checked, because Mimosa is listed
            // again once the search is empty.
            Assert.DoesNotContain("- Mimosa", filtered.Substring(0, filtered.IndexOf("> type Search\n")));
            var table = screen.After("tap Honour");
            Assert.Contains("<VIP DodgerBlue>\nHonour (2)", table);
            Assert.Contains("- Hugo & Lena Pellavan (2) | <Registered ForestGreen> | 0639981234", table);
        }

        [Fact]
        public void TablesAreEditedAddedAndDeleted()
        {
            // Number 0 must disable saving and 7 must save with a toast, and a table added
            // afterwards is expected to start at Number 5.
            var screen = Phone.RunAs(Phone.LogInAsMarried, "tap Tables", "tap Lilac", "tap ic_edit.png", "type Notes Near the window", "type Number 0", "type Number 7",
                                     "tap save_24dp.png", "back", "tap ic_add.png", "type Name Jasmine", "tap save_24dp.png",
                                     "tap Wisteria", "tap ic_edit.png", "tap ic_action_delete.png", "Yes", "back");

            Assert.Contains("[Number: 3]", screen.After("tap Lilac"));
            Assert.Contains("[save_24dp.png disabled]", screen.After("type Number 0").Until("type Number 7"));
            Assert.Contains("toast: Operation completed", screen.After("type Number 7"));
            Assert.Contains("[Number: 5]", screen.After("tap ic_add.png"));
            Assert.Contains("- Jasmine |", screen.After("type Name Jasmine"));
            // Deleting asks for confirmation, and the answer Yes is sent as its own step before
            // going back to the list.
            Assert.Contains("dialog: Wedding - Delete Wisteria? [Yes] [Cancel]", screen.After("tap ic_action_delete.png"));
            var list = screen.After("Yes").After("back");
            Assert.Contains("- Jasmine |", list);
            Assert.DoesNotContain("Wisteria", list);
        }

        [Fact]
        public void ReloadReplacesTablesWithTheSameName()
        {
            var list = Phone.RunAs(Phone.LogInAsMarried, "tap Tables", "tap Reload tables", "Yes").After("Yes");

            Assert.Contains("- Jasmine | Pellavan |", list);
            // Counting Lilac only in the last rendered Tables screen shows that reloading replaced
            // the existing Lilac instead of adding a second one.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(list.Substring(list.LastIndexOf("=== Tables ===")), "- Lilac"));
        }
    }
}
