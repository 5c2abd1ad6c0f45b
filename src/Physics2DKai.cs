/*
 * Passes a 2D linecast to a caller's buffer and returns the hit count.
 */
using UnityEngine;

public class Physics2DKai : Physics2D {
	public static int LinecastNonAlloc(Vector3 v1,Vector3 v2,RaycastHit2D[] rh){
		int i = Physics2D.LinecastNonAlloc (v1,v2,rh);

		return i;
	}

}
