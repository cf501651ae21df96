/*
 * Keeps a list of live bullets: addBullet and removeBullet update the list and raise matching
 * events, and frameUpdate ticks each bullet in list order.
 */
using System.Collections.Generic;
using UnityEngine;
public class BulletComponent : IData, IComp
{
    public List<BulletEntity> bullets = new List<BulletEntity>();
    public const string ADD_BULLET = "add-bullet";
    public const string REMOVE_BULLET = "remove-bullet";
    public void addBullet(BulletEntity bullet)
    {
        bullets.Add(bullet);
        changeProperty(ADD_BULLET, bullet);
    }

    public void removeBullet(BulletEntity bullet)
    {
        bullets.Remove(bullet);
        changeProperty(REMOVE_BULLET, bullet);
    }

    //执行逻辑
    public void frameUpdate(float delta)
    {
        for (int i = 0; i < bullets.Count; i++)
        {
            bullets[i].frameUpdate(delta);
        }
    }

    public void secondUpdate()
    {
    }
}
