/// <summary>
/// Precondition that returns the isChaseBox flag stored in the working data.
/// </summary>
public class CON_IsChaseBox : BTPrecondition {
    public override bool IsTrue(BTWorkData wData) {
        AIEntityWorkingData workingData = wData.As<AIEntityWorkingData>();
        return workingData.isChaseBox;
    }
}
