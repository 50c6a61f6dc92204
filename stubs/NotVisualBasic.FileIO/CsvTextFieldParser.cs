// Stands in for NotVisualBasic.FileIO.CsvTextFieldParser (package not served): reads a delimited
// text file field by field through Microsoft.VisualBasic.FileIO.TextFieldParser, with quoted
// fields (a delimiter or line break inside double quotes stays in the field).
using System;
using Microsoft.VisualBasic.FileIO;

namespace NotVisualBasic.FileIO
{
    public class CsvTextFieldParser : IDisposable
    {
        private readonly TextFieldParser _Parser;

        public CsvTextFieldParser(string path)
        {
            _Parser = new TextFieldParser(path) { TextFieldType = FieldType.Delimited, HasFieldsEnclosedInQuotes = true, TrimWhiteSpace = false };
            _Parser.SetDelimiters(",");
        }

        public string[] Delimiters
        {
            get { return _Parser.Delimiters; }
            set { _Parser.SetDelimiters(value); }
        }

        public bool EndOfData { get { return _Parser.EndOfData; } }

        public string[] ReadFields()
        {
            return _Parser.ReadFields();
        }

        public void Dispose()
        {
            _Parser.Dispose();
        }
    }
}
