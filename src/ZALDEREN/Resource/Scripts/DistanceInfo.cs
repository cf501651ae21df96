using System.Collections.Generic;

/// <summary>
/// Pairs a distance with a list of entities and picks the first entity other than a given source.
/// </summary>
public class DistanceInfo
{
	public float distance;

	public BaseEntity GetTarget(BaseEntity source)
	{
		for (int i = 0; i < this.entities.Count; i++)
		{
			if (this.entities[i] != source)
			{
				return this.entities[i];
			}
		}
		// Reached when the list is empty or every entry equals source.
		return null;
	}

	public List<BaseEntity> entities = new List<BaseEntity>();
}
