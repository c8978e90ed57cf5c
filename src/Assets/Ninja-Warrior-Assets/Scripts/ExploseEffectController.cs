/*
 * Spawns a burst of particle units at a position, each told its type and a random angle. Unit size
 * follows this object's x scale, except for type 6, and the position is recorded afterwards.
 */
using UnityEngine;

public class ExploseEffectController : MonoBehaviour {

	public GameObject effectSkillUnit;
	public int mytype;
	public Vector3 oldPos;
	
	void Start () {
		
	}

	public void createEffectTypeInPosition(int type, Vector3 pos)
	{
		float anguleByRotate = Random.Range(0, 30f);
		// The integer overload excludes its max, so a burst has 6 to 9 units.
		float numberEffect = Random.Range(6, 10);
		for(int i = 0; i < numberEffect; i++)
		{
			float angle = Random.Range(30f, 60f);
			float scaleUnit = Random.Range(0.5f, 1);
			if(type != 6)
			{
				// For example, a random 0.8 with x scale 0.4 gives 0.32, then 0.416 after the 1.3
				// boost for scales below 0.5.
				scaleUnit = scaleUnit * base.gameObject.transform.localScale.x;
				if(base.gameObject.transform.localScale.x < 0.5f)
				{
					scaleUnit = scaleUnit * 1.3f;
				}
			}
			anguleByRotate = anguleByRotate + angle;
			GameObject unit = (GameObject)Instantiate(effectSkillUnit, pos, Quaternion.identity);
			unit.GetComponent<ExploseUnitController>().getTypeAndAngle(type, angle);
			Vector3 scaleUnitVector = unit.transform.localScale;
			scaleUnitVector.x = scaleUnit;
			scaleUnitVector.y = scaleUnit;
			unit.transform.localScale = scaleUnitVector;
		}
		oldPos = base.gameObject.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
