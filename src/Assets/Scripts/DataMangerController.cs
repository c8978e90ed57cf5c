/*
 * Computes game numbers in code: enemy stats by id and level, player stats from upgrade counts in
 * PlayerPrefs, and a level layout fixed by the level number. The component has no fields, so each
 * call builds its result fresh.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Director;

public class DataMangerController : MonoBehaviour  {
    // Use this for initialization
    void Start () {
	
	}

    /// <summary>
    /// Picks base stats by object id, then scales hp by 1 + level/8 and damage by 1 + level/10,
    /// flooring each. For id 2 at level 4: hp 3*1.5 = 4.5 gives 4, and damage 2*1.4 = 2.8 gives 2.
    /// guardTime and range are not scaled.
    /// </summary>
    public ObjectInfo getGameObjectById(int objId, int level)
    {
        ObjectInfo info = new ObjectInfo();

        info.objectId = objId;

        switch (objId)
        {
            case 1:
                info.hp = 5;
                info.damage = 3;
                info.guardTime = 3f;
                info.range = 5f;
                break;
            case 2:
                info.hp = 3;
                info.damage = 2;
                info.guardTime = 3f;
                info.range = 9f;
                break;
            case 3:
                info.hp = 10;
                info.damage = 5;
                info.guardTime = 3f;
                info.range = 5f;
                break;
            case 4:
                info.hp = 6;
                info.damage = 6;
                info.guardTime = 3f;
                info.range = 7f;
                break;
            case 5:
                info.hp = 12;
                info.damage = 4;
                info.guardTime = 3f;
                info.range = 7f;
                break;
            case 6:
                info.hp = 6;
                info.damage = 1;
                info.guardTime = 3f;
                info.range = 9f;
                break;
        
            case 101:
                info.hp = 30;
                info.damage = 7;
                info.guardTime = 3f;
                info.range = 7f;
                break;
            case 102:
                info.hp = 50;
                info.damage = 5;
                info.guardTime = 3f;
                info.range = 7f;
                break;
            case 104:
                info.hp = 50;
                info.damage = 5;
                info.guardTime = 3f;
                info.range = 9f;
                break;
            case 105:
                info.hp = 60;
                info.damage = 10;
                info.guardTime = 3f;
                info.range = 9f;
                break;
            case 103:
                info.hp = 50;
                info.damage = 5;
                info.guardTime = 3f;
                info.range = 7f;
                break;

            case 201:
                info.hp = 30;
                info.damage = 5;
                info.guardTime = 3f;
                info.range = 8f;
                break;
            case 202:
                info.hp = 30;
                info.damage = 5;
                info.guardTime = 3f;
                info.range = 8f;
                break;
            case 200:
                info.hp = 30;
                info.damage = 4;
                info.guardTime = 3f;
                info.range = 8f;
                break;
            case 203:
                info.hp = 30;
                info.damage = 4;
                info.guardTime = 3f;
                info.range = 8f;
                break;
            case 204:
                info.hp = 30;
                info.damage = 4;
                info.guardTime = 3f;
                info.range = 8f;
                break;

        }

        // Dividing by a float keeps the fraction; integer division would make level 4 / 10 equal
        // 0.
        float damageLevel = 1+(level / 10f);
        float hpLevel = 1 + (level / 8f);

        info.hp = Mathf.FloorToInt(info.hp * hpLevel);
        info.damage = Mathf.FloorToInt(info.damage * damageLevel);

        return info;
    }

    /// <summary>
    /// Each stat is a base value plus a fixed step for each stored upgrade count.
    /// PlayerPrefs.GetInt returns 0 for a missing key, so a new player gets the base values; for
    /// example, PlayerHP 2 gives 15 + 6 = 21 hp.
    /// </summary>
    public PlayerInfo getPlayerInfo()
    {
        int curHp = PlayerPrefs.GetInt("PlayerHP");
        int hp = 15 + (3 * curHp);

        int curMana = PlayerPrefs.GetInt("PlayerMana");
        int mana = 10 + (2 * curMana); 

        int curDamage = PlayerPrefs.GetInt("PlayerDamage");
        int damage = 3 + (1 * curDamage);

        int curShuriken = PlayerPrefs.GetInt("PlayerShuriken");
        int shuriken = 1 + (1 * curShuriken);

        int curShield = PlayerPrefs.GetInt("PlayerShield");
        float shield = 2f + (0.5f * curShield);

        int curInvi = PlayerPrefs.GetInt("PlayerInvisible");
        float invi = 2f + (0.5f * curInvi);

        int curBlast = PlayerPrefs.GetInt("PlayerBlast");
        int blast = 6 + (2 * curBlast);


        PlayerInfo pinfo = new PlayerInfo();

        pinfo.hp = hp;
        pinfo.mana = mana;
        pinfo.damageMelee = damage;
        pinfo.damageShuriken = shuriken;
        pinfo.damageBlast = blast;
        pinfo.shieldTime = shield;
        pinfo.invisibleTime = invi;
        return pinfo;
    }

    /// <summary>
    /// Builds one row of four ints per map entry, fixed by level alone, so the same level always
    /// gives the same layout. The map has 6 + floor(level/3) rows; level 4 gives 7.
    /// </summary>
    public int[][] getMapdata(int level)
    {
        int mapSize = 6 + Mathf.FloorToInt(level / 3f);
        Debug.Log("Load levelmap " + level);
        int[][] result = new int[mapSize][];
        int curr = 0;
        // item[2] ends up from 1 to bunKill, and bunKill is capped at 10.
        int bunKill = level;
        if (bunKill > 10)
        {
            bunKill = 10;
        }

        // Every stepStone-th row, starting with row 0, gets item[0] from 11 to 16 up to level 15,
        // or 11 to 20 above it. Past level 25 the step drops to a third of the map, so these rows
        // come more often; for example, level 4 (7 rows, step 3) uses rows 0, 3 and 6.
        int stepStone = Mathf.FloorToInt(mapSize / 2f);
        if (level > 25)
        {
            stepStone = Mathf.FloorToInt(mapSize / 3f);
        }
        // Rows before dis take item[0] from 1 to 6; the rest take it from 2 to 10.
        int dis = Mathf.FloorToInt(mapSize / 2f);
        for (int i = 0; i < mapSize; i++)
        {
            // Trace for level 4, row 0: item[0] = 28%6+1 = 5, then the step-row rule gives
            // (0+12)%6+11 = 11; item[2] = 28%4+1 = 1; rand = 12%10 = 2, which sets item[1] and
            // item[3] to 1.
            int[] item = { 1, 0, 0, 0 };
            if (i < dis)
            {
                item[0] = (i * 3 + level * 7) % 6 + 1;
            }
            else
            {
                item[0] = (i * 3 + level * 2) % 9 + 2;
            }

            if (i % stepStone == 0)
            {
                if (level <= 15)
                {
                    item[0] = (i * i + level * 3) % 6 + 11;
                }
                else
                {
                    item[0] = (i * i + level * 4) % 10 + 11;
                }
            }
              
            if (i < dis)
            {
                item[2] = (i  + level * 7) % bunKill + 1;
            }
            else
            {
                item[2] = (i + level * 5) % bunKill + 1;
            }                

            // rand 0 sets item[1] and item[3] to 0; rand 1 to 6 sets both to 1; rand 7 to 9 sets
            // item[1] to 2 and item[3] to 1.
            int rand = (i + level * 3) % 10;
            if (rand == 0)
            {
                item[1] = 0;
                item[3] = 0;
            }
            else if (rand <= 6)
            {
                item[1] = 1;
                item[3] = 1;
            }
            else
            {
                item[1] = 2;
                item[3] = 1;
            }

            // curr is the count of 1s minus the count of 2s in item[1] so far. A 2 stays only when
            // curr is at least 2 and otherwise becomes 1, so after the first row curr never drops
            // below 1.
            if (item[1] == 2)
            {
                if (curr <= 1)
                {
                    item[1] = 1;
                }
            }


            if (i == 0)
            {
                // The first row always has item[1] set to 1.
                item[1] = 1;
            }

            if (item[1] == 1)
            {
                curr++;
            }
            else if (item[1] == 2)
            {
                curr--;
            }

            result[i] = item;
        }
        return result;
    }
    // Update is called once per frame
    void Update () {

    }
}
