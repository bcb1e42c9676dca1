/*
 * Three treatments of colon calls; TreatAsDot is the zero default.
 */
namespace MoonSharp.Interpreter
{
	/// <summary>
	/// How the colon operator is treated on calls.
	/// </summary>
	public enum ColonOperatorBehaviour
	{
		TreatAsDot,
		TreatAsDotOnUserData,
		TreatAsColon
	}
}
