/*
 * Plays a boss death. dieAnimation starts the death animation, and 1.5 seconds later bossexplose
 * spawns effects around the body, enables the next block on the boss ground, spawns a light, and
 * destroys the boss shortly after. The myType value given at death picks the effect type for the
 * light and the extra bursts.
 */
using UnityEngine;

public class BossDieController : MonoBehaviour {
    public int myType;

    public int time;

    public GameObject bodySprite;

    public GameObject bodyDieSprite;

    public GameObject explosePrefab;

    public GameObject bossGround;

	// Use this for initialization
	void Start () {
        time = 10;
    
	}

    public void dieAnimation(int type)
    {
        myType = type;
        time = 1;
        bodyDieSprite.GetComponent<Animator>().SetBool("Die", true);
        Invoke("bossexplose", 1.5f);
    }

    public void bossexplose()
    {
        Vector3 effectPos = bodySprite.transform.position;
        // Random offsets from the body: x from -1 to 0.1 and y from -2 to 2, so bursts fall mostly
        // to the left of the body.
        float dx = Random.Range(-1.0f, 0.1f);
        float dy = Random.Range(-2f, 2f);

        effectPos.x = effectPos.x + dx;
        effectPos.y = effectPos.y + dy;

        gameObject.GetComponent<ExploseEffectController>().createEffectTypeInPosition(314, effectPos);


        bossGround.GetComponent<BossGroundController>().enableNextBlock();

        // This local time hides the field, so the boss is removed 0.1 s after this method runs.
        float time = 0.1f;

        Vector3 lightPos = bodySprite.transform.position;
        lightPos.x = lightPos.x + 0.3f;
        lightPos.y = lightPos.y - 0.2f;
        GameObject exploseLight = (GameObject)Instantiate(explosePrefab, lightPos, Quaternion.identity);
        exploseLight.GetComponent<ExploseLightController>().getTypeAndAnim(myType);

        for (int i = 0; i < 4; i++ )
        {
            // Each Invoke schedules its own call, so this gives four bursts, each at its own
            // random offset.
            Invoke("createExploseWithType", 0f);
        }
        Invoke("removeBoss", time);
    }

    public void createExploseWithType()
    {
        Vector3 effectPos = bodySprite.transform.position;
        float dx = Random.Range(-1.0f, 0.1f);
        float dy = Random.Range(-2f, 2f);

        effectPos.x = effectPos.x + dx;
        effectPos.y = effectPos.y + dy;
        gameObject.GetComponent<ExploseEffectController>().createEffectTypeInPosition(myType, effectPos);
    }

    public void removeBoss()
    {
        Destroy(this.gameObject);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
