
/// <summary>
/// Named pair of integer values, a base value and a temporary value, both starting at 0. Each
/// setter stores the new value only when it differs, and has no other effect.
/// </summary>
public class BaseIntAttribute {
    private int _baseValue = 0;
    private int _tempValue = 0;
    public string name;

    public int baseValue {
        get {
            return _baseValue;
        }
        set {
            if (_baseValue != value) {
                _baseValue = value;
            }
        }
    }

    public int tempValue {
        get {
            return _tempValue;
        }
        set {
            if (_tempValue != value) {
                _tempValue = value;
            }
        }
    }

    public BaseIntAttribute(string name) {
        this.name = name;
    }
}
