using UnityEngine;

public class BetChip : MonoBehaviour
{
    private Roulette_Control rouletteCont;

    public double betAmm;
    public string betAmmString;

    [HideInInspector]
    public Transform endMarker;              // The bet grid that the bet chip will end at after being created
    
    private float journeyLength;              
    public float speed = 1.0F;
    private float startTime;        
    private Transform startMarker;           
    private Vector3 holdEndPos;               // The vector3 position in postion to what the endMarker object is at the moment            

    // The sprite objects for the visual appearane of the bet chip when it is first created or if the sends ammount is updated
    private GameObject betChip_1;
    private GameObject betChip_2;
    private GameObject betChip_5;
    private GameObject betChip_10;
    private GameObject betChip_20;
    private GameObject betChip_30;

    private TextMesh betAmm_Txt;

    private float scale;

    private bool waitCanStart;


    public bool rebetChip;   // If this bet chip has been created via the re-bet button being clicked then this will be true
    public bool extraChip;   // If this bet chip has been creates via the player clicking a bignum bet type which are in the same area field (eg 0, 00), this will be true



    /* The below allows another bet chip to be automatically placed on top of the players existing bet */
    public TouchGridObject betHome;   // This will be the original grid object that the defult bet chip will be created on top of
    public int ID;                    // The ID of the grid object that the original bet that was placed will be
    
	// Use this for initialization
	void Start ()
    {
        rouletteCont = GameObject.Find("Roulette_Control").GetComponent<Roulette_Control>();

        // Assigning parent keeps the chip's world position, so journeyLength below is still
        // measured from where the chip was created.
        this.transform.parent = GameObject.Find("BetChips_Home").transform;     // Set the chip to be nested in the 'BetChips_Home' object

        // The end point is copied once here, so the chip heads for where endMarker was at Start
        // even if that object moves later.
        holdEndPos = this.endMarker.position;         // This vector3 is for the bet chip's end marker

        // Keep a note of the time the movement started (So it can be knwn how long it has been travelling foe)
        startTime = Time.time;       

        // Keep note of the origin of the games movement
        startMarker = this.transform;
        
        // Keep record of the distance the game will be travelling
        journeyLength = Vector3.Distance(startMarker.position, endMarker.position);


        /* Get the sprite objects for the chips graphic & the children of the same object for the visual display text of the chips ammount */
        betChip_1 = transform.Find("BetChip_1").gameObject;
        betChip_2 = transform.Find("BetChip_2").gameObject;
        betChip_5 = transform.Find("BetChip_5").gameObject;
        betChip_10 = transform.Find("BetChip_10").gameObject;
        betChip_20 = transform.Find("BetChip_20").gameObject;
        betChip_30 = transform.Find("BetChip_30").gameObject;

        betAmm_Txt = transform.Find("BetAmm").GetComponent<TextMesh>();

        // The growth in Update counts up from this starting size.
        scale = this.transform.localScale.x;



        SetBetChipType ();              // Set up the graphic image & text display of the bet chip


        /* If this bet chip object has been created using the re-bet button, then don't set waitCanStart, as the animation tween movement is not required.
         * These bet chips will be created instantly */
        if (rebetChip == false)
        {
            waitCanStart = true;
        }
    }


    /* Sets up the bet chips sprite image & children text object to display the current bets ammount */
    public void SetBetChipType()
    {
        // Disable all other sprite objects in case the ammount of the bet has been updted later
        betChip_1.SetActive(false);
        betChip_2.SetActive(false);
        betChip_5.SetActive(false);
        betChip_10.SetActive(false);
        betChip_20.SetActive(false);
        betChip_30.SetActive(false);


        // betChip_30 is saved for the times the ammount passes twice the largest coin size
        if (betAmm > (rouletteCont.coinSizes[4] * 2))
        {
            betChip_30.SetActive(true);
        }

        // Below it the order that the denomination of the chips and the setting of the default text - The chips sprites image will display an indivual denominaion that makes up the bet...
        // - the text will usually display the total ammount of the bet  
        else if (betAmm >= rouletteCont.coinSizes[4])
        {
            betChip_20.SetActive(true);
        }
        else if (betAmm >= rouletteCont.coinSizes[3])
        {
            betChip_10.SetActive(true);
        }
        else if (betAmm >= rouletteCont.coinSizes[2])
        {
            betChip_5.SetActive(true);
        }
        else if (betAmm >= rouletteCont.coinSizes[1])
        {
            betChip_2.SetActive(true);
        }
        else if (betAmm >= rouletteCont.coinSizes[0])
        {
            betChip_1.SetActive(true);
        }


        /* The size scale of the text bet ammount displayed on the bet chip will vary according to it's ammount to make sure all of it is displayed on the chip and evenly spaced into the chips both horizontally & vertically */
        if (betAmm < 10)
        {
            betAmm_Txt.transform.localScale = new Vector2(-0.04124022f,0.03390884f);
        }
        else if (betAmm < 100)
        {
            betAmm_Txt.transform.localScale = new Vector2(-0.02874149f,0.02363204f);
        }
        else if (betAmm < 1000)
        {
            betAmm_Txt.transform.localScale = new Vector2(-0.02215983f,0.01822042f);
        }
        else if (betAmm < 10000)
        {
            betAmm_Txt.transform.localScale = new Vector2(-0.01739873f,0.01430571f);
        }
            
        betAmm_Txt.text = betAmm.ToString();        // Display the bets ammount
    }




    public void SetNumberVisable()
    {   
    }

	// Update is called once per frame
	void Update ()
    {
        // Animate the chip smoothly into the entered bet grid point on the roulette mat
        if (waitCanStart == true)
        {
            // Distance moved equals elapsed time times speed..
            float distCovered = (Time.time - startTime) * speed;

            // Fraction of journey completed equals current distance divided by total distance.
            float fracJourney = distCovered / journeyLength;

            // Set our game's position as a fraction of the distance between the markers.
            transform.position = Vector3.Lerp(startMarker.position, new Vector3(holdEndPos.x, holdEndPos.y, holdEndPos.z), fracJourney);

            // Check if the chip has reached the end position of the bet grid on the roulette table
            if (this.transform.position == new Vector3(holdEndPos.x, holdEndPos.y, holdEndPos.z))
            {
                gameObject.name = "BetChip_Field";


                
            

                // If a bignum bet type chip has been created in the same bet area field as a pre-existing bet (e.g. placed a bet on '0' field & another on '00' field as they are in the same area field...
                // - ...then stop creating the bignum bet chip, place the bignum amoiunt on top of its pre-existing bet chip on the '0' (or '00') field & destroy the bignum bet object
                if (extraChip == true)
                {
                    betHome.SetBetChip();


                    // Destroy takes effect after this frame, so the line after this block still
                    // runs.
                    Destroy(gameObject);
                }


                // If the bet chip has finnished animating to its endMarker position then stop the movement
                waitCanStart = false;
            }
        }

        // Growth is a fixed 0.1 per frame, so its speed depends on frame rate. For example,
        // starting from 0.2 the scale goes 0.3, 0.4, 0.5, 0.6, and the next frame clamps it to
        // 0.52.
        if (transform.localScale.x < 0.52f)
        {
            scale = scale + 0.1f;

            transform.localScale = new Vector3(scale,scale,scale);
        }
        else
        {
             transform.localScale = new Vector3(0.52f,0.52f,0.52f);
        }
    }
}
