/*
 * Plays a coin fly-in. Each "show-coin-effect" event from userInfo launches COUNT pooled coins
 * from the given world position, and Update steers them toward endPos until they reach its height,
 * then returns them to the pool. Idle coins sit in pool and flying coins in used. The pool starts
 * with 10 and grows when an event finds it empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinEffectMediator : BaseMediator
{
    public RectTransform endPos;
    public GameObject CoinPrefab;
    private int COUNT = 10;
    public List<CoinItemMediator> pool = new List<CoinItemMediator>();
    public List<CoinItemMediator> used = new List<CoinItemMediator>();
    public override RSG.IPromise DoInit()
    {
        for (int i = 0; i < 10; i++)
        {
            CreateItem();
        }

        regist(app.appData.userInfo, "show-coin-effect", OnShowCoinEffect);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }

    private CoinItemMediator CreateItem()
    {
        CoinItemMediator coinItemMediator = GameObject.Instantiate(CoinPrefab).GetComponent<CoinItemMediator>();
        coinItemMediator.transform.SetParent(endPos);
        coinItemMediator.transform.localPosition = new Vector3(-1000, 0, -1000);
        pool.Add(coinItemMediator);
        return coinItemMediator;
    }

    private void OnShowCoinEffect(object[] obj)
    {
        for (int i = 0; i < COUNT; i++)
        {
            if (pool.Count == 0)
            {
                CreateItem();
            }

            CoinItemMediator item = pool[0];
            // obj[0] must be a boxed Vector3 world position. Each coin gets a speed of 50 to 100
            // and a random direction in the XY plane; for example, angle 90 turns up into (-1, 0,
            // 0).
            item.startPos = (Vector3)obj[0];
            item.speed = 50 + 50 * Utils.CountRoundRandom(0f, 1f);
            item.direction = Quaternion.AngleAxis(Utils.CountRoundRandom(0f, 360f), Vector3.forward) * Vector3.up;
            pool.RemoveAt(0);
            item.transform.position = item.startPos;
            used.Add(item);
        }
    }

    private void ReleaseItem(CoinItemMediator item)
    {
        pool.Add(item);
        used.Remove(item);
        item.transform.localPosition = new Vector3(-1000, -1000, -1000);
    }

    void Update()
    {
        if (used.Count > 0)
        {
            // Goes backwards because ReleaseItem removes items from used inside the loop.
            for (int i = used.Count-1; i >= 0; i--)
            {
                CoinItemMediator item = used[i];
                item.transform.position += item.direction * item.speed * Time.deltaTime;
                var nd = (endPos.position - item.transform.position).normalized;
                // Direction turns toward endPos by at most 3 per second while speed grows by 2000
                // per second, so coins curve in and speed up.
                item.direction = Vector3.MoveTowards(item.direction, nd, 3 * Time.deltaTime);
                item.speed += 2000 * Time.deltaTime;
                // Arrival is judged on y alone: when endPos is above the start, a coin is released
                // at or past that y; otherwise when it drops to it.
                if (endPos.position.y > item.startPos.y)
                {
                    if (item.transform.position.y >= endPos.position.y)
                    {
                        ReleaseItem(item);
                    }
                }
                else
                {
                    if (item.transform.position.y <= endPos.position.y)
                    {
                        ReleaseItem(item);
                    }
                }
            }
        }
    }
}
