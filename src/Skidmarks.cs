/*
 * Builds a skid mark trail for one wheel as a strip of quads. markSection holds one point of the
 * trail with its left and right edge points. Skidmarks keeps maxMarks of them in a ring buffer
 * indexed by a running mark number modulo maxMarks. Update adds a point from the wheel's ground
 * hit, AddSkidMark links it to the previous point and sets updated, and LateUpdate then rebuilds
 * the whole mesh from the buffer on each frame that saw a change.
 */
using UnityEngine;

class markSection
{
    /// <summary>
    /// Alpha for the mark's vertex color, 0 to 1.
    /// </summary>
    public float intensity;
    /// <summary>
    /// Running number of the previous point in the strip, or -1 when this point starts a strip.
    /// </summary>
    public int lastIndex;
    public Vector3 pos = Vector3.zero;
    public Vector3 normal = Vector3.zero;
    public Vector4 tangent = Vector4.zero;
    /// <summary>
    /// Edge points half markWidth to each side of pos; a quad joins these edges of two linked
    /// points.
    /// </summary>
    public Vector3 posl = Vector3.zero;
    public Vector3 posr = Vector3.zero;
}
// Renders the marks as quads.
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class Skidmarks : MonoBehaviour
{

    /// <summary>
    /// Ring buffer size, read in Awake to allocate the slots; once more marks are added, the oldest
    /// are overwritten.
    /// </summary>
    public int maxMarks = 10;
    public float markWidth = 0.275f;
    public float groundOffset = 0.02f;
    public float minDistance = 0.1f;

    private int indexShift;
    /// <summary>
    /// Count of marks ever added. It only grows, and numMarks % maxMarks is the next slot to write.
    /// </summary>
    private int numMarks;

    private markSection[] skidmarks;

    public WheelCollider wheel;

    private bool updated;

    private int last = -1;
    void Update()
    {

        WheelHit hit = new WheelHit();
        if (wheel.GetGroundHit(out hit))
        {
            // Passing the returned number back in links each contact to the last one in a strip.
            // Losing ground contact resets to -1, so the next mark starts a fresh strip. A new
            // point is added only once the wheel is minDistance from the strip's last one.
            if (last == -1 || Vector3.Distance(hit.point + hit.normal * groundOffset, skidmarks[last % maxMarks].pos) >= minDistance)
                last = AddSkidMark(hit.point, hit.normal, 0.6f, last);
        }
        else
        {
            last = -1;
        }
    }

    void Awake()
    {
        // Allocates every slot up front so AddSkidMark and LateUpdate can read any slot without
        // null checks.
        skidmarks = new markSection[maxMarks];
        for (int i = 0; i < maxMarks; i++)
        {
            skidmarks[i] = new markSection();
        }
        // Later on we want to modify the mesh of the attached mesh filter
        // Thats why we make (clone) sure it is different from the mesh filter on the
        // prefab
        if (GetComponent<MeshFilter>().mesh == null)
        {
            GetComponent<MeshFilter>().mesh = new Mesh();
        }
    }

    /// <summary>
    /// Stores a point in the next ring slot, raised by groundOffset along the normal, and returns
    /// its running number for the caller to pass back as lastIndex. Intensity above 1 is clamped to
    /// 1; negative intensity adds nothing and returns -1.
    /// </summary>
    public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, int lastIndex)
    {
        if (intensity > 1.0f)
            intensity = 1.0f;
        if (intensity < 0.0f)
            return -1;

        markSection curr = skidmarks[numMarks % maxMarks];

        Debug.Log(numMarks % maxMarks + " " + (( float )numMarks % ( float )maxMarks));

        curr.pos = pos + normal * groundOffset;
        curr.normal = normal;
        curr.intensity = intensity;
        curr.lastIndex = lastIndex;

        if (lastIndex != -1)
        {
            markSection last = skidmarks[lastIndex % maxMarks];
            Vector3 dir = (curr.pos - last.pos);
            // The cross product of the travel direction and the normal points sideways across the
            // ground, giving edge points markWidth/2 (0.1375 by default) to each side.
            Vector3 refVec = Vector3.Cross(dir, normal).normalized;
            curr.posl = curr.pos + refVec * markWidth * 0.5f;
            curr.posr = curr.pos - refVec * markWidth * 0.5f;
            curr.tangent = new Vector4(refVec.x, refVec.y, refVec.z, 1);

            // Check if last was connected to anything
            // If not correct its tangent and left and right point
            if (last.lastIndex == -1)
            {
                last.tangent = curr.tangent;
                last.posl = last.pos + refVec * markWidth * 0.5f;
                last.posr = last.pos - refVec * markWidth * 0.5f;
            }
        }
        numMarks++;
        // Flags LateUpdate to rebuild the mesh this frame.
        updated = true;
        return numMarks - 1;
    }
    void LateUpdate()
    {
        // Skips the rebuild on frames with no new point.
        if (!updated)
            return;
        updated = false;
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        mesh.Clear();

        // Count the quads to create
        int numQuads = 0;
        // Counts first so the arrays are sized exactly. A point forms a quad only when linked and
        // its predecessor's number is above numMarks - maxMarks. Example: with maxMarks 10 and
        // numMarks 15, a point linked to 6 draws and one linked to 5 does not.
        for (int i = 0; i < numMarks && i < maxMarks; ++i)
        {
            if (skidmarks[i].lastIndex != -1 && skidmarks[i].lastIndex > numMarks - maxMarks)
                numQuads++;
        }

        // Four vertices and two triangles per quad.
        Vector3[] vertices = new Vector3[numQuads * 4];
        Vector3[] normals = new Vector3[numQuads * 4];
        Vector4[] tangents = new Vector4[numQuads * 4];
        Color[] colors = new Color[numQuads * 4];
        Vector2[] uvs = new Vector2[numQuads * 4];
        int[] triangles = new int[numQuads * 2 * 3];

        numQuads = 0;
        for (int i = 0; i < numMarks && i < maxMarks; ++i)
        {
            if (skidmarks[i].lastIndex != -1 && skidmarks[i].lastIndex > numMarks - maxMarks)
            {
                markSection curr = skidmarks[i];
                markSection last = skidmarks[curr.lastIndex % maxMarks];

                vertices[numQuads * 4 + 0] = last.posl;
                vertices[numQuads * 4 + 1] = last.posr;
                vertices[numQuads * 4 + 2] = curr.posl;
                vertices[numQuads * 4 + 3] = curr.posr;

                normals[numQuads * 4 + 0] = last.normal;
                normals[numQuads * 4 + 1] = last.normal;
                normals[numQuads * 4 + 2] = curr.normal;
                normals[numQuads * 4 + 3] = curr.normal;

                tangents[numQuads * 4 + 0] = last.tangent;
                tangents[numQuads * 4 + 1] = last.tangent;
                tangents[numQuads * 4 + 2] = curr.tangent;
                tangents[numQuads * 4 + 3] = curr.tangent;

                // Vertex color is black, with the mark's intensity as alpha.
                colors[numQuads * 4 + 0] = new Color(0, 0, 0, last.intensity);
                colors[numQuads * 4 + 1] = new Color(0, 0, 0, last.intensity);
                colors[numQuads * 4 + 2] = new Color(0, 0, 0, curr.intensity);
                colors[numQuads * 4 + 3] = new Color(0, 0, 0, curr.intensity);

                // UVs span the mark's width along u and run 0 to 1 along the segment on v.
                uvs[numQuads * 4 + 0] = new Vector2(0, 0);
                uvs[numQuads * 4 + 1] = new Vector2(1, 0);
                uvs[numQuads * 4 + 2] = new Vector2(0, 1);
                uvs[numQuads * 4 + 3] = new Vector2(1, 1);

                // Index slots are filled out of order, giving triangles (0,2,1) and (2,3,1) for
                // each quad.
                triangles[numQuads * 6 + 0] = numQuads * 4 + 0;
                triangles[numQuads * 6 + 2] = numQuads * 4 + 1;
                triangles[numQuads * 6 + 1] = numQuads * 4 + 2;

                triangles[numQuads * 6 + 3] = numQuads * 4 + 2;
                triangles[numQuads * 6 + 5] = numQuads * 4 + 1;
                triangles[numQuads * 6 + 4] = numQuads * 4 + 3;
                numQuads++;
            }
        }
        // Vertices are assigned before triangles so every index is in range when the triangles are
        // set.
        mesh.vertices = vertices;
        mesh.normals = normals;
        mesh.tangents = tangents;
        mesh.triangles = triangles;
        mesh.colors = colors;
        mesh.uv = uvs;
    }
}
