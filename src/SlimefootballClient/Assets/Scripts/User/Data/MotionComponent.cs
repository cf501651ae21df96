/*
 * Holds an entity's animation state and playback speed, and notifies listeners only when a value
 * actually changes.
 */
using UnityEngine;

public class MotionComponent : IData, IComp
{
    private float _motionSpeed = 1;
    public MotionState preMotion;
    private MotionState _motion = MotionState.Idle;

    public static string MOTION_CHANGE = "motion-change";
    public static string MOTION_SPEED_CHANGE = "motion-speed-change";

    public MotionState motion { get { return _motion; } 
        set {
            if (_motion != value)
            {
                // Saved before the change event, so listeners can read the old state from
                // preMotion and the new state from motion.
                preMotion = _motion;
                _motion = value;
                changeProperty(MOTION_CHANGE);
            }
        }
    }

    public float motionSpeed { get { return _motionSpeed; }
        set
        {
            if (_motionSpeed != value)
            {
                _motionSpeed = value;
                changeProperty(MOTION_SPEED_CHANGE);
            }
        }
    }
}
