/*
 * Runs the menu and race flow for one scene. Start hides every panel except the main menu, clamps
 * the saved "Current Level" to at least 1 and activates exactly one level object. Each frame,
 * Update syncs the sound setting, watches the tagged player and finish point to choose between
 * GameOver and GameCompleteStart, and advances the progress slider. Public methods switch panels,
 * and then either respawn the car through PlayerManager or reload scene 0. Progress lives in
 * PlayerPrefs, so after a reload Start rebuilds the scene from the saved level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// LastPlayerScript reads this every frame and only moves the car while it is true; Play sets
	/// it.
	/// </summary>
	public bool started;
	public bool gameComplete;

	public GameObject mainMenu;
	public GameObject settings;
	public GameObject carSelector;
	public GameObject gameCompleteUI;
	public GameObject loading;
	public GameObject gameOverUI;
	public GameObject mainCanvas;
	public GameObject carContainer;
	public GameObject menu;
	public Text currentLevelText;

	public Slider level;
	public Toggle soundToggle;

	public GameObject explosion;
	public GameObject[] levels;
	/// <summary>
	/// Per-level slider increase per second while the car moves, indexed like levels; with a value
	/// of 0.1 at 60 fps, Update adds about 0.00167 each frame.
	/// </summary>
	public float[] levelLength;

	/// <summary>
	/// Index into levels and levelLength of the level that Start activated.
	/// </summary>
	int levelIndex;

	public GameObject playerManager;

	// Start is called before the first frame update
	void Start()
	{
		// A saved "showads" of 1 suppresses the ad; the key defaults to 0, so ads show until it is
		// set.
		if (PlayerPrefs.GetInt("showads", 0) != 1)
		{
			UIData._Instance.ShowAd();
		}
		mainMenu.SetActive(true);
		settings.SetActive(false);
		carSelector.SetActive(false);
		loading.SetActive(false);
		gameCompleteUI.SetActive(false);
		gameOverUI.SetActive(false);
		menu.SetActive(false);
		carContainer.SetActive(false);
		explosion.SetActive(false);
		currentLevelText.text = PlayerPrefs.GetInt("Current Level").ToString();
		if (soundToggle.enabled == true)
		{
			PlayerPrefs.SetInt("Sound", 1);
		}
		else
		{
			PlayerPrefs.SetInt("Sound", 0);
		}

		// GetInt returns 0 for a missing key, so a first run is clamped to level 1 here before the
		// value is used as an index.
		if (PlayerPrefs.GetInt("Current Level") < 1)
		{
			PlayerPrefs.SetInt("Current Level", 1);
		}

		// Beyond level 16 a random level is picked; Random.Range with int bounds excludes the
		// upper bound, so indexNumber is 0 to 14.
		if (PlayerPrefs.GetInt("Current Level") > 16)
		{
			int indexNumber = Random.Range(0, 15);
			for (int i = 0; i < levels.Length; i++)
			{
				levels[i].SetActive(false);
			}
			levels[indexNumber].SetActive(true);
			levelIndex = indexNumber;
		}
		else
		{
			for (int i = 0; i < levels.Length; i++)
			{
				levels[i].SetActive(false);
			}
			// Levels are 1-based in PlayerPrefs and 0-based in the array, so level 3 activates
			// levels[2].
			levels[PlayerPrefs.GetInt("Current Level") - 1].SetActive(true);
			levelIndex = PlayerPrefs.GetInt("Current Level") - 1;
		}
	}
	// Update is called once per frame
	void Update()
	{
		// Sound is copied from the toggle into PlayerPrefs every frame, then read back to mute or
		// unmute this object's AudioSource.
		if (soundToggle.isOn == true)
		{
			PlayerPrefs.SetInt("Sound", 1);
	
		}
		else
		{
			PlayerPrefs.SetInt("Sound", 0);			
		}
		if (PlayerPrefs.GetInt("Sound") == 1)
		{
			gameObject.GetComponent<AudioSource>().mute = false;
		}
		else
		{
			gameObject.GetComponent<AudioSource>().mute = true;
		}


		// Nothing below runs while no car tagged "Player" exists, for example after SettingsOpen
		// or CarSelectorOpen destroy it.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player == null)
		{
			return;
		}
		// FinishPoint counts every trigger entry and stores the count at which the player entered.
		// A value of 1 means the player crossed first, a larger value means something crossed
		// before it, and 0 means it has not arrived. These checks repeat every frame while a
		// condition holds, so the chosen method is called again each frame.
		if (player.GetComponent<LastPlayerScript>().gameOver == true)
		{
			GameOver();
		}
		else if (GameObject.FindGameObjectWithTag("Finish Point").GetComponent<FinishPoint>().player > 1)
		{
			GameOver();
		}
		else if (GameObject.FindGameObjectWithTag("Finish Point").GetComponent<FinishPoint>().player == 1)
		{
			GameCompleteStart();
		}

		currentLevelText.text = PlayerPrefs.GetInt("Current Level").ToString();
		// The slider only advances while the car has speed; PlayerStop sets speed to 0, which
		// freezes it after a finish or a crash.
		if (player.GetComponent<LastPlayerScript>().speed > 0)
		{
			level.value = level.value + levelLength[levelIndex] * Time.deltaTime;
		}
	}

	public void Play()
	{
		started = true;
		mainMenu.SetActive(false);
		menu.SetActive(true);
		explosion.SetActive(false);
	}

	/// <summary>
	/// Returns to the main menu and spawns a fresh car through PlayerManager, then reactivates a
	/// level by the same rule as Start.
	/// </summary>
	public void Close()
	{
		mainMenu.SetActive(true);
		settings.SetActive(false);
		carSelector.SetActive(false);
		loading.SetActive(false);
		gameCompleteUI.SetActive(false);
		gameOverUI.SetActive(false);
		mainCanvas.SetActive(true);
		menu.SetActive(false);
		carContainer.SetActive(false);
		explosion.SetActive(false);
		playerManager.GetComponent<PlayerManager>().PlayerInstantiate();
		if (PlayerPrefs.GetInt("Current Level") > 16)
		{
			int indexNumber = Random.Range(0, 15);
			for (int i = 0; i < levels.Length; i++)
			{
				levels[i].SetActive(false);
			}
			levels[indexNumber].SetActive(true);
		}
		else
		{
			for (int i = 0; i < levels.Length; i++)
			{
				levels[i].SetActive(false);
			}
			Debug.Log("Main Menu");
			levels[PlayerPrefs.GetInt("Current Level")-1].SetActive(true);
		}
	}

	public void SettingsOpen()
	{
		if (PlayerPrefs.GetInt("showads", 0) != 1)
		{
			UIData._Instance.ShowAd();
		}
		mainMenu.SetActive(false);
		settings.SetActive(true);
		carSelector.SetActive(false);
		loading.SetActive(false);
		gameCompleteUI.SetActive(false);
		gameOverUI.SetActive(false);
		menu.SetActive(false);
		explosion.SetActive(false);
		// Removing the car also makes Update return early, until a new "Player" object exists.
		Destroy(GameObject.FindGameObjectWithTag("Player"));
	}

	public void CarSelectorOpen()
	{
		mainMenu.SetActive(false);
		settings.SetActive(false);
		carSelector.SetActive(true);
		loading.SetActive(false);
		gameCompleteUI.SetActive(false);
		gameOverUI.SetActive(false);
		mainCanvas.SetActive(false);
		menu.SetActive(false);
		explosion.SetActive(false);
		// The car container appears 3 seconds later through CarContainerWait; meanwhile every
		// level and the current car are removed.
		StartCoroutine("CarContainerWait");
		for (int i = 0; i < levels.Length; i++)
		{
			levels[i].SetActive(false);
		}
		Destroy(GameObject.FindGameObjectWithTag("Player"));
	}
	public void Continue()
	{
		mainMenu.SetActive(false);
		settings.SetActive(false);
		carSelector.SetActive(false);
		// The loading panel stays up until NextLevel reloads scene 0.
		loading.SetActive(true);
		gameCompleteUI.SetActive(false);
		gameOverUI.SetActive(false);
		menu.SetActive(false);
		explosion.SetActive(false);
		NextLevel();
	}
	public void GameOver()
	{
		mainMenu.SetActive(false);
		settings.SetActive(false);
		carSelector.SetActive(false);
		loading.SetActive(false);
		gameCompleteUI.SetActive(false);
		gameOverUI.SetActive(true);
		menu.SetActive(true);
		explosion.SetActive(false);
		// The car keeps moving for 0.5 seconds before PlayerStop sets its speed to 0.
		StartCoroutine("PlayerStop");
	}

	public void GameCompleteStart()
	{
		mainMenu.SetActive(false);
		settings.SetActive(false);
		carSelector.SetActive(false);
		loading.SetActive(false);
		gameCompleteUI.SetActive(true);
		gameOverUI.SetActive(false);
		// Unlike GameOver, this leaves menu untouched and shows the explosion object.
		explosion.SetActive(true);
		StartCoroutine("PlayerStop");
	}

	public void Quit()
	{
		Application.Quit();
	}

	public void NextLevel()
	{
		if (PlayerPrefs.GetInt("showads", 0) != 1)
		{
			UIData._Instance.ShowAd();
		}
		// Saves the incremented level and reloads scene 0, so Start activates the next level; past
		// 16, every reload picks one at random.
		int currentLevel = PlayerPrefs.GetInt("Current Level");
		currentLevel++;
		PlayerPrefs.SetInt("Current Level", currentLevel);
		SceneManager.LoadScene(0);
	}

	public void Retry()
	{
		if (PlayerPrefs.GetInt("showads", 0) != 1)
		{
			UIData._Instance.ShowAd();
		}
		// The reload leaves Current Level unchanged, so the same level replays, except past 16,
		// where Start picks again at random.
		SceneManager.LoadScene(0);
	}


	IEnumerator PlayerStop()
	{
		// The car may be destroyed during the half-second wait, hence the null check before
		// stopping it.
		yield return new WaitForSeconds(0.5f);
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player != null)
		{
			player.GetComponent<LastPlayerScript>().speed = 0;
		}
	}

	IEnumerator CarContainerWait()
	{
		yield return new WaitForSeconds(3);
		carContainer.SetActive(true);
	}

	public void buy()
    {
		UIData._Instance.buyshow("removeads");
    }
}
