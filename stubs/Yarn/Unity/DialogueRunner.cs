// Stands in for the dialogue library's engine side: the runner and the bases of the view and the
// variable storage.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Yarn.Unity {
    /// <summary>
    /// Receives what the runner produces. Each method runs as a coroutine; the runner waits for it.
    /// </summary>
    public abstract class DialogueUIBehaviour : MonoBehaviour {
        public abstract IEnumerator RunLine(Line line);
        public abstract IEnumerator RunOptions(Options optionsCollection, OptionChooser optionChooser);
        public abstract IEnumerator RunCommand(Command command);
        public virtual IEnumerator DialogueStarted() { yield break; }
        public virtual IEnumerator NodeComplete(string nextNode) { yield break; }
        public virtual IEnumerator DialogueComplete() { yield break; }
    }

    public abstract class VariableStorageBehaviour : MonoBehaviour, VariableStorage {
        public abstract void SetValue(string variableName, Value value);
        public abstract Value GetValue(string variableName);
        public abstract void Clear();
        public abstract void ResetToDefaults();
    }

    /// <summary>
    /// Parses every file of sourceText on the first StartDialogue and runs nodes as a coroutine.
    /// The view and the storage default to components of the same GameObject.
    /// </summary>
    public class DialogueRunner : MonoBehaviour {
        public TextAsset[] sourceText;
        public VariableStorageBehaviour variableStorage;
        public DialogueUIBehaviour dialogueUI;
        public bool isDialogueRunning;

        private Program program;

        public void StartDialogue(string startNode) {
            if (dialogueUI == null) dialogueUI = GetComponent<DialogueUIBehaviour>();
            if (variableStorage == null) variableStorage = GetComponent<VariableStorageBehaviour>();
            if (program == null) {
                program = new Program();
                foreach (TextAsset file in sourceText) {
                    foreach (Parser.Node node in Parser.Parse(file.text)) program.Add(node);
                }
            }
            isDialogueRunning = true;
            StartCoroutine(Run(startNode));
        }

        /// <summary>
        /// A node's options are offered at its end and the picked one's node follows; a jump
        /// ends the node at once. With no next node the dialogue completes. A missing node is
        /// logged by name and the dialogue stops there.
        /// </summary>
        private IEnumerator Run(string nodeName) {
            yield return StartCoroutine(dialogueUI.DialogueStarted());
            while (nodeName != null) {
                List<Instruction> code;
                if (!program.nodes.TryGetValue(nodeName, out code)) {
                    Debug.LogError("Dialogue: no node named '" + nodeName + "'");
                    isDialogueRunning = false;
                    yield break;
                }
                string next = null;
                List<string> options = new List<string>();
                List<string> targets = new List<string>();
                for (int pc = 0; pc < code.Count && next == null; pc++) {
                    Instruction instruction = code[pc];
                    switch (instruction.op) {
                        case Instruction.OpCode.Line:
                            yield return StartCoroutine(dialogueUI.RunLine(new Line(instruction.text)));
                            break;
                        case Instruction.OpCode.Command:
                            yield return StartCoroutine(dialogueUI.RunCommand(new Command(instruction.text)));
                            break;
                        case Instruction.OpCode.Set:
                            variableStorage.SetValue(instruction.text, Program.Evaluate(instruction.operand, variableStorage));
                            break;
                        case Instruction.OpCode.JumpIfFalse:
                            if (!Program.Evaluate(instruction.text, variableStorage).AsBool) pc = instruction.target - 1;
                            break;
                        case Instruction.OpCode.Jump:
                            pc = instruction.target - 1;
                            break;
                        case Instruction.OpCode.AddOption:
                            options.Add(instruction.text);
                            targets.Add(instruction.operand);
                            break;
                        case Instruction.OpCode.RunNode:
                            next = instruction.operand;
                            break;
                    }
                }
                if (next == null && options.Count > 0) {
                    int chosen = -1;
                    yield return StartCoroutine(dialogueUI.RunOptions(new Options(options), index => chosen = index));
                    next = targets[chosen];
                }
                yield return StartCoroutine(dialogueUI.NodeComplete(next));
                nodeName = next;
            }
            isDialogueRunning = false;
            yield return StartCoroutine(dialogueUI.DialogueComplete());
        }
    }
}
