/*
 * Swings the attached SpriteRenderer's color from the color it has at Start to toColor and back in
 * a coroutine, repeating while run is true. Run starts this only when run and pulseColor are both
 * set, and RunOnce forces a single cycle. With pulseSpeed 2, each leg takes about half a second.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (SpriteRenderer))]
public class SpritePulse : MonoBehaviour {

    private SpriteRenderer sprite;

    public bool pulseColor;
    private Color fromColor;
    public Color toColor;

    public bool run=false;
    public float pulseSpeed=1.0f;
    public bool upPulsePause=true;
    public bool downPulsePause=true;
    public float pulsePause=0.5f;
    
    bool runOnce = false;
    bool pulsing = false;
    
    void Start(){
        sprite = GetComponent<SpriteRenderer>();
        fromColor = sprite.color;
        Run();
    }
    
    public void Run(){
        if(run){
            runOnce = false;
            if(pulseColor){
                StartCoroutine(pulseColorEnum());
            }
        }
    }

    public void RunOnce(){
        runOnce = true;
        run = true;
        if(pulseColor){
            StartCoroutine(pulseColorEnum());
        }
    }
    
    IEnumerator pulseColorEnum(){
        // Only one loop runs at a time. A second start while pulsing exits at once, so RunOnce
        // then just makes the active loop stop after its current cycle.
        if(!pulsing){
            pulsing = true;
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
                
                // Color.Lerp clamps pulse at 1, so the color lands exactly on the target and the
                // loop ends; a pulseSpeed of 0 or less never gets there.
                while(sprite.color !=to){
                    pulse += Time.deltaTime*pulseSpeed;
                    sprite.color = Color.Lerp(from, to, pulse);
                    yield return new WaitForFixedUpdate();
                }
                
                
                if(downPulsePause){
                    yield return new WaitForSeconds(pulsePause);
                }
                
                pulse = 0;
                from = toColor;
                to = fromColor;
                
                while(sprite.color !=to){
                    pulse += Time.deltaTime*pulseSpeed;
                    sprite.color = Color.Lerp(from, to, pulse);
                    yield return new WaitForFixedUpdate();
                }
                
                if(runOnce){
                    runOnce = false;
                    run = false;
                }
            }
            pulsing = false;
        }
        yield return null;
    }

}
