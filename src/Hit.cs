/*
 * Carries who caused a hit, its collision data and its damage into m_Player.TakeHit.
 */
using UnityEngine;

public class Hit
{
	public m_Player _instigator;
	public Collision2D _collisionInfo;
	public int _damage;
	public Hit(m_Player instigator, Collision2D collision, int damage)
	{
		_instigator = instigator;
		_collisionInfo = collision;
		_damage = damage;
	}
}
