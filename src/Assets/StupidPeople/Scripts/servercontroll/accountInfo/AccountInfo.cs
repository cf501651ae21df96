/// <summary>
/// Carries only an account id string, as an IData object.
/// </summary>
public class AccountInfo : IData {
    public string id;
}
