/*
 * Shows one reel symbol and holds its number, place on the reel and win state. Start finds the
 * set-up object, the sprite renderer and the particle child, then picks a random symbol. SetSymbol
 * maps a number from 0 to 15 to one of sixteen sprites and marks number 14 as the scatter.
 * AnimateSymbol, SetSymbolAsInactive and ResetSymbols switch the symbol between highlighted,
 * greyed and cleared looks, with particles shown only while the "Effects" setting is 0.
 */
using UnityEngine;
using Symbol_Control;
using Slot_Type_SetUp_Control;

// This script assigns the sprite to the symbol
// Attached to each Symbol instance

namespace Symbol_Control
{
    public class Symbol : MonoBehaviour
    {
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
        [HideInInspector]
        public int isSymNum; // holds the image value  
        public int reelID;
        public int positionOnReel;
        public int[] payLines; // holds all the pay lines the symbol may be on. 
        private Slot_Type_SetUp slotSetUp;
        private SpriteRenderer spriteRend;
        private ParticleSystem particles;

        [HideInInspector]
        public bool isActive;
        [HideInInspector]
        public bool canCoin;
        [HideInInspector]
        public bool isScatter;

        void Start()
        {
            slotSetUp = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp>();
            spriteRend = transform.Find("Symbol_Img").GetComponent<SpriteRenderer>();
            particles = transform.Find("Particle System").GetComponent<ParticleSystem>();
            RandomSymbol();
        }

        public void RandomSymbol() // Assings a random symbol from the value.
        {
            // The int overload of Random.Range leaves out its upper bound, so this picks from 0 to
            // totNumOfSymbolItems inclusive; a count of 9 gives ten possible symbols, 0 to 9.
            int symbNum = Random.Range(0, slotSetUp.totNumOfSymbolItems + 1);
            SetSymbol(symbNum);
        }

        public void SetSymbol(int symNum) // Assigns the correct image, accoriding to the value
        {
            // A number outside 0 to 15 matches no case and leaves both sprite and number
            // unchanged.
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
            // Clears isScatter left over from an earlier 14 once the symbol has become something
            // else.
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
            spriteRend.color = new Color32(255, 255, 255, 255); // All non-roting symbols should be white.
            isActive = true;
            // Highlighting happens whatever the setting; only the particles depend on "Effects"
            // being 0.
            if (PlayerPrefs.GetInt("Effects") == 0)
            {
                particles.gameObject.SetActive(true);
            }
        }

        public void SetSymbolAsInactive()
        {
            // A greyed symbol keeps its isActive flag; only ResetSymbols clears it.
            spriteRend.color = new Color32(70, 70, 70, 255); // Inactive symbols hould be greyed out.
            transform.localScale = new Vector3(1f, 1f, 1f);
            particles.gameObject.SetActive(false);
        }

        public void ResetSymbols()
        {
            // -1 matches no symbol number, so a reset symbol has no valid number until SetSymbol
            // or RandomSymbol runs again.
            isSymNum = -1;
            spriteRend.color = new Color32(255, 255, 255, 255);
            isScatter = false;
            isActive = false;
            transform.localScale = new Vector3(1f, 1f, 1f);
            particles.gameObject.SetActive(false);
        }
    }
}
