/*
 * Describes a map location with an address and description fixed at construction, plus a
 * GoogleMaps Position that raises PropertyChanged only when its value really changes.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms.GoogleMaps;

namespace Wedding.Infrastructure.Models
{
    public class Location : INotifyPropertyChanged
    {
        private Position _position;

        public string Address { get; }

        public string Description { get; }

        public Position Position
        {
            get { return _position; }
            set
            {
                // Comparing first suppresses notifications when the same coordinates are assigned
                // again.
                if (!_position.Equals(value))
                {
                    _position = value;

                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Position)));
                }
            }
        }

        public Location(string description, Position position)
            : this(null, description, position)
        {
        }

        public Location(string address, string description, Position position)
        {
            Address = address;
            Description = description;
            // Assigned through the setter, but no handler can be attached yet, so no event is
            // raised here.
            Position = position;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
