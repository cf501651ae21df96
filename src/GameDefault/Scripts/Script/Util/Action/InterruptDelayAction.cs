/*
 * Cancellable one-shot timer: once interrupted, frameUpdate returns at once, so the countdown
 * freezes and the handler never fires while isComplete stays false. SetDelay rearms the count but
 * leaves the interrupt flag set; only clear resets it.
 */
using UnityEngine;

public class InterruptDelayAction : InterruptAction
{
    private System.Action _handler;
    public InterruptDelayAction(float delayTime, System.Action handler)
    {
        isComplete = false;
        _countTime = delayTime;
        _handler = handler;
    }
    public override void frameUpdate(float delta)
    {
        if (isInterrupt)
        {
            return;
        }
        _countTime -= delta;
        if (!isComplete && _countTime <= 0)
        {
            if (_handler != null) _handler.Invoke();
            isComplete = true;
        }
    }

    private float _countTime;
    public void SetDelay(float time)
    {
        _countTime = time;
        isComplete = false;
    }
}
