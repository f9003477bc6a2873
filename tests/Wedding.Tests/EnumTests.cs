/*
 * Reads stored strings back as enum values, with a fallback for unknown or null text, and checks
 * that labels come from the resources.
 */
using Wedding.Extensions;
using Wedding.Infrastructure.Models;
using Xunit;

namespace Wedding.Tests
{
    public class EnumTests
    {
        [Fact]
        public void StoredStringsReadBackAsEnumsAndTakeTheirLabelFromResources()
        {
            Assert.Equal(SideType.Galrofen, "Galrofen".FromString(SideType.Unknown));
            Assert.Equal(SideType.Unknown, "nobody".FromString(SideType.Unknown));
            // Unknown text and null both give the default that was passed in.
            Assert.Equal(SideType.Unknown, ((string)null).FromString(SideType.Unknown));
            // The overload taking true matches the lowercase "couple" to Couple.
            Assert.Equal(GenderType.Couple, "couple".FromString(true, GenderType.Unknown));

            Assert.Equal("Couple", GenderType.Couple.GetLabel());
            Assert.Equal("Unknown", GenderType.Unknown.GetLabel());
        }
    }
}
