// Stands in for the dialogue library: a dialogue variable's value (number, string, bool or null).
using System.Globalization;

namespace Yarn {
    public class Value {
        public enum Type { Number, String, Bool, Null }

        /// <summary>
        /// Settable from outside; the As* properties read the field that matches it.
        /// </summary>
        public Type type;
        private float number;
        private string text;
        private bool boolean;

        public Value() { type = Type.Null; }
        public Value(float number) { type = Type.Number; this.number = number; }
        public Value(string text) { type = Type.String; this.text = text; }
        public Value(bool boolean) { type = Type.Bool; this.boolean = boolean; }

        public float AsNumber {
            get {
                switch (type) {
                    case Type.Number: return number;
                    case Type.Bool: return boolean ? 1f : 0f;
                    case Type.String:
                        float f;
                        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
                    default: return 0f;
                }
            }
        }

        public string AsString {
            get {
                switch (type) {
                    case Type.Number: return number.ToString(CultureInfo.InvariantCulture);
                    case Type.Bool: return boolean ? "True" : "False";
                    case Type.String: return text;
                    default: return "";
                }
            }
        }

        public bool AsBool {
            get {
                switch (type) {
                    case Type.Number: return number != 0f;
                    case Type.Bool: return boolean;
                    case Type.String: return !string.IsNullOrEmpty(text);
                    default: return false;
                }
            }
        }
    }
}
