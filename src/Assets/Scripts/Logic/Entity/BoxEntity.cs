/// <summary>
/// A box entity built with its own pooled attribute component plus skill, current-attribute, sound
/// and camp components. Three actions go into its pool: an air drop, a box-down action, and an
/// InterruptDelayAction given 1.8 and a callback. The callback sets the BoxDownAction's duration to
/// 2, marks it incomplete, clears it and queues it again. StartDrop and DropComplete only raise
/// events for listeners.
/// </summary>
public class BoxEntity : TransformEntity
{
    public ItemConfig config;
    public const string HIT = "hit";
    public const string OPEN = "open";
    public const string START_DROP = "start-drop";
    public const string DROP_COMPLETE = "drop-complete";

    public BoxEntity()
    {
        AddComponent(AttributeComponentPool.Get());
        AddComponent(new SkillComponent());
        AddComponent(new CurrentAttributeComponent());
        AddComponent(new SoundComponent());
        AddComponent(new CampElementComponent());
        actionPools.Add(new AirDropAction(this));
        actionPools.Add(new BoxDownAction(this));
        actionPools.Add(new InterruptDelayAction(1.8f, () => {
            BoxDownAction boxDownAction = GetAction<BoxDownAction>();
            boxDownAction.duration = 2;
            boxDownAction.isComplete = false;
            boxDownAction.clear();
            AddAction(boxDownAction);
        }));
    }

    /// <summary> 开始掉落 </summary>
    public void StartDrop()
    {
        changeProperty(START_DROP);
    }

    /// <summary> 掉落完成,但是盒子没有掉落动画的话需要事件触发 </summary>
    public void DropComplete()
    {
        changeProperty(DROP_COMPLETE);
    }
}
