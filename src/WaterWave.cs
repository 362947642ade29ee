/*
 * Animates a mesh as water. Each frame, every vertex is pushed along local forward by Perlin noise
 * sampled at its original position plus scaled elapsed time, and normals are recalculated.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class WaterWave : MonoBehaviour
{
	public float amplitude = 3f;
	public float timeScale = .5f;

	private float time;
	private Mesh mesh;
	private Vector3[] originals;
	private Vector3[] vertices;

	private void Start()
	{
		mesh = GetComponent<MeshFilter>().mesh;
		vertices = mesh.vertices;
		originals = new Vector3[vertices.Length];

		for (int i = 0; i < vertices.Length; i++) {
			// Original z is dropped, so the noise's second coordinate depends only on time.
			originals[i] = new Vector3(vertices[i].x, vertices[i].y, 0);
		}
	}

	private void Update()
	{
		time += Time.deltaTime;
		
		for (int i = 0; i < vertices.Length; i++) {
			vertices[i] = originals[i] + Vector3.forward *
				Mathf.PerlinNoise(originals[i].y + (time * timeScale), originals[i].z + (time * timeScale)) * this.amplitude;
		}

		mesh.vertices = vertices;
		mesh.RecalculateNormals();
	}
}
