/*
 * Sets an explosion light's sprite from a numeric type and starts its explosion animation; remove
 * destroys the object. mylight must be assigned before getTypeAndAnim runs, because its
 * SpriteRenderer is read there.
 */
using UnityEngine;

public class ExploseLightController : MonoBehaviour
{
    public Sprite red;
    public Sprite blue;
    public Sprite yellow;
    public Sprite violet;
    public GameObject mylight;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    //获取类型和Sprite
    public void getTypeAndAnim(int type)
    {

        // Types 1 and 5 both give yellow; any type other than 1, 4, 5, 6 or 7 keeps the current
        // sprite but still plays the animation.
        if(type==6)
        {
            mylight.GetComponent<SpriteRenderer>().sprite = red;
        }
        if (type == 7)
        {
            mylight.GetComponent<SpriteRenderer>().sprite = blue;
        }
        if (type == 1)
        {
            mylight.GetComponent<SpriteRenderer>().sprite = yellow;
        }
        if (type == 4)
        {
            mylight.GetComponent<SpriteRenderer>().sprite = violet;
        }
        if(type==5)
        {
            mylight.GetComponent<SpriteRenderer>().sprite = yellow;
        }
        gameObject.GetComponent<Animator>().SetBool("explose",true);
    }
    //删除粒子效果
    public void remove()
    {
        Destroy(gameObject);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
