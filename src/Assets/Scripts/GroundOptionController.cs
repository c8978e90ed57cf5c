/*
 * Shows at most one of three assigned GameObjects according to a chosen option number, hiding all
 * three for option 0, and stores the chosen number publicly.
 */
using UnityEngine;

public class GroundOptionController : MonoBehaviour
{
    public GameObject option1;
    public GameObject option2;
    public GameObject option3;

    public int myOption;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void selectOption(int option)
    {
        // Stored before the checks, so values outside 0 to 3 are kept but leave every object's
        // active state unchanged.
        myOption = option;
        if (option == 0)
        {
            // Each branch sets all three objects, so whichever one was shown before gets hidden
            // whatever its prior state.
            option1.SetActive(false);
            option2.SetActive(false);
            option3.SetActive(false);
            return;
        }
        if (option == 1)
        {
            option1.SetActive(true);
            option2.SetActive(false);
            option3.SetActive(false);
            return;
        }
        if (option == 2)
        {
            option1.SetActive(false);
            option2.SetActive(true);
            option3.SetActive(false);
            return;
        }
        if (option == 3)
        {
            option1.SetActive(false);
            option2.SetActive(false);
            option3.SetActive(true);
            return;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
