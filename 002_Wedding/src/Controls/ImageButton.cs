/*
 * Makes an Image act as a button. The constructor attaches one tap recognizer, and each tap may
 * rotate the image before it runs the bound Command with CommandParameter and raises ItemTapped.
 * Rotation happens only when ButtonType is exactly "Primary". It flips between 0 and 45 degrees,
 * and Rotated tracks which position the image is in.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Wedding.Controls
{
	public class ImageButton : Image
	{
		#region Constructors and Destructors

		public ImageButton()
		{
			Initialize();
		}
		#endregion

		#region Events

		/// <summary>
		/// Starts with an empty handler, so the tap command can raise it without a null check.
		/// </summary>
		public event EventHandler ItemTapped = (e, a) => { };
		#endregion

		#region Public Properties

		public ICommand Command
		{
			get => (ICommand)GetValue(CommandProperty);

			set => SetValue(CommandProperty, value);
		}

		public static readonly BindableProperty CommandProperty = BindableProperty.Create(
			nameof(Command),
			typeof(ICommand),
			typeof(ImageButton));

		public object CommandParameter
		{
			get => GetValue(CommandParameterProperty);

			set => SetValue(CommandParameterProperty, value);
		}

		public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
			nameof(CommandParameter),
			typeof(object),
			typeof(ImageButton));

		public string ButtonType
		{
			get => (string)GetValue(ButtonTypeProperty);

			set => SetValue(ButtonTypeProperty, value);
		}

		public static readonly BindableProperty ButtonTypeProperty = BindableProperty.Create(
			nameof(ButtonType),
			typeof(string),
			typeof(ImageButton));

		/// <summary>
		/// Builds a new Command on every read; Initialize reads it once, when the recognizer is
		/// created.
		/// </summary>
		private ICommand TransitionCommand
		{
			get
			{
				return new Command(async () =>
				{
					// Sets the rotation pivot slightly up and left of the exact centre, which
					// would be 0.5.
					AnchorX = 0.48;
					AnchorY = 0.48;

					// The comparison is ordinal and case-sensitive, so any other value, including
					// null, skips the rotation but still runs the command and the event.
					if (ButtonType == "Primary")
					{
						if (Rotated)
						{
							// Because of ConfigureAwait(false), the rest of the tap, including
							// Command and ItemTapped, may continue off the captured context.
							await this.RotateTo(0.0, 100, Easing.Linear).ConfigureAwait(false);
							Rotated = false;
						}
						else
						{
							await this.RotateTo(45.0, 100, Easing.Linear).ConfigureAwait(false);
							Rotated = true;
						}
					}

					Command?.Execute(CommandParameter);
					ItemTapped(this, EventArgs.Empty);
				});
			}
		}

		public bool Rotated
		{
			get; set;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Each call adds another recognizer, so a single tap would run the sequence once per call.
		/// </summary>
		public void Initialize()
		{
			GestureRecognizers.Add(new TapGestureRecognizer { Command = TransitionCommand });
		}
		#endregion
	}
}
