namespace Fungus
{
	/// <summary>
	/// Defines whether the player can abort the current dialog and continue to the next one.
	/// </summary>
	public enum ClickMode 
	{
		/// <summary> Player clicks are disabled. </summary>
		Disabled,
		/// <summary> Player can click anywhere to abort the current dialog. </summary>
		ClickAnywhere,
		/// <summary> Player can click on the dialog to abort the current dialog. </summary>
		ClickOnDialog,
		/// <summary> Player can click on a Continue button to abort the current dialog. </summary>
		ClickOnButton
	}
}
