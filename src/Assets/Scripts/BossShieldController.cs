/*
 * Shows a shield on a boss for 3 seconds. activeShield places it relative to the boss based on the
 * boss's tag and facing, and parents it to the boss so it moves along. endShield clears isShield
 * and destroys it.
 */
using UnityEngine;


public class BossShieldController : MonoBehaviour
{
    public GameObject shieldPrefab;

    public GameObject shieldObject;

    public bool isShield;

    // Use this for initialization
    void Start()
    {
    }

    public void activeShield(bool facingRight)
    {
        isShield = true;
        Vector3 shieldPos = gameObject.transform.position;

        // Mirrors the x offset by facing; for example, a Diablo boss facing left gets the shield
        // 0.7 units to its left. Tags not listed leave the shield at the boss position.
        float direction = 1;
        if (facingRight)
        {
            direction = 1.0f;
        }
        else
        {
            direction = -1.0f;
        }

        if(gameObject.tag == "Enemy_Boss_Diablo")
        {
            shieldPos.y = shieldPos.y + 1.1f;
            shieldPos.x = shieldPos.x + 0.7f * direction;
        }

        if (gameObject.tag == "Enemy_Boss_Samurai" ||
            gameObject.tag == "Enemy_Boss_Zeus")
        {
            shieldPos.y = shieldPos.y + 0.5f;
        }

        if (gameObject.tag == "Enemy_Boss_IceQueen" ||
            gameObject.tag == "Enemy_Boss_PoisonWitch")
        {
            shieldPos.y = shieldPos.y + 1f;
            shieldPos.x = shieldPos.x + 0.3f * direction;
        }


        shieldObject = (GameObject)Instantiate(shieldPrefab, shieldPos, Quaternion.identity);

        // Parenting makes the shield follow the boss until endShield destroys it.
        shieldObject.transform.parent = gameObject.transform;

        Invoke("endShield", 3f);

    }

    public void endShield()
    {
        isShield = false;
        Destroy(shieldObject);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
