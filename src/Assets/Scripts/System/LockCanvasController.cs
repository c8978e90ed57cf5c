using UnityEngine;

/// <summary>
/// Public parameterless methods here can be bound to UnityEvents in the Inspector.
/// </summary>
public class LockCanvasController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void connectFb()
    {
    }
    public void showStore()
    {
    }
    public void backToHome()
    {

    }

}
