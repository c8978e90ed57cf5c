/*
 * Plain record of player stats: health, mana, damages, skill durations.
 */
using UnityEngine;

public class PlayerInfo {

	public int hp;
	public int mana;
	public int damageMelee;
	public int damageShuriken;
	public float shieldTime;
	public float invisibleTime;
	public int damageBlast;
}
