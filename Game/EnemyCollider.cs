/*
 * Carries a single public direction value and has no behaviour of its own.
 */
using UnityEngine;

public class EnemyCollider : MonoBehaviour
{	
	public int direction;

}
