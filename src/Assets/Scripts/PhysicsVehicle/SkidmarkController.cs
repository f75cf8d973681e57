using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class SkidmarkController : MonoBehaviour {

    public int maxMarks = 1024;
    public float groundOffset = 0.02f;

    private class MarkSection {
        public Vector3 position;
        public Vector3 left;
        public Vector3 right;
        public float intensity;
        public int lastIndex = -1;
    }

    private MarkSection[] m_marks;
    private int m_count = 0;
    private bool m_updated = false;
    private Mesh m_mesh;

    private void Awake() {
        m_marks = new MarkSection[maxMarks];
        for (int i = 0; i < maxMarks; i++) {
            m_marks[i] = new MarkSection();
        }
        m_mesh = new Mesh();
        GetComponent<MeshFilter>().mesh = m_mesh;
    }

    public int AddSkidmark(Vector3 point, Vector3 normal, float width, float intensity, int lastIndex) {
        if (intensity < 0.0f) {
            return -1;
        }

        MarkSection current = m_marks[m_count % maxMarks];
        current.position = point + normal * groundOffset;
        current.intensity = Mathf.Clamp01(intensity);
        current.lastIndex = lastIndex;
        current.left = current.right = current.position;

        if (lastIndex != -1) {
            MarkSection last = m_marks[lastIndex % maxMarks];
            Vector3 side = Vector3.Cross(current.position - last.position, normal).normalized * width * 0.5f;
            current.left = current.position + side;
            current.right = current.position - side;
            if (last.lastIndex == -1) {
                last.left = last.position + side;
                last.right = last.position - side;
            }
        }

        m_count++;
        m_updated = true;
        return m_count - 1;
    }

    private void LateUpdate() {
        if (!m_updated) {
            return;
        }
        m_updated = false;

        int sections = Mathf.Min(m_count, maxMarks);
        Vector3[] vertices = new Vector3[sections * 4];
        Vector2[] uv = new Vector2[sections * 4];
        Color[] colors = new Color[sections * 4];
        int[] triangles = new int[sections * 6];
        int quads = 0;

        for (int i = 0; i < sections; i++) {
            MarkSection current = m_marks[i];
            if (current.lastIndex == -1 || m_count - current.lastIndex > maxMarks) {
                continue;
            }
            MarkSection last = m_marks[current.lastIndex % maxMarks];

            int v = quads * 4;
            vertices[v] = transform.InverseTransformPoint(last.left);
            vertices[v + 1] = transform.InverseTransformPoint(last.right);
            vertices[v + 2] = transform.InverseTransformPoint(current.left);
            vertices[v + 3] = transform.InverseTransformPoint(current.right);
            colors[v] = colors[v + 1] = new Color(0, 0, 0, last.intensity);
            colors[v + 2] = colors[v + 3] = new Color(0, 0, 0, current.intensity);
            uv[v] = new Vector2(0, 0);
            uv[v + 1] = new Vector2(1, 0);
            uv[v + 2] = new Vector2(0, 1);
            uv[v + 3] = new Vector2(1, 1);

            int t = quads * 6;
            triangles[t] = v;
            triangles[t + 1] = v + 2;
            triangles[t + 2] = v + 1;
            triangles[t + 3] = v + 2;
            triangles[t + 4] = v + 3;
            triangles[t + 5] = v + 1;
            quads++;
        }

        System.Array.Resize(ref vertices, quads * 4);
        System.Array.Resize(ref uv, quads * 4);
        System.Array.Resize(ref colors, quads * 4);
        System.Array.Resize(ref triangles, quads * 6);

        m_mesh.triangles = new int[0];
        m_mesh.vertices = vertices;
        m_mesh.uv = uv;
        m_mesh.colors = colors;
        m_mesh.triangles = triangles;
    }
}
