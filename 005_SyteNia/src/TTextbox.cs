/*
 * Data holder for a text box definition. Every setting, including min, max, isHead, isNewLine and
 * isDate, is kept as a string, so any numeric or yes/no meaning has to be parsed from the text.
 */
namespace SyteNia
{
    public class TTextBox
    {

        public string title { get; set; }

        public string field { get; set; }

        public string inputType { get; set; }

        public string message { get; set; }

        public string defaultValueType { get; set; }

        public string showFormat { get; set; }

        public string sendFormat { get; set; }

        public string textSuggest { get; set; }

        public string regex { get; set; }

        public string hint { get; set; }

        public string min { get; set; }

        public string max { get; set; }

        public string isHead { get; set; }
        public string isNewLine { get; set; }
        public string tip { get; set; }

        public string isDate { get; set; }
    }
}
