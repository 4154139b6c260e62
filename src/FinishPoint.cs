using UnityEngine;

public class FinishPoint : MonoBehaviour
{
    int i;
    public int player;

    // Start is called before the first frame update
    void Start()
    {
        i = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        i = i+1;
        if (other.gameObject.tag == "Player")
        {
            player = i;
        }
        
    }
}
