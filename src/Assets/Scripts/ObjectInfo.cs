/*
 * Plain record of an object's id, combat stats, level, bonus item.
 */
using UnityEngine;

public class ObjectInfo
{
	public int objectId;
	public int hp;
	public int damage;
	public float guardTime;
	public float range;
	public int level;
    public int bonusItemId;
}
