using UnityEngine;

public class water : MonoBehaviour
{
    GameManager gm;
    // Start is called before the first frame update
    void Start()
    {
        gm = FindObjectOfType<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        print(other.gameObject.tag);
        // Any collider tagged Player entering this trigger ends the game through the GameManager
        // found at Start.
        if(other.gameObject.tag == "Player")
        {
            gm.GameOver();
        }
    }
}
