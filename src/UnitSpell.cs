/*
 * Trigger that deals a flat 25 damage to any non-hero Unit entering it, passing no attacker to
 * retaliate against.
 */
using UnityEngine;

public class UnitSpell : MonoBehaviour 
{
	void Start ()
	{
		
	}

	void OnTriggerEnter(Collider unitObject)
	{
		Unit unit = unitObject.GetComponent<Unit>();

		if (unit != null)
		{
			if (unit.belong != UnitBelong.Hero)
			{
				unit.TakeDamage(25,null);
			}
		}
	}
}
