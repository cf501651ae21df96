/*
 * Carries one buff's source and target entities, skill, configs and interval, along with a time
 * value.
 */
using System.Collections.Generic;

[System.Serializable]
public class BuffInfo: IData {
    public const string TIME_CHANGE = "time-change";
    public BaseEntity source;
    public BaseEntity target;
    public SkillInfo skill;
    public BuffConfig config;
    public List<EffectConfig> effectConfig = new List<EffectConfig>();
    public float interval;

    private float _time;
    public float time {
        get {
            return _time;
        }
        // Calls changeProperty with TIME_CHANGE only on a real change, so setting the same time
        // again raises nothing.
        set {
            if (_time != value) {
                _time = value;
                changeProperty(TIME_CHANGE);
            }
        }
    }
}
