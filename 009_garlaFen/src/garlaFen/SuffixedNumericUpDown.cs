using System.Windows.Forms;

namespace garlaFen
{
    /// <summary>
    /// Number box that shows its unit after the value ("1.00 m") and reads the value without it.
    /// </summary>
    public class SuffixedNumericUpDown : NumericUpDown
    {
        public SuffixedNumericUpDown()
        {
            Maximum = decimal.MaxValue;
        }

        private string suffix = "";
        public string Suffix
        {
            get => suffix;
            set { suffix = value; UpdateEditText(); }
        }

        private string Number => (Text.EndsWith(suffix) ? Text.Substring(0, Text.Length - suffix.Length) : Text).Trim();

        /// <summary>True when the text is a number in range; a typed number is then taken as the value.</summary>
        public bool ValidInput()
        {
            bool valid = decimal.TryParse(Number, out decimal value) && value >= Minimum && value <= Maximum;
            if (valid)
                ValidateEditText();
            return valid;
        }

        protected override void UpdateEditText()
        {
            ChangingText = true;
            Text = Value.ToString("F" + DecimalPlaces) + " " + Suffix;
        }

        protected override void ValidateEditText()
        {
            if (decimal.TryParse(Number, out decimal value) && value >= Minimum && value <= Maximum)
                Value = value;
            UserEdit = false;
            UpdateEditText();
        }
    }
}
