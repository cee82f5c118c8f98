/*
 * Blob shadow for a sprite. Awake creates a child quad object on the world overlay layer and
 * builds the raycast mask. Start gives the quad its material and geometry. Each Update casts a ray
 * down from one unit above this object, against raycastLayer only. On a hit within 100 units the
 * quad is placed just above the hit point and tilted to the surface normal; on a miss it is
 * hidden.
 */
using UnityEngine;

public class SpriteShadow : MonoBehaviour
{
    public Material shadowMaterial;
    public float spriteSize = 1.0f;
    public int raycastLayer = MyGameMgr.LAYER_WORLD;
    public float shadowOffsetY = 0.05f;

    private Transform myTransform;
    private GameObject objShadow;
    private Transform shadowTransform;
    private Mesh shadowMesh;
    private Ray ray;
    private RaycastHit rayHit;
    private int rayMask;
    private Vector3 startRay;
    private Vector3 shadowPos;
    private MeshRenderer shadowRenderer;

    void Awake()
    {
        myTransform = transform;
        objShadow = new GameObject("SpriteShadow");
        objShadow.layer = MyGameMgr.LAYER_WORLD_OVERLAY;
        shadowTransform = objShadow.transform;
        shadowTransform.parent = transform;
        shadowTransform.localPosition = Vector3.zero;
        shadowTransform.localRotation = Quaternion.identity;

        MeshFilter meshFilter = (MeshFilter)objShadow.AddComponent(typeof(MeshFilter));
        shadowRenderer = (MeshRenderer)objShadow.AddComponent(typeof(MeshRenderer));

        // The mesh taken from the new MeshFilter is the one that Start fills in.
        shadowMesh = meshFilter.mesh;

        rayMask = 0;

        // Masking with 31 keeps the shift within 0 to 31; layer 8, for example, gives a mask of
        // 256.
        rayMask |= (1 << (raycastLayer & 31));
    }

    void Start()
    {
        // setup shadow material
        shadowRenderer.material = shadowMaterial;

        // setup the sprite mesh
        Vector3[] vertices = new Vector3[4];
        Vector2[] uvs = new Vector2[4];
        int[] triangles = new int[6];

        // The quad lies flat in the XZ plane, spanning spriteSize; with a size of 1 its corners
        // sit at plus or minus 0.5.
        float half = spriteSize / 2;
        vertices[0] = new Vector3(-half, 0, -half);
        vertices[1] = new Vector3(-half, 0, half);
        vertices[2] = new Vector3(half, 0, half);
        vertices[3] = new Vector3(half, 0, -half);
        uvs[0] = new Vector2(0, 0);
        uvs[1] = new Vector2(0, 1);
        uvs[2] = new Vector2(1, 1);
        uvs[3] = new Vector2(1, 0);
        triangles[0] = 0;
        triangles[1] = 1;
        triangles[2] = 2;
        triangles[3] = 0;
        triangles[4] = 2;
        triangles[5] = 3;

        shadowMesh.Clear();
        shadowMesh.vertices = vertices;
        shadowMesh.uv = uvs;
        shadowMesh.triangles = triangles;

        // setup the raycast
        ray = new Ray(Vector3.zero, new Vector3(0, -1, 0));
    }

    void Update()
    {
        startRay = myTransform.position;
        // Starting the ray one unit up lets it hit ground that sits slightly above the object's
        // pivot.
        startRay.y += 1;
        ray.origin = startRay;

        if (Physics.Raycast(ray, out rayHit, 100, rayMask))
        {
            shadowRenderer.enabled = true;

            shadowPos = rayHit.point;
            // Lifts the quad slightly off the hit surface so it does not sit exactly on it.
            shadowPos.y += shadowOffsetY;
            shadowTransform.position = shadowPos;

            shadowTransform.rotation = Quaternion.FromToRotation(Vector3.up, rayHit.normal);
        }
        else
        {
            shadowRenderer.enabled = false;
            // Moves the hidden quad far below the scene as well as disabling its renderer.
            shadowTransform.position = new Vector3(0.0f, -10000.0f, 0.0f);
        }
    }
}
