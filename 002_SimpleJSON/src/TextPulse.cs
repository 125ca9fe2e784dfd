/*
 * Swings the attached Text's color from fromColor to toColor and back in a coroutine, repeating
 * while run is true, with optional pauses before each leg. Run and RunOnce first stop any running
 * pulse, so each call restarts the cycle from fromColor rather than stacking loops. RunOnce ends
 * the pulse after one full cycle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent (typeof (Text))]
public class TextPulse : MonoBehaviour {

    private Text text;

    public bool pulseColor;
    public Color fromColor;
    public Color toColor;

    public bool run=false;
    public float pulseSpeed=1.0f;
    public bool upPulsePause=true;
    public bool downPulsePause=true;
    public float pulsePause=0.5f;
    
    bool runOnce = false;
    
    void Start(){
        text = GetComponent<Text>();
       Run();
    }
    
    /// <summary>
    /// Fetches the Text itself and forces run on, so it works even if called before Start has
    /// cached the component.
    /// </summary>
    public void RunOverride(){
		text = GetComponent<Text>();
		  run = true;
		  Run();
    }

    public void Run(){
        if(run){
            runOnce = false;
            if(pulseColor){
                StopAllCoroutines();
                StartCoroutine(pulseColorEnum());
            }
        }
    }

    public void RunOnce(){
        runOnce = true;
        run = true;
        if(pulseColor){
            StopAllCoroutines();
            StartCoroutine(pulseColorEnum());
        }
    }
    
    IEnumerator pulseColorEnum(){
        float pulse = 0.0f;
        Color from = fromColor;
        Color to = toColor;
        while(run){
            pulse = 0;
            from = fromColor;
            to = toColor;
            
            if(upPulsePause){
                yield return new WaitForSeconds(pulsePause);
            }
            
            // Counts pulse up to 1 instead of comparing colors; the last step usually overshoots,
            // and Color.Lerp clamps it so the color ends exactly on the target.
            while(pulse < 1.0f){
                pulse += Time.deltaTime*pulseSpeed;
                text.color = Color.Lerp(from, to, pulse);
                yield return new WaitForFixedUpdate();
            }
            
            
            if(downPulsePause){
                yield return new WaitForSeconds(pulsePause);
            }
            
            pulse = 0;
            from = toColor;
            to = fromColor;
            
            while(pulse < 1.0f){
                pulse += Time.deltaTime*pulseSpeed;
                text.color = Color.Lerp(from, to, pulse);
                yield return new WaitForFixedUpdate();
            }
            
            if(runOnce){
                runOnce = false;
                run = false;
            }
        }
        yield return null;
    }

}
