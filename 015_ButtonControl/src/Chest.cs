/*
 * Animates one reward chest that shows a won amount. StartUp caches its parts, sets its scale to
 * zero and starts AnimateChest. That coroutine writes the amount into four digit sprites, plays a
 * jiggle with a trumpet, swaps in the open sprite and sprays coins. It then fades the chest and
 * the digits and destroys the object. CalcDisplayNumbers and SetVars share numSet and minusNum:
 * the field initializers prepare them for the first digit walk, and SetVars resets them after each
 * walk.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Chest : MonoBehaviour {


    public Sprite chest_Open;
    public Sprite num_0, num_1, num_2, num_3, num_4, num_5, num_6, num_7, num_8, num_9;
    Slot_Type_SetUp_Control.Slot_Type_SetUp slotTypeSetUp;
    GameObject coin, ammHolder;
    SpriteRenderer shine, spriteRend;
    SpriteRenderer[] spriteRendArr = new SpriteRenderer[4];
    Animation thisAnim;
    int minusNum = 1, numSet;
    AudioSource sound;



    void Start () {
		
	}



    /// <summary>
    /// Must be called first, because it caches every reference the coroutine uses. spriteRendArr
    /// runs from the thousands image Num_3 to the units image Num_0.
    /// </summary>
    public void StartUp(int coinTotal, int amm) {
        slotTypeSetUp = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp_Control.Slot_Type_SetUp>();
        spriteRend = transform.Find("Chest_Img").GetComponent<SpriteRenderer>();
        shine = transform.Find("Shine").GetComponent<SpriteRenderer>();
        thisAnim = GetComponent<Animation>();
        ammHolder = transform.Find("AmmHolder").gameObject;
        coin = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp_Control.Slot_Type_SetUp>().coin;
        sound = GetComponent<AudioSource>();

        spriteRendArr[0] = ammHolder.transform.Find("Num_3").GetComponent<SpriteRenderer>();
        spriteRendArr[1] = ammHolder.transform.Find("Num_2").GetComponent<SpriteRenderer>();
        spriteRendArr[2] = ammHolder.transform.Find("Num_1").GetComponent<SpriteRenderer>();
        spriteRendArr[3] = ammHolder.transform.Find("Num_0").GetComponent<SpriteRenderer>();

        transform.localScale = new Vector3(0, 0, 0);
        StartCoroutine(AnimateChest(coinTotal, amm));
    }



    IEnumerator AnimateChest(int coinTotal, int amm) {
        // CalcDisplayNumbers only sets sprites and SetVars only moves and hides images, so calling
        // them in this order still gives the right display.
        CalcDisplayNumbers(amm);
        SetVars(amm);

        thisAnim.Play("ChestJiggle");
        if (PlayerPrefs.GetInt("Sound") == 0) {
            sound.clip = slotTypeSetUp.trumpet;
            sound.Play();
        }
        // Waits for the full length of the jiggle clip before the chest opens.
        yield return new WaitForSeconds(thisAnim["ChestJiggle"].length);

        spriteRend.sprite = chest_Open;
        shine.gameObject.SetActive(true);
        ammHolder.SetActive(true);

        yield return new WaitForSeconds(0.25f);

        if (PlayerPrefs.GetInt("Sound") == 0) {
            sound.clip = slotTypeSetUp.coinDrop;
            sound.Play();
        }

        for (int i = 0; i < coinTotal; i++) {
            GameObject newCoin = (GameObject)Instantiate(coin, transform.position, coin.transform.rotation);

            // These int locals hide the num_0 and num_1 sprite fields inside the loop.
            // Random.Range on ints excludes the upper bound, so the sideways force is -3000 to
            // 2999 and the upward force is 7000 to 8999, with one coin every 0.1 seconds.
            int num_0 = Random.Range(-3000, 3000);
            int num_1 = Random.Range(7000, 9000);
            newCoin.GetComponent<Rigidbody>().AddForce(num_0, num_1, 0);

            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.5f);

        // The chest and shine fade in steps of 0.05, about 20 steps of at least 0.01 seconds or
        // one frame. The float steps can stop just above 0, so the chest alpha is then set to 0
        // outright.
        for (float transp = 1; transp > 0; transp -= 0.05f) {
            spriteRend.color = new Color(255, 255, 255, transp);
            shine.color = new Color(255, 255, 255, transp);
            yield return new WaitForSeconds(0.01f);
        }
        spriteRend.color = new Color(255, 255, 255, 0f);

        // The digits fade in larger steps of 0.1, and then the whole chest object is destroyed.
        for (float transp = 1; transp > 0; transp -= 0.1f) {
            ammHolder.transform.Find("Num_0").GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, transp);
            ammHolder.transform.Find("Num_1").GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, transp);
            ammHolder.transform.Find("Num_2").GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, transp);
            ammHolder.transform.Find("Num_3").GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, transp);
            yield return new WaitForSeconds(0.01f);
        }

        Destroy(gameObject);
    }



    /// <summary>
    /// This version keeps recursing until all four places are set, even when the remainder is 0, so
    /// the lower places get num_0 explicitly. For example, 47 gives 0 and 0 in the first two
    /// places. The tens place gives 4 because 47 is at least 40, leaving 7, and the units place
    /// gives 7.
    /// </summary>
    void CalcDisplayNumbers(int amm) {
        SpriteRenderer tmpSprRend = null;

        while (numSet < spriteRendArr.Length) {
            tmpSprRend = spriteRendArr[numSet];
            break;
        }

        if (amm >= 9000 / minusNum) {
            tmpSprRend.sprite = num_9;
            amm = amm - (9000 / minusNum);
        }
        else if (amm >= 8000 / minusNum) {
            tmpSprRend.sprite = num_8;
            amm = amm - (8000 / minusNum);
        }         
        else if (amm >= 7000 / minusNum) {
            tmpSprRend.sprite = num_7;
            amm = amm - (7000 / minusNum);
        }
        else if (amm >= 6000 / minusNum) {
            tmpSprRend.sprite = num_6;
            amm = amm - (6000 / minusNum);
        }
        else if (amm >= 5000 / minusNum) {
            tmpSprRend.sprite = num_5;
            amm = amm - (5000 / minusNum);
        }
        else if (amm >= 4000 / minusNum) {
            tmpSprRend.sprite = num_4;
            amm = amm - (4000 / minusNum);
        }
        else if (amm >= 3000 / minusNum) {
            tmpSprRend.sprite = num_3;
            amm = amm - (3000 / minusNum);
        }
        else if (amm >= 2000 / minusNum) {
            tmpSprRend.sprite = num_2;
            amm = amm - (2000 / minusNum);
        }
        else if (amm >= 1000 / minusNum) {
            tmpSprRend.sprite = num_1;
            amm = amm - (1000 / minusNum);
        }
        else { tmpSprRend.sprite = num_0; }

        if (numSet < spriteRendArr.Length - 1) {
            numSet++;
            minusNum *= 10;

            CalcDisplayNumbers(amm);
        }
    }



    /// <summary>
    /// Unlike the bonus version, this sets no sprites and hides no comma. Amounts of 1000 or more
    /// keep the prefab positions.
    /// </summary>
    void SetVars(int amm) {
        // Runs after this amount's digit walk, so these resets prepare the next CalcDisplayNumbers
        // call.
        numSet = 0;
        minusNum = 1;

        // These GameObject locals hide the sprite fields of the same names.
        GameObject num_0 = ammHolder.transform.Find("Num_0").gameObject;
        GameObject num_1 = ammHolder.transform.Find("Num_1").gameObject;
        GameObject num_2 = ammHolder.transform.Find("Num_2").gameObject;
        GameObject num_3 = ammHolder.transform.Find("Num_3").gameObject;

        if (amm < 10) {
            num_0.gameObject.transform.localPosition = new Vector3(0, 0, 0);
            num_1.gameObject.SetActive(false);
            num_2.gameObject.SetActive(false);
            num_3.gameObject.SetActive(false);
        }
        else if (amm < 100) {
            num_3.gameObject.SetActive(false);
            num_2.gameObject.SetActive(false);
            num_1.gameObject.transform.localPosition = new Vector3(-0.23f, 0, 0);
            num_0.gameObject.transform.localPosition = new Vector3(0.23f, 0, 0);
        }

        else if(amm<1000) {
            num_3.gameObject.SetActive(false);
            num_2.gameObject.transform.localPosition = new Vector3(-0.42f, 0, 0);
            num_1.gameObject.transform.localPosition = new Vector3(0, 0, 0);
            num_0.gameObject.transform.localPosition = new Vector3(0.429f, 0, 0);
        }
    }

}
