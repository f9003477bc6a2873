/*
 * Maps a guest document from the guests collection: contact details, table assignment, RSVP and
 * registration state, and string-coded role, gender, side and guest type. Properties marked
 * Ignored are not stored. They turn those strings into enum values through FromString with an
 * Unknown or Guest default, then into labels, status colours and display text for lists.
 */
using Plugin.CloudFirestore.Attributes;
using System;
using Wedding.Extensions;
using Wedding.Resources;
using Xamarin.Forms;

namespace Wedding.Infrastructure.Models
{
    public class Guest : BaseEntity
    {
        // Collection path in Firestore
        public static string CollectionPath = "guests";

        #region Members

        public string Email { get; set; }

        public string TableName { get; set; }

        public bool Confirmed { get; set; }

        public bool Activated { get; set; }

        public DateTime? ConfirmedDate { get; set; }

        public int Password { get; set; }

        public string Role { get; set; }

        public string Title { get; set; }

        public string FirstName { get; set; }
        public string LastName { get; set; }

        public string Phone { get; set; }

        public string Address { get; set; }

        public string Gender { get; set; }

        public string Type { get; set; }

        public string Side { get; set; }

        public string Notes { get; set; }

        public DateTime? LastLoginDate { get; set; }

        #endregion

        #region Computations

        [Ignored]
        public string RoleName
        {
            get { return RoleValue.GetLabel(); }
        }

        [Ignored]
        public Role RoleValue
        {
            // Role is qualified with Models because inside this class the bare name refers to the
            // string property Role, not the enum.
            get { return Role.FromString(Models.Role.Guest); }
        }

        [Ignored]
        public string DisplayName
        {
            // Trim removes the space left when one name is missing. For example, FirstName "Ana"
            // with a null LastName gives "Ana".
            get { return $"{FirstName} {LastName}".Trim() ?? ""; }
        }

        [Ignored]
        public string FullDisplayName
        {
            // Appends the head count implied by gender: (2) for a couple and (1) otherwise. For
            // example, "Ana Lee (2)".
            get { return $"{DisplayName} ({((GenderType == GenderType.Couple) ? 2 : 1)})"; }
        }

        [Ignored]
        public string Overview
        {
            // Combines the table name with the gender and type labels. A null TableName renders as
            // an empty segment.
            get { return $"Table: {TableName} / {GenderName} / {TypeName}"; }
        }

        [Ignored]
        public string StatusName
        {
            // Confirmed drives both this label and StatusColor: green when confirmed, orange-red
            // otherwise.
            get { return Confirmed ? SR.label_confirmed : SR.label_unconfirmed; }
        }

        [Ignored]
        public Color StatusColor
        {
            get { return Confirmed ? Color.ForestGreen : Color.OrangeRed; }
        }

        [Ignored]
        public string ActivatedName
        {
            // Activated drives this label and ActivatedColor in the same way Confirmed drives the
            // status pair.
            get { return Activated ? SR.label_registered : SR.label_not_registered; }
        }

        [Ignored]
        public Color ActivatedColor
        {
            get { return Activated ? Color.ForestGreen : Color.OrangeRed; }
        }

        [Ignored]
        public string GenderName
        {
            get { return this.GenderType.GetLabel(); }
        }

        [Ignored]
        public GenderType GenderType
        {
            // Gender strings that FromString cannot match resolve through the GenderType.Unknown
            // default, which FullDisplayName counts as one person.
            get { return Gender.FromString(GenderType.Unknown); }
        }

        [Ignored]
        public string SideName
        {
            get { return this.SideType.GetLabel(); }
        }

        [Ignored]
        public SideType SideType
        {
            get { return Side.FromString(SideType.Unknown); }
        }

        [Ignored]
        public string TypeName
        {
            get { return GuestType.GetLabel(); }
        }

        [Ignored]
        public GuestType GuestType
        {
            get { return Type.FromString(Models.GuestType.Unknown); }
        }

        #endregion
    }
}
