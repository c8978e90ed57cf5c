/*
 * Gives a tree a random look when setTreeType is called: one of two dead sprites or one of three
 * living ones.
 */
using UnityEngine;

public class TreeController : MonoBehaviour {

	public Sprite tree1;
	public Sprite tree2;
	public Sprite tree3;
	public Sprite deathTree1;
	public Sprite deathTree2;

	// Use this for initialization
	void Start () {
		
	}
	
	public void setTreeType (bool isDead) {
		if (isDead) {
			// Integer Random.Range excludes its maximum, so this gives 0 or 1, and the living case
			// gives 0, 1 or 2, each equally likely.
			int deathTreeType = Random.Range(0, 2);
			if (deathTreeType == 0) {
				gameObject.GetComponent<SpriteRenderer>().sprite = deathTree1;
			} else {
				gameObject.GetComponent<SpriteRenderer>().sprite = deathTree2;
			}
		} else { // normal treee
			int treeType = Random.Range(0, 3);
			if (treeType == 0) {
				gameObject.GetComponent<SpriteRenderer>().sprite = tree1;
			} else if (treeType == 1) {
				gameObject.GetComponent<SpriteRenderer>().sprite = tree2;
			} else {
				gameObject.GetComponent<SpriteRenderer>().sprite = tree3;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
