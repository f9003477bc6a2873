/*
 * Drives the Device program end to end through Phone, a fresh process with its own data folder for
 * each test, and asserts on its printed screens. After finds the last time a command was typed, so
 * a repeated command gives the output from its final use.
 */
using System;
using Xunit;

namespace Wedding.Tests
{
    public class EventTests
    {
        [Fact]
        public void GuestSeesVisibleEventsFiltersThemAndOpensOne()
        {
            // "type Search" with no text clears the search typed before it.
            var screen = Phone.RunAs(Phone.LogInAsGuest, "tap Events", "type Search evening", "type Search", "tap Civil wedding");

            var list = screen.After("tap Events");
            Assert.Contains("Civil wedding", list);
            // An ordinary guest does not see the hidden event that the married account sees.
            Assert.DoesNotContain("Rehearsal dinner", list);
            var filtered = screen.After("type Search evening");
            // The filtered output is cut at the next command, so only the screen for the evening
            // search is checked.
            Assert.DoesNotContain("Civil wedding", filtered.Substring(0, filtered.IndexOf("> type Search\n")));
            var page = screen.After("tap Civil wedding");
            Assert.Contains("=== Civil wedding ===", page);
            Assert.Contains("<image: civil.jpg>", page);
            Assert.Contains("15:00 Welcome", page);
            // An ordinary guest gets no editable title field on the event page.
            Assert.DoesNotContain("[Title:", page);
        }

        [Fact]
        public void AdminSeesHiddenEventsAndSavesAnEdit()
        {
            var screen = Phone.RunAs(Phone.LogInAsMarried, "tap Events", "tap Civil wedding", "type Title Civil wedding at noon",
                                     "type Notes Bring rice", "tap save_24dp.png");

            Assert.Contains("Rehearsal dinner", screen.After("tap Events"));
            // The married account gets a delete button on the event page.
            Assert.Contains("(ic_action_delete.png)\n", screen.After("tap Civil wedding"));
            Assert.Contains("| Civil wedding at noon |", screen.After("tap save_24dp.png"));
        }

        [Fact]
        public void NewEventNeedsATitleAndCanBeDeleted()
        {
            var screen = Phone.RunAs(Phone.LogInAsMarried, "tap Events", "tap ic_add.png", "type Title Fireworks", "tap save_24dp.png",
                                     "tap Fireworks", "tap ic_action_delete.png", "Yes");

            // Save stays disabled until the new event has a title.
            Assert.Contains("[save_24dp.png disabled]", screen.After("tap ic_add.png"));
            Assert.Contains("- Fireworks |", screen.After("tap save_24dp.png"));
            // "Yes" answers the confirmation dialog that opens here.
            Assert.Contains("dialog: Wedding - Delete Fireworks? [Yes] [Cancel]", screen.After("tap ic_action_delete.png"));
            Assert.DoesNotContain("- Fireworks", screen.After("Yes"));
        }

        [Fact]
        public void MapsShowTheEventsLocations()
        {
            var screen = Phone.RunAs(Phone.LogInAsGuest, "tap Events", "tap Civil wedding", "tap ic_action_sendpayment.png", "back", "back",
                                     "tap ic_action_sendpayment.png");

            // The slice runs from the first map tap to the first back, so it covers only the map
            // opened from the event page.
            var one = screen.Substring(screen.IndexOf("> tap ic_action_sendpayment.png"), screen.IndexOf("> back") - screen.IndexOf("> tap ic_action_sendpayment.png"));
            Assert.Contains("=== Localization: Civil wedding ===", one);
            Assert.Equal(1, one.Split("pin: ").Length - 1);
            // After the last back, the map opened from the event list pins both located events;
            // counting the "pin: " markers gives their number.
            Assert.Equal(2, screen.After("back").Split("pin: ").Length - 1);
            Assert.Contains("map: camera 5.422446, 10.439969 zoom 13", screen.After("back"));
        }

        [Fact]
        public void TextLocationShowsTheStoredText()
        {
            var page = Phone.RunAs(Phone.LogInAsGuest, "tap Events", "tap ic_action_textloc.png").After("tap ic_action_textloc.png");

            Assert.Contains("Reception\nFrom Ker-Avel town hall", page);
            Assert.Contains("<image: location_map.jpg>", page);
        }

        [Fact]
        public void CalendarStartsOnTheWeddingWithTodaySelected()
        {
            var page = Phone.RunAs(Phone.LogInAsGuest, "tap Events", "tap ic_action_calendar.png").After("tap ic_action_calendar.png");

            // The calendar opens on the wedding date, which is also the marked day, and today is
            // the selected date.
            Assert.Contains($"calendar: starts 2020-12-05, selected {DateTime.Now:yyyy-MM-dd}, special 2020-12-05", page);
        }
    }
}
