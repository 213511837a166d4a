// Stands in for the Skidmarks script: a ring of linked tyre marks drawn as one strip mesh.
using UnityEngine;

public class Skidmarks : MonoBehaviour {
	const int maxMarks = 1024;
	const float markWidth = 0.3f;
	struct Mark { public Vector3 pos, left, right; public float intensity; public int last; }
	Mark[] marks;
	int count;
	bool dirty;
	Mesh mesh;

	public int AddSkidMark (Vector3 pos, Vector3 normal, float intensity, int lastIndex) {
		if (marks == null) marks = new Mark[maxMarks];
		int i = count++ % maxMarks;
		if (count > maxMarks) marks[(i + 1) % maxMarks].last = -1;
		Mark m = new Mark { pos = pos, left = pos, right = pos, intensity = Mathf.Clamp01(intensity), last = lastIndex };
		if (lastIndex >= 0) {
			Vector3 side = Vector3.Cross(pos - marks[lastIndex].pos, normal).normalized * (markWidth * 0.5f);
			m.left = pos + side;
			m.right = pos - side;
			if (marks[lastIndex].last < 0) { marks[lastIndex].left = marks[lastIndex].pos + side; marks[lastIndex].right = marks[lastIndex].pos - side; }
		}
		marks[i] = m;
		dirty = true;
		return i;
	}

	void LateUpdate () {
		if (!dirty) return;
		dirty = false;
		int all = Mathf.Min(count, maxMarks), n = 0;
		for (int i = 0; i < all; i++) if (marks[i].last >= 0) n++;
		Vector3[] v = new Vector3[n * 4];
		Color[] c = new Color[n * 4];
		int[] tri = new int[n * 6];
		int[] q = { 0, 2, 1, 2, 3, 1 };
		int k = 0;
		for (int i = 0; i < all; i++) {
			Mark m = marks[i];
			if (m.last < 0) continue;
			Mark l = marks[m.last];
			v[k * 4] = l.left; v[k * 4 + 1] = l.right; v[k * 4 + 2] = m.left; v[k * 4 + 3] = m.right;
			c[k * 4] = c[k * 4 + 1] = new Color(0, 0, 0, l.intensity);
			c[k * 4 + 2] = c[k * 4 + 3] = new Color(0, 0, 0, m.intensity);
			for (int j = 0; j < 6; j++) tri[k * 6 + j] = k * 4 + q[j];
			k++;
		}
		if (mesh == null) {
			mesh = new Mesh();
			MeshFilter mf = GetComponent<MeshFilter>();
			if (mf == null) mf = gameObject.AddComponent<MeshFilter>();
			mf.mesh = mesh;
		}
		mesh.Clear();
		mesh.vertices = v;
		mesh.colors = c;
		mesh.triangles = tri;
	}
}
