/*
 * Pairs a value of any type with a name string.
 */
using Plugin.CloudFirestore.Attributes;

namespace Wedding.Infrastructure.Models
{
    public class UnknownObject<TType>
    {
        #region Members

        public TType Value { get; set; }

        public string Name { get; set; }

        #endregion
    }
}
