/*
 * Renders a legacy particle emitter's particles as pooled mesh objects: each LateUpdate copies
 * every live particle onto the next pool slot in turn, then clears the emitter. Each slot counts
 * down from the particle's start energy and deactivates when it reaches zero.
 */
using UnityEngine;

public class scrMeshParticleRenderer : MonoBehaviour
{
	public GameObject mesh;
	public int poolCount;
	
	protected ParticleEmitter pe;
	
	protected GameObject[] meshes;
	protected float[] energies;
	protected int idx;
	
	// Use this for initialization
	void Start ()
	{
		pe = GetComponent<ParticleEmitter>();
		meshes = new GameObject[poolCount];
		energies = new float[poolCount];
		
		for(int i = 0; i < poolCount; i++)
		{
			meshes[i] = Instantiate(mesh) as GameObject;
			meshes[i].SetActiveRecursively(false);
			meshes[i].transform.parent = transform;
			energies[i] = 0;
		}
		
		idx = 0;
	}
	
	void LateUpdate()
	{
		if(pe.particleCount > 0)
		{
			foreach(Particle p in pe.particles)
			{
				meshes[idx].SetActiveRecursively(true);
				meshes[idx].transform.position = p.position;
				meshes[idx].transform.localScale = Vector3.one * p.size;
				meshes[idx].renderer.material.color = p.color;
				meshes[idx].rigidbody.angularVelocity = Random.onUnitSphere * p.angularVelocity;
				meshes[idx].rigidbody.velocity = p.velocity;
				energies[idx] = p.startEnergy;
				
				idx++;
				// When there are more new particles than poolCount, the oldest slots are
				// overwritten.
				if(idx >= poolCount)
				{
					idx = 0;
				}
			}
			// Clearing stops the same particles from being copied again next frame.
			pe.particles = null;
		}
		
		for(int i = 0; i < poolCount; i++)
		{
			if(energies[i] > 0)
			{
				energies[i] -= Time.deltaTime;
				if(energies[i] <= 0)
				{
					meshes[i].SetActiveRecursively(false);
				}
			}
		}
	}
}
