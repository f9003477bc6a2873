/*
 * Walks a guest from the home page into the engagement story and its photo list, checking the
 * page's texts and image and how the carousel position follows swipes.
 */
using Xunit;

namespace Wedding.Tests
{
    public class StoryTests
    {
        [Fact]
        public void EngagementPageShowsItsTextsAndImage()
        {
            var page = Phone.RunAs(Phone.LogInAsGuest, "tap Our engagement", "tap The engagement").After("tap The engagement");

            Assert.Contains("=== The engagement ===\ntoolbar: [ic_action_cast_on.png]\n<image: wedding-engagement.jpg>\nOur engagement\nSince 2016", page);
            Assert.Contains("It all started with a chance meeting", page);
            Assert.Contains("Alex & Sam", page);
        }

        [Fact]
        public void PhotosAreListedInOrderAndTheViewerSwipesBetweenThem()
        {
            // Opening the second photo shows 2 of 3; two left swipes go towards the end and three
            // right swipes go back towards the start.
            var screen = Phone.RunAs(Phone.LogInAsGuest, "tap Our engagement", "tap Our photos", "tap Our first trip",
                                     "swipe left", "swipe left", "swipe right", "swipe right", "swipe right");

            // The regex fixes the order of the three listed photos.
            Assert.Matches("=== Our photos ===\ntoolbar: .*\n- First meeting \\|.*\n- Our first trip \\|.*\n- The proposal \\|", screen.After("tap Our photos"));
            Assert.DoesNotContain("Rehearsal", screen);
            Assert.Contains("carousel: 2 of 3\n<image: first-trip.jpg>", screen.After("tap Our first trip"));
            var swipes = screen.After("swipe left");
            Assert.StartsWith("> swipe left\n> swipe right\n", swipes);
            // Only the text before the last swipe left is searched, so the 3 of 3 must already
            // come from the first swipe left, made from photo 2.
            Assert.Contains("carousel: 3 of 3", screen.Substring(0, screen.LastIndexOf("> swipe left")));
            Assert.Contains("carousel: 1 of 3\n<image: first-meeting.jpg>", swipes);
            Assert.EndsWith("> swipe right\n", swipes);
        }
    }
}
