/*
 * Drives one roulette wheel's spin. SetWheelPos turns the wheel so the chosen number lines up for
 * the ball. The PlayRouletteWheel coroutine then runs the wheel, camera and ball animations in
 * timed phases. The rolling sound on this object's AudioSource plays during the spin and is
 * stopped by PlayRouletteWheelSounds when the ball hits. SetWheelPos should run before the
 * coroutine so the wheel is in place when the ball falls in, and only a wheel flagged lastWheel
 * hands control back to the controller at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class RouletteWheel : MonoBehaviour
{

    public RouletteWheelsController wheelsController;

    public Transform ballCentre;
    public Transform wheelSpin;
    public Color[] winColor = new Color[3];
    public Animation camRot;
    public Transform camPivot;
    public Animation rouletteWheel;
    public Animation ball;
    public TextMesh landNumTxt;
    public SpriteRenderer landNumColor;
    public bool lastWheel;
    public GameObject camViews;

    /// <summary>
    /// Colour class of the landed number, 0, 1 or 2, which matches the three winColor entries; it
    /// is set by SetWheelPos.
    /// </summary>
    int colorNum;
    string landNum;

    private AudioSource audioSource;
    /// <summary>
    /// Caches the AudioSource used for the rolling sound, so StopBallRollingSound and
    /// PlayRouletteWheel need Start to have run first.
    /// </summary>
    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }


    public void StopBallRollingSound()
    {
        audioSource.Stop();
    }

    /// <summary>
    /// Stores num and its colour class, then rotates wheelSpin about Z to that number's base angle
    /// plus ballRandomRot; for example, num "0" with ballRandomRot 10 gives 190 degrees. A num that
    /// matches no case leaves the angle at 0 and colorNum at its previous value.
    /// </summary>
    public void SetWheelPos(string num, int ballRandomRot)
    {
        landNum = num;
        float wheelAngle = 0;

        switch (num)
        {
            // "00" has a base angle of 0, so only the random offset applies.
            case "00": wheelAngle = ballRandomRot; colorNum = 2; break;
            case "0":
                wheelAngle = 180f + ballRandomRot; colorNum = 2; break;
            case "1":
                wheelAngle = 350.536f + ballRandomRot; colorNum = 0; break;
            case "2":
                wheelAngle = 170.578f + ballRandomRot; colorNum = 1; break;
            case "3":
                wheelAngle = 312.82f + ballRandomRot; colorNum = 0; break;
            case "4":
                wheelAngle = 132.959f + ballRandomRot; colorNum = 1; break;
            case "5":
                wheelAngle = 274.799f + ballRandomRot; colorNum = 0; break;
            case "6":
                wheelAngle = 94.927f + ballRandomRot; colorNum = 1; break;
            case "7":
                wheelAngle = 237.224f + ballRandomRot; colorNum = 0; break;
            case "8":
                wheelAngle = 57.183f + ballRandomRot; colorNum = 1; break;
            case "9":
                wheelAngle = 199.811f + ballRandomRot; colorNum = 0; break;
            case "10":
                wheelAngle = 18.729f + ballRandomRot; colorNum = 1; break;
            case "11":
                wheelAngle = 227.593f + ballRandomRot; colorNum = 1; break;
            case "12":
                wheelAngle = 47.682f + ballRandomRot; colorNum = 0; break;
            case "13":
                wheelAngle = 341.118f + ballRandomRot; colorNum = 1; break;
            case "14":
                wheelAngle = 161.253f + ballRandomRot; colorNum = 0; break;
            case "15":
                wheelAngle = 303.281f + ballRandomRot; colorNum = 1; break;
            case "16":
                wheelAngle = 123.637f + ballRandomRot; colorNum = 0; break;
            case "17":
                wheelAngle = 265.247f + ballRandomRot; colorNum = 1; break;
            case "18":
                wheelAngle = 85.162f + ballRandomRot; colorNum = 0; break;
            case "19":
                wheelAngle = 66.40401f + ballRandomRot; colorNum = 0; break;
            case "20":
                wheelAngle = 246.396f + ballRandomRot; colorNum = 1; break;
            case "21":
                wheelAngle = 104.556f + ballRandomRot; colorNum = 0; break;
            case "22":
                wheelAngle = 284.369f + ballRandomRot; colorNum = 1; break;
            case "23":
                wheelAngle = 142.449f + ballRandomRot; colorNum = 0; break;
            case "24":
                wheelAngle = 322.286f + ballRandomRot; colorNum = 1; break;
            case "25":
                wheelAngle = 28.783f + ballRandomRot; colorNum = 0; break;
            case "26":
                wheelAngle = 209.511f + ballRandomRot; colorNum = 1; break;
            case "27":
                wheelAngle = 9.39f + ballRandomRot; colorNum = 0; break;
            case "28":
                wheelAngle = 189.876f + ballRandomRot; colorNum = 1; break;
            case "29":
                wheelAngle = 38.113f + ballRandomRot; colorNum = 1; break;
            case "30":
                wheelAngle = 218.046f + ballRandomRot; colorNum = 0; break;
            case "31":
                wheelAngle = 75.791f + ballRandomRot; colorNum = 1; break;
            case "32":
                wheelAngle = 255.514f + ballRandomRot; colorNum = 0; break;
            case "33":
                wheelAngle = 114.199f + ballRandomRot; colorNum = 1; break;
            case "34":
                wheelAngle = 293.776f + ballRandomRot; colorNum = 0; break;
            case "35":
                wheelAngle = 151.772f + ballRandomRot; colorNum = 1; break;
            case "36":
                wheelAngle = 331.769f + ballRandomRot; colorNum = 0; break;
        }
        // Local angles are set directly, so any previous rotation of wheelSpin is replaced rather
        // than added to.
        wheelSpin.localEulerAngles = new Vector3(0, 0, wheelAngle);
    }

    /// <summary>
    /// Must be started with StartCoroutine. Each phase lasts one RouletteWheelRot clip length:
    /// first the ball rolls, then it falls in, then it rides the wheel.
    /// </summary>
    public IEnumerator PlayRouletteWheel()
    {
        // GetInt returns 0 for a missing key, so the rolling sound plays unless Sound has been
        // saved as non-zero.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            audioSource.Play();
        }

        rouletteWheel.Play("RouletteWheelRot");
        camRot.Play("CamRot");
        ball.Play("BallRot");

        yield return new WaitForSeconds(rouletteWheel["RouletteWheelRot"].length);

        // Calling Stop before Play rewinds the clip, so the wheel and camera start their loop
        // again from the first frame.
        rouletteWheel.Stop("RouletteWheelRot");
        camRot.Stop("CamRot");

        rouletteWheel.Play("RouletteWheelRot");
        camRot.Play("CamRot");

        // The integer Range excludes 5, so one of BallFallIn1 to BallFallIn4 is chosen.
        int randSeg = UnityEngine.Random.Range(1, 5);
        ball.Play("BallFallIn" + randSeg);

        yield return new WaitForSeconds(rouletteWheel["RouletteWheelRot"].length);

        rouletteWheel.Stop("RouletteWheelRot");
        camRot.Stop("CamRot");

        rouletteWheel.Play("RouletteWheelRot");
        camRot.Play("CamRot");

        ball.Play("BallRotBackwards");

        // The camera views switch on 0.25 seconds into the last phase, and the next wait subtracts
        // that amount so the phase still totals one clip length.
        yield return new WaitForSeconds(0.25f);

        camRot.gameObject.SetActive(true);
        camViews.SetActive(true);

        yield return new WaitForSeconds(rouletteWheel["RouletteWheelRot"].length - 0.25f);

        // Restarting all three clips leaves the wheel, camera and ball moving after the coroutine
        // ends.
        rouletteWheel.Stop("RouletteWheelRot");
        rouletteWheel.Play("RouletteWheelRot");

        camRot.Stop("CamRot");
        camRot.Play("CamRot");

        ball.Stop("BallRotBackwards");
        ball.Play("BallRotBackwards");

        // Only a wheel with lastWheel set starts BackToGame on the controller.
        if (lastWheel)
        {
            StartCoroutine(wheelsController.BackToGame());
        }
    }

}
