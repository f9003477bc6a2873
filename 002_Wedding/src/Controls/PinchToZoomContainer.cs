/*
 * Applies pinch, pan and double-tap handling to the Content, not to the container, and reports
 * swipes when nothing is zoomed or offset. All three handlers pivot the Content at its top-left
 * corner. They share currentScale and the committed offsets xOffset and yOffset, which each
 * gesture builds on and writes back. A pan that ends with both offsets at zero goes to swipe
 * detection, which raises one Swiped event and its command. A pan that ends anywhere else raises
 * Zooming and ZoomingCommand, and a double tap toggles the scale between 1 and 4.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Wedding.Extensions;

namespace Wedding.Controls
{
	public class PinchToZoomContainer : ContentView
	{
		/// <summary>
		/// The double tap toggles between these two values; the pinch handler enforces only the
		/// lower bound.
		/// </summary>
		private const double MIN_SCALE = 1.0;
		private const double MAX_SCALE = 4.0;

		/// <summary>
		/// startScale is Content.Scale when a pinch starts. currentScale is the scale being
		/// applied, and it stays 0 until the first pinch update or double tap sets it.
		/// </summary>
		private double startScale, currentScale;
		/// <summary>
		/// The pan totals at its Started update; they are subtracted so that movement is measured
		/// from that point.
		/// </summary>
		private double startX, startY;
		/// <summary>
		/// The translation committed when the last gesture ended. Each axis is kept within
		/// [-(scale-1)*size, 0], so zero on both axes means the Content sits at its top-left
		/// origin.
		/// </summary>
		private double xOffset, yOffset;
		/// <summary>
		/// The totals passed to the previous HandleTouchEnd, or 0 before any; HandleTouch compares
		/// the current totals with them to pick a direction.
		/// </summary>
		private double valueX, valueY;
		/// <summary>
		/// Lock a gesture to the first axis that moves; cleared when a pan starts and in
		/// HandleTouchEnd.
		/// </summary>
		private bool IsTurnX, IsTurnY;
		/// <summary>
		/// Recorded by HandleTouch during a pan and acted on by HandleTouchEnd.
		/// </summary>
		private SwipeDirection _swipeDirection;

		public static readonly BindableProperty SwipedLeftCommandProperty = BindableProperty.Create(nameof(SwipedLeftCommand), typeof(ICommand), typeof(PinchToZoomContainer));
		public ICommand SwipedLeftCommand
		{
			get => (ICommand)GetValue(SwipedLeftCommandProperty);

			set => SetValue(SwipedLeftCommandProperty, value);
		}

		public static readonly BindableProperty SwipedRightCommandProperty = BindableProperty.Create(nameof(SwipedRightCommand), typeof(ICommand), typeof(PinchToZoomContainer));
		public ICommand SwipedRightCommand
		{
			get => (ICommand)GetValue(SwipedRightCommandProperty);

			set => SetValue(SwipedRightCommandProperty, value);
		}

		public static readonly BindableProperty SwipedUpCommandProperty = BindableProperty.Create(nameof(SwipedUpCommand), typeof(ICommand), typeof(PinchToZoomContainer));
		public ICommand SwipedUpCommand
		{
			get => (ICommand)GetValue(SwipedUpCommandProperty);

			set => SetValue(SwipedUpCommandProperty, value);
		}

		public static readonly BindableProperty SwipedDownCommandProperty = BindableProperty.Create(nameof(SwipedDownCommand), typeof(ICommand), typeof(PinchToZoomContainer));
		public ICommand SwipedDownCommand
		{
			get => (ICommand)GetValue(SwipedDownCommandProperty);

			set => SetValue(SwipedDownCommandProperty, value);
		}

		public event EventHandler Zooming;
		public static readonly BindableProperty ZoomingCommandProperty = BindableProperty.Create(nameof(ZoomingCommand), typeof(ICommand), typeof(PinchToZoomContainer));
		public ICommand ZoomingCommand
		{
			get => (ICommand)GetValue(ZoomingCommandProperty);

			set => SetValue(ZoomingCommandProperty, value);
		}


		public event EventHandler ZoomResetted;
		public static readonly BindableProperty ZoomResettedCommandProperty = BindableProperty.Create(nameof(ZoomResettedCommand), typeof(ICommand), typeof(PinchToZoomContainer));
		public ICommand ZoomResettedCommand
		{
			get => (ICommand)GetValue(ZoomResettedCommandProperty);

			set => SetValue(ZoomResettedCommandProperty, value);
		}

		public PinchToZoomContainer()
		{
			var pinch = new PinchGestureRecognizer();
			pinch.PinchUpdated += OnPinchUpdated;
			GestureRecognizers.Add(pinch);

			var pan = new PanGestureRecognizer();
			pan.PanUpdated += OnPanUpdated;
			GestureRecognizers.Add(pan);

			var tap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
			tap.Tapped += OnTapped;
			GestureRecognizers.Add(tap);

			// Keeps the container itself untransformed; the gestures then scale and move only the
			// Content.
			Scale = 1;
			TranslationX = TranslationY = 0;
			AnchorX = AnchorY = 0;

			_swipeDirection = SwipeDirection.None;
		}

		public event EventHandler SwipedUp;
		public event EventHandler SwipedDown;
		public event EventHandler SwipedLeft;
		public event EventHandler SwipedRight;

		/// <summary>
		/// Zooming in raises no event; only the reset branch reports ZoomResetted and runs its
		/// command.
		/// </summary>
		private void OnTapped(object sender, EventArgs e)
		{
			if (Content.Scale > MIN_SCALE)
			{
				RestoreScaleValues();

				ZoomResetted?.Invoke(this, EventArgs.Empty);

				var command = ZoomResettedCommand;

				if (command != null && command.CanExecute(null))
				{
					command.Execute(null);
				}
			}
			else
			{
				// 4x about the centre: the top-left pivot that the pinch and pan handlers assume,
				// shifted back by 1.5 times the size, and the stored scale and offsets follow.
				Content.AnchorX = Content.AnchorY = 0;
				currentScale = MAX_SCALE;
				// With Content 100 wide, xOffset is -150, and the centre at x 50 lands at -150 +
				// 4*50 = 50, so it stays in place.
				xOffset = -Content.Width * 1.5;
				yOffset = -Content.Height * 1.5;
				Content.TranslateTo(xOffset, yOffset, 250, Easing.CubicInOut);
				Content.ScaleTo(MAX_SCALE, 250, Easing.CubicInOut);
			}
		}

		/// <summary>
		/// Animates back to scale 1 and no translation over 250 ms. The stored scale, the offsets
		/// and the Content translation are set to their final values at once, so a gesture that
		/// starts during the animation begins from the origin.
		/// </summary>
		private void RestoreScaleValues()
		{
			Content.ScaleTo(MIN_SCALE, 250, Easing.CubicInOut);
			Content.TranslateTo(0, 0, 250, Easing.CubicInOut);

			currentScale = MIN_SCALE;
			Content.TranslationX = 0;
			Content.TranslationY = 0;
			xOffset = Content.TranslationX;
			yOffset = Content.TranslationY;
		}

		private void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
		{
			if (e.Status == GestureStatus.Started)
			{
				startScale = Content.Scale;
				// With a top-left pivot the Content grows right and down, and the translation
				// alone positions the zoomed Content.
				Content.AnchorX = 0;
				Content.AnchorY = 0;
			}

			if (e.Status == GestureStatus.Running)
			{
				// Each running update adds (e.Scale - 1) * startScale; for example, from 1 with
				// startScale 1, two updates of 1.1 give 1.2.
				currentScale += (e.Scale - 1) * startScale;

				// A currentScale still at its initial 0 is lifted to 1 here on the first update.
				currentScale = Math.Max(MIN_SCALE, currentScale);

				var renderedX = Content.X + xOffset;
				var deltaX = renderedX / Width;
				var deltaWidth = Width / (Content.Width * startScale);
				// Converts the pinch origin, a 0–1 fraction of the container, into a fraction of
				// the unscaled Content. For example, with container and Content both 100 wide,
				// Content.X 0, xOffset 0, startScale 1 and ScaleOrigin.X 0.5, deltaX is 0,
				// deltaWidth is 1 and originX is 0.5.
				var originX = (e.ScaleOrigin.X - deltaX) * deltaWidth;

				var renderedY = Content.Y + yOffset;
				var deltaY = renderedY / Height;
				var deltaHeight = Height / (Content.Height * startScale);
				var originY = (e.ScaleOrigin.Y - deltaY) * deltaHeight;

				// Shifts left by how much the Content grew to the left of the origin point, so
				// that point stays under the fingers. Continuing the example, currentScale 2 gives
				// targetX = 0 - 0.5*100*1 = -50, and x 50 renders at -50 + 2*50 = 50.
				var targetX = xOffset - (originX * Content.Width) * (currentScale - startScale);
				var targetY = yOffset - (originY * Content.Height) * (currentScale - startScale);

				// Bounded to between -(size*(currentScale-1)) and 0, the same range the pan
				// handler keeps.
				Content.TranslationX = targetX.Clamp(-Content.Width * (currentScale - 1), 0);
				Content.TranslationY = targetY.Clamp(-Content.Height * (currentScale - 1), 0);

				Content.Scale = currentScale;
			}

			if (e.Status == GestureStatus.Completed)
			{
				// Commits the translation so the next pinch or pan builds on it; currentScale
				// already holds the final scale.
				xOffset = Content.TranslationX;
				yOffset = Content.TranslationY;
			}
		}

		private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
		{
			switch (e.StatusType)
			{
				case GestureStatus.Started:
					startX = e.TotalX;
					startY = e.TotalY;
					// A new gesture starts with no axis lock and no direction, whatever the last
					// one left.
					IsTurnX = IsTurnY = false;
					_swipeDirection = SwipeDirection.None;
					break;
				case GestureStatus.Running:
					// Movement beyond what the zoom leaves room for is dropped. At scale 2 and
					// width 100 the translation stays within [-100, 0]; at scale 1 it stays 0, so
					// an unzoomed pan never moves the Content.
					var maximumXPanOptions = Content.Scale * Content.Width - Content.Width;
					Content.TranslationX = Math.Min(0, Math.Max(-maximumXPanOptions, xOffset + e.TotalX - startX));

					var maximumYPanOptions = Content.Scale * Content.Height - Content.Height;
					Content.TranslationY = Math.Min(0, Math.Max(-maximumYPanOptions, yOffset + e.TotalY - startY));

					// Direction tracking runs on every update, zoomed or not, but only a pan that
					// ends at zero offset acts on it.
					HandleTouch(e.TotalX, e.TotalY);
					break;
				case GestureStatus.Completed:
					xOffset = Content.TranslationX;
					yOffset = Content.TranslationY;

					// Zero offsets mean the Content is unzoomed or has been panned back to its
					// top-left corner. Either way the pan is read as a swipe, and Zooming is not
					// raised.
					if (Math.Abs(xOffset) < 0.00001 && Math.Abs(yOffset) < 0.00001)
					{
						HandleTouchEnd(e.TotalX, e.TotalY);
						break;
					}

					Zooming?.Invoke(this, EventArgs.Empty);

					var command = ZoomingCommand;

					if (command != null && command.CanExecute(null))
					{
						command.Execute(null);
					}

					break;
			}
		}

		/// <summary>
		/// Locks to the first axis whose total reaches 5 units either way, with X winning if both
		/// reach it on the same update; the other axis cannot lock until the lock is cleared. On
		/// the locked axis, a total at or below valueX or valueY counts as Left or Up, and a total
		/// above it counts as Right or Down. For example, valueX 0 and TotalX -12 give Left.
		/// </summary>
		private void HandleTouch(double x, double y)
		{
			if (x >= 5 || x <= -5)
			{
				if (!IsTurnX && !IsTurnY) IsTurnX = true;
			}

			if (y >= 5 || y <= -5)
			{
				if (!IsTurnY && !IsTurnX) IsTurnY = true;
			}

			if (IsTurnX && !IsTurnY)
			{
				if (x <= valueX)
				{
					_swipeDirection = SwipeDirection.Left;
				}
				else if (x >= valueX)
				{
					_swipeDirection = SwipeDirection.Right;
				}
			}

			if (IsTurnY && !IsTurnX)
			{
				if (y <= valueY)
				{
					_swipeDirection = SwipeDirection.Up;
				}
				else if (y >= valueY)
				{
					_swipeDirection = SwipeDirection.Down;
				}
			}
		}

		/// <summary>
		/// Stores this gesture's final totals as the reference for the next direction and clears
		/// the axis lock. It then raises the event for the recorded direction, followed by its
		/// command with a null parameter when CanExecute allows. None does nothing, and any other
		/// value throws; the direction itself is cleared only when the next pan starts.
		/// </summary>
		private void HandleTouchEnd(double x, double y)
		{
			valueX = x;
			valueY = y;
			IsTurnX = false;
			IsTurnY = false;

			switch (_swipeDirection)
			{
				case SwipeDirection.Right:
					SwipedRight?.Invoke(this, EventArgs.Empty);

					var swipeRightCommand = SwipedRightCommand;

					if (swipeRightCommand != null && swipeRightCommand.CanExecute(null))
					{
						swipeRightCommand.Execute(null);
					}

					break;
				case SwipeDirection.Left:
					SwipedLeft?.Invoke(this, EventArgs.Empty);

					var swipeLeftCommand = SwipedLeftCommand;

					if (swipeLeftCommand != null && swipeLeftCommand.CanExecute(null))
					{
						swipeLeftCommand.Execute(null);
					}

					break;
				case SwipeDirection.Up:
					SwipedUp?.Invoke(this, EventArgs.Empty);

					var swipeUpCommand = SwipedUpCommand;

					if (swipeUpCommand != null && swipeUpCommand.CanExecute(null))
					{
						swipeUpCommand.Execute(null);
					}

					break;
				case SwipeDirection.Down:
					SwipedDown?.Invoke(this, EventArgs.Empty);

					var swipedDownCommand = SwipedDownCommand;

					if (swipedDownCommand != null && swipedDownCommand.CanExecute(null))
					{
						swipedDownCommand.Execute(null);
					}

					break;
				case SwipeDirection.None:
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
	}
}
