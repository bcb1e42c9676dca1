namespace Fungus
{
	/// <summary>
	/// The behavior of the called Flowchart when executing a call command.
	/// </summary>
	public enum CallMode
	{
		/// <summary> Stop executing the current Block and execute the new Block. </summary>
		Stop,
		/// <summary> Continue executing the current Block and execute the new Block. </summary>
		Continue,
		/// <summary> Wait until all executing blocks on all Flowcharts have finished before executing this code path. </summary>
		WaitUntilFinished
	}
}
