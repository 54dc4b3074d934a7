/*
 * Builds an uncapped cylinder mesh centred on the origin along y and assigns it to the MeshFilter
 * whenever RebuildMesh is called. Vertices form a grid of heightSegments+1 rings, each of
 * radialSegments+1 points, stored ring by ring. The seam point is duplicated so u runs from 0 to
 * uvRepeatH without wrapping back. Each grid cell becomes two triangles, and insideOut reverses
 * the winding of both, so the visible side and recalculated normals face the other way.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter)), RequireComponent(typeof(MeshRenderer))]
public class ProceduralCylinder : MonoBehaviour {
    public bool insideOut;
    protected Mesh mesh;
    protected MeshFilter meshFilter;
    [Range(3, 100)] public int radialSegments = 8;
    [Range(1, 100)] public int heightSegments = 1;
    public float radius = 10;
    public float height = 10;

    public float uvRepeatH = 1;
    public float uvRepeatV = 1;

    public void RebuildMesh() {
        mesh = new Mesh();
        mesh.name = "ProceduralCylinderMesh";

        meshFilter = gameObject.GetComponent<MeshFilter>();
        meshFilter.mesh = mesh;

        int pointsPerRadialPass = (1 + radialSegments);
        int pointsPerHeight = (1 + heightSegments);
        // With 8 radial and 1 height segments: 9 points per ring, 2 rings, 18 vertices, 16
        // triangles and 48 indices.
        int vertexCount = pointsPerRadialPass * pointsPerHeight;

        int trianglesPerChunk = radialSegments * heightSegments;
        int triangleCount = trianglesPerChunk * 2;

        Vector3[] vertices = new Vector3[vertexCount];
        Vector2[] uvs = new Vector2[vertexCount];
        int[] triangles = new int[triangleCount * 3];

        float heightStep = height / heightSegments;
        // Starting at minus half the height centres the mesh: a height of 10 spans y from -5 to 5.
        float heightStart = -0.5f * height;

        float angleStep = 2 * Mathf.PI / radialSegments;
        float uvStepH = uvRepeatH / radialSegments;
        float uvStepV = uvRepeatV / heightSegments;

        for (int h = 0; h < pointsPerHeight; h++) {
            for (int i = 0; i < pointsPerRadialPass; i++) {
                // The last point in each ring, at angle 2π, sits where the first does but gets u =
                // uvRepeatH.
                float angle = i * angleStep;
                int vertIndex = h * (pointsPerRadialPass) + i;

                vertices[vertIndex] = new Vector3(
                    radius * Mathf.Cos(angle),
                    h * heightStep + heightStart,
                    radius * Mathf.Sin(angle));

                uvs[vertIndex] = new Vector2(i * uvStepH, h * uvStepV);
            }
        }

        for (int h = 0; h < heightSegments; h++) {
            for (int i = 0; i < radialSegments; i++) {
                // v11--v21
                // |     |
                // v10--v20

                int h1 = h + 1;
                int i1 = i + 1;

                // Each cell owns six index slots, three per triangle, in the same ring-major order
                // as the loops.
                int triIndex = (h * radialSegments + i) * 6;

                if (insideOut) {
                    triangles[triIndex + 0] = (h1) * pointsPerRadialPass + (i);
                    triangles[triIndex + 1] = (h) * pointsPerRadialPass + (i);
                    triangles[triIndex + 2] = (h1) * pointsPerRadialPass + (i1);

                    // The second triangle reuses the vertices on the diagonal of the first, so the
                    // pair covers the cell.
                    triangles[triIndex + 3] = triangles[triIndex + 2];
                    triangles[triIndex + 4] = triangles[triIndex + 1];
                    triangles[triIndex + 5] = (h) * pointsPerRadialPass + (i1);
                } else {
                    triangles[triIndex + 0] = (h1) * pointsPerRadialPass + (i);
                    triangles[triIndex + 1] = (h1) * pointsPerRadialPass + (i1);
                    triangles[triIndex + 2] = (h) * pointsPerRadialPass + (i);

                    triangles[triIndex + 3] = triangles[triIndex + 2];
                    triangles[triIndex + 4] = triangles[triIndex + 1];
                    triangles[triIndex + 5] = (h) * pointsPerRadialPass + (i1);
                }
            }
        }

        // Vertices go in before triangles, since Unity checks triangle indices against the current
        // vertex array.
        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.triangles = triangles;

        mesh.RecalculateNormals();
        mesh.RecalculateBounds();

        // Tangents depend on normals and UVs, so they are computed after both.
        mesh.RecalculateTangents();
    }
}
