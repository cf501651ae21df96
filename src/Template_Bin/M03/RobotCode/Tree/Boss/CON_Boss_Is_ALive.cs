/*Boss是否存活*/
public class CON_Boss_Is_ALive : BTPrecondition
{
    /// <summary>
    /// Passes while the battle's boss entity reports IsAlive in its current attributes.
    /// </summary>
    public override bool IsTrue(BTWorkData wData)
    {
        return wData.As<AIEntityWorkingData>().battleData.bossInfo.GetComponent<CurrentAttributeComponent>().IsAlive;
    }
}
