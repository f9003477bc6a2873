/*
 * Writes a header row and data rows as delimited text, quoting cells when needed. Write checks its
 * arguments, takes the column count from the headers and passes every row through WriteLine.
 * WriteToText runs Write into a StringWriter and returns the text it built.
 */
using System; 
using System.Collections.Generic; 
using System.IO; 

namespace Wedding.Core.Extensions.Csv
{
    public static class CsvWriter
    {
        public static void Write(TextWriter writer, string[] headers, IEnumerable<string[]> lines, char separator = ',')
        {
            if (writer == null) 
                throw new ArgumentNullException("writer");
            if (headers == null) 
                throw new ArgumentNullException("headers");
            if (lines == null) 
                throw new ArgumentNullException("lines");

            // Write the headers 
            int columnCount = headers.Length; 

            // The header length sets the column count for every row. A shorter row gets empty
            // trailing cells and a longer row loses its extra values, so with three headers the
            // row ["a"] is written as "a,,".
            WriteLine(writer, headers, columnCount, separator); 

            // Write the lines
            foreach (var line in lines) 
            {
                WriteLine(writer, line, columnCount, separator); 
            } 
        }

        public static string WriteToText(string[] headers, IEnumerable<string[]> lines, char separator = ',')
        {
            using (var writer = new StringWriter()) 
            {
                Write(writer, headers, lines, separator); 
                return writer.ToString(); 
            }
        }

        private static void WriteLine(TextWriter writer, string[] data, int columnCount, char separator)
        {
            // A cell is wrapped in double quotes when it holds the separator, a single quote or a
            // newline. The array is built again for each line because the separator is a
            // parameter.
            var specialChars = new[] { separator, '\'', '\n' }; 

            // Write a line of data 
            for (int i = 0; i < columnCount; i++) 
            {
                if (i > 0) 
                    writer.Write(separator); 
                if (i < data.Length) 
                {
                    bool hasSpecialChars = false; 
                    string value = data[i]; 
                    // A double quote is doubled and forces quoting, so x"y is written as "x""y",
                    // and the else branch never runs a second search. A null cell throws here, so
                    // every cell inside the column count must be non-null.
                    if (value.Contains("\"")) 
                    {
                        hasSpecialChars = true; 
                        value = value.Replace("\"", "\"\""); 
                    } 
                    else if (value.IndexOfAny(specialChars) >= 0) 
                    {
                        hasSpecialChars = true; 
                    }
                    
                    if (hasSpecialChars) 
                        writer.Write('"'); 
                    writer.Write(value); 
                    if (hasSpecialChars) 
                        writer.Write('"'); 
                }
            } 
            // Every row, including the header row, ends with the writer's own newline string.
            writer.WriteLine(); 
        }
    }
}
