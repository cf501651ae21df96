/*
 * Holds one level's two reward flags, and its config, which is not serialized. Each setter raises
 * the same state-change notification, but only when the value actually changes, so assigning the
 * current value again stays silent.
 */
using Newtonsoft.Json;

public class LevelRewardInfo : IData {
    public int ID;

    [JsonIgnore]
    public const string STATE_CHANGE = "state-change";

    private bool _state = false;

    private bool _state2 = false;

    /// <summary>
    /// Not saved with the JSON; GetLevelRewardCmd looks it up again by ID after loading.
    /// </summary>
    [JsonIgnore]
    public PlayerExpConfig config;

    public bool state {
        set {
            if (_state != value) {
                _state = value;
                changeProperty(STATE_CHANGE);
            }
        }

        get { return _state; }
    }

    public bool state2 {
        set {
            if (_state2 != value) {
                _state2 = value;
                changeProperty(STATE_CHANGE);
            }
        }

        get { return _state2; }
    }
}
