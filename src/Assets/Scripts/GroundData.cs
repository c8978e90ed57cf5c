/*
 * Plain record for one ground segment: sprite number, enemy, trap, flower and item ids, tree
 * flags, level, direction and next step.
 */
using UnityEngine;
public class GroundData
{
	public int groundId;
	//number sprite
	public int numberId;
	//enemy
	public int enemy1Id;
	public int enemy2Id;
	public int enemy3Id;
	//trap
	public int trap1Id;
	public int trap2Id;
	//flower
	public int flowerId;
	//item
	public int itemId;
	public bool hasTree;
	public int thisLevel;
	public bool deathTree;
	public int level;
	public int direction;
	public int stepNext;
}
