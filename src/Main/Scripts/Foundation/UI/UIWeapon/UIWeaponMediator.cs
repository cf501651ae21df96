/*
 * Shows one weapon model at a time from the children of ModelParent. DoInit indexes those children
 * by name. Each "show-new-weapon" event from mergeData hides the current model and shows the one
 * named by the event's ItemConfig.Res.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIWeaponMediator : BaseMediator
{
    public Transform ModelParent;
    [SerializeField] private Transform weaponParent;
    private GameObject weapon;
    private Dictionary<string, GameObject> weapons = new Dictionary<string, GameObject>();
    public override IPromise DoInit()
    {
        for (int i = 0, iMax = ModelParent.childCount; i < iMax; i++)
        {
            GameObject model = ModelParent.GetChild(i).gameObject;
            string modelName = model.name;
            // Names are stored without "(Clone)" so they match Res; two children with the same
            // resulting name make Add throw.
            weapons.Add(modelName.Replace("(Clone)", ""), model);
        }
        regist(app.appData.mergeData, "show-new-weapon", OnNewWeaponChange);
        return base.DoInit();
    }
    public override IPromise DoStart()
    {
        return base.DoStart();
    }
    public override IPromise DoStop()
    {
        return base.DoStop();
    }

    void OnNewWeaponChange(params object[] obj)
    {
        if (weapon != null)
        {
            weapon.SetActive(false);
            weapon = null;
        }
        ItemConfig item = obj[0] as ItemConfig;
        // A Res of the literal "null" means no model, so the previous one stays hidden.
        if (item.Res == "null")
        {
            return;
        }
        weapons.TryGetValue(item.Res, out weapon);
        if (weapon != null)
        {
            weapon.SetActive(true);
        }
    }

    [ContextMenu("更新武器")]
    void updateWeapon()
    {
    }
}
