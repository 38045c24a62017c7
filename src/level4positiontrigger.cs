/*
 * Reacts to the player entering a trigger volume by halting the train machine and moving a staged
 * sequence forward, chosen by id. On each player entry the movement buttons on trainmachine are
 * hidden and both concrete controls are switched off. Then most ids show the next action button or
 * set railing offsets, and the trigger disables itself. Id 50 instead starts the railing step
 * through Railling1 and stays active.
 */
using UnityEngine;
using UnityEngine.Events;
public class level4positiontrigger : MonoBehaviour {
    /// <summary>
    /// Each player entry changes this object's buttons and railing offsets, so it must be assigned
    /// before the trigger can fire.
    /// </summary>
    public trainmachinecontrol trainmachine;
    /// <summary>
    /// Both controls get forwardoff and backwordoff on every player entry, so neither may be left
    /// unassigned.
    /// </summary>
    public level4concretecontrol controls;
    public level4concretecontrol controls2;
    public UnityEvent managerevent;
    /// <summary>
    /// Selects the stage. Ids that match none of the branches below, such as 13 or 17, only stop
    /// movement and disable the trigger.
    /// </summary>
    public int id = 1;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(Collider other)
    {
        // The tag test is exact, so any other collider passes through with no effect.
        if (other.gameObject.tag=="Player")
        {
            print(other.gameObject.tag);

            // Only id 50 takes the branch that leaves this object active.
            if (id!=50)
            {
                trainmachine.backbtn.SetActive(false);
                trainmachine.farwaordbtn.SetActive(false);
                controls.forwardoff();
                controls.backwordoff();
                trainmachine.bodybackbtn.SetActive(false);
                trainmachine.bodyfarwardbtn.SetActive(false);
                controls2.forwardoff();
                controls2.backwordoff();
                // Ids 1, 4 and 8 reveal the rail button. Of these, only 8 also sets the child
                // offset.
                if (id == 1 || id == 4 || id == 8)
                {
                    trainmachine.railbtn.SetActive(true);
                    if (id==8)
                    {
                        trainmachine.raillingchildposition = -0.54f;
                    }
                    
                }
                // Groups 2/5/9, 6/10 and 11 all show the front jack button. They differ in the
                // railing position set first: -8.76, -17.17 and -23.88. The last two groups also
                // set the child offset to -0.54.
                if (id == 2 || id == 5 || id == 9)
                {
                    trainmachine.raillingposition = -8.76f;
                    trainmachine.frontjeckbtn.SetActive(true);
                }
                if (id == 3)
                {
                    trainmachine.place1btn.SetActive(true);
                }
                if (id == 6 || id == 10)
                {
                    trainmachine.raillingposition = -17.17f;
                    trainmachine.raillingchildposition = -0.54f;
                    trainmachine.frontjeckbtn.SetActive(true);
                }
                if (id == 11)
                {
                    trainmachine.raillingposition = -23.88f;
                    trainmachine.raillingchildposition = -0.54f;
                    trainmachine.frontjeckbtn.SetActive(true);
                }
                if (id == 7)
                {
                    trainmachine.place2btn.SetActive(true);
                }
                if (id == 12)
                {
                    trainmachine.place3btn.SetActive(true);
                }
                if (id == 16)
                {
                    trainmachine.cranereadytomove();
                }

                if (id==18)
                {
                    trainmachine.place4btn.SetActive(true);
                }

                // Deactivating the object takes its collider out of play, so a stage trigger fires
                // at most once.
                this.gameObject.SetActive(false);
            }
            else
            {
                trainmachine.backbtn.SetActive(false);
                trainmachine.farwaordbtn.SetActive(false);
                controls.forwardoff();
                controls.backwordoff();
                trainmachine.bodybackbtn.SetActive(false);
                trainmachine.bodyfarwardbtn.SetActive(false);
                controls2.forwardoff();
                controls2.backwordoff();
                // Without a SetActive(false) here, id 50 runs again on every player entry.
                trainmachine.Railling1();
            }

            
        }
    }
}
