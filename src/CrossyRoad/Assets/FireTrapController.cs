/*
 * Runs a fire trap's animation either as an endless on/off cycle of four seconds each or as one
 * three-second burst that then destroys the object. The enable flag tracks whether the looping
 * fire is currently on.
 */
using UnityEngine;

public class FireTrapController : MonoBehaviour
{
    public bool enable;
    public bool isLoop;
    // Start is called before the first frame update
    void Start()
    {
        enable = true;
        if(isLoop)
        {
            startFire(false);
        }
    }
    //是否启动火焰陷阱
    public void startFire(bool once)
    {
        if(once)
        {
            fireOnce();
        }
        else
        {
            startFireLoop();
        }
       
    }
    //火焰陷阱循环
    public void startFireLoop()
    {
        gameObject.GetComponent<Animator>().SetBool("Enable",true);
        // startFireLoop and endFireLoop schedule each other through Invoke, so the loop only stops
        // when the object is destroyed.
        Invoke("endFireLoop",4f);
        enable = true;
    }
    //循环中的结束
    public void endFireLoop()
    {
        gameObject.GetComponent<Animator>().SetBool("Enable", false);
        Invoke("startFireLoop", 4f);
        enable = false;
    }
    public void endFire()
    {
        gameObject.GetComponent<Animator>().SetBool("Enable", false);
        // Removal comes 0.4 seconds after the flag clears, so a one-shot burst lasts 3.4 seconds
        // in all.
        Invoke("remove", 0.4f);
    }
    //发射一次
    public void fireOnce()
    {
        gameObject.GetComponent<Animator>().SetBool("Enable", true);
        Invoke("endFire", 3f);
    }
    public void remove()
    {
        Destroy(gameObject);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
