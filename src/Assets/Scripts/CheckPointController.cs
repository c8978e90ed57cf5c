/*
 * Records this checkpoint as the last one reached and shows its flag when the player or the sword
 * enters its trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckPointController : MonoBehaviour {
    public GameObject flag;
    public int index;
    // Use this for initialization
    void Start () {
        this.flag.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" || other.tag == "Player Sword")
        {
            GameObject gamecontrol = GameObject.FindGameObjectWithTag("GameControl");

            // This throws if no object is tagged GameControl. Each later touch replaces the stored
            // checkpoint.
            gamecontrol.GetComponent<GameNinjaController>().lastCheckpoint = this.gameObject;

            this.flag.SetActive(true);
        }
    }
}
