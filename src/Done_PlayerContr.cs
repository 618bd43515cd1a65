/*
 * A snake of birds steered with the Horizontal and Vertical input axes. Update moves the player
 * and keeps it inside the play area, then calls Move so the head in BodyParts[0] flies forward and
 * each follower eases toward the part ahead of it. OnTriggerEnter changes shared Global state:
 * collected birds lengthen the chain and add score, fruit restores health, a flower clears enemy
 * birds and briefly speeds up the chain, and enemy hits cost health and the whole tail. BodyParts
 * must already hold the head, because AddBodyPart reads its last entry.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]

public class Done_PlayerContr : MonoBehaviour
{
	public float xMin, xMax, zMin, zMax;
    public float speed;
    public float birdspeed;
    public float tilt;
    public bool enabled = false;
    public GameObject ChildBird;
    public List<Transform> BodyParts = new List<Transform>();
    public float minimumdistance = .25f;  //.25
    public float rotationspeed = 50f; //50
    public float childspeed = 1f;
    float distance;
    Transform currentBodyPart;
    Transform PreviousBodyPart;
    public int beginsize;
    public int scoreAdd = 1;
    Transform PlayerTransform;
    public float currentspeed = 0f;
    public AudioSource audioSource;
    public AudioClip[] soundClip;
    GameObject[] childBirds;
     
    void Start()
    {
        // Each extra part spawns at the current tail. The counters are reset afterwards, so they
        // start at zero.
        for (int a = 0; a < beginsize; a++)
        {
            AddBodyPart();
        }

        Global.totalbird = 0;
        Global.score = 0;

    }
    void Update()
    {


        // After game over the player and chain freeze, and the Q key stops working.
        if (Global.isGameOver==true)
        {
            return;
        }

        //Acceleration

        float xoffset = Input.GetAxis("Horizontal");
        float zoffset = Input.GetAxis("Vertical");

        transform.Translate(xoffset * speed * Time.deltaTime, 0.0f, zoffset * speed * Time.deltaTime, Space.World);
        //Acceleration

        //Boundary
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, xMin, xMax), 0f, Mathf.Clamp(transform.position.z, zMin, zMax));

        // This second clamp only changes anything when xMin or xMax lies beyond ±100. Both steps
        // also pin y to 0.
        float posX = transform.position.x;
        if (posX <= -100f)
        {
            posX = -100f;
            transform.position = new Vector3(posX, 0, transform.position.z);
        }
        if(posX >= 100f)
        {
            posX = 100f;
            transform.position = new Vector3(posX, 0, transform.position.z);
        }
        //Boundary

        // Move the snakes
        Move();


        // Holding Q adds a part on every frame it is held, not once per press.
        if (Input.GetKey(KeyCode.Q))
        {
            AddBodyPart();
        }

        
    }

  
    void OnTriggerEnter(Collider other)
    {
        print("wwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwww") ;
        if (other.gameObject.tag == "BirdB")
        {
            audioSource.PlayOneShot(soundClip[0]);
            Destroy(other.gameObject);
            AddBodyPart();
            // Score is counted after the new part is added. With 3 parts before the pickup, the
            // count becomes 4, so the score rises by 4 when scoreAdd is 1, and totalbird becomes 3
            // because the head is excluded.
            Global.score += BodyParts.Count *scoreAdd;
            Global.totalbird = BodyParts.Count - 1;
           
        }

        if (other.gameObject.tag == "pear")
        {
            Destroy(other.gameObject);
            // Health stays unchanged only when it is exactly 100. Any other value gains 10, so 95
            // becomes 105.
            if (Global.Health == 100)
            {
                Global.Health = Global.Health; 
            }
            
            else
            {
                Global.Health = Global.Health + 10f;
            }

        }

        if (other.gameObject.tag == "stawberry")
        {
            audioSource.PlayOneShot(soundClip[0]);
            Destroy(other.gameObject);
            print("Collide with strawberry");
            if (Global.Health == 100)
            {
                Global.Health = Global.Health;
            }
            else
            {
                Global.Health = Global.Health + 10f;
            }
        }

        if (other.gameObject.tag == "apple")
        {
            audioSource.PlayOneShot(soundClip[0]);
            Destroy(other.gameObject);
            if (Global.Health == 100)
            {
                Global.Health = Global.Health;
            }
            else
            {
                Global.Health = Global.Health + 10f;
            }
        }

        if (other.gameObject.tag == "flower")
        {
            audioSource.PlayOneShot(soundClip[0]);
            Destroy(other.gameObject);
            print("Collide with flower");
            // Enemies are gathered before the boost. Two seconds later speedlow sets childspeed to
            // 70 rather than back to its earlier value.
            GameObject[] enemyBirds = GameObject.FindGameObjectsWithTag("Enemybird");
            speedup();
            Invoke("speedlow", 2);
            foreach (GameObject go in enemyBirds)
            {
                Destroy(go);
            }
        }

        if (other.gameObject.tag =="Enemybird")
        {
            audioSource.PlayOneShot(soundClip[1]);
            // The game ends only on a hit taken while health is already 0 or less. From 10, one
            // hit leaves 0 and the next ends the game. Each hit taken while health is above 0 also
            // strips the chain down to the head.
            if (Global.Health > 0)
            {
                Global.Health -= 10f;
                if (BodyParts.Count>1) {
                    removeBodyPart();
                    Global.totalbird = BodyParts.Count - 1;
                } 
               
            }
            else
            {
                Global.isGameOver = true;
                if (Global.score > Global.highscore)
                {
                    Global.highscore = Global.score;
                }

            }
        }
		
    }

	public void Move()
	{
        // currentspeed is rebuilt from childspeed on every call, so speedup and speedlow take
        // effect on the next frame.
        currentspeed = childspeed;
        if (Global.isGameOver == true)
        {
            return;
        }

        if (Input.GetKey(KeyCode.W))
        {  
            currentspeed = currentspeed * 1f;
        }
        


        if (Global.isGameOver == true)
        {
            return;
        }
        else { BodyParts[0].Translate(BodyParts[0].forward * currentspeed * Time.smoothDeltaTime, Space.World); }
		
		for (int a = 1; a < BodyParts.Count; a++)
		{
			currentBodyPart = BodyParts[a];
			PreviousBodyPart = BodyParts[a - 1];

			distance = Vector3.Distance(PreviousBodyPart.position, currentBodyPart.position);

			Vector3 newPosition = PreviousBodyPart.position;
			// Followers take the head's height, so the chain stays level.
			newPosition.y = BodyParts[0].position.y;

			// T grows with the gap and the speed, and the cap keeps a part from covering more than
			// half the gap in one frame. For example, deltaTime 0.02, distance 0.5,
			// minimumdistance 0.25 and speed 1 give 0.04, while speed 300 gives 12, which is
			// capped to 0.5.
			float T = Time.deltaTime * distance / minimumdistance * currentspeed;

			if (T > 0.5f)
			{
				T = 0.5f;
			}

			currentBodyPart.position = Vector3.Slerp(currentBodyPart.position, newPosition, T);
			currentBodyPart.rotation = Quaternion.Slerp(currentBodyPart.rotation, PreviousBodyPart.rotation, T);
		}
	}

	public void AddBodyPart()
	{
		// The new part appears at the tail's position and rotation and is parented to the player.
		Transform newPart = Instantiate(ChildBird, BodyParts[BodyParts.Count - 1].position, BodyParts[BodyParts.Count - 1].rotation).transform;
        newPart.SetParent(transform);
        BodyParts.Add(newPart);
       
	}
    
    public void removeBodyPart()
    {
        // Removes every follower from the list and keeps only the head, then destroys all objects
        // tagged childbird anywhere in the scene, not just this chain's.
        BodyParts.RemoveRange(1, BodyParts.Count - 1);
        
        childBirds = GameObject.FindGameObjectsWithTag("childbird");
        foreach (GameObject go in childBirds)
        {
            Destroy(go);
        }
        print(BodyParts.Count);
    }

    private void speedup()
    {
        childspeed = 300;
    }
    private void speedlow()
    {
        childspeed = 70;
    }
   

}
