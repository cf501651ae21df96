/*
 * Drives registered UpdateAble objects from one Update(delta) call. Each call advances localTime
 * and serverTime by delta in milliseconds and calls frameUpdate on every entry. Once a full second
 * of delta has built up, it also calls secondUpdate on every entry. Both loops run backwards
 * through the list, so an entry that removes itself during its callback does not cause a later
 * entry to be skipped.
 */
using System;
using System.Collections.Generic;

public class UpdateSystem
{
    public long serverTime, localTime;
    private long _timeCount;
    private float _secondCount;
    private List<UpdateAble> _updates = new List<UpdateAble>();


    public UpdateSystem()
    {
        localTime = Utils.GetTimeStamp();
        serverTime = localTime;
    }

    public void Update(float delta)
    {
        // delta is in seconds, and the cast truncates: 0.0167 s adds 16 ms and drops the remaining
        // 0.7 ms.
        localTime += (long)(delta * 1000);
        serverTime += (long)(delta * 1000);

        for (int i = _updates.Count - 1; i >= 0; i--)
        {
            _updates[i].frameUpdate(delta);

        }


        this._secondCount += delta;
        if (this._secondCount - 1 >= 0)
        {
            for (int i = _updates.Count - 1; i >= 0; i--)
            {
                _updates[i].secondUpdate();
            }
            // Keeps the remainder. With 0.98 accumulated and a 0.05 delta, the total of 1.03 fires
            // secondUpdate once and leaves 0.03. A 2.5 s frame also fires only once and leaves
            // 0.5.
            this._secondCount = this._secondCount % 1;
        }
    }

    /// <summary>
    /// An object already in the list is ignored, so each entry is updated at most once per frame.
    /// </summary>
    public void regist(UpdateAble updateAble)
    {
        if (_updates.IndexOf(updateAble) < 0)
        {
            _updates.Add(updateAble);
        }
    }

    public void unregist(UpdateAble updateAble)
    {
        if (_updates.IndexOf(updateAble) >= 0)
        {
            _updates.Remove(updateAble);
        }
    }

    /// <summary>
    /// Removes every entry whose runtime type equals the type of the action's target, not only the
    /// target itself. An action with a null Target, such as a static method, removes nothing.
    /// </summary>
    public void stopAction(Action action)
    {
        for (int i = _updates.Count - 1; i >= 0; i--)
        {
	        if (action.Target != null && _updates[i].GetType() == action.Target.GetType()) {
		        _updates.RemoveAt(i);
	        }
        }
    }
}
