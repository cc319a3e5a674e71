/*
 * Writes this object's world z position into the _WorldDepth float of every listed material, once
 * at Start and then every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlatParticleSystem : MonoBehaviour
{
	protected const string WORLD_DEPTH_PROPERTY = "_WorldDepth";

	public List<Material> m_Materials = new List<Material>();
	
	protected void Start()
	{
		UpdateWorldDepth();
	}
	
	protected void Update()
	{
		UpdateWorldDepth();
	}
	
	protected void UpdateWorldDepth()
	{

		if(m_Materials != null)
		{
			foreach(Material material in m_Materials)
			{
				// Null entries and materials whose shader lacks _WorldDepth are skipped, so the
				// list may mix shaders.
				if(material != null && material.HasProperty(WORLD_DEPTH_PROPERTY))
				{
					// Only z is sent, so moving along x or y leaves the value unchanged.
					material.SetFloat(WORLD_DEPTH_PROPERTY, transform.position.z);
				}
			}
		}




	}
}
