using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public GameObject[] players;

    // Start is called before the first frame update
    void Start()
    {
        
        // The "Current Car" pref picks the prefab; a missing pref gives 0, and the value must be
        // inside players.
        Instantiate(players[PlayerPrefs.GetInt("Current Car")]);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PlayerInstantiate()
    {
        Instantiate(players[PlayerPrefs.GetInt("Current Car")]);

    }
}
