/*
 * Shows a short-lived sprite effect whose type code picks its sprite and its motion. getType sets
 * the sprite and a random scale. Skill types 7 and 10 to 13 then get a small jitter at their own
 * spot. Other types wait a random delay, then startAnim places them near the object tagged Player
 * and fires the Show trigger. The speeds that startAnim sets are applied by Update every frame as
 * drift.
 */
using UnityEngine;

public class EffectObjectController : MonoBehaviour
{
    public int mytype;
    public Sprite yellow;
    public Sprite red;
    public Sprite blue;
    public Sprite violet;
    public Sprite smoke;
    public Sprite snow;
    public Sprite sparkle;
    public Sprite poison;
    public Sprite redDot;
    public float upSpeed;
    public float xSpeed;
    // Start is called before the first frame update
    void Start()
    {
        // Speeds start at zero, so Update moves nothing until startAnim gives them values.
        upSpeed = 0;
        xSpeed = 0;
    }
    //当子弹发出时 调用-初始化用
    public void getType(int type)
    {
        mytype = type;
        bool isSkillEffect = false;
        if(type==1)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = yellow;
        }
        if(type==2)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = red;
        }
        if (type == 3)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = blue;
        }
        // Type 4 and codes not handled below leave the sprite as it already was.
        if(type==5)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = smoke;
        }
        if (type == 6)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = violet;
        }
        if (type == 7)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = smoke;
            // Random.Range with ints excludes the upper bound, so roll is 0 to 4 and redDot shows
            // one time in five.
            int roll = Random.Range(0, 5);
            if (roll == 0)
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = redDot;
            }
            isSkillEffect = true;
        }
        if (type == 10)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = smoke;
            isSkillEffect = true;
        }
        if (type == 11)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = snow;
            isSkillEffect = true;
        }
        if (type == 12)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = sparkle;
            isSkillEffect = true;
        }
        if (type == 13)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = poison;
            isSkillEffect = true;
        }
        // Scale is uniform in x and y, between 0.3 and 0.5, and z is kept.
        float scale = Random.Range(0.3f, 0.5f);
        gameObject.transform.localScale = new Vector3(scale, scale, gameObject.transform.localScale.z);
        if (isSkillEffect)
        {
            Invoke("startSkillAnim", 0f);
        }
        else
        {
            // The delay of up to 0.5 seconds staggers effects created together.
            float delay = Random.Range(0f, 0.5f);
            Invoke("startAnim", delay);
        }
    }
    public void startSkillAnim()
    {
        Vector3 myPos = gameObject.transform.position;
        // Skill effects only shift by up to 0.2 on each axis around their own position, with no
        // animation trigger and no speed change.
        float dx = Random.Range(-0.2f, 0.2f);
        float dy = Random.Range(-0.2f, 0.2f);
        Vector3 newPos = new Vector3(myPos.x+dx, myPos.y+dy, myPos.z);
        gameObject.transform.position = newPos;
    }
    //动画开始播放
    public void startAnim()
    {
        // Needs an object tagged Player to exist when this runs.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Vector3 myPos = player.transform.position;
        float x = Random.Range(-0.8f,0.8f);
        float y = Random.Range(-0.8f, 0.8f);
        // The offset adds 0.2 to the x position, so x ends up between 0.6 left and 1.0 right of
        // the player.
        Vector3 newPos = new Vector3(myPos.x+x+0.2f,myPos.y+y,myPos.z);
        gameObject.transform.position = newPos;
        //播放Animation
        gameObject.GetComponent<Animator>().SetTrigger("Show");
        //上移
        if (mytype == 2|| mytype == 3)
        {
            // Types 2 and 3 rise at 2 units per second. Type 5 drifts sideways at up to 0.5 per
            // second. Other types keep their speeds.
            upSpeed = 2f;
            xSpeed = 0;
        }else if (mytype == 5)
        {
            upSpeed = 0;
            xSpeed = Random.Range(-0.5f, 0.5f);
        }
    }
    //删除此物体
    public void remove()
    {
        Destroy(gameObject);
    }
    // Update is called once per frame
    void Update()
    {
        // Scaling by deltaTime keeps the speed per second, so an upSpeed of 2 over a 0.02 second
        // frame moves 0.04.
        Vector3 delta = new Vector3(xSpeed*Time.deltaTime,upSpeed*Time.deltaTime,0);
        transform.position+=(delta);
    }
}
