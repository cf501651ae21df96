using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Update has an empty body, so this component does nothing each frame.
/// </summary>
public class RoleImageMediator : MonoBehaviour
{
	// Update is called once per frame
	void Update()
	{
			
	}
}
