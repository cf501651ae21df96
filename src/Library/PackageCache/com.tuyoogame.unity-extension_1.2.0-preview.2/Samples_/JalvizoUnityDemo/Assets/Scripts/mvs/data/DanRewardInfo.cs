/*
 * Dan reward entry whose id and state are serialized while config is not; setting state to a new
 * value raises STATE_CHANGE.
 */
using UnityEngine;

public class DanRewardInfo : IData
{
    public const string STATE_CHANGE = "state_change";

    public int id;
    bool _state;
    [System.NonSerialized]
    public DanConfig config;
    public bool state
    {
        get
        {
            return _state;
        }
        set
        {
            if (_state != value)
            {
                _state = value;
                changeProperty(STATE_CHANGE);
            }
        }
    }
}
