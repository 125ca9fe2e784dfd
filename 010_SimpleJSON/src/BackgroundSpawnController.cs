/*
 * Spawns decorative sprites that drift across a band at the top of the screen while the camera is
 * in the game position. The band's corners come from the main camera and are recomputed on
 * resolution changes. The controller keeps SpawnObjectVisibleAmount sprites alive by replacing
 * those whose move has ended. Fades and movement are scheduled through EnumeratorManager, whose
 * callbacks drive the cull-and-refill cycle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundSpawnController : MonoBehaviour
{
    public SpawnSide SpawnSide;

    //Various spawnable objects
    [Header("SpawnObject")]
    public GameObject SpawnObject;
    public float SpawnObjectMaxSpeed;
    public float SpawnObjectMinSpeed;
    public float SpawnObjectMaxSize;
    public float SpawnObjectMinSize;
    public Transform SpawnObjectHolder;

    public float TopPadding = 0f;
    public float Height = 2.5f;
    public bool ShowBackgroundMarkers = false;
    public int SpawnObjectVisibleAmount = 5;

    public List<SpriteRenderer> SpawnObjectsList = new List<SpriteRenderer>();

    private Vector2 topLeft;
    private Vector2 topRight;
    private Vector2 bottomLeft;
    private Vector2 bottomRight;

    private void Start()
    {
        // Until ConfigurePositions runs, either from this handler or an outside call, the corners
        // keep their default value of zero.
        DeviceChange.OnResolutionChange += MyResolutionChangeCode; // std += operator now accepts my method
    }

    // My method for resolution change
    private void MyResolutionChangeCode(Vector2 resolution)
    {
        //Assign the positions of our markers, from these we calculate the bounds each
        //window resize/spawn attempts (This isn't perfect, it might miss some corners
        //if there is a drastic camera orthographic angle)
        ConfigurePositions();
    }

    /// <summary>
    /// Lowers the screen's top edge in world space by TopPadding, and the band spans Height below
    /// that. If the top edge is at y=5, with TopPadding 0.5 and Height 2.5, the band runs from
    /// y=4.5 down to 2.0.
    /// </summary>
    public void ConfigurePositions()
    {
        topLeft = Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height));
        topLeft.y -= TopPadding;
        topRight = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
        topRight.y -= TopPadding;
        bottomLeft = topLeft - new Vector2(0, Height);
        bottomRight = topRight - new Vector2(0, Height);
    }

    public void Show()
    {
        // Spawns only the shortfall: with 5 wanted and 2 present it spawns 3. A zero or negative
        // amount spawns nothing. The sprites are scattered across the width rather than entering
        // from a side.
        SpawnObjects(SpawnObjectVisibleAmount - SpawnObjectsList.Count, false, 0.1f);
    }

    public void Hide()
    {
        // Each sprite fades to invisible and HideDone destroys it. The list is cleared at once, so
        // a later Show counts from zero even while the old sprites are still fading.
        for (int i = 0; i < SpawnObjectsList.Count; i++)
            EnumeratorManager.instance.AddColorSpriteRenderer(SpawnObjectsList[i], null, Common.Invisible, 1f, false, false, true, HideDone);

        SpawnObjectsList.Clear();
    }

    private void HideDone(object obj)
    {
        SpriteRenderer tempSprite = (SpriteRenderer)obj;
        // Stops any pending colour or move work on the sprite and its transform, so nothing
        // touches it after Destroy.
        EnumeratorManager.instance.StopEnumsOnObject(tempSprite);
        EnumeratorManager.instance.StopEnumsOnObject(tempSprite.transform);
        Destroy(tempSprite.gameObject);
    }

    private void OnDrawGizmos()
    {
        if (ShowBackgroundMarkers)
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireSphere(topLeft, 0.25f);
            Gizmos.DrawWireSphere(topRight, 0.25f);
            Gizmos.DrawWireSphere(bottomLeft, 0.25f);
            Gizmos.DrawWireSphere(bottomRight, 0.25f);
        }
    }

    /// <summary>
    /// Runs as the move-done callback for each sprite. It removes every inactive sprite, and the
    /// i-- makes the loop recheck the index after RemoveAt. It then refills from the spawn side.
    /// </summary>
    private void SpawnObjectMoveDone(object obj)
    {
        //Cull any objects no longer active
        for (int i = 0; i < SpawnObjectsList.Count; i++)
        {
            if (!SpawnObjectsList[i].gameObject.activeInHierarchy)
            {
                EnumeratorManager.instance.StopEnumsOnObject(SpawnObjectsList[i]);
                Destroy(SpawnObjectsList[i].gameObject);
                SpawnObjectsList.RemoveAt(i);
                i--;
            }
        }
        //Repopulate (suboptimal, we're recreating them each cull)
        SpawnObjects(SpawnObjectVisibleAmount - SpawnObjectsList.Count, true, 0f);
    }

    //This re/populates objects
    private void SpawnObjects(int amount, bool fromSide = true, float wait = 0f)
    {
        // Outside the game camera position nothing is spawned, so culled sprites are not replaced
        // there.
        if (GameController.instance.CameraPosition != Common.CameraPosition.Game) return;

        for (int i = 0; i < amount; i++)
        {
            float size = Common.RandomBetween(SpawnObjectMinSize, SpawnObjectMaxSize);
            // Side spawns start at the edge named by SpawnSide. The height is random within the
            // band.
            float x = SpawnSide == SpawnSide.Left ? topLeft.x : topRight.x;
            if (!fromSide)
                x = Common.RandomBetween(topLeft.x, topRight.x);
            float y = Common.RandomBetween(topLeft.y, bottomLeft.y);
            float speed = Common.RandomBetween((float)SpawnObjectMinSpeed, (float)SpawnObjectMaxSpeed);

            GameObject tempObject = Instantiate(SpawnObject, new Vector2(x, y), Quaternion.identity);
            SpriteRenderer tempSprite = tempObject.GetComponent<SpriteRenderer>();
            EnumeratorManager.instance.AddColorSpriteRenderer(tempSprite, null, Common.Visible, 1f, false, false); //Visibility will cull our spawned objects

            tempObject.transform.localScale = new Vector3(size, size, size);

            if (wait != 0f)
                EnumeratorManager.instance.AddWaitBeforeExecute(wait);

            Renderer renderer = tempObject.GetComponent<Renderer>();
            // The move continues while the renderer is visible to any camera, then calls
            // SpawnObjectMoveDone.
            EnumeratorManager.instance.AddMoveTransformWhile(tempObject.transform, () => renderer.isVisible, new Vector3(speed, 0, 0), true, SpawnObjectMoveDone);
            tempObject.transform.parent = SpawnObjectHolder;

            SpawnObjectsList.Add(tempSprite);
        }
    }
}
