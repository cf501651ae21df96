using UnityEngine;

	/// <summary>
	/// Holds a guide state, a guideName that defaults to "step1", and a lastStep string that starts
	/// empty.
	/// </summary>
	public class stepInfo
	{
		private StepState guideState;
		public string guideName = "step1";
		public string lastStep = "";
	}
