/*
 * Feeds synthetic pinch, pan and double-tap events straight into a PinchToZoomContainer's gesture
 * recognizers. It then checks which swipe events the container raises and what scale its content
 * ends at. xUnit builds a new instance per test, so each test starts with an empty swipe record
 * and an unscaled container.
 */
using Wedding.Controls;
using Xamarin.Forms;
using Xunit;

namespace Wedding.Tests
{
    /// <summary>
    /// The photo viewer's zoom container, driven by the gestures that the platform reports.
    /// </summary>
    [Collection("app")]
    public class ZoomTests
    {
        private readonly PinchToZoomContainer _container = new PinchToZoomContainer { Content = new BoxView() };
        private string _swipes = "";

        public ZoomTests()
        {
            _container.Layout(new Rectangle(0, 0, 300, 400));
            _container.Content.Layout(new Rectangle(0, 0, 300, 400));
            _container.SwipedLeft += (s, e) => _swipes += "L";
            _container.SwipedRight += (s, e) => _swipes += "R";
            _container.SwipedDown += (s, e) => _swipes += "D";
        }

        private void Pan(double x, double y)
        {
            // The helpers rely on the recognizer order pinch, pan and tap at indexes 0, 1 and 2.
            IPanGestureController pan = (PanGestureRecognizer)_container.GestureRecognizers[1];
            pan.SendPanStarted(_container, 1);
            pan.SendPan(_container, x, y, 1);
            pan.SendPanCompleted(_container, 1);
        }

        private void Pinch(double scale)
        {
            IPinchGestureController pinch = (PinchGestureRecognizer)_container.GestureRecognizers[0];
            pinch.SendPinchStarted(_container, new Point(0.5, 0.5));
            pinch.SendPinch(_container, 1, new Point(0.5, 0.5));
            // The first update carries a factor of 1, which leaves the scale as it is, and the
            // second carries the requested factor.
            pinch.SendPinch(_container, scale, new Point(0.5, 0.5));
            pinch.SendPinchEnded(_container);
        }

        private void DoubleTap() => ((TapGestureRecognizer)_container.GestureRecognizers[2]).SendTapped(_container);

        [Fact]
        public void SwipesAreReportedOnlyForTheirOwnGesture()
        {
            Pan(-200, 0);
            // A 2-unit pan is too short to count, so only the first pan reports a swipe.
            Pan(-2, 0);
            Assert.Equal("L", _swipes);

            // A pan that ends while zoomed leaves no axis behind for the swipe after the reset.
            Pinch(2);
            Pan(-50, 0);
            DoubleTap();
            Pan(0, 200);
            Assert.Equal("LD", _swipes);
        }

        [Fact]
        public void DoubleTapZoomIsKeptByTheNextPinch()
        {
            DoubleTap();
            Pinch(1);

            Assert.Equal(4, _container.Content.Scale);
        }
    }
}
