/*
 * Moves the object holding the main camera between a wide view and a close-up, one fixed step per
 * frame. Public flags drive it: isClicking enables motion, camUpOrDown picks approaching (true) or
 * backing out (false), and isRightOrLeft picks the side from which x eases back to 0. Position is
 * kept in xPos, yPos and zPos and orthographic size in camOrthoSize; each is stepped toward a
 * limit, clamped, and written to the transform every frame. Backing out clears isClicking once
 * height and depth reach their limits.
 */
using UnityEngine;

public class CamHolderControl : MonoBehaviour
{
    Transform touchBox;

    Camera cam;

    public bool isClicking;
    public bool camUpOrDown;

    float xPos;
    float yPos;
    float zPos;

    /// <summary>
    /// Starts at 4.18, the wide size, and moves by 0.22 per frame between 2 and 4.18.
    /// </summary>
    float camOrthoSize;

    /// <summary>
    /// Target x for the approach, chosen from the touch box's x in three bands.
    /// </summary>
    float moveToXPos;

    /// <summary>
    /// Set once the first approach reaches its depth; after that, depth moves by 0.1 instead of the
    /// larger step. Backing out clears it.
    /// </summary>
    bool onFloor;
    /// <summary>
    /// Records which depth band the approach last used, so backing out retreats with the matching
    /// step: 0.95 if true, 0.7 if false.
    /// </summary>
    bool topOrBotArea;
    /// <summary>
    /// Keeps the orthographic size easing back to 4.18 after isClicking drops, and is cleared once
    /// it gets there.
    /// </summary>
    bool hasClicked;

    public bool isRightOrLeft;
    
    // Use this for initialization
    void Start() 
    {
        // Must match the wide limit used below, since the camera's size is only written after a
        // click.
        camOrthoSize = 4.18f;

        touchBox = GameObject.Find("TouchBox").transform;
        cam = transform.Find("Main Camera").GetComponent<Camera>();

        // The starting position is read only once; both branches of Update write the transform
        // from these fields every frame, so any other movement of this object is overwritten.
        xPos = gameObject.transform.position.x;
        yPos = gameObject.transform.position.y;
        zPos = gameObject.transform.position.z;
    }

    // Update is called once per frame
    void Update()
    {
        if (isClicking)
        {
            hasClicked = true;

            if (camUpOrDown)
            {
                //--------------UP--------------
                if (yPos > 9f)
                {
                    yPos -= 0.9f;
                }
                else
                {
                    yPos = 9f;
                }

                //Camera Size
                if(camOrthoSize > 2f)
                {
                    camOrthoSize -= 0.22f;
                }
                else
                {
                    camOrthoSize = 2f;
                }

                // A touch box z below -5.5 selects the deep target of -13.5, stepped by 0.7;
                // otherwise the target is -11, stepped by 0.95. Once onFloor is set, later frames
                // move by only 0.1.
                if (touchBox.transform.position.z < -5.5f)
                {
                    if (!onFloor)
                    {
                        if (zPos < -13.5f)
                        {
                            topOrBotArea = false;
                            zPos += 0.7f; 
                        }
                        else
                        {
                            onFloor = true;
                            zPos = -13.5f;
                        }
                    }
                    else
                    {
                        if (zPos > -13.5f)
                        {
                            topOrBotArea = false;
                            zPos -= 0.1f;
                        }
                        else
                        {
                            zPos = -13.5f;
                        }
                    }
                }
                else
                {
                    if (!onFloor)
                    {
                        if (zPos < -11f)
                        {
                            topOrBotArea = true; 
                            zPos += 0.95f;
                        }
                        else
                        {
                            onFloor = true;
                            zPos = -11f;
                        }
                    }
                    else
                    {
                        if (zPos < -11f)
                        {
                            topOrBotArea = true; 
                            zPos += 0.1f;
                        }
                        else
                        {
                            zPos = -11f;
                        }
                    }
                }

                // A touch box x above -9 and up to -1.5 aims at -3, between -1.5 and 1.5 at 0, and
                // from 1.5 to below 9 at 3; outside those bands the previous target stays.
                if (touchBox.transform.position.x > -9f && touchBox.transform.position.x <= -1.5f)
                {
                    moveToXPos = -3f;
                }
                else if (touchBox.transform.position.x > -1.5f && touchBox.transform.position.x < 1.5f)
                {
                    moveToXPos = 0f;
                }
                else if (touchBox.transform.position.x >= 1.5f && touchBox.transform.position.x < 9f)
                {
                    moveToXPos = 3f;
                }

                // Stepping stops within 0.1 of the target, so x settles near the target but not
                // always exactly on it.
                if (xPos < moveToXPos - 0.1f)
                {
                    xPos += 0.1f;
                }
                else if (xPos > moveToXPos + 0.1f)
                {
                    xPos -= 0.1f;
                }
            }
            else
            {
                //--------------DOWN--------------
                onFloor = false;

                //Up/Down
                if (yPos < 16.72f)
                {
                    yPos += 0.9f;
                }
                else
                {
                    yPos = 16.72f;
                }

                //Camera Size
                if (camOrthoSize < 4.18f)
                {
                    camOrthoSize += 0.22f;
                }
                else
                {
                    camOrthoSize = 4.18f;
                }

                //Forward/Backward
                if (zPos > -18.96f)
                {
                    if (!topOrBotArea)
                    {
                        zPos -= 0.7f;
                    }
                    else
                    {
                        zPos -= 0.95f;
                    }
                }
                else
                {
                    zPos = -18.96f;
                }

                // The exact float comparison can succeed because both values are assigned these
                // exact constants by their clamps.
                if(yPos == 16.72f && zPos == -18.96f)
                {
                    isClicking = false;
                }

                //Right/Left
                if (!isRightOrLeft)
                {
                    if (xPos > 0f)
                    {
                        xPos -= 0.1f;
                    }
                    else
                    {
                        xPos = 0f;
                    }
                }
                else
                {
                    if(xPos < 0f)
                    {
                        xPos += 0.1f;
                    }
                    else
                    {
                        xPos = 0f;
                    }
                }
            }

            gameObject.transform.position = new Vector3(xPos, yPos, zPos);

            cam.orthographicSize = camOrthoSize;
        }
        else
        {
            // After release, only the size and x keep moving; height and depth stay where they
            // were.
            if (hasClicked)
            {
                //Camera Size
                if (camOrthoSize < 4.18f)
                {
                    camOrthoSize += 0.22f;
                }
                else
                {
                    camOrthoSize = 4.18f;
                    hasClicked = false;
                }
            }

            if (!isRightOrLeft)
            {
                if (xPos > 0f)
                {
                    xPos -= 0.1f;
                }
                else
                {
                    xPos = 0f;
                }
            }
            else
            {
                if (xPos < 0f)
                {
                    xPos += 0.1f;
                }
                else
                {
                    xPos = 0f;
                }
            }

            gameObject.transform.position = new Vector3(xPos, yPos, zPos);

            // The camera size is written only while hasClicked is set, so an untouched camera
            // keeps its own size.
            if (hasClicked)
            {
                cam.orthographicSize = camOrthoSize;
            }
        }
    }
}
