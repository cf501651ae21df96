/*
 * Drives a model's Animator through an integer "Type" parameter and attaches or swaps a weapon
 * prefab under weapParent; most entries are editor context-menu actions. The Animator is fetched
 * in Unity's Start, so Run and the motion actions need Start to have run first.
 */
using RSG;
using UnityEngine;

public class RoleModelMediator : BaseMediator
{
    [SerializeField] private Transform weapParent;
    private Animator animator;
    [SerializeField] private GameObject weapon;

    private void Start()
    {
        animator = GetComponent<Animator>();
    }

    public override IPromise DoInit()
    {
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    #region 播放动作

    public override IPromise DoStop()
    {
        return base.DoStop();
    }

    /// <summary>
    /// Type values used here: Revive 0, Run 1, Attack1 to Attack3 2 to 4, Victory 5, Defeated 6,
    /// Die 7.
    /// </summary>
    public void Run()
    {
        animator.SetInteger("Type", 1);
    }

    /// <summary>
    /// Fires any Animator trigger by its name.
    /// </summary>
    public void Trigget(string triget)
    {
        animator.SetTrigger(triget);
    }

    [ContextMenu("Attack1")]
    void attack1()
    {
        animator.SetInteger("Type", 2);
    }

    [ContextMenu("Attack2")]
    void attack2()
    {
        animator.SetInteger("Type", 3);
    }

    [ContextMenu("Attack3")]
    void attack3()
    {
        animator.SetInteger("Type", 4);
    }

    [ContextMenu("Victory")]
    void Victory()
    {
        animator.SetInteger("Type", 5);
    }

    [ContextMenu("Defeated")]
    void Defeated()
    {
        animator.SetInteger("Type", 6);
    }

    [ContextMenu("Die")]
    void Die()
    {
        animator.SetInteger("Type", 7);
    }

    [ContextMenu("Revive")]
    void Revive()
    {
        animator.SetInteger("Type", 0);
    }

    #endregion


    #region 武器管理功能

    /// <summary>
    /// Clearing the reference after Destroy makes a second call do nothing.
    /// </summary>
    void DestroyWeapon()
    {
        if (weapon != null)
        {
            Destroy(weapon);
            weapon = null;
        }
    }

    void DestroyAddWeapon(string name)
    {
        DestroyWeapon();
        AddWeapon(name);
    }

    /// <summary>
    /// Loads "Prefabs/Weaps/" plus name, so Add001 loads "Prefabs/Weaps/001", then instantiates it
    /// under weapParent at local zero; it does not remove an existing weapon, which
    /// DestroyAddWeapon does first, and a missing prefab throws.
    /// </summary>
    void AddWeapon(string name)
    {
        GameObject target = app.assetSystem.LoadGameObject("Prefabs/Weaps/" + name);
        if (target != null)
        {
            target = Instantiate(target, weapParent);
            weapon = target;
            weapon.transform.localPosition = Vector3.zero;
        }
        else
        {
            throw new System.Exception(string.Format("weapon Prefabs/Weaps/{0} is not exits", name));
        }
    }

    [ContextMenu("Add001")]
    void Add001()
    {
        DestroyAddWeapon("001");
    }

    [ContextMenu("Add002")]
    void Add002()
    {
        DestroyAddWeapon("002");
    }

    #endregion
}
