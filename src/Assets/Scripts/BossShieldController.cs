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
        Vector3 xx = gameObject.transform.position;

        float lrr = 1;
        if (facingRight)
        {
            lrr = 1.0f;
        }
        else
        {
            lrr = -1.0f;
        }

        if(gameObject.tag == "Enemy_Boss_Diablo")
        {
            xx.y = xx.y + 1.1f;
            xx.x = xx.x + 0.7f * lrr;
        }

        if (gameObject.tag == "Enemy_Boss_Samurai" ||
            gameObject.tag == "Enemy_Boss_Zeus")
        {
            xx.y = xx.y + 0.5f;
        }

        if (gameObject.tag == "Enemy_Boss_IceQueen" ||
            gameObject.tag == "Enemy_Boss_PoisonWitch")
        {
            xx.y = xx.y + 1f;
            xx.x = xx.x + 0.3f * lrr;
        }


        shieldObject = (GameObject)Instantiate(shieldPrefab, xx, Quaternion.identity);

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
