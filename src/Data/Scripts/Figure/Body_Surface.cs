/*
 * Builds a body whose cloned meshes share one skin material, which is exposed as
 * SurfaceBodyMaterial. The constructor starts loading. CreateBody clones the renderers, records
 * the first material it sees, passes each material to ChangeSkinTexture, and keeps the nodes that
 * still have a material. DestroyBody destroys the kept clones, and ReleaseBody clears the loader.
 */
using UnityEngine;
using System.Collections.Generic;

public class Body_Surface : BodyFigure
{
    // Surface Body
    ClothesLoader m_SurfaceBodyLoader = null;
    List<SkinnedMeshRenderer> m_SurfaceBodyNodes = new List<SkinnedMeshRenderer>();
    Material m_SurfaceBodySkin = null;

    public Body_Surface(int nFigureID, StaticData.EItemType eBodyType, string strBodyRes, ESkinColor skinColor)
        : base(nFigureID, eBodyType, strBodyRes, skinColor)
    {
        m_SurfaceBodyLoader = ClothesLoader.LoadClothes(strBodyRes);
    }

    public override bool BodyReady
	{
		get
		{
            return m_SurfaceBodyLoader.AssetReady;
		}
	}
    	
	public List<SkinnedMeshRenderer> SurfaceBodyNode
	{
		get
		{
            return m_SurfaceBodyNodes;
		}
	}
    
    public Material SurfaceBodyMaterial
    {
        get
        {
            return m_SurfaceBodySkin;
        }
    }
    
	public string[] GetBindBoneNames(SkinnedMeshRenderer surfaceBodyNode)
	{
		if (m_SurfaceBodyLoader.BindBones.ContainsKey(surfaceBodyNode.name))
		{
			return m_SurfaceBodyLoader.BindBones[surfaceBodyNode.name];
		}

      return null;
	}
	    
	/// <summary>
	/// Clones are taken from the front of the loader's list; a clone whose material is null is
	/// neither kept nor destroyed here.
	/// </summary>
	protected override void CreateBody()
	{
        m_SurfaceBodyNodes.Clear();
		List<SkinnedMeshRenderer> bodySkins = m_SurfaceBodyLoader.CloneClothes();
        while (bodySkins.Count > 0)
        {
            SkinnedMeshRenderer bodySkin = bodySkins[0];
			bodySkins.RemoveAt(0);
	        if (null != bodySkin.material)
	        {
				if (null != m_SurfaceBodySkin)
				{
					// Tests the material objects for inequality, so two distinct materials with
					// the same name still log the error; the first material stays recorded either
					// way.
					if (m_SurfaceBodySkin != bodySkin.material)
					{
						Debug.LogError("More than one material exist in a surface body: " + BodyRes);
					}
				}
				else
				{
	                m_SurfaceBodySkin = bodySkin.material;
				}
	            ChangeSkinTexture(bodySkin.material);

	            // Only record impacted nodes
                if (null != bodySkin.material)
                {
                    m_SurfaceBodyNodes.Add(bodySkin);
                }
                else
                {
                    Object.Destroy(bodySkin.gameObject);
                }
	        }
        }
	}

    protected override void DestroyBody()
    {
        // Clearing the recorded material lets the next CreateBody record it afresh instead of
        // comparing against the old one.
        m_SurfaceBodySkin = null;
        while (m_SurfaceBodyNodes.Count > 0)
        {
            SkinnedMeshRenderer bodySkin = m_SurfaceBodyNodes[0];
            m_SurfaceBodyNodes.RemoveAt(0);
            Object.Destroy(bodySkin.gameObject);
        }
    }
    
    protected override void ReleaseBody()
    {
        m_SurfaceBodyLoader.ReleaseClothes();
        m_SurfaceBodyLoader = null;
    }
}
