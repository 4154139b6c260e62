using UnityEngine;

public class FinishPoint : MonoBehaviour
{
    int entries;
    public int player;

    // Start is called before the first frame update
    void Start()
    {
        entries = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        // Counts every collider that enters, so player holds the Player's arrival order: 1 means
        // first.
        entries++;
        if (other.gameObject.tag == "Player")
        {
            player = entries;
        }
        
    }
}
