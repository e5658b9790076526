/*
 * Builds a box mesh at run time whose faces are grids of unit quads, xSize by ySize by zSize
 * cells, sharing vertices along edges and corners. CreateVertice lays out the vertices as rings
 * around the sides, layer by layer from the bottom, then the top and bottom interior grids.
 * CreateTriangle indexes into that exact order and puts each face into its own submesh.
 * SetMaterials gives each submesh a material built from Cubeshader with its face index, the grid
 * sizes and one texture from allTexs. At run time the object starts at (0,5,0) and is pushed by
 * the input axes.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CreateDiceMesh : MonoBehaviour
{
    public int xSize;
    public int ySize;
    public int zSize;

    public Shader Cubeshader;
    public Texture[] allTexs;
    public Texture Tex;

    /// <summary>
    /// Taken from GetComponent, and the RequireComponent attributes do not add a Rigidbody, so one
    /// must already be on the object for Update's push to work.
    /// </summary>
    Rigidbody rb;
    Mesh mesh;
    MeshRenderer mr;
    Vector3 orginPos;
    Vector3[] vertices;
    Vector3[] normals;
    /// <summary>
    /// Per-vertex colors holding each vertex's integer grid coordinates rather than a color.
    /// </summary>
    Color32[] cubeUV;

    // Use this for initialization
    void Awake()
    {
        Generate();
    }
    void Start()
    {
        transform.position = new Vector3(0, 5, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (Math.Abs(Input.GetAxis("Horizontal")) > 0 || Math.Abs(Input.GetAxis("Vertical")) > 0) {
            rb.AddForce(10 * new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")));
        }
            




    }

    void Generate()
    {
        //默认值
        orginPos = transform.position;
        GetComponent<MeshFilter>().mesh = mesh = new Mesh();
        mr = GetComponent<MeshRenderer>();
        rb = GetComponent<Rigidbody>();
        mesh.name = "??";

        // Material slot i matches submesh i set in CreateTriangle, so allTexs needs six textures,
        // ordered: the x = xSize side, top, the z = 0 side, the x = 0 side, bottom, the z = zSize
        // side.
        SetMaterials();
        CreateVertice();
        CreateTriangle();

    }
    void SetMaterials()
    {
        Material[] mats = new Material[6];
        for(int i = 0; i <= 5;i++)
        {
            mats[i] = SetEachMaterial(i);
        }

        mr.materials = mats;
    }
    Material SetEachMaterial(float index)
    {
        Material tempMat = new Material(Cubeshader);
        tempMat.SetFloat("_Faces", index);
        tempMat.SetFloat("_xSize", xSize);
        tempMat.SetFloat("_ySize", ySize);
        tempMat.SetFloat("_zSize", zSize);
        tempMat.SetTexture("_MainTex", allTexs[(int)index]);
        return tempMat;
    }

    void CreateVertice()
    {
        int cornerVertice = 8;
        // There are four edges per axis, each holding its cell count minus one vertices between
        // the corners. Each face holds its interior grid, with two faces per axis pair. Example:
        // sizes 2, 2, 2 give 8 + 12 + 6 = 26 vertices.
        int edgeVertice = (xSize + ySize + zSize - 3) * 4;
        int faceVertice = ((xSize - 1 ) * (ySize - 1) + (zSize - 1) * (xSize - 1) + (ySize - 1) 
                           * (zSize - 1)) * 2;

        vertices = new Vector3[cornerVertice + edgeVertice + faceVertice];
        normals = new Vector3[vertices.Length];
        cubeUV = new Color32[vertices.Length];   //xyz

        int v = 0;
        // Each layer is one ring of 2 * (xSize + zSize) vertices. It runs along z = 0, up x =
        // xSize, back along z = zSize, then down x = 0, stopping before the ring's first vertex.
        for (int y = 0; y <= ySize; y++)
        {
            for (int x = 0; x <= xSize; x++)
            {
                SetVertice(v++, x, y, 0);
            }
            for (int z = 1; z <= zSize; z++)
            {
                SetVertice(v++, xSize, y, z);
            }
            for (int x = 1; x <= xSize; x++)
            {
                SetVertice(v++, xSize - x, y, zSize);
            }
            for (int z = 1; z < zSize; z++)
            {
                SetVertice(v++, 0, y, zSize - z);
            }
        }
        // The top interior grid comes first, then the bottom interior grid, each row by row in x.
        // The face-building methods compute their offsets from this order.
        for (int z = 1; z < zSize; z++)
        {
            for (int x = 1; x < xSize; x++)
            {
                SetVertice(v++, x, ySize, z);
            }
        }
        for (int z = 1; z < zSize; z++)
        {
            for (int x = 1; x < xSize; x++)
            {
                SetVertice(v++, x, 0, z);
            }
        }

        mesh.vertices = vertices;
        mesh.normals = normals;
        mesh.colors32 = cubeUV;
    }
    void SetVertice(int i, int x, int y, int z)
    {
        // Stored as bytes, so coordinates above 255 wrap.
        cubeUV[i] = new Color32((byte)x, (byte)y, (byte)z, 0);

        // Integer halving only centres even sizes: xSize 3 gives x from -1 to 2.
        x -= xSize / 2;
        y -= ySize / 2;
        z -= zSize / 2;

        Vector3 v = vertices[i] = new Vector3(x, y, z);
        vertices[i] = v;
    }
    void CreateTriangle()
    {
        int[] trianglesZ = new int[(ySize * xSize) * 6];//前后
        int[] trianglesX = new int[(ySize * zSize) * 6];//左右
        int[] trianglesY = new int[(zSize * xSize) * 6];//上下
        int[] trianglesFlipZ = new int[(ySize * xSize) * 6];//前后
        int[] trianglesFlipX = new int[(ySize * zSize) * 6];//左右
        int[] trianglesFlipY = new int[(zSize * xSize) * 6];//上下
        int tZ = 0, tX = 0, tY = 0, fZ = 0, fX = 0, fY = 0, v = 0;

        // Vertices per layer, so v + ring is the vertex directly above v.
        int ring = (xSize + zSize) * 2;

        for (int y = 0; y < ySize; y++)
        {
            for (int x = 0; x < xSize; x++, v++)
            {
                tZ = SetQuads(trianglesZ, tZ, v, v + ring, v + 1, v + ring + 1);
            }
            for (int x = 0; x < zSize; x++, v++)
            {
                tX = SetQuads(trianglesX, tX, v, v + ring, v + 1, v + ring + 1);
            }
            for (int x = 0; x < xSize; x++, v++)
            {
                fZ = SetQuads(trianglesFlipZ, fZ, v, v + ring, v + 1, v + ring + 1);
            }
            for (int x = 0; x < zSize-1; x++, v++)
            {
                fX = SetQuads(trianglesFlipX, fX, v, v + ring, v + 1, v + ring + 1);

            }
            // The last quad on the x = 0 side wraps back to the ring's first vertex, y * ring, and
            // the one above it. v++ then leaves v at the next layer's start.
            fX = SetQuads(trianglesFlipX, fX, v, v + ring, y * ring, (y + 1) * ring);
            v++;
        }
        tY = CreateTopFace(trianglesY, tY, ring);
        fY = CreateBottomFace(trianglesFlipY, fY, ring);
        mesh.subMeshCount = 6;
        mesh.SetTriangles(trianglesX, 0);
        mesh.SetTriangles(trianglesY, 1);
        mesh.SetTriangles(trianglesZ, 2);
        mesh.SetTriangles(trianglesFlipX, 3);
        mesh.SetTriangles(trianglesFlipY, 4);
        mesh.SetTriangles(trianglesFlipZ, 5);
    }
    /// <summary>
    /// Builds triangles (v00, v01, v10) and (v10, v01, v11) and returns the next free slot.
    /// SetQuadsRe swaps v01 and v10, reversing the winding so the quad faces the other way, which
    /// the bottom face uses.
    /// </summary>
    int SetQuads(int[] tri, int start, int v00, int v01, int v10, int v11)
    {
        tri[start] = v00;
        tri[start + 1] = tri[start + 4] = v01;
        tri[start + 2] = tri[start + 3] = v10;
        tri[start + 5] = v11;
        return start + 6;
    }
    int SetQuadsRe(int[] tri, int start, int v00, int v01, int v10, int v11)
    {
        tri[start] = v00;
        tri[start + 1] = tri[start + 4] = v10;
        tri[start + 2] = tri[start + 3] = v01;
        tri[start + 5] = v11;
        return start + 6;
    }
    int CreateTopFace(int[] tri, int start, int ring)
    {
        // Starts at the first vertex of the top ring. Rows run along z = 0, then through each
        // interior row, then along z = zSize. Example: for sizes 2, 2, 2, ring is 8, v is 16, and
        // the first quad is 16, 23, 17, 24, where 24 is the one interior vertex.
        int v = ring * ySize;


        for (int x = 0; x < xSize - 1; x++, v++)
        {
            start = SetQuads(tri, start, v, v + ring - 1, v + 1, v + ring);
        }
        start = SetQuads(tri, start, v, v + ring - 1, v + 1, v + 2);


        for (int i = ring * ySize + ring - 1; i > ring * ySize + ring - 1 - zSize + 2; i--)
        {
            int tmp = ring * ySize + ring - 1 - i;
            int v2 = i;
            start = SetQuads(tri, start, v2, v2 - 1, v2 + tmp + 1 + tmp * (xSize - 1), v2 + tmp + 1 + (tmp + 1) * (xSize - 1));
            v2 = v2 + tmp + 1 + tmp * (xSize - 1);
            for (int j = 0; j < xSize - 2; j++)
            {
                start = SetQuads(tri, start, v2, v2 + xSize - 1, v2 + 1, v2 + xSize);
                v2++;
            }
            int tmp2 = ring * ySize + xSize + tmp + 1;
            start = SetQuads(tri, start, v2, v2 + xSize - 1, tmp2, tmp2 + 1);
        }
        
        v = ring * (ySize + 1) - zSize + 1;
        int v3 = ring * (ySize + 1) - 1 + (xSize - 1) * (zSize - 1) - (xSize - 2);
        start = SetQuads(tri, start, v, v - 1, v3, v - 2);
        v -= 2;
        for (int x = 0; x < xSize - 2; v--, v3++, x++)
        {
            start = SetQuads(tri, start, v3, v, v3 + 1, v - 1);
        }
        start = SetQuads(tri, start, v3, v, v - 2, v - 1);

        return start;
    }
    int CreateBottomFace(int[] tri, int start, int ring)
    {
        // Index of the first bottom interior vertex, which follows all rings and the top grid; it
        // is 25 for a 2, 2, 2 cube.
        int v = (ySize + 1) * ring + (xSize - 1) * (zSize - 1);
        start = SetQuadsRe(tri, start, 0, ring - 1, 1, v);

        for (int x = 1; x < xSize - 1; x++)
        {
            start = SetQuadsRe(tri, start, x, v + x - 1, x + 1, v + x);
        }
        start = SetQuadsRe(tri, start, xSize - 1, v + xSize - 2, xSize, xSize + 1);
        int tmp;
        int v0 = 0;
        for (int i = ring - 1; i > ring - 1 - zSize + 2; i--)
        {

            tmp = ring - 1 - i;
            v0 = i;
            start = SetQuadsRe(tri, start, v0, v0 - 1, v + tmp * (xSize - 1), v + (tmp + 1) * (xSize - 1));
            v0 = v + tmp * (xSize - 1);
            for (int j = 0; j < xSize - 2; j++)
            {
                start = SetQuadsRe(tri, start, v0, v0 + xSize - 1, v0 + 1, v0 + xSize);
                v0++;
            }
            int tmp2 = xSize + tmp + 1;
            start = SetQuadsRe(tri, start, v0, v0 + xSize - 1, tmp2, tmp2 + 1);
        }

        v = ring - zSize + 1;
        int v3 = v0 + 1;
        start = SetQuadsRe(tri, start, v, v - 1, v3, v - 2);
        v -= 2;
        for (int x = 0; x < xSize - 2; v--, v3++, x++)
        {
            start = SetQuadsRe(tri, start, v3, v, v3 + 1, v - 1);
        }
        start = SetQuadsRe(tri, start, v3, v, v - 2, v - 1);

        return start;

    }
    void OnDrawGizmos()
    {
        if (vertices == null)
        {
            return;
        }

        for (int i = 0; i < vertices.Length; i++)
        {
            Gizmos.color = Color.gray;
            Gizmos.color = Color.yellow;
        }
    }
}
