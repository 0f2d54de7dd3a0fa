/*
 * Makes a shadow pulse back and forth between a smaller and a larger scale around its starting
 * size. startShadow picks both limits at random and chooses a random first direction. Update then
 * lerps localScale toward endScale each frame. Once the target is reached, changeScaling snaps to
 * one limit and aims at the other, flipping the growing and shrinking flags so each sweep reverses
 * the last.
 */
using UnityEngine;

public class FireShadow : MonoBehaviour
{
    public bool growing;
    public bool shrinking;
    public Vector3 startScale;
    public Vector3 nextScale;
    public Vector3 prevScale;
    public Vector3 endScale;
    public float scaleDist;
    public float intervals;

    public void Start()
    {
        // Callers run Start by hand before the engine does; the range is built only once.
        if (endScale == new Vector3(0, 0, 0)) { startShadow(); }
    }

    private void Update()
    {
        intervals += Time.deltaTime;
        // The lerp starts from startScale, which changeScaling sets to the limit just snapped to,
        // so one sweep lasts scaleDist * 0.25 seconds; for example, scaleDist 0.8 gives 0.2 s.
        this.transform.localScale = Vector3.Lerp(startScale, endScale, intervals / (scaleDist * 0.25f));
        if(Vector3.Distance(this.transform.localScale, endScale) < 0.01f)
        {
            changeScaling();
        }
    }

    public void startShadow()
    {
        startScale = this.transform.localScale;
        // x and y change by the same random amount of up to 0.41, while z is always forced to 1.
        float ceil = Random.Range(0f, 0.41f);
        nextScale = new Vector3(startScale.x + ceil, startScale.y + ceil, 1f);
        float floor = Random.Range(0f, 0.41f);
        prevScale = new Vector3(startScale.x - floor, startScale.y - floor, 1f);
        // Example: a start of (1,1), ceil 0.2 and floor 0.1 give limits (0.9,0.9,1) and
        // (1.2,1.2,1), so scaleDist is about 0.42.
        scaleDist = Vector3.Distance(prevScale, nextScale);
        if (Random.Range(0, 2) == 0)
        {
            growing = true;
            shrinking = false;
        }
        else
        {
            growing = false;
            shrinking = true;
        }
        changeScaling();
    }

    private void changeScaling()
    {
        if (shrinking)
        {
            growing = true;
            shrinking = false;
            this.transform.localScale = prevScale;
            endScale = nextScale;
        }
        else if (growing)
        {
            growing = false;
            shrinking = true;                     
            this.transform.localScale = nextScale;
            endScale = prevScale;
        }
        // If neither flag is set, only startScale and the timer are reset, and endScale keeps its
        // old value.
        startScale = this.transform.localScale;
        intervals = 0f;
    }

}
