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
        Vector3 localScale = this.transform.localScale;
        Vector3 vector3 = localScale / 2f;
        Vector3 minVector3 = -vector3;
        int attempts = 0;
        while (attempts < 1000)
        {
            attempts++;
            Ray ray;
            ray = new Ray();
            ray.origin = this.transform.position;
            Vector3 offset = Random.insideUnitSphere;
            offset = new Vector3(this.positionJitter.x * offset.x, this.positionJitter.y * offset.y, this.positionJitter.z * offset.z);
            offset.x += minVector3.x;
            offset.z += minVector3.z;
            if (!(offset.z <= -vector3.z) && (!(offset.z >= vector3.z) && (!(offset.x <= -vector3.x) && !(offset.x >= vector3.x))))
            {
                ray.origin += this.transform.right * offset.x;
                ray.origin += this.transform.forward * offset.z;
                ray.direction = -this.transform.up;
                RaycastHit hit;
                hit = new RaycastHit();
                int layerMask = 1 << 11;
                bool didHit = Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask);
                if (!this.drop)
                {
                    didHit = true;
                    hit.point = ray.origin;
                }
                if (didHit)
                {
                    GameObject placed = Object.Instantiate(this.@object);
                    placed.transform.parent = ObjectPlacerScript.GrassManager.transform;
                    placed.transform.position = hit.point + this.transform.up * this.groundClearance;
                    offset = Random.insideUnitSphere;
                    placed.transform.localScale += new Vector3(this.scaleJitter.x * offset.x, this.scaleJitter.y * offset.y, this.scaleJitter.z * offset.z);
                }
            }
            minVector3.x += this.spacing;
            if (!(minVector3.x <= vector3.x))
            {
                minVector3.x = -vector3.x;
                minVector3.z += this.spacing;
            }
            if (!(minVector3.z <= vector3.z))
            {
                break;
            }
        }
        this.gameObject.SetActive(false);
    }
    public virtual void Update()
    {
    }
    public virtual void Main()
    {
    }
}
