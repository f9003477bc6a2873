/*
 * Maps a seating table from the tables collection, with its number, name, side, VIP flag and a
 * list of guest strings. Properties marked Ignored are computed for display: a short code, a
 * guest-count summary, a side label and a VIP status label and colour.
 */
using Plugin.CloudFirestore.Attributes;
using System.Collections.Generic;
using Wedding.Extensions;
using Wedding.Resources;
using Xamarin.Forms;

namespace Wedding.Infrastructure.Models
{
    public class Table : BaseEntity
    {
        // Collection path in Firestore
        public static string CollectionPath = "tables";

        #region Members

        public string Name { get; set; }

        public int Number { get; set; }

        public string Side { get; set; }

        public bool Vip { get; set; }

        public string Notes { get; set; }

        /// <summary>
        /// Starts empty so a new table has a list to add to. A loaded document may still set it to
        /// null, and Overview handles that case.
        /// </summary>
        public List<string> Guests { get; set; } = new List<string>();

        #endregion

        #region Computations

        [Ignored]
        public string SideName
        {
            get { return SideValue.GetLabel(); }
        }

        [Ignored]
        public SideType SideValue
        {
            get { return Side.FromString(SideType.Unknown); }
        }

        [Ignored]
        public string Code
        {
            // For example, Number 5 and Name "Roses" give "5/Roses".
            get { return $"{Number}/{Name}"; }
        }

        [Ignored]
        public string Overview
        {
            // The count is passed as a format argument. When Guests is null the argument is null
            // and renders as empty text.
            get { return string.Format(SR.msg_table_overview_fmt, Guests?.Count) ?? ""; }
        }

        [Ignored]
        public string StatusName
        {
            get { return Vip ? SR.label_vip : string.Empty; }
        }

        [Ignored]
        public Color StatusColor
        {
            // VIP tables show blue, all others fuchsia.
            get { return Vip ? Color.DodgerBlue : Color.Fuchsia; }
        }

        #endregion
    }
}
