/// <summary>
/// Defアクション.
/// </summary>
public enum DefAction {
	/// <summary>
	/// None is 0, so an unset DefAction means no defensive action.
	/// </summary>
	None,
	Kaihi,
	Guard,
}
