/*
 * Shows one reel symbol as a sprite picked by number from sixteen inspector sprites and drives its
 * highlight state during result display. Start finds the SlotGameEngine and Slot_Type_SetUp scene
 * objects and the child renderer, then assigns a random symbol. SetSymbol records the number and
 * the scatter flag. AnimateSymbol plays a bounce for numbers below 14, or hides the sprite and
 * spawns an animated child for 14 and 15. SetSymbolAsInactive and ResetSymbols remove that child.
 * Alpha 1 marks a lit symbol and alpha 0.35 a dimmed one.
 */
using UnityEngine;
using SlotEngineControl;
using Slot_Type_SetUp_Control;

namespace Symbol_Control
{
    public class Symbol : MonoBehaviour
    {

        /// <summary>
        /// SetSymbol maps symbol number n to sprite sym_n for n from 0 to 15.
        /// </summary>
        [Header("Symbol Images")]

        public Sprite sym_0;
        public Sprite sym_1;
        public Sprite sym_2;
        public Sprite sym_3;
        public Sprite sym_4;
        public Sprite sym_5;
        public Sprite sym_6;
        public Sprite sym_7;
        public Sprite sym_8;
        public Sprite sym_9;
        public Sprite sym_10;
        public Sprite sym_11;
        public Sprite sym_12;
        public Sprite sym_13;
        public Sprite sym_14;
        public Sprite sym_15;

        SlotGameEngine slotCont;
        Slot_Type_SetUp slotSetUp;

        SpriteRenderer spriteRend;

        Animation anim;

        private GameObject particleHome;

        /// <summary>
        /// ResetSymbols sets this to -1, which matches no case until SetSymbol runs again.
        /// </summary>
        [HideInInspector]
        public int isSymNum;

        public int reelID;
        public int positionOnReel;

        public int[] payLines;

        GameObject animateSym;

        private float fadeCol = 1.0f;
        [HideInInspector]
        public bool isActive;

        [HideInInspector]
        public bool canCoin;

        [HideInInspector]
        public bool isScatter;

        void Start()
        {
            // Both lookups need scene objects with exactly these names. Otherwise Find returns
            // null and the GetComponent call throws.
            slotCont = GameObject.Find("SlotGameEngine").GetComponent<SlotGameEngine>();
            slotSetUp = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp>();

            spriteRend = transform.Find("Symbol_Img").GetComponent<SpriteRenderer>();

            anim = GetComponent<Animation>();

            RandomSymbol();
        }

        public void RandomSymbol()
        {
            // The int overload of Random.Range excludes its max, so this picks from 5 to
            // totNumOfSymbolItems inclusive. With a total of 15, the result is 5–15, and symbols
            // 0–4 never come up at random.
            int i = Random.Range(5, slotSetUp.totNumOfSymbolItems + 1);
            SetSymbol(i);
        }

        public void SetSymbol(int symNum)
        {
            // A number outside 0–15 matches no case and leaves the sprite and isSymNum unchanged.
            switch (symNum)
            {
                case 0:
                    spriteRend.sprite = sym_0;
                    isSymNum = 0;
                    break;
                case 1:
                    spriteRend.sprite = sym_1;
                    isSymNum = 1;
                    break;
                case 2:
                    spriteRend.sprite = sym_2;
                    isSymNum = 2;
                    break;
                case 3:
                    spriteRend.sprite = sym_3;
                    isSymNum = 3;
                    break;
                case 4:
                    spriteRend.sprite = sym_4;
                    isSymNum = 4;
                    break;
                case 5:
                    spriteRend.sprite = sym_5;
                    isSymNum = 5;
                    break;
                case 6:
                    spriteRend.sprite = sym_6;
                    isSymNum = 6;
                    break;
                case 7:
                    spriteRend.sprite = sym_7;
                    isSymNum = 7;
                    break;
                case 8:
                    spriteRend.sprite = sym_8;
                    isSymNum = 8;
                    break;
                case 9:
                    spriteRend.sprite = sym_9;
                    isSymNum = 9;
                    break;
                case 10:
                    spriteRend.sprite = sym_10;
                    isSymNum = 10;
                    break;
                case 11:
                    spriteRend.sprite = sym_11;
                    isSymNum = 11;
                    break;
                case 12:
                    spriteRend.sprite = sym_12;
                    isSymNum = 12;
                    break;
                case 13:
                    spriteRend.sprite = sym_13;
                    isSymNum = 13;
                    break;
                case 14:
                    spriteRend.sprite = sym_14;
                    isSymNum = 14;
                    isScatter = true;
                    break;
                case 15:
                    spriteRend.sprite = sym_15;
                    isSymNum = 15;
                    break;
            }

            // isScatter is only ever raised in case 14, so it is cleared here for any other number
            // in case a previous symbol set it.
            RecheckIfScatter();
        }

        void RecheckIfScatter()
        {
            if (isSymNum != 14)
            {
                isScatter = false;
            }
        }

        public void AnimateSymbol()
        {

            FadeTo(true);
            isActive = true;

            if (PlayerPrefs.GetInt("Effects") == 0)
            {
            }
            else
            {
            }


            // Numbers 14 and 15 get a spawned animation instead of the bounce. The animateSym null
            // check stops repeated calls from spawning duplicates.
            if (isSymNum < 14)
            {
                anim.Play("SymbolBounce");
            }
            else
            {
                if (animateSym == null)
                {
                    if (isSymNum == 15)
                    {

                        // Alpha 0 hides the static sprite so only the animated copy shows. The
                        // copy is then nudged down 0.4 in local y.
                        spriteRend.color = new Color(1, 1, 1, 0);
                        animateSym =
                            Instantiate(slotSetUp.wildAnimated, transform.position,
                                slotSetUp.wildAnimated.transform.rotation) as GameObject;
                        // Parenting makes the copy follow the symbol and lets it be found and
                        // destroyed on deactivation or reset.
                        animateSym.transform.parent = transform;
                        animateSym.transform.localPosition =
                            new Vector3(animateSym.transform.localPosition.x, animateSym.transform.localPosition.y - 0.4F,
                                animateSym.transform.localPosition.z);

                        
                    }
                    else if (isSymNum == 14)
                    {

                        // As with the wild, the static sprite is hidden, but the scatter copy is
                        // nudged up 0.05 instead.
                        spriteRend.color = new Color(1, 1, 1, 0);
                        animateSym =
                            Instantiate(slotSetUp.scatterAnimated, transform.position,
                                slotSetUp.scatterAnimated.transform.rotation) as GameObject;
                        animateSym.transform.parent = transform;
                        animateSym.transform.localPosition =
                            new Vector3(animateSym.transform.localPosition.x, animateSym.transform.localPosition.y + 0.05F,
                                animateSym.transform.localPosition.z);
                    }
                }
            }
        }
        public void SetParticlesOff()
        {
        }

        public void SetSymbolAsInactive()
        {
            // Stopping the animation leaves transforms at their current values, so the scale is
            // reset to undo a bounce stopped midway.
            anim.Stop();

            transform.localScale = new Vector3(1, 1, 1);

            if (isSymNum == 15 || isSymNum == 14)
            {
                if (animateSym != null)
                {
                    // Opacity is restored here, but the FadeTo(false) at the end leaves the symbol
                    // at 0.35 alpha.
                    spriteRend.color = new Color(1, 1, 1, 1);
                    Destroy(animateSym.gameObject);
                    animateSym = null;
                }
            }

            FadeTo(false);
        }

        public void FadeTo(bool fadeInOrOut)
        {
            if (fadeInOrOut)
            {
                spriteRend.color = new Color(1, 1, 1, 1);
            }
            else
            {
                spriteRend.color = new Color(1, 1, 1, 0.35f);
            }
        }

        /// <summary>
        /// Sets the same two colours as FadeTo, with true for opaque and false for 0.35 alpha.
        /// </summary>
        public void SetSymCol(bool inOrOut)
        {
            if (inOrOut) //fade in
            {
                spriteRend.color = new Color(1, 1, 1, 1);
            }
            else //fade out
            {
                spriteRend.color = new Color(1, 1, 1, 0.35f);
            }
        }

        public void ResetSymbols()
        {
            FadeTo(true);
            isScatter = false;
            isActive = false;
            anim.Stop();

            transform.localScale = new Vector3(1, 1, 1);

            // This runs before isSymNum is set to -1, because the check needs the old number to
            // find and destroy the animated copy.
            if (isSymNum == 15 || isSymNum == 14)
            {
                if (animateSym != null)
                {
                    spriteRend.color = new Color(1, 1, 1, 1);
                    Destroy(animateSym.gameObject);
                    animateSym = null;
                }
            }

            isSymNum = -1;
        }
    }
}
