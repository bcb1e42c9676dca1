namespace MoonSharp.Interpreter.Interop
{
	/// <summary>
	/// Kind of members in user data descriptors
	/// </summary>
	public enum UserDataMemberType
	{
		/// <summary>
		/// A constructor (no actual usage as of now)
		/// </summary>
		Constructor,
		/// <summary>
		/// A method
		/// </summary>
		Method,
		/// <summary>
		/// A property or an indexer
		/// </summary>
		Property,
		/// <summary>
		/// A field
		/// </summary>
		Field,
		/// <summary>
		/// An event
		/// </summary>
		Event,
	}
}
