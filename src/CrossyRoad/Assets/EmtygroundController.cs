using UnityEngine;
using UnityEngine.SceneManagement;

public class EmtygroundController : MonoBehaviour
{
    public Sprite gray;
    public Sprite snow;
    // Start is called before the first frame update
    void Start()
    {
        int numb = int.Parse(SceneManager.GetActiveScene().name);
        if (numb > 10 && numb <= 20)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = gray;
        }
        if (numb > 30 && numb <= 40)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = snow;
        }
        if (numb > 40 && numb <= 50)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = gray;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
