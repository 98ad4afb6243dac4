/*
 * Controls one board tile's visuals and click handling. On start it hides both highlights, makes
 * sure a red highlight child exists and randomly shows one of two or three background images.
 * Callers mark the tile selectable with ActivateTile, which gates ShowTouchLight, and clear it
 * with DeactivateTile. OnTouch plays a click sound unless told not to and passes the tile to the
 * OnTileClicked handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileScript : MonoBehaviour
{
    public delegate void TileClickedDelegate(TileScript tileScript);

    public TileClickedDelegate OnTileClicked;
    public bool Blocked;
    public bool Highlighted;
    public GameObject Highlight;
    public GameObject TouchHighlight;
    public GameObject tileImage0;
    public GameObject tileImage1;
    public GameObject tileImage2;
    public GameObject darkOverlay;
    public GameObject RedHighlight;
    
    public int gridX;
    public int gridY;

    // Use this for initialization
    void Start()
    {
        // When no red highlight was assigned, one is taken from the pool and parented with its
        // local coordinates kept, so it sits on this tile, and it starts hidden.
        if (RedHighlight == null)
        {
            RedHighlight = ResourcePool.Instance.Spawn("RedHighlight").gameObject;
            RedHighlight.transform.SetParent(transform, false);
            RedHighlight.SetActive(false);
        }

        Highlight.GetComponent<Renderer>().enabled = false;
        TouchHighlight.GetComponent<Renderer>().enabled = false;

        PickRandomBackground();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void PickRandomBackground()
    {
        // Integer Random.Range excludes the upper bound, so ran is 0 to 10; values 0 to 5 pick
        // tileImage0, about 6 times in 11.
        int ran = Random.Range(0, 11);

        if (ran < 6)
        {
            tileImage0.GetComponent<Renderer>().enabled = true;
            tileImage1.GetComponent<Renderer>().enabled = false;


            if (tileImage2 != null)
            {
                tileImage2.GetComponent<Renderer>().enabled = false;
            }
        }
        else
        {
            // Without a third image the remaining 5 in 11 all go to tileImage1; with one, a second
            // draw of 0 or 1 splits them evenly between tileImage1 and tileImage2.
            if (tileImage2 == null)
            {
                tileImage0.GetComponent<Renderer>().enabled = false;
                tileImage1.GetComponent<Renderer>().enabled = true;
            }
            else
            {
                ran = Random.Range(0, 2);

                if (ran == 1)
                {
                    tileImage0.GetComponent<Renderer>().enabled = false;
                    tileImage1.GetComponent<Renderer>().enabled = true;
                    tileImage2.GetComponent<Renderer>().enabled = false;
                }
                else
                {
                    tileImage0.GetComponent<Renderer>().enabled = false;
                    tileImage1.GetComponent<Renderer>().enabled = false;
                    tileImage2.GetComponent<Renderer>().enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Returns whether the touch light was shown; it is shown only while the tile is active.
    /// </summary>
    public bool ShowTouchLight()
    {
        if (Highlighted)
        {
            TouchHighlight.GetComponent<Renderer>().enabled = true;

            return true;
        }

        return false;
    }

    public void HideTouchLight()
    {
        TouchHighlight.GetComponent<Renderer>().enabled = false;
    }

    /// <summary>
    /// Unlike ShowHighlight, this also sets Highlighted, which ShowTouchLight checks.
    /// </summary>
    public void ActivateTile()
    {
        Highlight.GetComponent<Renderer>().enabled = true;
        Highlighted = true;
    }

    public void ShowHighlight()
    {
        Highlight.GetComponent<Renderer>().enabled = true;
    }

    public void HideHighlight()
    {
        Highlight.GetComponent<Renderer>().enabled = false;
    }

    public void ShowRedHighlight(bool _show)
    {
        if (RedHighlight == null)
        {
            return;
        }

        RedHighlight.SetActive(_show);
    }

    /// <summary>
    /// Also hides the red highlight; ShowRedHighlight does nothing when there is none.
    /// </summary>
    public void DeactivateTile()
    {
        Highlight.GetComponent<Renderer>().enabled = false;
        Highlighted = false;

        ShowRedHighlight(false);
    }

    public void OnTouch(bool noClickSound = false)
    {
        if (!noClickSound)
        {
            SoundEngine.Instance.PlayAudio("BattleSelectUnit");
        }

        OnTileClicked(this);
    }

    public void ShowDarkOverlay(bool _show)
    {
        darkOverlay.SetActive(_show);
    }
}
