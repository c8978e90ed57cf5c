/*
 * Holds the game's canvases. At Start it hides most of them and hands itself to GameOverController
 * as parentCanvas. Each show method plays a click sound when an object tagged SoundManager exists,
 * then activates its canvas and refreshes it where a refresh exists.
 */
using UnityEngine;

public class GameCanvasParentController : MonoBehaviour
{
	public GameObject gameConsoleCanvas;
	public GameObject gameStartCanvas;
	public GameObject gameOverCanvas;
	public GameObject gamePlayerStatCanvas;
	public GameObject gameStoreCanvas;
	public GameObject unlockLevelCanvas;
	public GameObject askRateCanvas;
	public GameObject revivalCanvas;

	// Use this for initialization
	void Start () {
		gamePlayerStatCanvas.SetActive(false);
		gameStoreCanvas.SetActive(false);
		askRateCanvas.SetActive(false);

		// int.Parse throws a FormatException unless the active scene's name is an integer.
		int level = int.Parse(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

		gameOverCanvas.GetComponent<GameOverController>().parentCanvas = gameObject;
		int unlock = PlayerPrefs.GetInt("UnlockLevel");
		unlockLevelCanvas.SetActive(false);
		revivalCanvas.SetActive(false);
	}
	
	public void showPlayerStatCanvas()
	{
		// The null check lets scenes without a SoundManager still open the canvas.
		if(GameObject.FindGameObjectWithTag("SoundManager") != null)
		{
			GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundEffectController>().playButtonSoundClick();
		}
		gamePlayerStatCanvas.SetActive(true);
		gamePlayerStatCanvas.GetComponent<PlayerStatCanvasController>().refreshAll();
	}
	
	public void showStore()
	{
		if(GameObject.FindGameObjectWithTag("SoundManager") != null)
		{
			GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundEffectController>().playButtonSoundClick();
		}
		gameStoreCanvas.SetActive(true);
		gameStoreCanvas.GetComponent<StoreController>().refreshUI();
	}

	public void showRevival()
	{
		if(GameObject.FindGameObjectWithTag("SoundManager") != null)
		{
			GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundEffectController>().playButtonSoundClick();
		}
		revivalCanvas.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
