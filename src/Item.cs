/// <summary>
/// アイテム.
/// </summary>
public enum Item {
	/// <summary>
	/// Coin is 0 and is therefore the default for an unset Item.
	/// </summary>
	Coin,
	Repair,
}
