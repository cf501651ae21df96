/*
 * Holds the warning entities attached to an entity. Items can be added or removed with a
 * changeProperty notification or silently. frameUpdate advances only the entries whose
 * ProjectileType is 2. The range queries scan in insertion order for the first warning whose
 * IsInRange accepts the given MoveComponent.
 */
using System.Collections.Generic;
using UnityEngine;

public class WarnComponent : IData, IComp
{
    public List<WarnEntity> casts = new List<WarnEntity>();
    public const string ADD_WARN = "add-warn";
    
    public virtual void addWarn(WarnEntity cast)
    {
        casts.Add(cast);
        changeProperty(ADD_WARN, cast);
    }
    public virtual void addCastNoProperty(WarnEntity cast)
    {
        casts.Add(cast);
    }

    public const string REMOVE_WARN = "remove-warn";

    public virtual void removeWarn(WarnEntity cast)
    {
        casts.Remove(cast);
        changeProperty(REMOVE_WARN, cast);
    }
    public virtual void removeCastNoProperty(WarnEntity cast)
    {
        casts.Remove(cast);
    }

    public void frameUpdate(float delta)
    {
        for (int i = 0; i < casts.Count; i++)
        {
            // Entries of other projectile types stay in the list but are not advanced here.
            if (casts[i].config.ProjectileType == 2)
            {
                casts[i].frameUpdate(delta);
            }
        }
    }

    public void secondUpdate()
    {
    }

    public bool isInSkillRange(MoveComponent moveComponent)
    {
        // The count is read once, so the list must not change while it is scanned.
        int length = casts.Count;
        for (int i = 0; i < length; i++)
        {
            if (casts[i].IsInRange(moveComponent))
            {
                return true;
            }
        }
        return false;
    }

    public bool isNotInSkillRange(MoveComponent moveComponent)
    {
        return !isInSkillRange(moveComponent);
    }

    /// <summary>
    /// Uses the same scan as isInSkillRange but returns the matching warning itself, or null when
    /// none matches.
    /// </summary>
    internal BaseEntity GetSkillRange(MoveComponent moveComponent)
    {
        int length = casts.Count;
        for (int i = 0; i < length; i++)
        {
            if (casts[i].IsInRange(moveComponent))
            {
                return casts[i];
            }
        }
        return null;
    }
}
