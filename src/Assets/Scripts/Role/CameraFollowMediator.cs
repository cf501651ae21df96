/*
 * Keeps the camera at the local player's position plus three offsets each LateUpdate: a fixed
 * offset, a brief shake offset and a win offset. A "shake" event from the player's MoveComponent
 * runs a jolt lasting a few frames. A "state-change" on BattleData that reaches GameOver with the
 * player as winner tweens the win offset and tilts the camera. After game over, every tenth frame
 * it also hides "Barrier" objects lying between camera and player. DoStop removes both
 * registrations made in DoInit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using RSG;
using UnityEngine;

public class CameraFollowMediator : BaseMediator
{
    /// <summary>
    /// Base offset from the player; shakeOffset and WinOffset are added on top of it.
    /// </summary>
    public Vector3 offset;
    [SerializeField] private Vector3 shakeOffset;
    [SerializeField] private Vector3 WinOffset;

    private BattleData battleData;
    private MoveComponent moveComponent;

    private bool isShake;
    private bool isWin;

    public override IPromise DoInit()
    {
        battleData = (BattleData) stageData;

        moveComponent = battleData.playerInfo.GetComponent<MoveComponent>();

        regist(moveComponent, "shake", shake);
        regist(battleData, "state-change", Win);

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        unregist(moveComponent, "shake", shake);
        unregist(battleData, "state-change", Win);
        return base.DoStop();
    }

    private void LateUpdate()
    {

        // moveComponent is only set in DoInit, so before that the camera does not move.
        if (moveComponent != null)
        {
            transform.position = moveComponent.pos + offset + shakeOffset + WinOffset;
        }

        // Time.frameCount % 10 == 0 limits the box cast to one frame in ten.
        if (battleData != null &&
            battleData.state == GameState.GameOver &&
            (Time.frameCount % 10 == 0))
        {
            // Sweeps a box with half-extents of 1 from the camera toward the player over exactly
            // their distance, and deactivates every barrier it hits so nothing blocks the view.
            RaycastHit[] hitInfos = Physics.BoxCastAll(this.transform.position,
                Vector3.one,
                (moveComponent.pos - transform.position),
                Quaternion.identity,
                Vector3.Distance(moveComponent.pos, transform.position),
                (1 << LayerMask.NameToLayer("Barrier"))
            );
            for (int i = 0; i < hitInfos.Length; i++)
            {
                hitInfos[i].transform.gameObject.SetActive(false);
            }
        }
    }

    private void shake(params object[] objs)
    {
        // The first argument must be a boxed float holding the shake distance; while a shake is
        // running, new shake events are dropped.
        float distance = (float) objs[0];
        if (isShake)
        {
            return;
        }

        isShake = true;
        StartCoroutine(shakeAction(distance));
    }

    /// <summary>
    /// Waits a frame, then offsets the camera by distance along a normalized x-z direction built
    /// from two Utils.CountRoundRandom values, then the opposite way for a frame, then resets to
    /// zero and clears isShake.
    /// </summary>
    IEnumerator shakeAction(float distance)
    {
        yield return null;
        Vector3 vec = new Vector3(Utils.CountRoundRandom(0.5f, 1), 0, -Utils.CountRoundRandom(0.5f, 1));
        vec.Normalize();
        shakeOffset = vec * distance;
        yield return null;
        shakeOffset = -vec * distance;
        yield return null;
        shakeOffset = Vector3.zero;

        isShake = false;
    }

    /// <summary>
    /// Acts only once, and only in GameOver when battleData.IsNotPlayer is false for the winner.
    /// </summary>
    private void Win(params object[] objs)
    {
        if (battleData.state != GameState.GameOver)
        {
            return;
        }

        if (battleData.IsNotPlayer(battleData.entityComponent.GetWinPlayer()))
        {
            return;
        }

        if (isWin)
        {
            return;
        }

        // isWin is set before the tweens so later state changes cannot restart them; the tweens
        // only change WinOffset, which LateUpdate keeps adding, so following continues during the
        // one-second move.
        isWin = true;
        //胜利后镜头上升后缓慢靠近
        DOTween.To(() => { return WinOffset.y; }, (a) => { WinOffset.y = a; }, -19.5f, 1).SetLoops(1).SetAutoKill(true);
        DOTween.To(() => { return WinOffset.z; }, (a) => { WinOffset.z = a; }, 9.23f, 1).SetLoops(1).SetAutoKill(true)
            .SetEase(Ease.InBack);
        //镜头倾斜
        transform.DOLocalRotate(new Vector3(20.266f, 0f, 0f), 0.8f, RotateMode.Fast).SetLoops(1).SetAutoKill(true);
    }
}
