using System.Collections.Generic;

namespace Yarn {
    internal class Node {

        public string name;
        public string sourceTextStringID; // The string ID, if the source text is available

        public List<Instruction> instructions = new List<Instruction> ();
        /// <summary>
        /// Keys are unique, so each label name maps to exactly one int.
        /// </summary>
        public Dictionary<string, int> labels = new Dictionary<string, int> ();
    }
}
