/*
 * Fills one platform of a level with a tree, enemies, traps, a flower, pickups and, on request, a
 * checkpoint. Each choice comes from the numeric scene name, the caller's number and the
 * platform's place among nested grounds. Start picks the sprite for the level band and measures
 * the width. startCreateItem then works out size, enemy ids, trap ids and item id with modular
 * arithmetic and spawns prefabs from itemList. Last, it hands itemList, a raised groundLevel and
 * groundNumber and the child flag to up to three child grounds, then runs the same method on each;
 * a ground with any child is a parent and skips traps, flowers and most items.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GroundManager : MonoBehaviour
{
    /// <summary>
    /// Start assigns one of these by level band; groundSprite1 serves both levels up to 10 and
    /// levels 21–30.
    /// </summary>
    public Sprite groundSprite1;
    public Sprite groundSprite2;
    public Sprite groundSprite3;

    /// <summary>
    /// Optional nested grounds. If all three are null this ground is a leaf and always gets a tree;
    /// otherwise it is a parent, and createChildrenGroundItem sets up and fills each non-null one.
    /// </summary>
    public GameObject groundChildren1;
    public GameObject groundChildren2;
    public GameObject groundChildren3;

    /// <summary>
    /// World-space width of the renderer bounds. Every fractional horizontal offset in this class,
    /// such as -0.45 or 0.2, is multiplied by it.
    /// </summary>
    private float groundSizeX;

    /// <summary>
    /// Enemy id per slot (left, middle, right). 0 spawns nothing, 1–6 are regular enemies, and
    /// 101–105 and 200–204 are bosses, as mapped in initEnemyById.
    /// </summary>
    public int enemy1Id;
    public int enemy2Id;
    public int enemy3Id;

    /// <summary>
    /// Trap ids per side: 0 none, 1 trapDinh, 2 trapXoay, 3 the band's level trap. Only trap2Id is
    /// derived in startCreateItem; trap1Id keeps its preset value unless size is 1.
    /// </summary>
    public int trap1Id;
    public int trap2Id;

    /// <summary>
    /// Only value 2 spawns flowerShot, and startCreateItem writes this field only for levels 21–30.
    /// </summary>
    public int flowerId;

    /// <summary>
    /// 0 none, 1 healing, 2 mana, 3 shuriken, 4/5/6 coin patterns of 3, 5 and 6 coins, 9 key, 10
    /// star, and 99 suppresses both items and traps. A non-zero value set beforehand survives
    /// startCreateItem on a leaf.
    /// </summary>
    public int itemId;

    public bool hasTree;

    /// <summary>
    /// Scene name parsed as an integer and re-read on each startCreateItem; every level-band test
    /// in this class reads it.
    /// </summary>
    public int thisLevel;
    public bool deathTree;

    /// <summary>
    /// Enable the left, middle and right enemy slots on non-boss grounds. The middle slot's formula
    /// depends on whether enemy1Pos is also set.
    /// </summary>
    public bool enemy1Pos;
    public bool enemy2Pos;
    public bool enemy3Pos;

    /// <summary>
    /// groundNumber takes the caller's number unless isChildren is set. A child in slot k gets the
    /// parent's groundNumber and groundLevel plus k; groundLevel is never taken from number, so a
    /// top ground keeps its preset value.
    /// </summary>
    public int groundNumber;
    public int groundLevel;
    public bool isChildren;

    /// <summary>
    /// Only the value 1 selects the boss branch of startCreateItem. Start resets it to 0, so a boss
    /// ground needs 1 written after Start and before startCreateItem.
    /// </summary>
    public int bossGround;

    public int size; // 1 small, 2 mid, 3 big

    /// <summary>
    /// Source of every spawned prefab; each child receives the parent's reference before its own
    /// startCreateItem runs.
    /// </summary>
    public ItemPrefabList itemList;

    /// <summary>
    /// int.Parse throws FormatException if the active scene name is not an integer. Levels above 50
    /// keep whatever sprite the SpriteRenderer already has, and deathTree stays false.
    /// </summary>
    void Start()
    {
        isChildren = false;
        bossGround = 0;

        int level = int.Parse(SceneManager.GetActiveScene().name);
        thisLevel = level;

        deathTree = false;
        if (level <= 10) // rừng sinh học
        {
            deathTree = false;
            gameObject.GetComponent<SpriteRenderer>().sprite = groundSprite1;
        } else if (level > 10 && level <= 20)// rừng tối
        {
            deathTree = true;
            gameObject.GetComponent<SpriteRenderer>().sprite = groundSprite2;
        }
        else if (level > 20 && level <= 30) // sa mạc
        {
            deathTree = false;
            gameObject.GetComponent<SpriteRenderer>().sprite = groundSprite1;
        }
        else if (level > 30 && level <= 40) // đồng băng
        {
            deathTree = true;
            gameObject.GetComponent<SpriteRenderer>().sprite = groundSprite3;
        }
        else if (level > 40 && level <= 50) // núi lửa
        {
            deathTree = true;
            gameObject.GetComponent<SpriteRenderer>().sprite = groundSprite2;
        }

        groundSizeX = gameObject.GetComponent<Renderer>().bounds.size.x;
    }

    /// <summary>
    /// number is the index given by the caller; children receive the parent's same number. extra
    /// forces a tree on a parent. Ids are settled first. Leaves then spawn item, traps and flower,
    /// then canxoay traps and enemies spawn, and children run last.
    /// </summary>
    public void startCreateItem(int number, bool extra)
    {
        int level = int.Parse(SceneManager.GetActiveScene().name);
        thisLevel = level;
        if (!isChildren) { groundNumber = number; } // a child keeps the number its parent gave it

        // Re-measured from the renderer on every call. A width of 10 units gives size 2, 16 or
        // more gives 3, and below 8 gives 1.
        groundSizeX = gameObject.GetComponent<Renderer>().bounds.size.x;
        if (groundSizeX >= 16)
        {
            size = 3;
        }
        else if (groundSizeX >= 8)
        {
            size = 2;
        }
        else
        {
            size = 1;
        }

        bool isParent = false;
        // extra only matters for parents: a leaf gets a tree regardless, and a parent's hasTree is
        // overwritten with extra just below.
        if (extra)
        {
            hasTree = true;
        }
            

        if (groundChildren1 == null && groundChildren2 == null && groundChildren3 == null) // is a big ground
        {
            hasTree = true;
        }
        else
        {
            // Any child makes this a parent, which later skips traps, flowers and all items except
            // a key.
            isParent = true;
            hasTree = extra;
        }

        // The tree depends only on the level and random values, so it can be spawned before any
        // enemy id is chosen.
        if (hasTree)
        {
            initBackGroundItem();
        }

        // set id of enemy 
        if (bossGround == 1)
        {
            // boss ground
            Debug.Log("Boss Ground " + thisLevel);
            // Each boss id is stored in enemy2Id, the middle slot. Dragons come on levels ending
            // in 4 or 7, one dragon id per band of ten.
            if (thisLevel == 4 || thisLevel == 7) //dragon earth 
            {
                enemy2Id = 200;
            }
            if (thisLevel == 14  || thisLevel == 17)  //dragon fire
            {
                enemy2Id = 201;
            }
            if (thisLevel == 24 || thisLevel == 27) // dragon poison
            {
                enemy2Id = 202;
            }
            if (thisLevel == 34 || thisLevel == 37) // dragon ice
            {
                enemy2Id = 203;
            }
            if (thisLevel == 44 || thisLevel == 47) // dragon yellow
            {
                enemy2Id = 204;
            }

            // Matches every level ending in 7. Levels 7, 17, … 47 therefore pair a dragon in the
            // middle with enemy3Id 6 on the right.
            if (thisLevel % 10 == 7) // witch
            {
                enemy3Id = 6;
            }

            // Levels 10 to 50 in steps of ten each get their own boss id in the middle slot.
            if (thisLevel == 10) // samurai
            {
                enemy2Id = 101;
            }
            if (thisLevel == 20) // diablo
            {
                enemy2Id = 102;
            }
            if (thisLevel == 30) // witch
            {
                enemy2Id = 103;
            }
            if (thisLevel == 40) // Ice queen
            {
                enemy2Id = 104;
            }
            if (thisLevel == 50) // zeus
            {
                enemy2Id = 105;
            }
        }
        else
        {
            // Non-boss grounds: slot 1 cycles through 1, 3 and 5 with number + groundLevel.
            // Example: number 4, groundLevel 1 gives (5 % 3) * 2 + 1 = 5. Levels up to 2 force 1,
            // and levels 3–8 turn 5 into 1, so level 5 ends with 1.
            if (enemy1Pos)
            {
                enemy1Id = ((number + 1 * groundLevel) % 3) * 2 + 1; // 1, 3, 5, (demon, giant, golem)
                if (thisLevel <= 2)
                {
                    enemy1Id = 1;
                }
                else if (thisLevel <= 8)
                {
                    if (enemy1Id == 5)
                    {
                        enemy1Id = 1;
                    }
                }
            }
            if (enemy2Pos)
            {
                if (enemy1Pos)
                {
                    // With enemy1 present, slot 2 draws even ids using thisLevel instead of
                    // groundLevel. Example: number 4, level 5 gives ((4 + 10) % 3 + 1) * 2 = 6,
                    // which levels 4–6 turn into 4.
                    enemy2Id = ((number + 2 * thisLevel) % 3 + 1) * 2; // 2, 4, 6, (archer, mage, witch)
                    if (thisLevel <= 3) // no witch
                    {
                        enemy2Id = 2;
                    }
                    else if (thisLevel <= 6)
                    {
                        if (enemy2Id == 6)
                        {
                            enemy2Id = 4;
                        }
                    }
                }
                else
                {
                    // Without enemy1, slot 2 takes an odd id. Example: number 4, groundLevel 1
                    // gives ((4 + 2) % 3) * 2 + 1 = 1. Here 5 is replaced only up to level 6, not
                    // 8 as in slot 1.
                    enemy2Id = ((number + 2 * groundLevel) % 3) * 2 + 1; // 1, 3, 5, (demon, giant, golem)
                    if (thisLevel <= 2)
                    {
                        enemy2Id = 1;
                    }
                    else if (thisLevel <= 6)
                    {
                        if (enemy2Id == 5)
                        {
                            enemy2Id = 1;
                        }
                    }
                }
            }
            // Slot 3 is filled only from groundNumber 5 on, with the same formula as slot 2 when
            // enemy1 is set. Example: number 2, level 4 gives ((2 + 8) % 3 + 1) * 2 = 4. The gate
            // reads groundNumber but the formula reads number, so a child can pass the gate while
            // using the parent's number.
            if (enemy3Pos)
            {
                if (groundNumber >= 5)
                {
                    enemy3Id = ((number + 2 * thisLevel) % 3 + 1) * 2; // 2, 4, 6, (archer, mage, witch)
                    if (thisLevel <= 3) // no witch
                    {
                        enemy3Id = 2;
                    }
                    else if (thisLevel <= 6)
                    {
                        if (enemy3Id == 6)
                        {
                            enemy3Id = 4;
                        }
                    }
                }
                else
                {
                    enemy3Id = 0; // no enemy
                }
            }
            else
            {
                // A disabled right slot is set to 0, so initEnemy spawns nothing there even if an
                // id was preset.
                enemy3Id = 0;
            }
        }
        // Leaf grounds only. trap2Id is overwritten in turn and the last matching rule wins: an
        // enemy in slot 2 gives 1, an enemy in slot 3 gives 3, no item gives 3, and size 1 clears
        // both traps. Example: number 3, level 5 starts at (3 + 10) % 4 = 1.
        if (!isParent) 
        {
            // set id of trap
            int random = (number + 2 * thisLevel) % 4;
            trap2Id = random;

            if (enemy2Id != 0)  // exist enemy, can't set mechanical trap
            {
                trap2Id = 1;
            }

            if (enemy3Id != 0)// exist enemy, can't set mechanical trap
            {
                trap2Id = 3;
            }

            // Only an unset item is derived, so preset ids such as 9, 10 or 99 pass through.
            // Example: groundLevel 2, number 4 gives 6 % 7 = 6, which is above 4 and becomes 0;
            // the formula therefore yields only 0–4.
            if (itemId == 0)
            {
                itemId = (groundLevel + number) % 7; // 0-6
                if (itemId > 4)
                {
                    itemId = 0;
                }
            }
            if (itemId == 0)
            {
                trap2Id = 3;
            }

            // number % 3 equals 2, the only flower-spawning value, for numbers 2, 5, 8 and so on.
            if (thisLevel > 20 && thisLevel <= 30) // sa mạc bụi
            {
                flowerId = number % 3; 
            }

            // Small grounds carry no traps at all, whatever was chosen above.
            if (size == 1)
            {
                trap1Id = 0;
                trap2Id = 0;
            }

            //  Set trap
            initItem();
            initTrap();
            initFlower();
        }
        else
        {
            // A star given to a parent moves to its first existing child. The parent re-derives
            // its own id (0–6), and the child gets 10, which is non-zero and so is kept. The child
            // spawns the star when createChildrenGroundItem runs it, or passes it further down if
            // that child is itself a parent.
            if (itemId == 10) // init star
            {
                itemId = ((groundLevel + number) % 7); // 0-6
                if (groundChildren1 != null)
                {
                    groundChildren1.GetComponent<GroundManager>().itemId = 10;
                }  
                else if (groundChildren2 != null)
                {
                    groundChildren2.GetComponent<GroundManager>().itemId = 10;
                } 
                else if (groundChildren3 != null)
                {
                    groundChildren3.GetComponent<GroundManager>().itemId = 10;
                } 
            }
            // A key is the only item a parent spawns on itself.
            if (itemId == 9) // init key
            {
                initItem();
            }
        }

        //set delta position for trap canxoay
        if (thisLevel >= 3)
        {
            // right stays 1, meaning no right-edge trap, until level 6. Example: groundNumber 6 on
            // level 7 gives left 0 and right 2, so only the left-edge trap spawns.
            int left = groundNumber % 3;
            int mid = groundNumber % 3;
            int right = 1;
            if (thisLevel >= 6)
            {
                right = groundNumber % 4;
            }

            initTrapCanxoay(left, mid, right);
        }

        // Enemies spawn on parents and leaves alike, after every id is final.
        initEnemy();

        createChildrenGroundItem(number); // phải được gọi sau init item&enemy, if not > losst position of children
    }

    /// <summary>
    /// Each non-null child gets the shared itemList, groundLevel and groundNumber raised by its
    /// slot (1, 2 or 3), and isChildren set, all before its startCreateItem, which reads them.
    /// Example: a parent with groundNumber 4 gives child 2 the value 6. The same number is passed
    /// down, and extra is false, so a child that is itself a parent gets no tree.
    /// </summary>
    public void createChildrenGroundItem(int number)
    {
        if (groundChildren1 != null)
        {
            groundChildren1.GetComponent<GroundManager>().itemList = itemList;
            groundChildren1.GetComponent<GroundManager>().groundLevel = groundLevel + 1;
            groundChildren1.GetComponent<GroundManager>().groundNumber = groundNumber + 1;
            groundChildren1.GetComponent<GroundManager>().isChildren = true;
            groundChildren1.GetComponent<GroundManager>().startCreateItem(number, false);
        }
        if (groundChildren2 != null)
        {
            groundChildren2.GetComponent<GroundManager>().itemList = itemList;
            groundChildren2.GetComponent<GroundManager>().groundLevel = groundLevel + 2;
            groundChildren2.GetComponent<GroundManager>().groundNumber = groundNumber + 2;
            groundChildren2.GetComponent<GroundManager>().isChildren = true;
            groundChildren2.GetComponent<GroundManager>().startCreateItem(number, false);
        }
        if (groundChildren3 != null)
        {
            groundChildren3.GetComponent<GroundManager>().itemList = itemList;
            groundChildren3.GetComponent<GroundManager>().groundLevel = groundLevel + 3;
            groundChildren3.GetComponent<GroundManager>().groundNumber = groundNumber + 3;
            groundChildren3.GetComponent<GroundManager>().isChildren = true;
            groundChildren3.GetComponent<GroundManager>().startCreateItem(number, false);
        }
    }

    /// <summary>
    /// Spawns tree1Prefab at a random x offset within ±40% of the width, 1.2 ground heights above
    /// the pivot. It gets a random uniform x/y scale of 0.9–1.1 and keeps the prefab's z scale;
    /// UnityEngine.Random makes placement differ between runs.
    /// </summary>
    private void initBackGroundItem()
    {
        float delta = Random.Range(-0.4f, 0.4f) * 1.0f;
        float scale = Random.Range(0.9f, 1.1f);

        Vector3 tempPos = new Vector3(gameObject.transform.position.x + delta * groundSizeX, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 1.2f, gameObject.transform.position.z);

        GameObject temp = (GameObject)Instantiate(itemList.tree1Prefab, tempPos, Quaternion.identity);

        temp.transform.localScale = new Vector3(scale, scale, temp.transform.localScale.z);

        // set tree to death tree

        if (thisLevel <= 10)
        {
            // deathTree is recomputed by band here; for levels above 40 the value the field
            // already holds is kept.
            deathTree = false;
        }
        else if (thisLevel <= 20)
        {
            deathTree = true;
        }
        else if (thisLevel <= 30)
        {
            deathTree = false;
        }
        else if (thisLevel <= 40)
        {
            deathTree = true;
        }

        // The tree prefab needs a TreeController, or GetComponent returns null and the call
        // throws.
        temp.GetComponent<TreeController>().setTreeType(deathTree);
    }

    /// <summary>
    /// Slots 1–3 map to left, middle and right positions; id 0 in a slot spawns nothing.
    /// </summary>
    private void initEnemy()
    {
        initEnemyById(enemy1Id, 1);
        initEnemyById(enemy2Id, 2);
        initEnemyById(enemy3Id, 3);
    }

    /// <summary>
    /// Maps id to a prefab and flags; an unknown non-zero id falls back to enemyPrefab. Dragon ids
    /// 200–204 set isBossDragon and isDragon, and boss ids 101–105 set isBoss and isBossAttackZone.
    /// </summary>
    private void initEnemyById(int id, int posId)
    {
        bool isBossDragon = false;
        bool isBoss = false;
        bool isDragon = false;
        bool isBossAttackZone = false;

        if (id == 0)
        {
            return;
        }
  
        GameObject temp = itemList.enemyPrefab;

        if (id == 1) // demon
        {
            temp = itemList.enemyPrefab;
        }
        if (id == 2) // archer
        {
            temp = itemList.archerPrefab;
        }
        if (id == 3) // giant
        {
            temp = itemList.giantPrefab;
        }
        if (id == 4)  // mage
        {
            temp = itemList.magePrefab;
        }
        if (id == 5) // golem
        {
            temp = itemList.golemPrefab;
        }
        if (id == 6) // witch
        {
            temp = itemList.witchPrefab;
        }

        if (id == 201) // boss dragon
        {
            temp = itemList.bossDragonFire;
            isBossDragon = true;
            isDragon = true;
        }
        if (id == 202) // boss dragon
        {
            temp = itemList.bossDragonPoison;
            isBossDragon = true;
            isDragon = true;
        }
        if (id == 203) // boss dragon
        {
            temp = itemList.bossDragonIce;
            isBossDragon = true;
            isDragon = true;
        }
        if (id == 200) // boss dragon
        {
            temp = itemList.bossDragonEarth;
            isBossDragon = true;
            isDragon = true;
        }
        if (id == 204) // boss dragon
        {
            temp = itemList.bossDragonYellow;
            isBossDragon = true;
            isDragon = true;
        }

        if (id == 101) // boss samurai
        {
            temp = itemList.bossSamurai;
            isBoss = true;
            isBossAttackZone = true;
        }
        if (id == 104) // boss iceQueen
        {
            temp = itemList.bossIceQueen;
            isBoss = true;
            isBossAttackZone = true;
        }
        if (id == 102) // boss Diablo
        {
            temp = itemList.bossDiablo;
            isBoss = true;
            isBossAttackZone = true;
        }
        if (id == 103) // boss witch
        {
            temp = itemList.bossPoisonWitch;
            isBoss = true;
            isBossAttackZone = true;
        }
        if (id == 105) // boss zeus
        {
            temp = itemList.bossZeus;
            isBoss = true;
            isBossAttackZone = true;
        }

        // chọn nhân vật vào ô bên trái, giữa hay bên phải
        float delta = 0;
        // Slot offsets are fractions of the width: -0.45, 0 and +0.45. On a 10-unit ground the
        // left enemy sits 4.5 units left of the pivot.
        if (posId == 1)
        {
            delta = -0.45f * 1.0f;
        }
        else if (posId == 2)
        {
            delta = 0 * 1.0f;
        }
        else if (posId == 3)
        {
            delta = 0.45f * 1.0f;
        }

        // The spawn height is one ground height above the pivot, 1.3 times that for dragons and
        // 1.2 times for other bosses. Bosses are always centred, whatever the slot.
        float index = gameObject.GetComponent<Renderer>().bounds.size.y;
        if (isBossDragon)
        {
            index *= 1.3f;
            delta = 0;
        }
        if (isBoss)
        {
            index *= 1.2f;
            delta = 0;
        }

        Vector3 tempPos = new Vector3(gameObject.transform.position.x + delta * groundSizeX, gameObject.transform.position.y + index, gameObject.transform.position.z);

        GameObject enemy = (GameObject)Instantiate(temp, tempPos, Quaternion.identity);

        // Dragons and attack-zone bosses get this ground through bossGround, and dragons also
        // through myGround. The prefabs need DragonController or BossDieController to match, or
        // the assignment throws NullReferenceException.
        if (isDragon)
        {
            enemy.GetComponent<DragonController>().bossGround = gameObject;
        }
        if (isBossAttackZone)
        {
            enemy.GetComponent<BossDieController>().bossGround = gameObject;
        }

        if (isBossDragon) // if this is a boss enemy
        {
            enemy.GetComponent<DragonController>().myGround = gameObject;
        }
    }

    /// <summary>
    /// Places trapCanxoay 1 unit in from the left edge when left is 0 and 1 unit in from the right
    /// edge when right is 0, at pivot height. Example: width 10 at x 0 puts them at -4 and +4.
    /// </summary>
    private void initTrapCanxoay(int left, int mid, int right)
    {
        if (left == 0)
        {
            float delta = 1.0f;
            Vector3 tempPos = new Vector3(gameObject.transform.position.x - groundSizeX / 2 + delta, gameObject.transform.position.y, gameObject.transform.position.z);
            Instantiate(itemList.trapCanxoay, tempPos, Quaternion.identity);
        }

        if (right == 0)
        {
            float delta = 1.0f;
            Vector3 tempPos = new Vector3(gameObject.transform.position.x + groundSizeX / 2 - delta, gameObject.transform.position.y, gameObject.transform.position.z);
            Instantiate(itemList.trapCanxoay, tempPos, Quaternion.identity);
        }
    }

    /// <summary>
    /// Descends through the first non-null child at each level (child1, then child2, then child3)
    /// until a leaf. One itemCheckPoint then spawns there, 40% of the width right of its pivot and
    /// 1.8 units up, so each call yields exactly one checkpoint.
    /// </summary>
    public void initCheckPoint()
    {
        if (groundChildren1 != null)
        {
            groundChildren1.GetComponent<GroundManager>().initCheckPoint();
        }
        else if (groundChildren2 != null)
        {
            groundChildren2.GetComponent<GroundManager>().initCheckPoint();
        }
        else if (groundChildren3 != null)
        {
            groundChildren3.GetComponent<GroundManager>().initCheckPoint();
        }
        else
        {
            Vector3 tempPos = new Vector3(gameObject.transform.position.x + groundSizeX * 0.4f, gameObject.transform.position.y + 1.8f, gameObject.transform.position.z);
            Instantiate(itemList.itemCheckPoint, tempPos, Quaternion.identity);
        }
    }

    private void initTrap()
    {
        // type_trap records which level trap was picked for levels 41–50 (1 trapCotset, 2
        // trapMayset), so placement can switch to fixed offsets. temp is always trapDinh.
        int type_trap = 0;
        GameObject temp = itemList.trapDinh;
        GameObject temp2 = itemList.trapDinh;
        

        if (thisLevel <= 10) //  rừng sinh học
        {
            temp2 = itemList.trapDinh;
        }
        else if (thisLevel > 10 && thisLevel <= 20) //  rừng tối tăm
        {
            temp2 = itemList.traplua;
        }
        else if (thisLevel > 20 && thisLevel <= 30)// sa mạc bụi
        {
            temp2 = itemList.trapDinh;
        }
        else if (thisLevel > 30 && thisLevel <= 40) // đồng băng khí lạnh buốt
        {
            temp2 = itemList.trapbang;
        }
        else if (thisLevel > 40 && thisLevel <= 50) // núi lửa
        {
            // In this band, an even groundNumber on a size 2 or 3 ground gets trapCotset; every
            // other ground gets trapMayset.
            if (groundNumber % 2 == 0 && size > 1)
            {
                temp2 = itemList.trapCotset;
                type_trap = 1;
            }
            else
            {
                temp2 = itemList.trapMayset;
                type_trap = 2;
            }
        }

        // 99 stops all traps after the prefab choice; initItem also treats 99 as no item.
        if (itemId == 99)
        {
            return;
        }

        // set trap1
        if (trap1Id != 0)
        {
            // trap1 sits 20% of the width left of the pivot and trap2 20% right. Spikes and level
            // traps rise by height / 1.66, and trapXoay by twice the height.
            float delta = -0.2f;
            if (trap1Id == 1) // trap dinh
            {
                Vector3 tempPos1 = new Vector3(gameObject.transform.position.x + delta * groundSizeX, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y / 1.66f, gameObject.transform.position.z);
                GameObject sTrap = ((GameObject)Instantiate(temp, tempPos1, Quaternion.identity));
                // A spike starts moving only when the ground also holds an item; with itemId 0 it
                // stays still.
                if (sTrap.GetComponent<DinhController>() != null && itemId != 0)
                {
                    sTrap.GetComponent<DinhController>().startMove();
                }
            }
            else if (trap1Id == 2) // trap xoay 
            {
                Vector3 tempPos2 = new Vector3(gameObject.transform.position.x + delta * groundSizeX, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 2f, gameObject.transform.position.z);
                Instantiate(itemList.trapXoay, tempPos2, Quaternion.identity);

            }
            else if (trap1Id == 3) // level trap 
            {
                Vector3 tempPos3 = new Vector3(gameObject.transform.position.x + delta * groundSizeX, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y / 1.66f, gameObject.transform.position.z);
                // For levels 41–50 the level trap ignores the side offset. It goes 2 units left of
                // the pivot, 1.4 up for trapCotset or 5.4 up for trapMayset.
                if (type_trap == 1)
                {
                    tempPos3 = new Vector3(gameObject.transform.position.x - 2f, gameObject.transform.position.y + 1.4f, gameObject.transform.position.z);
                }
                if (type_trap == 2)
                {
                    tempPos3 = new Vector3(gameObject.transform.position.x - 2f, gameObject.transform.position.y + 5.4f, gameObject.transform.position.z);
                }
                GameObject sTrap = (GameObject)Instantiate(temp2, tempPos3, Quaternion.identity);
                // Level traps start moving whenever they carry DinhController, regardless of the
                // item.
                if (sTrap.GetComponent<DinhController>() != null)
                {
                    sTrap.GetComponent<DinhController>().startMove();
                }
            }
        }

        //trap - might be similar to trap1
        if (trap2Id != 0)
        {
            // Same id meanings and rules as trap1, on the right side.
            float delta = 0.2f;
            if (trap2Id == 1) // trap dinh
            {
                Vector3 tempPos1 = new Vector3(gameObject.transform.position.x + delta * groundSizeX, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y / 1.66f, gameObject.transform.position.z);
                GameObject sTrap = (GameObject)Instantiate(temp, tempPos1, Quaternion.identity);
                if (sTrap.GetComponent<DinhController>() != null && itemId != 0)
                {
                    sTrap.GetComponent<DinhController>().startMove();
                }
            }
            else if (trap2Id == 2) // trap xoay 
            {
                Vector3 tempPos2 = new Vector3(gameObject.transform.position.x + delta * groundSizeX, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 2f, gameObject.transform.position.z);
                Instantiate(itemList.trapXoay, tempPos2, Quaternion.identity);

            }
            else if (trap2Id == 3) // level trap 
            {
                Vector3 tempPos3 = new Vector3(gameObject.transform.position.x + delta * groundSizeX, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y / 1.66f, gameObject.transform.position.z);
                if (type_trap == 1)
                {
                    tempPos3 = new Vector3(gameObject.transform.position.x - 2f, gameObject.transform.position.y + 1.4f, gameObject.transform.position.z);
                }
                if (type_trap == 2)
                {
                    tempPos3 = new Vector3(gameObject.transform.position.x - 2f, gameObject.transform.position.y + 5.4f, gameObject.transform.position.z);
                }
                GameObject sTrap = (GameObject)Instantiate(temp2, tempPos3, Quaternion.identity);
                if (sTrap.GetComponent<DinhController>() != null)
                {
                    sTrap.GetComponent<DinhController>().startMove();
                }
            }
        }
    }

    /// <summary>
    /// Spawns flowerShot at a random x between the pivot and 40% of the width to the right, half a
    /// ground height up.
    /// </summary>
    private void initFlower()
    {
        if (flowerId == 2)
        {
            float delta = Random.Range(0f, 0.4f);
            Vector3 tempPos1 = new Vector3(gameObject.transform.position.x + delta * groundSizeX, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 0.5f, gameObject.transform.position.z);
            Instantiate(itemList.flowerShot, tempPos1, Quaternion.identity);
        }
    }

    /// <summary>
    /// Ids 1, 2, 3 and 9 spawn one pickup at a random x within ±40% of the width, 0.8 ground
    /// heights up; 4, 5 and 6 spawn coin patterns, and 10 a centred star. Other ids, such as 7 or
    /// 8, spawn nothing.
    /// </summary>
    private void initItem()
    {
        if (itemId == 0 || itemId == 99)
        {
            return;
        }
        if (itemId == 1) // healing
        {
            float delta = Random.Range(-0.4f, 0.4f);
            Vector3 tempPos = new Vector3(gameObject.transform.position.x + delta * groundSizeX, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 0.8f, gameObject.transform.position.z);
            Instantiate(itemList.itemHealing, tempPos, Quaternion.identity);
        }
        if (itemId == 2) // mana
        {
            float delta = Random.Range(-0.4f, 0.4f);
            Vector3 tempPos = new Vector3(gameObject.transform.position.x + delta * groundSizeX, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 0.8f, gameObject.transform.position.z);
            Instantiate(itemList.itemMana, tempPos, Quaternion.identity);
        }
        if (itemId == 3) // shuriken
        {
            float delta = Random.Range(-0.4f, 0.4f);
            Vector3 tempPos = new Vector3(gameObject.transform.position.x + delta * groundSizeX, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 0.8f, gameObject.transform.position.z);
            Instantiate(itemList.itemShuriken, tempPos, Quaternion.identity);
        }

        // init key
        if (itemId == 9)
        {
            float delta = Random.Range(-0.4f, 0.4f);
            Vector3 tempPos = new Vector3(gameObject.transform.position.x + delta * groundSizeX, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 0.8f, gameObject.transform.position.z);
            Instantiate(itemList.itemKey, tempPos, Quaternion.identity);
        }

        // coin 3
        if (itemId == 4)
        {
            // Three coins 1.5 units apart, centred on the pivot.
            Vector3 tempPos = new Vector3(gameObject.transform.position.x + -1.5f, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 0.8f, gameObject.transform.position.z);
            Instantiate(itemList.itemCoin, tempPos, Quaternion.identity);

            Vector3 tempPos2 = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 0.8f, gameObject.transform.position.z);
            Instantiate(itemList.itemCoin, tempPos2, Quaternion.identity);

            Vector3 tempPos3 = new Vector3(gameObject.transform.position.x + 1.5f, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 0.8f, gameObject.transform.position.z);
            Instantiate(itemList.itemCoin, tempPos3, Quaternion.identity);
        }

        // coin 5
        if (itemId == 5)
        {
            // Five coins 1.5 units apart from 1.5 left to 4.5 right of the pivot. The offsets are
            // absolute units, not fractions of the width.
            Vector3 tempPos = new Vector3(gameObject.transform.position.x + -1.5f, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 0.8f, gameObject.transform.position.z);
            Instantiate(itemList.itemCoin, tempPos, Quaternion.identity);

            Vector3 tempPos2 = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 0.8f, gameObject.transform.position.z);
            Instantiate(itemList.itemCoin, tempPos2, Quaternion.identity);

            Vector3 tempPos3 = new Vector3(gameObject.transform.position.x + 1.5f, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 0.8f, gameObject.transform.position.z);
            Instantiate(itemList.itemCoin, tempPos3, Quaternion.identity);

            Vector3 tempPos4 = new Vector3(gameObject.transform.position.x + 3f, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 0.8f, gameObject.transform.position.z);
            Instantiate(itemList.itemCoin, tempPos4, Quaternion.identity);

            Vector3 tempPos5 = new Vector3(gameObject.transform.position.x + 4.5f, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 0.8f, gameObject.transform.position.z);
            Instantiate(itemList.itemCoin, tempPos5, Quaternion.identity);
        }
        // coin 6
        if (itemId == 6)
        {
            // Two rows of three coins at -1.5, 0 and +1.5, at 0.8 and 1.4 ground heights.
            Vector3 tempPos = new Vector3(gameObject.transform.position.x + -1.5f, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 0.8f, gameObject.transform.position.z);
            Instantiate(itemList.itemCoin, tempPos, Quaternion.identity);

            Vector3 tempPos2 = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 0.8f, gameObject.transform.position.z);
            Instantiate(itemList.itemCoin, tempPos2, Quaternion.identity);

            Vector3 tempPos3 = new Vector3(gameObject.transform.position.x + 1.5f, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 0.8f, gameObject.transform.position.z);
            Instantiate(itemList.itemCoin, tempPos3, Quaternion.identity);

            Vector3 tempPos4 = new Vector3(gameObject.transform.position.x + -1.5f, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 1.4f, gameObject.transform.position.z);
            Instantiate(itemList.itemCoin, tempPos4, Quaternion.identity);

            Vector3 tempPos5 = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 1.4f, gameObject.transform.position.z);
            Instantiate(itemList.itemCoin, tempPos5, Quaternion.identity);

            Vector3 tempPos6 = new Vector3(gameObject.transform.position.x + 1.5f, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 1.4f, gameObject.transform.position.z);
            Instantiate(itemList.itemCoin, tempPos6, Quaternion.identity);
        }

        // init star
        if (itemId == 10)
        {
            // delta 0 places the star at the pivot's x.
            float delta = 0;
            Vector3 tempPos = new Vector3(gameObject.transform.position.x + delta * groundSizeX, gameObject.transform.position.y + gameObject.GetComponent<Renderer>().bounds.size.y * 0.8f, gameObject.transform.position.z);
            Instantiate(itemList.itemStar, tempPos, Quaternion.identity);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
