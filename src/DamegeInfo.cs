/*
 * Damage amount, knockback vector and defense action passed with SetAcc messages.
 */
using UnityEngine;

public class DamegeInfo {
	public int damege;
	public Vector2 acc;
	public int attacker;
	public DefAction defAction;
	public DamegeInfo(int d,Vector2 a,DefAction def){
		damege = d;
		acc = a;
		defAction = def;
	}
}
