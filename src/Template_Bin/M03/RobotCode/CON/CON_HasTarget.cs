/// <summary>
/// Precondition that passes whenever the working data holds a non-null target.
/// </summary>
public class CON_HasTarget : BTPrecondition {
    public override bool IsTrue(BTWorkData wData) {
        AIEntityWorkingData workingData = wData.As<AIEntityWorkingData>();
        return workingData.target != null;
    }
}
