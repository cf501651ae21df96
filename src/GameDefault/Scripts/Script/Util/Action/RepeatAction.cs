/*
 * Interval ticker reporting through an RSG promise: frameUpdate adds delta and, each time the
 * total reaches the interval, resets it and reports the remaining repeat count as progress. With
 * repeat 3 it reports 3, 2, 1, then resolves and completes; a repeat of 0 or below keeps reporting
 * and never completes.
 */
using RSG;
using UnityEngine;

public class RepeatAction : BaseAction
{
    public RepeatAction(long repeat, long interval,RSG.Promise handler)
    {
        isComplete = false;
        _repeat = repeat;
        _interval = interval;
            _handler = handler;
    }
    public override void frameUpdate(float delta)
    {
        _countTime += delta;
        if(_countTime >= _interval)
        {
                // Resetting to 0 drops overshoot: deltas of 0.6 with interval 1 tick every second
                // frame.
                _countTime = 0;
            if (_repeat > 0)
            {
                    if (_handler!=null)
                    {
                        _handler.ReportProgress(_repeat);
                    }

                _repeat--;
                if (_repeat == 0)
                {
                        if (_handler != null)
                        {
                            _handler.Resolve();
                        }
                        isComplete = true;
                }
            }
            else
            {
                    if (_handler != null)
                    {
                        _handler.ReportProgress(_repeat);
                    }
			}
		}
    }

    private long _repeat ;
    private long _interval ;

    private float _countTime;
    private RSG.Promise _handler;
}
