/*
 * Holds inspector-assigned prefab references for scenery, enemies, bosses, pickups, traps and
 * plant hazards. Other code can spawn them from this one component, which has no behavior of its
 * own.
 */
using UnityEngine;

using UnityEngine;

public class ItemPrefabList : MonoBehaviour {

    public GameObject tree1Prefab;

    /// <summary>
    /// Regular enemy prefabs.
    /// </summary>
    public GameObject enemyPrefab;
    public GameObject archerPrefab;
    public GameObject giantPrefab;
    public GameObject golemPrefab;
    public GameObject magePrefab;
    public GameObject witchPrefab;

    //boss
    public GameObject bossDragonFire;
    public GameObject bossDragonPoison;
    public GameObject bossDragonIce;
    public GameObject bossDragonEarth;
    public GameObject bossDragonYellow;
    public GameObject bossSamurai;
    public GameObject bossDiablo;
    public GameObject bossIceQueen;
    public GameObject bossPoisonWitch;
    public GameObject bossZeus;

    /// <summary>
    /// Pickup prefabs, including a key and a checkpoint.
    /// </summary>
    public GameObject itemHealing;
    public GameObject itemMana;
    public GameObject itemCoin;
    public GameObject itemShuriken;
    public GameObject itemStar;
    public GameObject itemKey;
    public GameObject itemCheckPoint;

    /// <summary>
    /// Trap prefabs, named as in the project's assets.
    /// </summary>
    public GameObject trapDinh;
    public GameObject trapCua;
    public GameObject trapXoay;
    public GameObject trapCanxoay;
    public GameObject trapCotset;
    public GameObject trapMayset;

    public GameObject traplua;
    public GameObject trapbang;

    /// <summary>
    /// Plant-type hazard prefabs.
    /// </summary>
    public GameObject flowerEat;
    public GameObject flowerShot;
    public GameObject flowerJump;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
