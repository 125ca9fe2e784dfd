/*
 * Shows a timed win banner: ShowBigWin plays the sound, places and activates the target, fills in
 * the amount and header, and starts a scale pulse. Update hides the banner once ShowLength seconds
 * have passed, and StopBigWin hides it at once. The pulse is two manager steps chained by
 * callback: the text grows to double scale over a quarter of ShowLength, then ScaleBack shrinks it
 * to the stored scale over another quarter.
 */
using UnityEngine;
using UnityEngine.UI;

public class BigWinScript : MonoBehaviour
{
    public static BigWinScript Instance;
    public double BigWinThreshold;
    public GameObject TargetObj;
    public Text BigWinTextObj;
    public Text BigWinHeader;
    public float ShowLength;
    float ElapsedTime;
    bool Displaying;
    Vector3 scaleStore;
    

    public void ShowBigWin(Vector3 loc, double val, string header)
    {
        SoundController.Instance.PlayBigWin();
        Displaying = true;
        ElapsedTime = 0;
        TargetObj.transform.position = loc;
        TargetObj.SetActive(true);
        Vector3 toScale = new Vector3(BigWinTextObj.transform.localScale.x, BigWinTextObj.transform.localScale.y, BigWinTextObj.transform.localScale.z);
        // Stored so ScaleBack can return to the scale held before the pulse. With ShowLength 4,
        // growing and shrinking take 1 second each and the banner hides at 4 seconds.
        scaleStore = toScale;
        EnumeratorManager.instance.AddScaleTransform(BigWinTextObj.transform, toScale, toScale *2, ShowLength/4,false, true,true, ScaleBack);
        BigWinTextObj.text = val.ToString("F2");
        BigWinHeader.text = header;
    }

    public void ScaleBack(object sender)
    {
        EnumeratorManager.instance.AddScaleTransform(BigWinTextObj.transform, toScale: scaleStore, callback: null, time: ShowLength / 4);
    }

	// Use this for initialization
	void Start ()
    {
        Instance = this;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Displaying)
        {
            ElapsedTime += Time.deltaTime;
            if(ElapsedTime >= ShowLength)
            {
                TargetObj.SetActive(false);
                Displaying = false;
            }
        }
	}

    public void StopBigWin()
    {
        AdController.BigWin();
        TargetObj.SetActive(false);
        Displaying = false;
    }
}
