/*
 * Animates a dropped coin: it falls under physics for a while, then glides to a target, spinning
 * the whole time. Start picks a random spin axis and speed, finds CoinTarget or Bonus_CoinTarget
 * by name depending on bonusGame, and plays the drop sound if the Sound preference is 0. After two
 * seconds, WaitForStart freezes the Rigidbody and lets Update start the glide; for a bigWinCoin it
 * destroys the coin after five seconds instead. A regular coin is destroyed when it enters a
 * trigger with its target's name.
 */
using UnityEngine;
using System.Collections;

public class Coin_Obj : MonoBehaviour
{

    Roulette_Control rouletteCont;

    Transform coin_Target;

    float startTime;
    /// <summary>
    /// Length of the glide in seconds; startTime counts up to it.
    /// </summary>
    public float speed = 1f;
    AudioSource sound;

    /// <summary>
    /// Integer Random.Range excludes its maximum, so this is 0 to 5, one case per axis and sign in
    /// Update.
    /// </summary>
    int randomRot;
    float rotSpeed;

    bool canStart;
    bool canLerp;

    int waitTillLerp;

    [HideInInspector]
    public bool bonusGame;
    [HideInInspector]
    public bool bigWinCoin;
    int pushForwardCount;

    // Use this for initialization
    void Start() 
    {
        rouletteCont = GameObject.Find("Roulette_Control").GetComponent<Roulette_Control>();

        sound = GetComponent<AudioSource>();

        randomRot = UnityEngine.Random.Range(0, 6);
        // Float Random.Range includes both ends, giving 5 to 10.1 degrees of rotation per frame.
        rotSpeed = UnityEngine.Random.Range(5, 10.1f);

        // bonusGame and bigWinCoin must be set before Start runs, since the target is chosen here;
        // a big-win coin gets no target and never glides.
        if (!bigWinCoin)
        {
            if (!bonusGame)
            {
                coin_Target = GameObject.Find("CoinTarget").transform;
            }
            else
            {
                coin_Target = GameObject.Find("Bonus_CoinTarget").transform;
            }
            startTime = 0f;
        }

        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            sound.clip = rouletteCont.coinDrop;
            sound.Play();
        }

        StartCoroutine(WaitForStart());
    }

    IEnumerator WaitForStart()
    {
        if (!bigWinCoin)
        {
            yield return new WaitForSeconds(2f);

            // Turning off gravity and zeroing velocity stops the fall, so the glide in Update is
            // not fought by physics.
            GetComponent<Rigidbody>().useGravity = false;
            GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            canStart = true; 
        }
        else
        {
            yield return new WaitForSeconds(5f);
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (canStart)
        {
            // Slerps from the current position with t = startTime / speed, so each frame covers a
            // growing share of the remaining distance; with speed 1, a frame at 0.5 s moves half
            // the remaining way. Once startTime reaches speed, the coin is placed exactly on the
            // target each frame.
            if (startTime < speed)
            {
                transform.position = Vector3.Slerp(transform.position, coin_Target.position, startTime / speed);
                startTime += Time.deltaTime;
            }
            else if (startTime >= speed)
            {
                transform.position = coin_Target.position;
            }
        }

        switch (randomRot)
        {
            case 0:
                transform.Rotate(rotSpeed, 0, 0);
                break;
            case 1:
                transform.Rotate(-rotSpeed, 0, 0);
                break;
            case 2:
                transform.Rotate(0, 0, rotSpeed);
                break;
            case 3:
                transform.Rotate(0, 0, -rotSpeed);
                break;
            case 4:
                transform.Rotate(0, rotSpeed, 0);
                break;
            case 5:
                transform.Rotate(0, -rotSpeed, 0);
                break;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!bigWinCoin)
        {
            // Matches by name only, so any trigger collider with the target's name destroys the
            // coin.
            if (other.gameObject.name == coin_Target.name)
            {
                Destroy(gameObject);
            }
        }
    }
}
