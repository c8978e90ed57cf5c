using UnityEngine;

public class AlertController : MonoBehaviour {

	private int mytype;
	// Use this for initialization
	void Start () 
	{

	}

	public void getTypeAndStartAnim(int type)
	{
		mytype = type;
		if(mytype == 0)
		{
			
		}
		if(mytype == 1)
		{
			
		}
		if(mytype == 2)
		{
		}
	}

	public void remove()
	{
		Destroy(gameObject);
	}	
	// Update is called once per frame
	void Update () {
	
	}
}
