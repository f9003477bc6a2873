/*
 * An observable collection that carries a group name, with ShortName set to the first character of
 * that name. A null or empty name gives an empty ShortName.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;

namespace Wedding.Helpers
{
    public class Grouping<T> : ObservableCollection<T>
    {
        public string LongName { get; }
        public string ShortName { get; }

        public Grouping(string longName) : base()
        {
            LongName = longName;
            ShortName = $"{LongName?.FirstOrDefault()}";
        }

        public Grouping(string longName, IEnumerable<T> items) : base(items)
        {
            LongName = longName;
            ShortName = $"{LongName?.FirstOrDefault()}";
        }
    }
}
