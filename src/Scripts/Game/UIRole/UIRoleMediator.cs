/*
 * Shows the hero model in the role preview and keeps it in step with UIRoleData and the selected
 * role. DoInit registers the event handlers and builds name lookups from the weapon, body and head
 * lists; the updateWeapon editor action can fill those lists from the scene. A role change swaps
 * the active body and head by config name. A weapon change swaps the weapon by the item's Res and
 * sets the animator's MotionType. A motion change fires an animator trigger after a short delay.
 */
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class UIRoleMediator : BaseMediator
{
    public Transform ModelParent;

    public List<Transform> weapons = new List<Transform>();
    public Dictionary<string, Transform> weaponByName = new Dictionary<string, Transform>();
    public List<Transform> bodies = new List<Transform>();
    public Dictionary<string, Transform> bodiesByName = new Dictionary<string, Transform>();
    public List<Transform> heads = new List<Transform>();
    public Dictionary<string, Transform> headsByName = new Dictionary<string, Transform>();

    public Animator hero;
    private GameObject currentWeapon;
    private GameObject currentBody;
    private GameObject currentHead;

    private RoleInfo currentSelect;
    UIRoleData uIRoleData;
    RepeatAction repeatAction;

    int id = 0;
    [SerializeField] private Transform weaponParent;

    public override IPromise DoInit()
    {
        uIRoleData = systemData as UIRoleData;

        regist(app.appData.userInfo, UserInfo.SELECT_ROLE_CHANGE, RefreshHeroModel);
        regist(uIRoleData, UIRoleData.MOTION_CHANGE, OnMotionChange);
	    regist(uIRoleData, UIRoleData.ANGLE_CHANGE, OnAngleChange);
	    regist(uIRoleData, UIRoleData.CREATE_CAI_DAI, CreatCaiDai);
	    regist(uIRoleData, UIRoleData.WEAPON_SKIN_CHANGE, ChangeWeaponSkin);
	    regist(uIRoleData, UIRoleData.CHANGE_MODEL_POS, ChangeModelPos);
        //武器
	    for (int i = 0; i < weapons.Count; i++)
	    {
		    // Dictionary.Add throws on a repeated key, so every child in these lists needs a
		    // distinct name.
		    weaponByName.Add(weapons[i].name, weapons[i]);
	    }

	    for (int i = 0; i < bodies.Count; i++)
	    {
		    bodiesByName.Add(bodies[i].name, bodies[i]);
	    }

	    for (int i = 0; i < heads.Count; i++)
	    {
		    headsByName.Add(heads[i].name, heads[i]);
	    }
        return base.DoInit();
    }

    public override IPromise DoStart()
    {       
        // Both are called at start because no change event has fired yet for the initial role and
        // weapon.
        RefreshHeroModel();
        ChangeWeaponSkin();
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        app.updateSystem.unregist(repeatAction);
        // Cancels any setMotion still pending from OnMotionChange.
        CancelInvoke();
        // Writing this fires WEAPON_SKIN_CHANGE and leaves the next preview showing the equipped
        // weapon.
        uIRoleData.CurShowWeaponID = app.appData.userInfo.TrueWeaponID;
        return base.DoStop();
    }

    private void CreatCaiDai(object[] obj)
    {
        GameObject cai = GameObject.Instantiate(app.assetSystem.LoadGameObject("Battle/Prefabs/chaidai"), ModelParent);
	    // The effect is placed 2.76 units above this view's world position, under ModelParent.
	    cai.transform.position = transform.position + new Vector3(0, 2.76f, 0);
    }

    private void OnAngleChange(object[] obj)
    {
        hero.transform.localEulerAngles = uIRoleData.localEulerAngles;
    }

    private void OnMotionChange(object[] args)
    {
	    // Invoke finds the method by its string name, so renaming setMotion stops motions from
	    // playing; the trigger follows after 0.1 seconds.
	    Invoke("setMotion",0.1f);
    }

    private void setMotion()
    {
	    // The trigger name is the MotionState member name, so the animator needs triggers spelled
	    // exactly the same.
	    hero.SetTrigger(uIRoleData.motion.ToString());
    }

    private void RefreshHeroModel(object[] obj = null)
    {
        currentSelect = app.appData.roleData.GetRoleInfoById(app.appData.userInfo.selectRoleId);

        //更新英雄的左右手武器
        if (currentBody != null) { currentBody.SetActive(false); }
        if (currentHead != null) { currentHead.SetActive(false); }
        
        // Indexing throws KeyNotFoundException if the role's Body or Head name has no matching
        // child in the lists.
        currentBody = bodiesByName[currentSelect.config.Body].gameObject;
        currentHead = headsByName[currentSelect.config.Head].gameObject;
        currentBody.SetActive(true);
        currentHead.SetActive(true);
        // The transform is reset so the new role starts at its parent's origin with the stored
        // preview angle.
        hero.transform.localPosition = Vector3.zero;
        hero.transform.localEulerAngles = uIRoleData.localEulerAngles;
        hero.transform.localScale = Vector3.one;
    }

    private void ChangeWeaponSkin(object[] obj = null)
    {
        if (currentWeapon != null) { currentWeapon.SetActive(false); }
        ItemConfig config = app.configData.itemConfig[uIRoleData.CurShowWeaponID];
        currentWeapon = weaponByName[config.Res].gameObject;
        currentWeapon.SetActive(true);
        // The item's MotionType is passed to the animator, and the Idle trigger restarts the pose
        // for the new weapon.
        hero.SetInteger("MotionType", (int)config.MotionType);
	    hero.SetTrigger(MotionState.Idle.ToString());
    }

    private void ChangeModelPos(object[] arg)
    {
        // InLobby passes a bool; any other argument is ignored.
        if (arg[0] is bool)
        {
            bool inLobby = (bool)arg[0];
            // Both children are looked up by name on each call, so renaming ModelParent or shadow
            // in the prefab stops this from working.
            Transform modelParent = transform.Find("ModelParent");
            Transform shadow = transform.Find("shadow");
            if (inLobby)
            {
                modelParent.localScale = Vector3.one;
                modelParent.localPosition = new Vector3(0,-0.1f,0);
            }
            else
            {
                modelParent.localScale = Vector3.one*0.8f;
                modelParent.localPosition = new Vector3(0,0.2f,0);
            }

            // The shadow copies only the position, not the smaller scale.
            shadow.localPosition = modelParent.localPosition;
        }
    }

    [ContextMenu("更新武器")]
    private void updateWeapon()
    {
        weapons.Clear();
        for (int i = 0; i < weaponParent.childCount; i++)
        {
            weapons.Add(weaponParent.GetChild(i));
        }

        bodies.Clear();
        heads.Clear();
        for (int i = 0; i < hero.transform.childCount; i++)
        {
            // A child whose name contains both words goes to bodies, since "Body" is tested first.
            if (hero.transform.GetChild(i).name.Contains("Body"))
            {
                bodies.Add(hero.transform.GetChild(i));
            }
            else if (hero.transform.GetChild(i).name.Contains("Head"))
            {
                heads.Add(hero.transform.GetChild(i));
            }
        }
    }
   
   
}
