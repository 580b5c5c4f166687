/*
 * On Awake, scatters copies of a prefab over a grid that covers this object's footprint, casting
 * each point's ray downward onto layer 11 to find the ground, then hides the placer. The grid
 * walks x from -halfSize to +halfSize in steps of spacing, then moves on one row in z. The loop
 * ends when z passes halfSize or after 1000 iterations. Every copy is parented under one static
 * GrassManager object, which the first placer to wake creates and all later placers share.
 */
using UnityEngine;

[System.Serializable]
public class ObjectPlacerScript : MonoBehaviour
{
#pragma warning disable 649
    public float groundClearance;
    public float spacing;
    public GameObject @object;
    public bool alignWithHitNormal;
    public Vector3 positionJitter;
    public Vector3 scaleJitter;
    public bool drop;
    [System.NonSerialized]
    public static GameObject GrassManager;
#pragma warning restore 649

    public ObjectPlacerScript()
    {
        this.drop = true;
    }
    public virtual void Awake()
    {
        if (ObjectPlacerScript.GrassManager == null)
        {
            ObjectPlacerScript.GrassManager = new GameObject("GrassManager");
        }
        // The footprint comes from localScale, not from mesh bounds, and is laid out along this
        // transform's right and forward axes. Example: scale (10,1,6) with spacing 2 gives x = -5,
        // -3, … 5; x then becomes 7, which is past 5, so x resets to -5 and z goes up by 2.
        Vector3 halfSize = this.transform.localScale / 2f;
        Vector3 gridPoint = -halfSize;
        int attempts = 0;
        // The 1000-iteration cap is the only way out when spacing is zero or negative, because
        // then the grid point never advances.
        while (attempts < 1000)
        {
            attempts++;
            Ray ray = new Ray();
            ray.origin = this.transform.position;
            Vector3 offset = Random.insideUnitSphere;
            // Jitter is scaled per axis from a point inside the unit sphere, but only its x and z
            // take part in placement, so positionJitter.y has no effect on position.
            offset = new Vector3(this.positionJitter.x * offset.x, this.positionJitter.y * offset.y, this.positionJitter.z * offset.z);
            offset.x += gridPoint.x;
            offset.z += gridPoint.z;
            // Points on or past the footprint edge are skipped, but the grid still advances. With
            // zero jitter, the first point in each row sits exactly at -halfSize.x and is always
            // skipped.
            if (!(offset.z <= -halfSize.z) && (!(offset.z >= halfSize.z) && (!(offset.x <= -halfSize.x) && !(offset.x >= halfSize.x))))
            {
                ray.origin += this.transform.right * offset.x;
                ray.origin += this.transform.forward * offset.z;
                ray.direction = -this.transform.up;
                RaycastHit hit = new RaycastHit();
                int layerMask = 1 << 11;
                bool didHit = Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask);
                // With drop off, the raycast result is ignored, and the copy goes at the jittered
                // point at the placer's own height.
                if (!this.drop)
                {
                    didHit = true;
                    hit.point = ray.origin;
                }
                if (didHit)
                {
                    GameObject placed = Object.Instantiate(this.@object);
                    placed.transform.parent = ObjectPlacerScript.GrassManager.transform;
                    // Clearance is measured along the placer's up axis, not along world up or the
                    // hit normal.
                    placed.transform.position = hit.point + this.transform.up * this.groundClearance;
                    offset = Random.insideUnitSphere;
                    // Scale jitter is added to the prefab's existing scale, so each axis changes
                    // by at most ±scaleJitter on that axis.
                    placed.transform.localScale += new Vector3(this.scaleJitter.x * offset.x, this.scaleJitter.y * offset.y, this.scaleJitter.z * offset.z);
                }
            }
            gridPoint.x += this.spacing;
            if (!(gridPoint.x <= halfSize.x))
            {
                gridPoint.x = -halfSize.x;
                gridPoint.z += this.spacing;
            }
            if (!(gridPoint.z <= halfSize.z))
            {
                break;
            }
        }
        // Awake runs once, so placement happens a single time, and the placer is then deactivated.
        this.gameObject.SetActive(false);
    }
    public virtual void Update()
    {
    }
    public virtual void Main()
    {
    }
}
