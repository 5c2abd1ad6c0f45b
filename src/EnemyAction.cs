/// <summary>
/// エネミーアクション.
/// </summary>
public enum EnemyAction {
	/// <summary>
	/// Members number from 0 in declaration order. Inserting one shifts every later value.
	/// </summary>
	Stop,
	Esc,
	Move,
	Attack,
	Find,
	Scan,
}
