/*
 * Base for cancellable actions: Interrupt sets a private flag read through isInterrupt, clear
 * resets it with the base flags, and canInterrupt lets InterruptParallelQueue.interrupt pass an
 * action over.
 */
using UnityEngine;

public class InterruptAction : BaseAction, IInterrupt
{
    private bool _isInterrupt = false;
    public bool isInterrupt
    {
        get
        {
            return _isInterrupt;
        }
    }
    public bool canInterrupt = true;
    public override void frameUpdate(float delta)
    {
    }

    public virtual void Interrupt()
    {
        _isInterrupt = true;
    }

    public override void clear()
    {
        base.clear();
        _isInterrupt = false;
    }
}
