// Stands in for the dialogue library: what the runner hands to the view and the variable store.
using System.Collections.Generic;

namespace Yarn {
    public interface VariableStorage {
        void SetValue(string variableName, Value value);
        Value GetValue(string variableName);
        void Clear();
    }

    public class Line {
        public string text;
        public Line(string text) { this.text = text; }
    }

    public class Options {
        public List<string> options;
        public Options(List<string> options) { this.options = options; }
    }

    /// <summary>
    /// The view calls it with the index of the picked option.
    /// </summary>
    public delegate void OptionChooser(int selectedOptionIndex);

    /// <summary>
    /// The text between "&lt;&lt;" and "&gt;&gt;", for example "bubble|left".
    /// </summary>
    public class Command {
        public string text;
        public Command(string text) { this.text = text; }
    }

    /// <summary>
    /// Named by the game's analysers only.
    /// </summary>
    public class Diagnosis {
    }
}
