/// <summary>
/// Serializable pair of an attribute id string and a level.
/// </summary>
[System.Serializable]
public class AttributeInfo {
    public string id;
    public int level;
}
