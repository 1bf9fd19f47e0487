/*
 * Accumulates damage, starting from zero, into a number that rises with each hit.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
	public int currentHealth;
	public int maxHealth { get; private set; }

	public void InitializeHealth()
	{
		currentHealth = 0;
	}
	public void TakeHit(int damage)
	{
		currentHealth += damage;
	}
	
}
