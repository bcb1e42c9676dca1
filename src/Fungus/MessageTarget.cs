namespace Fungus
{
	/// <summary>
	/// Specify where to send a message to.
	/// </summary>
	/// <seealso cref="Fungus.MessageReceived" />
	/// <seealso cref="Fungus.SendMessage" />
	public enum MessageTarget
	{
		/// <summary>
		/// The same Flowchart the message is sent from.
		/// </summary>
		SameFlowchart,
		/// <summary>
		/// All Flowcharts in the current scene.
		/// </summary>
		AllFlowcharts
	}
}
