/*
 * Keeps the main camera following a target with smoothing, clamped so the view never leaves the
 * bounds of a map sprite, and picks a background sprite from the level number in the active
 * scene's name. Start computes the clamp limits and the background once. updateLimit recomputes
 * only the limits. Update moves the camera every frame toward the target, but only while the game
 * state reported by GameNinjaController is not FINISH.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	public Transform target;   // The position that that camera will be following.
	public float dampTime = 0.2f;                 // Approximate time for the camera to refocus.
	private Vector3 velocity = Vector3.zero;      // Store of the target's velocity.
	public GameObject background;
	public GameObject limitMap;

	public Sprite greenBg;
	public Sprite redBg;
	public Sprite violetBg;
	public Sprite blueBg;
	public Sprite skyBg;

	
	private Vector3 limitPosMin;
	private Vector3 limitPosMax;
	public GameObject gameControl;

	void Start ()
	{
		gameControl = GameObject.FindGameObjectWithTag("GameControl");
		Camera cam = Camera.main;
		float height = cam.orthographicSize;
		float width = height * cam.aspect;
		Vector3 mapPos = limitMap.transform.position;
		Vector3 mapSize = limitMap.GetComponent<SpriteRenderer>().bounds.size;
		// The limits are inset by half the view's extents, so the view's edge, not its center,
		// stops at the map edge; for example, a map centered at x=0 and 40 wide, with orthographic
		// size 5 and aspect 1.6 (half-width 8), gives camera x from -12 to 12.
		limitPosMin = new Vector3(mapPos.x - mapSize.x/2 + width, mapPos.y - mapSize.y/2 + height, 0);
		limitPosMax = new Vector3(mapPos.x + mapSize.x/2 - width, mapPos.y + mapSize.y/2 - height, 0);
		// The scene name must parse as an integer or int.Parse throws; levels 1-10 get green,
		// 11-20 red, 21-30 violet, 31-40 blue, 41-50 sky, and 51 or more keep the background's
		// current sprite.
		int level = int.Parse(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		if(level < 11)
		{
			background.GetComponent<SpriteRenderer>().sprite = greenBg;
		}
		else if(level < 21)
		{
			background.GetComponent<SpriteRenderer>().sprite = redBg;
		}
		else if(level < 31)
		{
			background.GetComponent<SpriteRenderer>().sprite = violetBg;
		}
		else if(level < 41)
		{
			background.GetComponent<SpriteRenderer>().sprite = blueBg;
		}
		else if(level < 51)
		{
			background.GetComponent<SpriteRenderer>().sprite = skyBg;
		}
	}

	/// <summary>
	/// Same calculation as in Start; call it after the map or the camera's size or aspect changes,
	/// since Update relies on these limits.
	/// </summary>
	public void updateLimit()
	{
		Camera cam = Camera.main;
		float height = cam.orthographicSize;
		float width = height * cam.aspect;
		Vector3 mapPos = limitMap.transform.position;
		Vector3 mapSize = limitMap.GetComponent<SpriteRenderer>().bounds.size;
		limitPosMin = new Vector3(mapPos.x - mapSize.x/2 + width, mapPos.y - mapSize.y/2 + height, 0);
		limitPosMax = new Vector3(mapPos.x + mapSize.x/2 - width, mapPos.y + mapSize.y/2 - height, 0);
	}


	// Update is called once per frame
	void Update ()
	{
		if (target && gameControl.GetComponent<GameNinjaController>().gameStat != GameNinjaController.GameStat.FINISH)
		{
			Camera cam = Camera.main;
			Vector3 point = cam.WorldToViewportPoint(target.position);  
			// The offset moves the target to viewport point (0.4, 0.5), which is 40% in from the
			// left edge and centered vertically.
			Vector3 delta = target.position - cam.ViewportToWorldPoint(new Vector3(0.4f, 0.5f, point.z));
			Vector3 destination = transform.position + delta;
			if(destination.x > limitPosMax.x)
			{
				destination.x = limitPosMax.x;
			}
			if(destination.x < limitPosMin.x)
			{
				destination.x = limitPosMin.x;
			}

			if(destination.y > limitPosMax.y)
			{
				destination.y = limitPosMax.y;
			}
			if(destination.y < limitPosMin.y)
			{
				destination.y = limitPosMin.y;
			}
			// velocity is carried across frames by SmoothDamp, so it must stay a field rather than
			// a local.
			transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
		}
	}
}
