/// <summary>
/// オプションアクション.
/// </summary>
public enum OptionAction {
	/// <summary>
	/// None is 0, so an unset OptionAction means no option behaviour.
	/// </summary>
	None,
	Lader,
	Kasoku,
	Kamikaze,
	Fcs,
	Scoop,
}
