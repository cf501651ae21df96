/// <summary>
/// Passes when SearchCd has run down to zero or less and isChaseBox is false.
/// </summary>
public class CON_SearchCD : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        
        AIEntityWorkingData workingData = wData.As<AIEntityWorkingData>();
        return workingData.SearchCd <= 0 && !workingData.isChaseBox;
    }
}
