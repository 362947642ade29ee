// Stands in for the dialogue library: parses dialogue files into nodes and compiles their bodies.
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Yarn {
    /// <summary>
    /// Splits dialogue text into nodes: header lines ("title: Name") up to "---", then the body up
    /// to "===". Blank lines and lines starting with "//" are left out of the body.
    /// </summary>
    public class Parser {
        public class Node {
            public string name;
            public List<string> lines = new List<string>();
        }

        public static List<Node> Parse(string text) {
            List<Node> nodes = new List<Node>();
            Node node = null;
            bool inBody = false;
            foreach (string raw in text.Split('\n')) {
                string line = raw.Trim();
                if (!inBody) {
                    if (node == null) node = new Node();
                    if (line.StartsWith("title:")) node.name = line.Substring(6).Trim();
                    else if (line == "---") inBody = true;
                } else if (line == "===") {
                    nodes.Add(node);
                    node = null;
                    inBody = false;
                } else if (line != "" && !line.StartsWith("//")) {
                    node.lines.Add(line);
                }
            }
            return nodes;
        }
    }

    /// <summary>
    /// One step of a compiled node. Line and Command carry text; Set carries the variable in text
    /// and the expression in operand; JumpIfFalse a condition in text; AddOption the option text
    /// and its node; RunNode the node to go to. Jumps go to the instruction at target.
    /// </summary>
    public class Instruction {
        public enum OpCode { Line, Command, Set, JumpIfFalse, Jump, AddOption, RunNode }
        public OpCode op;
        public string text;
        public string operand;
        public int target;
    }

    /// <summary>
    /// All nodes of the loaded files by name, each compiled to a flat list of instructions.
    /// </summary>
    public class Program {
        public Dictionary<string, List<Instruction>> nodes = new Dictionary<string, List<Instruction>>();

        static readonly Regex SetPattern = new Regex(@"^set\s+(\$\w+)\s+(?:to|=)\s+(.+)$");
        static readonly Regex TokenPattern = new Regex("\"[^\"]*\"|==|[-+]|[^\\s\"=+-]+");

        public void Add(Parser.Node node) {
            List<Instruction> code = new List<Instruction>();
            // Per open <<if>>: [0] is the pending JumpIfFalse (or -1 after <<else>>), the rest are
            // the jumps to <<endif>> at the end of each branch.
            Stack<List<int>> open = new Stack<List<int>>();
            foreach (string line in node.lines) {
                if (line.StartsWith("<<") && line.EndsWith(">>")) {
                    string inner = line.Substring(2, line.Length - 4).Trim();
                    Match set = SetPattern.Match(inner);
                    if (set.Success) {
                        Emit(code, Instruction.OpCode.Set, set.Groups[1].Value, set.Groups[2].Value);
                    } else if (inner.StartsWith("if ")) {
                        open.Push(new List<int> { code.Count });
                        Emit(code, Instruction.OpCode.JumpIfFalse, inner.Substring(3), null);
                    } else if (inner.StartsWith("elseif ") || inner == "else") {
                        List<int> frame = open.Peek();
                        frame.Add(code.Count);
                        Emit(code, Instruction.OpCode.Jump, null, null);
                        code[frame[0]].target = code.Count;
                        frame[0] = -1;
                        if (inner != "else") {
                            frame[0] = code.Count;
                            Emit(code, Instruction.OpCode.JumpIfFalse, inner.Substring(7), null);
                        }
                    } else if (inner == "endif") {
                        List<int> frame = open.Pop();
                        if (frame[0] == -1) frame.RemoveAt(0);
                        foreach (int i in frame) code[i].target = code.Count;
                    } else {
                        Emit(code, Instruction.OpCode.Command, inner, null);
                    }
                } else if (line.StartsWith("[[") && line.EndsWith("]]")) {
                    string inner = line.Substring(2, line.Length - 4);
                    int bar = inner.LastIndexOf('|');
                    if (bar < 0) Emit(code, Instruction.OpCode.RunNode, null, inner.Trim());
                    else Emit(code, Instruction.OpCode.AddOption, inner.Substring(0, bar).Trim(), inner.Substring(bar + 1).Trim());
                } else {
                    Emit(code, Instruction.OpCode.Line, line, null);
                }
            }
            nodes[node.name] = code;
        }

        static void Emit(List<Instruction> code, Instruction.OpCode op, string text, string operand) {
            code.Add(new Instruction { op = op, text = text, operand = operand });
        }

        /// <summary>
        /// Evaluates "a", "a + b - c" or "a == b" where each term is a number, "string", true,
        /// false or $variable. "+" joins text when either side is a string.
        /// </summary>
        public static Value Evaluate(string expression, VariableStorage storage) {
            List<string> tokens = new List<string>();
            foreach (Match m in TokenPattern.Matches(expression)) tokens.Add(m.Value);
            int i = 0;
            Value left = Sum(tokens, ref i, storage);
            if (i < tokens.Count && tokens[i] == "==") {
                i++;
                Value right = Sum(tokens, ref i, storage);
                if (left.type == Value.Type.Number || right.type == Value.Type.Number) return new Value(left.AsNumber == right.AsNumber);
                if (left.type == Value.Type.Bool || right.type == Value.Type.Bool) return new Value(left.AsBool == right.AsBool);
                return new Value(left.AsString == right.AsString);
            }
            return left;
        }

        static Value Sum(List<string> tokens, ref int i, VariableStorage storage) {
            Value value = Term(tokens, ref i, storage);
            while (i < tokens.Count && (tokens[i] == "+" || tokens[i] == "-")) {
                bool plus = tokens[i++] == "+";
                Value term = Term(tokens, ref i, storage);
                if (plus && (value.type == Value.Type.String || term.type == Value.Type.String)) value = new Value(value.AsString + term.AsString);
                else value = new Value(plus ? value.AsNumber + term.AsNumber : value.AsNumber - term.AsNumber);
            }
            return value;
        }

        static Value Term(List<string> tokens, ref int i, VariableStorage storage) {
            string token = tokens[i++];
            if (token == "-") return new Value(-Term(tokens, ref i, storage).AsNumber);
            if (token.StartsWith("\"")) return new Value(token.Substring(1, token.Length - 2));
            if (token == "true" || token == "false") return new Value(token == "true");
            if (token.StartsWith("$")) return storage.GetValue(token);
            return new Value(float.Parse(token, CultureInfo.InvariantCulture));
        }
    }
}
