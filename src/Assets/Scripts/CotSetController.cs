using UnityEngine;

public class CotSetController : MonoBehaviour {
    public GameObject setObject;

	// Use this for initialization
	void Start () {
        Invoke("disableSet", 3);
	}

    public void disableSet() {
        setObject.SetActive(false);
        Invoke("enableSet", 3);
    }

    public void enableSet() {
        setObject.SetActive(true);
        Invoke("disableSet", 3);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
