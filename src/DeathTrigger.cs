/*
 * Deals 10000 damage to anything entering this collider that has CharacterHealth on the collider's
 * own GameObject; other objects are ignored.
 */
using UnityEngine;
using CoverShooter;

namespace CommandoX
{
	[RequireComponent(typeof(Collider))]
	[AddComponentMenu("CommandoX/Mission/Death Trigger")]
	public class DeathTrigger : MonoBehaviour
	{
		void OnTriggerEnter(Collider other)
		{
			CharacterHealth health = other.gameObject.GetComponent<CharacterHealth>();
			if (health)
			{
                health.Deal(10000f);
			}
		}
	}
}
