/*
 * Plays a DragonBones win animation and hides it when the armature raises a frame event named
 * "complete". The listener is added in DoStart and removed both in the handler and in DoStop,
 * which also destroys the armature component.
 */
using DG.Tweening;
using DragonBones;
using System;
using UnityEngine;

public class LevelWinMediator : BaseMediator
{
	public UnityArmatureComponent LevelWin;
	private BattleData battleData;

	public override RSG.IPromise DoInit()
	{
		this.battleData = (BattleData)stageData;
		return base.DoInit(); ;
	}

	public override RSG.IPromise DoStart()
    {
		LevelWin.AddDBEventListener(EventObject.FRAME_EVENT, OnAnimationEventHandler);
		return base.DoStart();
	}

	public override RSG.IPromise DoStop()
    {
		LevelWin.RemoveDBEventListener(EventObject.FRAME_EVENT, OnAnimationEventHandler);
		UnityEngine.Object.Destroy(LevelWin);
		return base.DoStop();
	}

	private void OnAnimationEventHandler(string type, DragonBones.EventObject obj)
	{
		if (obj.name == "complete")
		{
			// Stops "shengli" at time 0 before hiding, leaving the armature on its first frame.
			LevelWin.animation.GotoAndStopByTime("shengli", 0);
			LevelWin.gameObject.SetActive(false);
			LevelWin.RemoveDBEventListener(EventObject.FRAME_EVENT, OnAnimationEventHandler);
		}
	}
}
