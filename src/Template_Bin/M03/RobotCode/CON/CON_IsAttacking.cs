/// <summary>
/// Precondition that returns the isAttacking flag stored in the working data.
/// </summary>
public class CON_IsAttacking : BTPrecondition {
    public override bool IsTrue(BTWorkData wData) {
        AIEntityWorkingData workingData = wData.As<AIEntityWorkingData>();
        return workingData.isAttacking;
    }
}
