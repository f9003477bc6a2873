/*
 * Counts down to EndDate on a Xamarin.Forms device timer and republishes the remaining time as a
 * bound property on each tick. Listeners get Ticked while more than one second remains, then a
 * single Completed when the timer stops.
 */
using System;
using Xamarin.Forms;

namespace Wedding.Infrastructure.Models
{
    public class Countdown : BindableObject
    {
        #region Members

        public DateTime EndDate { get; set; }

        private TimeSpan _remainTime;
        public TimeSpan RemainTime
        {
            get { return _remainTime; }
            private set
            {
                _remainTime = value;
                OnPropertyChanged(nameof(RemainTime));
            }
        }

        #endregion

        #region API

        public event Action Completed;

        public event Action Ticked;

        public void Start(int seconds = 1)
        {
            // Each call to Start creates a separate timer, and the interval defaults to one
            // second.
            Device.StartTimer(TimeSpan.FromSeconds(seconds), () =>
            {
                RemainTime = EndDate - DateTime.Now;
                // The timer keeps running only while more than one second remains; for example,
                // with 0.8 s left, Completed fires and false is returned, which ends the timer.
                var willContinue = RemainTime.TotalSeconds > 1;

                if (willContinue)
                {
                    Ticked?.Invoke();
                }
                else
                {
                    Completed?.Invoke();
                }

                return willContinue;
            });
        }

        #endregion
    }
}
