/// <summary>
/// ステージデータ.
/// </summary>
public struct StageData 
{
	//エネミーの機体
	public int eneBall;
}
