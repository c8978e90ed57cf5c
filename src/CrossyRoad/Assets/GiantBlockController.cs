using UnityEngine;

/// <summary>
/// Spins 75 degrees per second about z, a full turn every 4.8 seconds.
/// </summary>
public class GiantBlockController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        //建筑围绕自己旋转
        transform.Rotate(0,0,75*Time.deltaTime);
    }
}
