/*
 * Writes a header and three rows of awkward values to CSV text, then reads the text back and looks
 * the values up by column name.
 */
using System.IO;
using System.Linq;
using Wedding.Core.Extensions.Csv;
using Xunit;

namespace Wedding.Tests
{
    public class CsvTests
    {
        [Fact]
        public void WriterQuotesSpecialValuesAndReaderGivesThemBackByColumn()
        {
            // The third row has fewer cells than the header.
            var text = CsvWriter.WriteToText(new[] { "Name", "Phone", "Notes" }, new[]
            {
                new[] { "Doe, Jane", "0611112222", "said \"hi\"" },
                new[] { "Roe", "0633334444", "two\nlines" },
                new[] { "Short" },
            });

            Assert.StartsWith("Name,Phone,Notes", text);
            // A value with a comma is wrapped in quotes, and each embedded quote is doubled, so
            // said "hi" becomes "said ""hi""".
            Assert.Contains("\"Doe, Jane\",0611112222,\"said \"\"hi\"\"\"", text);

            var rows = CsvReader.Read(new StringReader(text)).ToList();

            // Three records, not four: the newline inside the quoted "two\nlines" value does not
            // end a record.
            Assert.Equal(3, rows.Count);
            Assert.Equal("Doe, Jane", rows[0]["Name"]);
            Assert.Equal("said \"hi\"", rows[0]["Notes"]);
            Assert.Equal("two\nlines", rows[1]["Notes"]);
            // A short row still has every header column, and a missing cell reads as an empty
            // string.
            Assert.True(rows[2].HasColumn("Notes"));
            Assert.Equal("", rows[2]["Notes"]);
            Assert.False(rows[0].HasColumn("Table"));
        }
    }
}
