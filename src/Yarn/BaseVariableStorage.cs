/*
 * Subclasses provide get, set and clear for Value objects. The obsolete number helpers wrap a
 * float in a Value and read it back through AsNumber.
 */
namespace Yarn {
    public abstract class BaseVariableStorage : VariableStorage {
        [System.Obsolete] public void SetNumber (string variableName, float number) => this.SetValue (variableName, new Value (number));
        [System.Obsolete] public float GetNumber (string variableName) => this.GetValue (variableName).AsNumber;

        public abstract void SetValue (string variableName, Value value);
        public abstract Value GetValue (string variableName);
        public abstract void Clear ();
    }
}
