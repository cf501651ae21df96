/*
 * Holds a scale vector and start and end points. scale notifies with the new vector on change,
 * EndPoint notifies without a value, and StartPoint is a plain field.
 */
using UnityEngine;

public class ScaleCompent : IData, IComp
{
    public const string SCALE_CHANGE = "scale-change";
    public static string EDN_CHANGE = "end-change";

    private Vector3 _scale = Vector3.zero;

    public Vector3 scale
    {
        get { return _scale; }
        set
        {
            if (_scale != value)
            {
                _scale = value;
                changeProperty(SCALE_CHANGE, _scale);
            }
        }
    }

    public Vector3 StartPoint;
    /// <summary>
    /// Starts at (1,1,10), so assigning that same value raises no notification.
    /// </summary>
    private Vector3 _EndPoint = new Vector3(1, 1, 10);

    public Vector3 EndPoint
    {
        get { return _EndPoint; }
        set
        {
            if (value != _EndPoint)
            {
                _EndPoint = value;
                changeProperty(EDN_CHANGE);
            }
        }
    }
}
