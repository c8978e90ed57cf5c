/*
 * Builds a level's side-scrolling course once at scene start. It reads map rows for the level
 * number, which it parses from the active scene's name. Each row places one ground piece to the
 * right of the one before, then optionally an obstacle after it and side platforms beside it. A
 * running anchor position and half-width carry from piece to piece, so every gap is measured edge
 * to edge. Ground level, the silver gift quota, checkpoint spacing and a single key item with its
 * matching key ground are tracked across rows. After the rows, some levels get a boss ground, then
 * the final ground is placed, and the highest y plus headroom and the course's right edge are
 * passed to GameNinjaController as limits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GroundCreator : MonoBehaviour
{
    /// <summary>
    /// One is spawned per row at that row's ground x, but at firstGround's y rather than the
    /// ground's own height.
    /// </summary>
    public GameObject camapPrefab;
    /// <summary>
    /// Existing scene ground the chain starts from: its position, half-width and y seed the anchor
    /// and the starting maxHeight.
    /// </summary>
    public GameObject firstGround;
    /// <summary>
    /// Replaces the main ground at row keyPos, but only when an earlier side platform received the
    /// key item (itemId 9).
    /// </summary>
    public GameObject keyGround;
    /// <summary>
    /// Main ground prefabs picked by map type 1 to 10; types 4 and 5 also lift the next anchor by
    /// 1.5.
    /// </summary>
    public GameObject prefabGround1; public GameObject prefabGround2; public GameObject prefabGround3; public GameObject prefabGround4;
    public GameObject prefabGround5; public GameObject prefabGround6; public GameObject prefabGround7; public GameObject prefabGround8;
    public GameObject prefabGround9; public GameObject prefabGround10;

    /// <summary>
    /// Picked by map types 11 to 20; each type also sets specialDis, the extra distance to any
    /// obstacle that follows it on the same row.
    /// </summary>
    public GameObject specialprefabGround1; public GameObject specialprefabGround2; public GameObject specialprefabGround3; public GameObject specialprefabGround4;
    public GameObject specialprefabGround5; public GameObject specialprefabGround6; public GameObject specialprefabGround7; public GameObject specialprefabGround8;
    public GameObject specialprefabGround9; public GameObject specialprefabGround10;

    /// <summary>
    /// Side platform prefabs for rolls 8 and 9; platforms built from them get itemId 99 and never
    /// take a gift or the key.
    /// </summary>
    public GameObject prefabGroundHealing; public GameObject prefabGroundMana;

    public GameObject prefabBossGround;

    public GameObject finalGround;

    /// <summary>
    /// Obstacle prefabs. wood gets a WoodController type of 1, 2 or 3, block has a BlockController
    /// whose enableCanxoay is toggled, and thanhcua is rotated by plus or minus 25 degrees about z.
    /// </summary>
    public GameObject wood, block, giantblock, thanhcua;

    /// <summary>
    /// Level number parsed from the scene name, so scenes must be named with an integer or
    /// int.Parse throws FormatException. createGroundFromMap parses its own local copy the same
    /// way.
    /// </summary>
    private int thisLevel;

    // Start is called before the first frame update
    void Start()
    {
        thisLevel = int.Parse(SceneManager.GetActiveScene().name);
        // Building happens once, here, so the object tagged GameControl, with DataMangerController
        // and GameNinjaController on it, must already be in the scene.
        this.createGroundFromMap();
    }

    /// <summary>
    /// Walks mapdata row by row, carrying posGround (the anchor position) and half (the anchor
    /// half-width). Each new piece is centered gap + half + its own half-width to the right of the
    /// anchor. posGround and half are then replaced by whatever the row placed last. Row fields:
    /// [0] ground type, [1] step (0 flat, 1 up, 2 down), [2] obstacle code 1 to 10, [3] nonzero
    /// requests side platforms on stepped rows. Every row needs at least four entries.
    /// </summary>
    public void createGroundFromMap()
    {
        GameObject gameControl = GameObject.FindGameObjectWithTag("GameControl");
        // This local hides the field and holds the same value, so the method does not depend on
        // Start having run first.
        int thisLevel = int.Parse(SceneManager.GetActiveScene().name);

        int[][] mapdata = gameControl.GetComponent<DataMangerController>().getMapdata(thisLevel);

        GameObject prefabGround  = prefabGround1;
        Vector3 posGround = firstGround.transform.position;
        // Half-width of the current anchor, added into the next gap so spacing is edge to edge,
        // not center to center.
        float half = firstGround.GetComponent<Renderer>().bounds.size.x / 2;
        // Highest y reached by any anchor or side platform. It is raised during the loop and
        // handed on with 7 units of headroom.
        float maxHeight = firstGround.transform.position.y;

        // The starting ground is forced to level 0, so each row's level counts up and down steps
        // relative to it.
        firstGround.GetComponent<GroundManager>().groundLevel = 0;
        int prelevel = firstGround.GetComponent<GroundManager>().groundLevel;

        // Up to three silver gifts (itemId 10) go to checkpoint rows. Any not handed out are
        // turned into one gift on the final ground.
        int giftPlan = 3;

        // Spacing for checkpoints and gifts. With 10 rows it is 3: rows 0, 3, 6 and 9 become
        // checkpoints, and rows 0, 3 and 6 take the three gifts. With fewer than 3 rows it is 0,
        // and i % troubleRatio throws DivideByZeroException, so maps need at least 3 rows.
        int troubleRatio = Mathf.FloorToInt(mapdata.Length / 3f);
        // Middle row, e.g. 5 for both 10 and 11 rows. The key must be placed on an earlier row for
        // keyGround to appear here.
        int keyPos = Mathf.FloorToInt(mapdata.Length / 2f);
        bool hasCreatedKey = false;
        for (int i = 0; i < mapdata.Length; i++)
        {
            int type = mapdata[i][0];
            // Reset every row, so a type with no case (including 0) falls to default with
            // prefabGround1 and zero offsets.
            prefabGround = prefabGround1;
            // posy lifts the next anchor for types 4, 5 and 14. specialDis widens the space before
            // this row's obstacle.
            float posy = 0;
            float specialDis = 0;
            float itemY = 0;
            switch (type)
            {
                case 1: prefabGround = prefabGround1; break;
                case 2: prefabGround = prefabGround2; break;
                case 3: prefabGround = prefabGround3; break;
                case 4: prefabGround = prefabGround4; posy = 1.5f; break;
                case 5: prefabGround = prefabGround5; posy = 1.5f; break;
                case 6: prefabGround = prefabGround6; break;
                case 7: prefabGround = prefabGround7; break;
                case 8: prefabGround = prefabGround8; break;
                case 9: prefabGround = prefabGround9; break;
                case 10: prefabGround = prefabGround10; break;

                case 11: prefabGround = specialprefabGround1; specialDis = 7; break;
                case 12: prefabGround = specialprefabGround2; specialDis = 7; break;
                case 13: prefabGround = specialprefabGround3; specialDis = 10; break;
                case 14: prefabGround = specialprefabGround4; posy = 1.5f; specialDis = 10; break;
                case 15: prefabGround = specialprefabGround5; specialDis = 20; break;
                case 16: prefabGround = specialprefabGround6; specialDis = 20; break;
                case 17: prefabGround = specialprefabGround7; specialDis = 7; break;
                case 18: prefabGround = specialprefabGround8; specialDis = 20; itemY = 2; break;
                case 19: prefabGround = specialprefabGround9; specialDis = 15; itemY = 2; break;
                case 20: prefabGround = specialprefabGround10; specialDis = 15; itemY = 2; break;

                default: break;
            }

            // Edge-to-edge gap is 4 on flat rows and 3 on stepped rows. groundTop is this piece's
            // vertical step from the anchor.
            float heightGround = 3;
            float groundTop = 0;
            int groundLevel = prelevel;
            // A step value other than 0, 1 or 2 keeps gap 3, adds no vertical change and keeps the
            // level.
            if (mapdata[i][1] == 0)
            {
                groundTop = 0;
                heightGround = 4f;
                groundLevel = prelevel;
            }
            else if (mapdata[i][1] == 1)
            {
                groundTop = 2.5f;
                groundLevel = prelevel + 1;
            }
            else if (mapdata[i][1] == 2)
            {
                groundTop = -2.5f;
                groundLevel = prelevel - 1;
            }

            bool lockroi = false;
            // hasCreatedKey is only set when i < keyPos, so this can match once at most. Clearing
            // it stops later rows from matching. lockroi then skips item creation, the obstacle
            // and the side platforms for this row.
            if(hasCreatedKey && i == keyPos)
            {
                prefabGround = keyGround;
                itemY = 0;
                lockroi = true;

                hasCreatedKey = false;
            }

            // The row right after the key ground climbs 1 instead of 2.5.
            if (i == keyPos + 1 && groundTop == 2.5f)
            {
                groundTop = 1f;
            }

            //next position
            heightGround += half + prefabGround.GetComponent<Renderer>().bounds.size.x / 2;
            // Example: anchor half-width 5, new prefab 6 wide, flat row. The gap is 4 + 5 + 3 =
            // 12, so the new center is 12 right of the anchor, leaving 4 between edges. On an up
            // step the gap is 11 and the piece also sits 2.5 higher.
            Vector3 posNext = new Vector3(posGround.x + heightGround, posGround.y + groundTop, posGround.z);
            
            GameObject groundItem = Instantiate(prefabGround, posNext, Quaternion.identity);

            if (groundItem.GetComponent<GroundOptionController>() != null)
            {
                // Visual variant cycles 0 to 3 by row index, and only on prefabs that carry a
                // GroundOptionController.
                groundItem.GetComponent<GroundOptionController>().selectOption(i%4);
            }

            // Ground numbers are 1-based; the starting scene ground is not counted.
            groundItem.GetComponent<GroundManager>().groundNumber = i + 1;
            groundItem.GetComponent<GroundManager>().groundLevel = groundLevel;
            // Item prefabs come from the ItemPrefabList on this same GameObject, which must carry
            // one.
            groundItem.GetComponent<GroundManager>().itemList = this.gameObject.GetComponent<ItemPrefabList>();
            prelevel = groundLevel;

            bool givesilvergift = false;
            // Set before startCreateItem so the created item uses it. givesilvergift records that
            // this row took a gift.
            if (i % troubleRatio == 0 && giftPlan > 0)
            {
                groundItem.GetComponent<GroundManager>().itemId = 10;
                giftPlan--;

                givesilvergift = true;
            }

            //create gift for ground
            if (!lockroi)
            {
                // Main grounds pass false as the second argument; side platforms below pass true.
                groundItem.GetComponent<GroundManager>().startCreateItem(groundLevel, false);
            }
            if (i % troubleRatio == 0)
            {
                // Checkpoints fall every troubleRatio rows, starting with row 0.
                groundItem.GetComponent<GroundManager>().initCheckPoint();
            }

            //create troubles
            Vector3 camapPos = new Vector3(posNext.x, firstGround.transform.position.y, posNext.z);
            GameObject camap = Instantiate(camapPrefab, camapPos, Quaternion.identity);

            // Measured on the prefab, not the instance. From here posGround and half describe the
            // new anchor unless an obstacle replaces them.
            half = prefabGround.GetComponent<Renderer>().bounds.size.x / 2;

            posGround = groundItem.transform.position;
            // Types 4, 5 and 14 raise the anchor by 1.5, so the next piece steps up from a higher
            // base.
            posGround.y += posy;

            if (lockroi)
            {
                // Leaves an extra 4 units after the key ground.
                posGround.x += 4;
            }

            //special dis
            if (mapdata[i][2] > 0 && !lockroi)
            {
                // Each obstacle code places pieces past this ground's right edge at x + specialDis
                // + half-width + 3 to 5. It then sets half to 0 and makes the last piece the
                // anchor, so the next gap is measured from that piece's center.
                if (mapdata[i][2] == 1)
                {
                    float olevel = 1;
                    // The block is raised 3 when thisLevel + type is even. Example: level 3, type
                    // 11 gives 14, so the block sits at ground y + posy + 3.3.
                    if ((thisLevel+type)%2 == 0) olevel = 1;
                    else olevel = 0;

                    Vector3 blockPos = new Vector3(groundItem.transform.position.x + specialDis + groundItem.GetComponent<Renderer>().bounds.size.x / 2+3.5f, groundItem.transform.position.y + posy + 0.3f+3f*olevel, groundItem.transform.position.z);
                    GameObject myBlock = Instantiate(block, blockPos, Quaternion.identity);

                    // enableCanxoay is switched off first and on only after the first checkpoint
                    // span, on rows where type + i is a multiple of 3, from level 5. Example: row
                    // 7, type 5, level 6: 7 > troubleRatio 3 and 12 % 3 == 0, so it is enabled.
                    myBlock.GetComponent<BlockController>().enableCanxoay(false);
                    if (i > troubleRatio && (type+i) % 3 == 0 && thisLevel >= 5)
                    {
                        myBlock.GetComponent<BlockController>().enableCanxoay(true);
                    }

                    half = 0;
                    posGround = myBlock.transform.position;
                }

                if (mapdata[i][2] == 2)
                {
                    float olevel = 1;
                    if ((thisLevel + type) % 2 == 0) olevel = 1;
                    else olevel = 0;

                    Vector3 blockPos = new Vector3(groundItem.transform.position.x + specialDis + groundItem.GetComponent<Renderer>().bounds.size.x / 2+3.5f, groundItem.transform.position.y + posy + 0.3f + 3f * olevel, groundItem.transform.position.z);
                    GameObject myBlock = Instantiate(block, blockPos, Quaternion.identity);
                    myBlock.GetComponent<BlockController>().enableCanxoay(false);
                    // Same rule as code 1, except the level must be above 5. The second block
                    // below needs level 7 or more.
                    if (i > troubleRatio && (type+i) % 3 == 0 && thisLevel > 5)
                    {
                        myBlock.GetComponent<BlockController>().enableCanxoay(true);
                    }

                    //second block
                    Vector3 blockPos2 = new Vector3(blockPos.x + 3, blockPos.y + 3*olevel, groundItem.transform.position.z);
                    // Second block sits 3 further right and, when olevel is 1, another 3 higher.
                    GameObject myBlock2 = Instantiate(block, blockPos2, Quaternion.identity);
                    myBlock2.GetComponent<BlockController>().enableCanxoay(false);
                    if (i > troubleRatio && (type + i) % 3 == 0 && thisLevel >= 7)
                    {
                        myBlock2.GetComponent<BlockController>().enableCanxoay(true);
                    }

                    half = 0;
                    posGround = myBlock2.transform.position;
                }
                if (mapdata[i][2] == 3)
                {
                    // Codes 3 to 5 keep the block at ground height and follow it with wood of type
                    // 1, 2 or 3. The anchor then shifts by x + 4, y + 4, or not at all.
                    float olevel = 0;
                    Vector3 blockPos = new Vector3(groundItem.transform.position.x + specialDis + groundItem.GetComponent<Renderer>().bounds.size.x / 2 +3.5f, groundItem.transform.position.y + posy + 0.3f + 3f * olevel, groundItem.transform.position.z);
                    GameObject myBlock = Instantiate(block, blockPos, Quaternion.identity);

                    myBlock.GetComponent<BlockController>().enableCanxoay(false);
                    // Codes 3, 4 and 5 enable it only above level 6.
                    if (i > troubleRatio && (type+i) % 3 == 0 && thisLevel > 6)
                    {
                        myBlock.GetComponent<BlockController>().enableCanxoay(true);
                    }

                    //wood
                    Vector3 blockPos2 = new Vector3(blockPos.x + 3, blockPos.y + 0.2f + 3f * olevel, groundItem.transform.position.z);
                    GameObject myBlock2 = Instantiate(wood, blockPos2, Quaternion.identity);
                    myBlock2.GetComponent<WoodController>().type = 1;

                    half = 0;
                    posGround = myBlock2.transform.position;
                    posGround.x += 4;
                }
                if (mapdata[i][2] == 4)
                {
                    float olevel = 0;
                    Vector3 blockPos = new Vector3(groundItem.transform.position.x + specialDis + groundItem.GetComponent<Renderer>().bounds.size.x / 2 + 3.5f, groundItem.transform.position.y + posy + 0.3f + 3f * olevel, groundItem.transform.position.z);
                    GameObject myBlock = Instantiate(block, blockPos, Quaternion.identity);

                    myBlock.GetComponent<BlockController>().enableCanxoay(false);
                    if (i > troubleRatio && (type+i) % 3 == 0 && thisLevel > 6)
                    {
                        myBlock.GetComponent<BlockController>().enableCanxoay(true);
                    }

                    //wood
                    Vector3 blockPos2 = new Vector3(blockPos.x + 4, blockPos.y+0.2f + 3f * olevel, groundItem.transform.position.z);
                    GameObject myBlock2 = Instantiate(wood, blockPos2, Quaternion.identity);
                    myBlock2.GetComponent<WoodController>().type = 2;

                    half = 0;
                    posGround = myBlock2.transform.position;
                    posGround.y += 4;
                }
                if (mapdata[i][2] == 5)
                {
                    float olevel = 0;
                    Vector3 blockPos = new Vector3(groundItem.transform.position.x + specialDis + groundItem.GetComponent<Renderer>().bounds.size.x / 2 + 3.5f, groundItem.transform.position.y + posy + 0.3f + 3f * olevel, groundItem.transform.position.z);
                    GameObject myBlock = Instantiate(block, blockPos, Quaternion.identity);

                    myBlock.GetComponent<BlockController>().enableCanxoay(false);
                    if (i > troubleRatio && (type+i) % 3 == 0 && thisLevel > 6)
                    {
                        myBlock.GetComponent<BlockController>().enableCanxoay(true);
                    }

                    //wood
                    Vector3 blockPos2 = new Vector3(blockPos.x + 4, blockPos.y + 0.2f + 3f * olevel, groundItem.transform.position.z);
                    GameObject myBlock2 = Instantiate(wood, blockPos2, Quaternion.identity);
                    myBlock2.GetComponent<WoodController>().type = 3;

                    half = 0;
                    posGround = myBlock2.transform.position;
                    posGround.y -= 0;
                }
                if (mapdata[i][2] == 6)
                {
                    // Codes 6 to 8 place only wood; codes 7 and 8 leave posy out of its height.
                    Vector3 blockPos = new Vector3(groundItem.transform.position.x + specialDis + groundItem.GetComponent<Renderer>().bounds.size.x / 2 + 3f, groundItem.transform.position.y + posy + 0.3f + 3f *0, groundItem.transform.position.z);
                    GameObject myBlock2 = Instantiate(wood, blockPos, Quaternion.identity);
                    myBlock2.GetComponent<WoodController>().type = 1;

                    half = 0;
                    posGround = myBlock2.transform.position;
                    posGround.x += 4;
                }
                if (mapdata[i][2] == 7)
                {
                    Vector3 blockPos = new Vector3(groundItem.transform.position.x + specialDis + groundItem.GetComponent<Renderer>().bounds.size.x / 2 + 3f, groundItem.transform.position.y + 0.2f + 3f * 0, groundItem.transform.position.z);
                    GameObject myBlock2 = Instantiate(wood, blockPos, Quaternion.identity);
                    myBlock2.GetComponent<WoodController>().type = 2;

                    half = 0;
                    posGround = myBlock2.transform.position;
                    posGround.y += 4;
                }

                if (mapdata[i][2] == 8)
                {
                    Vector3 blockPos = new Vector3(groundItem.transform.position.x + specialDis + groundItem.GetComponent<Renderer>().bounds.size.x / 2 + 3.5f, groundItem.transform.position.y + 1f + 3f * 0, groundItem.transform.position.z);
                    GameObject myBlock2 = Instantiate(wood, blockPos, Quaternion.identity);
                    myBlock2.GetComponent<WoodController>().type = 3;

                    half = 0;
                    posGround = myBlock2.transform.position;
                    posGround.y -= 0;
                }


                if (mapdata[i][2] == 9)
                {
                    // Giant block sits 4 past the edge, and the anchor moves 2 beyond its center.
                    Vector3 blockPos = new Vector3(groundItem.transform.position.x + specialDis + groundItem.GetComponent<Renderer>().bounds.size.x / 2 + 4f, groundItem.transform.position.y + 0.5f + 3f * 0, groundItem.transform.position.z);
                    GameObject myGiantblock = Instantiate(giantblock, blockPos, Quaternion.identity);
                    half = 0;
                    posGround = myGiantblock.transform.position;
                    posGround.x += 2;
                }
                if (mapdata[i][2] == 10)
                {
                    Vector3 blockPos = new Vector3(groundItem.transform.position.x + specialDis + groundItem.GetComponent<Renderer>().bounds.size.x / 2 + 5f, groundItem.transform.position.y + posy + 2f + 3f * 0, groundItem.transform.position.z);
                    GameObject myBlock2 = Instantiate(thanhcua, blockPos, Quaternion.identity);
                    // Tilted 25 degrees about z; the side-platform bars below use -25.
                    myBlock2.transform.Rotate(0, 0, 25);
                    half = 0;
                    posGround = myBlock2.transform.position;
                    posGround.y -= 0;
                }
            }

            // Side platforms appear only on stepped rows (step 1 or 2) with a nonzero [3], and
            // never on the key ground row.
            if(mapdata[i][3] != 0 && mapdata[i][1] != 0 && !lockroi)
            {
                bool isRecover = false;
                GameObject upGroundPrefab = prefabGround1, downGroundPrefab = prefabGround1;
                // Deterministic pick from type and row. Example: type 2, row 5 gives (6 + 35) % 10
                // = 1, so the up prefab is prefabGround1 and the down prefab is prefabGround2.
                // Rolls 6 to 9 change only the up prefab.
                int roll = (type * 3 + 7 * i)%10;
                if (roll == 0 || roll == 1 || roll == 2)
                {
                    upGroundPrefab = prefabGround1;
                    downGroundPrefab = prefabGround2;
                }
                else if(roll == 3 || roll == 4 || roll == 5)
                {
                    upGroundPrefab = prefabGround2;
                    downGroundPrefab = prefabGround1;
                }
                else if(roll == 6)
                {
                    upGroundPrefab = specialprefabGround1;
                }
                else if (roll == 7)
                {
                    upGroundPrefab = specialprefabGround2;
                }
                else if (roll == 8)
                {
                    upGroundPrefab = prefabGroundHealing;
                    isRecover = true;
                }
                else if (roll == 9)
                {
                    upGroundPrefab = prefabGroundMana;
                    isRecover = true;
                }

                // +1 for an up step. Any other nonzero step, including 2, gives -1.
                float delta = 1;
                if (mapdata[i][1] == 1)
                {
                    delta = 1;
                }
                else
                {
                    delta = -1;
                }

                bool isDoubleCurGround = false;
                //các true trouble ở trên
                if (i < mapdata.Length - 1 && i > 0 && mapdata[i + 1][1] == 1 && groundLevel>=2 && posy == 0)
                {
                    // First side platform: needs a row that is neither first nor last, a next row
                    // that steps up, level 2 or more, and no posy. It goes right of this ground,
                    // past an obstacle, offset against delta. Example: ground y 5, up step, under
                    // 0: block at 3, platform at 0.
                    float plusDis = 0;
                    Vector3 blockPos;
                    // Obstacle kind is (type + 2 × code) % 3. Up to level 5, a 2 becomes 1, so
                    // those levels never get the tilted bar here.
                    int under = (mapdata[i][0] + mapdata[i][2]*2)%3;
                    if (thisLevel <= 5 && under == 2) under = 1;
                    if (under == 0)
                    {
                        blockPos = new Vector3(groundItem.transform.position.x + specialDis + groundItem.GetComponent<Renderer>().bounds.size.x / 2 + 2.2f, groundItem.transform.position.y - 2f*delta, groundItem.transform.position.z);
                        GameObject Sblock = Instantiate(block, blockPos, Quaternion.identity);

                        Sblock.GetComponent<BlockController>().enableCanxoay(false);
                        if (i > troubleRatio && (type+i) % 3 == 0 && thisLevel >= 5)
                        {
                            Sblock.GetComponent<BlockController>().enableCanxoay(true);
                        }

                        heightGround = 3;
                    }
                    else if (under == 1)
                    {
                        blockPos = new Vector3(groundItem.transform.position.x + specialDis + groundItem.GetComponent<Renderer>().bounds.size.x / 2 + 3f, groundItem.transform.position.y - 2.5f*delta, groundItem.transform.position.z);
                        GameObject Sblock = Instantiate(wood, blockPos, Quaternion.identity);

                        Sblock.GetComponent<WoodController>().type = 1;
                        heightGround = 2f;
                        // Wood needs an extra 5.5 before the platform and a 2 offset instead of 3.
                        plusDis = 5.5f;
                    }
                    else
                    {
                        blockPos = new Vector3(groundItem.transform.position.x + specialDis + groundItem.GetComponent<Renderer>().bounds.size.x / 2 +4f, groundItem.transform.position.y - 3f*delta, groundItem.transform.position.z);
                        GameObject thanh = Instantiate(thanhcua, blockPos, Quaternion.identity);
                        thanh.transform.Rotate(0, 0, -25);

                        heightGround = 3;
                    }

                    //next position
                    Vector3 posTrouble = new Vector3(blockPos.x + 2.5f + upGroundPrefab.GetComponent<Renderer>().bounds.size.x / 2+plusDis,blockPos.y - heightGround * delta, groundItem.transform.position.z);
                    GameObject trouble = Instantiate(upGroundPrefab, posTrouble, Quaternion.identity);
                    trouble.GetComponent<GroundManager>().itemList = this.gameObject.GetComponent<ItemPrefabList>();
                    // Default item is 1 to 4 by row. The gift, key and recovery rules below may
                    // override it, in that order, so 99 wins.
                    trouble.GetComponent<GroundManager>().itemId = i % 4 + 1;
                    if (i % troubleRatio == 0 && giftPlan > 0 && !givesilvergift && !isRecover)
                    {
                        trouble.GetComponent<GroundManager>().itemId = 10;
                        giftPlan--;
                    }
                    // At most one key per map. It goes on the first eligible side platform from
                    // row 1 up to keyPos - 1, and that flag later swaps the middle row's ground
                    // for keyGround.
                    if (!isRecover && i < keyPos && !hasCreatedKey && trouble.GetComponent<GroundManager>().itemId!=10 && i>=1)
                    {
                        trouble.GetComponent<GroundManager>().itemId = 9;
                        hasCreatedKey = true;
                        Debug.Log("Create key " + i);
                    }
                    if (isRecover)
                    {
                        trouble.GetComponent<GroundManager>().itemId = 99;
                    }

                    if (trouble.GetComponent<GroundOptionController>() != null)
                    {
                        trouble.GetComponent<GroundOptionController>().selectOption(i%4);
                    }

                    // Created with this row's groundLevel, although the platform sits at a
                    // different height.
                    trouble.GetComponent<GroundManager>().startCreateItem(groundLevel, true);
                    // Side platforms count toward the height limit too.
                    if (trouble.transform.position.y > maxHeight)
                    {
                        maxHeight = trouble.transform.position.y;
                    }
                }
                // Second side platform: only on up steps and when the previous row's type is 13 or
                // less. It sits left of this ground, above an obstacle. Example: ground y 5 gives
                // the obstacle at 8 and the platform at 11, or at 14 after wood.
                if(!isDoubleCurGround && delta == 1 && i > 0 && mapdata[i-1][0] <= 13)
                {
                    // Kind is (type + code) % 3, again with 2 turned into 1 up to level 5.
                    int upcoming = (mapdata[i][0] + mapdata[i][2])%3;
                    if (thisLevel <= 5 && upcoming == 2) upcoming = 1;
                    float heighGroundfinal = 3;
                    Vector3 blockPos;
                    if (upcoming == 0)
                    {
                        blockPos = new Vector3(groundItem.transform.position.x - groundItem.GetComponent<Renderer>().bounds.size.x / 2 - 3f, groundItem.transform.position.y + 3f * delta, groundItem.transform.position.z);
                        GameObject sBlock = Instantiate(block, blockPos, Quaternion.identity);

                        sBlock.GetComponent<BlockController>().enableCanxoay(false);
                        if (i > troubleRatio && (type+i) % 3 == 0 && thisLevel >= 5)
                        {
                            sBlock.GetComponent<BlockController>().enableCanxoay(true);
                        }

                        heighGroundfinal = 3f;
                    }
                    else if(upcoming == 1)
                    {
                        blockPos = new Vector3(groundItem.transform.position.x - groundItem.GetComponent<Renderer>().bounds.size.x / 2 - 3f, groundItem.transform.position.y+3f*delta, groundItem.transform.position.z);
                        GameObject sBlock = Instantiate(wood, blockPos, Quaternion.identity);

                        sBlock.GetComponent<WoodController>().type = 2;
                        heighGroundfinal = 6;
                    }
                    else
                    {
                        blockPos = new Vector3(groundItem.transform.position.x - groundItem.GetComponent<Renderer>().bounds.size.x / 2 - 4f, groundItem.transform.position.y + 3f * delta, groundItem.transform.position.z);
                        GameObject sBlock = Instantiate(thanhcua, blockPos, Quaternion.identity);
                        sBlock.transform.Rotate(0, 0, -25);
                        heighGroundfinal = 3f;
                    }


                    // The platform's right edge ends 2.5 left of the obstacle's center.
                    Vector3 posTrouble = new Vector3(blockPos.x - 2.5f - downGroundPrefab.GetComponent<Renderer>().bounds.size.x / 2, blockPos.y + heighGroundfinal*delta, groundItem.transform.position.z);
                    GameObject trouble = Instantiate(downGroundPrefab, posTrouble, Quaternion.identity);
                    trouble.GetComponent<GroundManager>().itemList = this.gameObject.GetComponent<ItemPrefabList>();
                    trouble.GetComponent<GroundManager>().itemId = i % 4 + 1;
                    if (i % troubleRatio == 0 && giftPlan > 0 && !givesilvergift && !isRecover)
                    {
                        trouble.GetComponent<GroundManager>().itemId = 10;
                        giftPlan--;
                    }
                    // Both side platforms check the same flag, so if the first took the key, this
                    // one does not.
                    if (!isRecover && i < keyPos && !hasCreatedKey && trouble.GetComponent<GroundManager>().itemId != 10 && i >= 1)
                    {
                        trouble.GetComponent<GroundManager>().itemId = 9;
                        hasCreatedKey = true;
                        Debug.Log("Create key " + i);
                    }
                    if (isRecover)
                    {
                        trouble.GetComponent<GroundManager>().itemId = 99;
                    }

                    if (trouble.GetComponent<GroundOptionController>() != null)
                    {
                        trouble.GetComponent<GroundOptionController>().selectOption(i%4);
                    }

                    trouble.GetComponent<GroundManager>().startCreateItem(groundLevel, true);
                    if (trouble.transform.position.y > maxHeight)
                    {
                        maxHeight = trouble.transform.position.y;
                    }
                }
            }


            // The anchor, which may be an obstacle rather than a ground, also raises maxHeight.
            if (posGround.y > maxHeight) maxHeight = posGround.y;
        }

        // Boss ground on levels whose last digit is 0, 4 or 7, e.g. 4, 7, 10 and 14.
        if(thisLevel%10 == 0 || thisLevel%10 == 4 || thisLevel%10 == 7)
        {
            float blockBossHeight = 4f;
            // The gap uses prefabGround3's half-width, not the boss prefab's.
            blockBossHeight += half + prefabGround3.GetComponent<Renderer>().bounds.size.x / 2;
            Vector3 posBossBlock = new Vector3(posGround.x + blockBossHeight, posGround.y, posGround.z);
            GameObject groundBossItem = Instantiate(prefabBossGround, posBossBlock, Quaternion.identity);
            groundBossItem.GetComponent<GroundManager>().bossGround = 1;

            groundBossItem.GetComponent<GroundManager>().itemList = this.gameObject.GetComponent<ItemPrefabList>();
            // Items here are created with the row count + 1 as their level.
            groundBossItem.GetComponent<GroundManager>().startCreateItem(mapdata.Length+1, false);

            // Anchor set 7 right of the boss center, with the boss's half-width, so the final
            // ground clears it.
            posGround = new Vector3(posBossBlock.x + 7f, posBossBlock.y, posBossBlock.z);
            half = groundBossItem.GetComponent<Renderer>().bounds.size.x / 2;
        }

        float heighEndGround = 3f;
        // Same 3-unit edge-to-edge gap as a stepped row.
        heighEndGround += half + finalGround.GetComponent<Renderer>().bounds.size.x / 2;
        Vector3 posEndGround = new Vector3(posGround.x + heighEndGround, posGround.y, posGround.z);
        GameObject endGroundItem = Instantiate(finalGround, posEndGround, Quaternion.identity);

        // Any unspent gift quota becomes a single silver gift here. With none left, this ground
        // gets no item list and creates no items.
        if (giftPlan > 0)
        {
            endGroundItem.GetComponent<GroundManager>().itemList = this.gameObject.GetComponent<ItemPrefabList>();
            endGroundItem.GetComponent<GroundManager>().itemId = 10;
            endGroundItem.GetComponent<GroundManager>().startCreateItem(mapdata.Length, false);
        }

        // Right edge of the final ground, used as the course's length limit.
        float endLenght = endGroundItem.transform.position.x + endGroundItem.GetComponent<Renderer>().bounds.size.x / 2;
        // Adds 7 units of headroom above the highest piece placed.
        maxHeight += 7;

        gameControl.GetComponent<GameNinjaController>().updateLimit(maxHeight, endLenght);
    }

    // Update is called once per frame
    void Update()
    {

    }

}
