/*
 * Virtual joystick that turns pointer drags into player movement. Pointer down claims one finger
 * id and, when dynamic, moves the background under the finger. Drag places the handle within
 * maxRadius of the press point, masked by activatedAxis. Pointer up or disable resets it. Each
 * frame, while a finger is held, the player can move and the battle is in Fight, Update writes a
 * normalized facing to MoveComponent and flags the role as moving; otherwise it clears the moving
 * flag.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class JoystickMediator : BaseMediator, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
	private float maxRadius = 110f;

	/// <summary>
	/// ~0 sets every bit, so both axes are active by default.
	/// </summary>
	[EnumFlags] public Direction activatedAxis = (Direction)~0;
	[SerializeField] private bool dynamic = true;
	[SerializeField] private Transform handle;
	[SerializeField] private Transform backGround;

	[HideInInspector] public JoystickEvent OnValueChanged = new JoystickEvent();
	[HideInInspector] public JoystickEvent OnPointerDown = new JoystickEvent();
	[HideInInspector] public JoystickEvent OnPointerUp = new JoystickEvent();

	/// <summary>
	/// int.MinValue marks "no finger"; pointer down sets a real id and RestJoystick puts the marker
	/// back.
	/// </summary>
	public bool IsDraging { get { return fingerId != int.MinValue; } }
	public bool isCanUpdate = true;

	private BattleData battleData;
	private MoveComponent moveComponent;
	private MotionComponent motionComponent;
	private RoleStatusComponent roleStatusComponent;

	[Flags] public enum Direction
	{
		Horizontal = 1,
		Vertical = 2,
	}

	[Serializable]
	public class JoystickEvent : UnityEvent<Vector2> { }


	int fingerId = int.MinValue;

	public override RSG.IPromise DoInit()
	{
		this.battleData = (BattleData) stageData;
		this.moveComponent = battleData.playerInfo.GetComponent<MoveComponent>();
		this.motionComponent = battleData.playerInfo.GetComponent<MotionComponent>();
		this.roleStatusComponent = battleData.playerInfo.GetComponent<RoleStatusComponent>();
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

	Vector3 backGroundOriginLocalPostion;

	private void Awake()
	{
		// Captured before any drag moves the background, so a reset returns it to its layout
		// position.
		backGroundOriginLocalPostion = backGround.localPosition;
	}

	private void Update()
	{
		if (IsDraging && roleStatusComponent.isCanMove() && battleData.state==GameState.Fight && isCanUpdate)
		{
			// Dividing the handle offset by maxRadius keeps each component within -1..1: a handle
			// at (55,0) gives (0.5,0).
			Vector3 joystickDir = handle.localPosition / maxRadius;
			if (joystickDir.magnitude != 0)
			{
				OnValueChanged.Invoke(joystickDir);

				Vector3 newDir = Vector3.zero;
				// Screen x/y map to world x/z and are normalized, so rotateDirection carries
				// direction only, not how far the stick is pushed.
				newDir.x = joystickDir.x;
				newDir.z = joystickDir.y;
				newDir.Normalize();
				moveComponent.rotateDirection = newDir;
				moveComponent.commit();

				roleStatusComponent.isMove = 1;
				roleStatusComponent.commit();
			}

            // While tutorial step 1 is active, a held drag reports the event and moves the guide
            // on to index 2, which ends the step check.
            if (app.appData.guideData.isInStep(1))
            {
				app.cpsSystem.EventRequest("1", "1");
				app.appData.guideData.closeIndex = 1;
				app.appData.guideData.guideIndex = 2;
				app.appData.guideData.commit();
			}

			// IsMoved is saved once, so the save and the "1stmove" report happen only on the
			// player's first drag.
			if (!app.appData.userInfo.IsMoved)
			{
				app.appData.userInfo.IsMoved = true;
				new SaveUserInfoCmd(app).Send();
				app.platformSystem.reportEvent("1stmove");
			}
		}
		else
		{
			// The components are fetched in DoInit; before that this guard keeps Update from
			// touching them.
			if (moveComponent != null)
			{
				roleStatusComponent.isMove = 0;
				roleStatusComponent.commit();
			}
		}
	}
	private void OnDisable()
	{
		// Resetting on disable keeps a finger that was lifted while the stick was hidden from
		// leaving it stuck in a drag.
		RestJoystick();
	}



	void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
	{
		// Ignores Unity's right and middle mouse ids (-2, -3) and any second pointer while one is
		// already dragging.
		if (eventData.pointerId < -1 || IsDraging)
		{
			return;
		}
		fingerId = eventData.pointerId;

		pointerDownPosition = eventData.position;
		if (dynamic)
		{
			// Keeps the background's depth from the camera so ScreenToWorldPoint puts it on the
			// same plane; with no camera the screen position is used directly.
			pointerDownPosition[2] = eventData.pressEventCamera?.WorldToScreenPoint(backGround.position).z ?? backGround.position.z;
			backGround.position = eventData.pressEventCamera?.ScreenToWorldPoint(pointerDownPosition) ?? pointerDownPosition;
		}
		OnPointerDown.Invoke(eventData.position);
	}

	Vector3 pointerDownPosition;
	void IDragHandler.OnDrag(PointerEventData eventData)
	{
		if (fingerId != eventData.pointerId)
		{
			return;
		}
		Vector2 joytickVec = eventData.position - (Vector2)pointerDownPosition;
		// Clamps the length and keeps the direction: a drag of (300,400) has length 500 and
		// becomes (66,88).
		float mag = Mathf.Clamp(Vector3.Magnitude(joytickVec), 0, maxRadius);
		Vector2 v = new Vector2()
		{
			x = (activatedAxis & Direction.Horizontal) != 0 ? (joytickVec.normalized * mag).x : 0,
			y = (activatedAxis & Direction.Vertical) != 0 ? (joytickVec.normalized * mag).y : 0,
		};
		handle.localPosition = v;
	}

	void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
	{
		// Only the finger that started the drag can end it.
		if (fingerId != eventData.pointerId)
		{
			return;
		}
		RestJoystick();
		OnPointerUp.Invoke(eventData.position);
	}

	private void RestJoystick()
	{
		backGround.localPosition = backGroundOriginLocalPostion;
		handle.localPosition = Vector2.zero;
		// Clearing fingerId makes IsDraging false, and Update then sets isMove to 0 on the next
		// frame.
		fingerId = int.MinValue;
	}

	private void ConfigJoystick()
	{
		if (!dynamic)
		{
			backGroundOriginLocalPostion = backGround.localPosition;
		}
		GetComponent<Image>().raycastTarget = dynamic;
		handle.GetComponent<Image>().raycastTarget = !dynamic;
	}

	private void Test()
	{
		if (Time.frameCount % 600 == 0) { AppLog.Log("测试"); }

		if (battleData == null)
		{
			return;
		}
		var entity = battleData.playerInfo;

		var skillComponent = entity.GetComponent<SkillComponent>();
		
		var buff = entity.GetComponent<BuffComponent>().getBuffById("b_18_1");
		if (buff != null)
		{
			var fx = entity.GetComponent<FxComponent>().GetFxEntityBy(entity, entity, skillComponent.GetSkillByConfigId(buff.skill.id));
			if (fx != null)
			{
				var followAction = fx.GetAction<FollowMoveAction>();
				if (followAction != null)
				{
					var d = Mathf.Abs(buff.time - followAction.duration);
				}
			}
		}
	}
}
