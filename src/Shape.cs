/// <summary>
/// 機体の形.
/// </summary>
public enum Shape {
	/// <summary>
	/// Duende is 0 and is therefore the default for an unset Shape.
	/// </summary>
	Duende,
	Tank,
	Cannon,
	Base,
	Fighter,
}
