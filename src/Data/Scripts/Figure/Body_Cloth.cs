/*
 * Builds a character body from cloned clothing meshes and lets its skin-showing parts be
 * re-textured and restored. The constructor starts a ClothesLoader. CreateBody clones the skinned
 * renderers and records the original material of each body-skin or leg-skin node, keyed by node
 * name. The Change and Revert methods swap materials only on those recorded nodes. DestroyBody
 * puts the originals back before destroying the clones, and ReleaseBody clears the loader, so it
 * must come last.
 */
using UnityEngine;
using System.Collections.Generic;

public class Body_Cloth : BodyFigure
{
    // Cloth Body
    ClothesLoader m_ClothBodyLoader              = null;
    /// <summary>
    /// Null until CreateBody fills it, and set back to null by DestroyBody; the surface methods
    /// loop over it, so they need CreateBody to have run first.
    /// </summary>
    List<SkinnedMeshRenderer> m_ClothBodyNodes   = null;
    /// <summary>
    /// Maps node name to the material the node had when cloned, for materials whose name contains
    /// "_skin_body"; the revert methods and DestroyBody restore these.
    /// </summary>
    Dictionary<string, Material> m_ClothBodySkins = new Dictionary<string, Material>();
    /// <summary>
    /// Same as the body map but for "_skin_leg"; a node never lands in both because CreateBody
    /// tests the body tag first.
    /// </summary>
    Dictionary<string, Material> m_ClothLegSkins = new Dictionary<string, Material>();
    
    public Body_Cloth(int nFigureID, StaticData.EItemType eBodyType, string strBodyRes, ESkinColor skinColor)
        : base(nFigureID, eBodyType, strBodyRes, skinColor)
    {
        m_ClothBodyLoader = ClothesLoader.LoadClothes(strBodyRes);
    }

    public override bool BodyReady
	{
		get
		{
            return m_ClothBodyLoader.AssetReady;
		}
	}
    	
	public List<SkinnedMeshRenderer> ClothBodyNodes
	{
		get
		{
            return m_ClothBodyNodes;
		}
	}
	    
    /// <summary>
    /// Looks the renderer up by its GameObject name in the loader's bind-bone table; returns null
    /// when that name has no entry.
    /// </summary>
    public string[] GetBindBoneNames(SkinnedMeshRenderer clothBodyNode)
	{
		if (m_ClothBodyLoader.BindBones.ContainsKey(clothBodyNode.name))
		{
			return m_ClothBodyLoader.BindBones[clothBodyNode.name];
		}
        
		return null;
	}
    
    /// <summary>
    /// A null material leaves every node as it is; otherwise only nodes recorded as body skin get
    /// it, so leg and plain clothing nodes keep theirs.
    /// </summary>
    public void ChangeBodySurface(Material surfaceMaterial)
    {
        if (null != surfaceMaterial)
        {
	        for (int i = 0; i < m_ClothBodyNodes.Count; ++i)
	        {
		        SkinnedMeshRenderer clothBodyNode = m_ClothBodyNodes[i];
                if (m_ClothBodySkins.ContainsKey(clothBodyNode.name))
                {
                    ChangeNodeSkin(clothBodyNode, surfaceMaterial);
                }
	        }
        }
    }
    
    public void ChangeLegSurface(Material surfaceMaterial)
    {
        if (null != surfaceMaterial)
        {
	        for (int i = 0; i < m_ClothBodyNodes.Count; ++i)
	        {
		        SkinnedMeshRenderer clothBodyNode = m_ClothBodyNodes[i];
                if (m_ClothLegSkins.ContainsKey(clothBodyNode.name))
                {
                    ChangeNodeSkin(clothBodyNode, surfaceMaterial);
                }
	        }
        }
    }

    public void RevertBodySurface()
    {
	    for (int i = 0; i < m_ClothBodyNodes.Count; ++i)
	    {
		    SkinnedMeshRenderer clothBodyNode = m_ClothBodyNodes[i];
            if (m_ClothBodySkins.ContainsKey(clothBodyNode.name))
            {
                ChangeNodeSkin(clothBodyNode, m_ClothBodySkins[clothBodyNode.name]);
            }
	    }
    }
    
    public void RevertLegSurface()
    {
        for (int i = 0; i < m_ClothBodyNodes.Count; ++i)
	    {
		    SkinnedMeshRenderer clothBodyNode = m_ClothBodyNodes[i];
            if (m_ClothLegSkins.ContainsKey(clothBodyNode.name))
            {
                ChangeNodeSkin(clothBodyNode, m_ClothLegSkins[clothBodyNode.name]);
            }
	    }
    }
    
    /// <summary>
    /// Compares by material name, not reference, so a material named like the current one is not
    /// assigned and ChangeSkinTexture is not called again; after assignment ChangeSkinTexture gets
    /// the renderer's material, not the argument.
    /// </summary>
    void ChangeNodeSkin(SkinnedMeshRenderer clothBodyNode, Material skinMaterial)
    {
        if (clothBodyNode.material.name != skinMaterial.name)
        {
            clothBodyNode.material = skinMaterial;
	        ChangeSkinTexture(clothBodyNode.material);
        }
    }
	
	/// <summary>
	/// Material names pick the category: a node "Torso" with material "hero_skin_body" goes into
	/// the body map, "Pants" with "hero_skin_leg" into the leg map, and any other material is only
	/// passed to ChangeSkinTexture. Nodes with a null material are skipped. Dictionary.Add throws
	/// if two cloned nodes with the same name fall into one map.
	/// </summary>
	protected override void CreateBody()
	{
        m_ClothBodyNodes = m_ClothBodyLoader.CloneClothes();
        for (int i = 0; i < m_ClothBodyNodes.Count; ++i)
	    {
		    SkinnedMeshRenderer clothBodyNode = m_ClothBodyNodes[i];
		    Material bodyMaterial = clothBodyNode.material;
            if (null != bodyMaterial)
            {
                if (bodyMaterial.name.Contains("_skin_body"))
                {
                    m_ClothBodySkins.Add(clothBodyNode.name, bodyMaterial);
                }
                else if (bodyMaterial.name.Contains("_skin_leg"))
                {
                    m_ClothLegSkins.Add(clothBodyNode.name, bodyMaterial);
                }
                ChangeSkinTexture(bodyMaterial);
            }
        }
    }

    /// <summary>
    /// Takes nodes from the front until the list is empty, resets each recorded node to its
    /// original material and drops its map entry, then destroys its GameObject; a null list means
    /// there is nothing to destroy.
    /// </summary>
    protected override void DestroyBody()
    {
        if (null != m_ClothBodyNodes)
        {
            while (m_ClothBodyNodes.Count > 0)
            {
                SkinnedMeshRenderer clothBodyNode = m_ClothBodyNodes[0];
                m_ClothBodyNodes.RemoveAt(0);
                if (m_ClothBodySkins.ContainsKey(clothBodyNode.name))
                {
                    ChangeNodeSkin(clothBodyNode, m_ClothBodySkins[clothBodyNode.name]);
                    m_ClothBodySkins.Remove(clothBodyNode.name);
                }
                else if (m_ClothLegSkins.ContainsKey(clothBodyNode.name))
                {
                    ChangeNodeSkin(clothBodyNode, m_ClothLegSkins[clothBodyNode.name]);
                    m_ClothLegSkins.Remove(clothBodyNode.name);
                }
                Object.Destroy(clothBodyNode.gameObject);
            }
            
            m_ClothBodyNodes = null;
        }
    }
    
    /// <summary>
    /// Clears the loader, so BodyReady and GetBindBoneNames can't be used after this.
    /// </summary>
    protected override void ReleaseBody()
    {
        m_ClothBodyLoader.ReleaseClothes();
        m_ClothBodyLoader = null;
    }
}
