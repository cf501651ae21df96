/*
 * Keeps the list of casts and raises an event on each add and remove. Each frame it ticks only
 * casts whose ProjectileType equals the warn value exactly. A cast with other flags, even
 * alongside warn, stays in the list but is not ticked here.
 */
using System.Collections.Generic;
using UnityEngine;
public class CastComponent : IData, IComp
{
    public List<CastEntity> casts = new List<CastEntity>();
    public const string ADD_Cast = "add-cast";
    public const string REMOVE_Cast = "remove-cast";
    public virtual void addCast(CastEntity cast)
    {
        casts.Add(cast);
        changeProperty(ADD_Cast, cast);
    }

    public virtual void removeCast(CastEntity cast)
    {
        casts.Remove(cast);
        changeProperty(REMOVE_Cast, cast);
    }

    public void frameUpdate(float delta)
    {
        for (int i = 0; i < casts.Count; i++)
        {
            if (casts[i].config.ProjectileType == (int)ProjectileType.warn)
            {
                casts[i].frameUpdate(delta);
            }
        }
    }

    public void secondUpdate()
    {
    }
}
