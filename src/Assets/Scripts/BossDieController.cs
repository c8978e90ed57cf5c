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
        Vector3 xxpos = bodySprite.transform.position;
        float xx = Random.Range(-1.0f, 0.1f);
        float yy = Random.Range(-2f, 2f);

        xxpos.x = xxpos.x + xx;
        xxpos.y = xxpos.y + yy;

        gameObject.GetComponent<ExploseEffectController>().createEffectTypeInPosition(314, xxpos);


        bossGround.GetComponent<BossGroundController>().enableNextBlock();

        float time = 0.1f;

        Vector3 xxpos2 = bodySprite.transform.position;
        xxpos2.x = xxpos2.x + 0.3f;
        xxpos2.y = xxpos2.y - 0.2f;
        GameObject xpose = (GameObject)Instantiate(explosePrefab, xxpos2, Quaternion.identity);
        xpose.GetComponent<ExploseLightController>().getTypeAndAnim(myType);

        for (int i = 0; i < 4; i++ )
        {
            Invoke("createExploseWithType", 0f);
        }
        Invoke("removeBoss", time);
    }

    public void createExploseWithType()
    {
        Vector3 xxpos2 = bodySprite.transform.position;
        float xx = Random.Range(-1.0f, 0.1f);
        float yy = Random.Range(-2f, 2f);

        xxpos2.x = xxpos2.x + xx;
        xxpos2.y = xxpos2.y + yy;
        gameObject.GetComponent<ExploseEffectController>().createEffectTypeInPosition(myType, xxpos2);
    }

    public void removeBoss()
    {
        Destroy(this.gameObject);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
