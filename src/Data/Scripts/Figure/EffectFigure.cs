/*
 * Wraps one loaded effect asset: the constructor, or LoadFigure, starts an EffectLoader, and
 * CreateFigure clones its GameObjects once. The GetAssign methods look up, by a node's GameObject
 * name, the bone name, position and rotation the loader holds for it. DestroyFigure destroys the
 * clones, and ReleaseFigure releases and clears the loader, so every member that reads the loader
 * must run before it.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectFigure
{
    // Effect Parameters
    bool m_bBodyCreated            = false;
    EffectLoader m_EffectLoader    = null;
    string m_strEffectID           = string.Empty;
    string m_strEffectRes          = string.Empty;
    List<GameObject> m_EffectNodes = new List<GameObject>();

    public EffectFigure(string strEffectID, string strEffectRes)
    {
        m_strEffectID = strEffectID;
        m_strEffectRes = strEffectRes;

        m_EffectLoader = EffectLoader.LoadEffect(strEffectRes);
    }
    
    public string EffectID
    {
        get
        {
            return m_strEffectID;
        }
    }

	public string EffectRes
	{
		get
		{
			return m_strEffectRes;
		}
	}

	public bool EffectReady
	{
		get
		{
			return m_EffectLoader.AssetReady;
		}
	}
	
	public List<GameObject> EffectNodes
	{
		get
		{
			return m_EffectNodes;
		}
	}

	// Class Interfaces
	public static EffectFigure LoadFigure(string strEffectID, string strEffectRes)
    {
        EffectFigure figure = new EffectFigure(strEffectID, strEffectRes);
        return figure;
    }

	public void CreateFigure()
	{
		if (!m_bBodyCreated)
		{
			m_bBodyCreated = true;
			m_EffectNodes = m_EffectLoader.CloneEffect();
		}
	}

	public void DestroyFigure()
	{
		if (m_bBodyCreated)
		{
			// Removes each clone from the front of the list before destroying it, leaving the list
			// empty.
			while (m_EffectNodes.Count > 0)
			{
				GameObject accessoryBodyNode = m_EffectNodes[0];
				m_EffectNodes.RemoveAt(0);
				Object.Destroy(accessoryBodyNode);
			}
			m_bBodyCreated = false;
		}
	}

    public void ReleaseFigure()
    {
        m_EffectLoader.ReleaseEffect();
        m_EffectLoader = null;
    }
	
	/// <summary>
	/// Returns an empty string when the node's name has no entry; the position and rotation lookups
	/// below fall back to Vector3.zero the same way.
	/// </summary>
	public string GetAssignBoneName(GameObject accessoryBodyNode)
	{
		string assignBoneName = string.Empty;
		if (m_EffectLoader.AttachBones.ContainsKey(accessoryBodyNode.name))
		{
            assignBoneName = m_EffectLoader.AttachBones[accessoryBodyNode.name];
		}
        return assignBoneName;
	}

	public Vector3 GetAssignBonePosition(GameObject accessoryBodyNode)
	{
		Vector3 assignBonePosition = Vector3.zero;
		if (m_EffectLoader.AttachPosition.ContainsKey(accessoryBodyNode.name))
		{
			assignBonePosition = m_EffectLoader.AttachPosition[accessoryBodyNode.name];
		}
        return assignBonePosition;
	}

	public Vector3 GetAssignBoneRotation(GameObject accessoryBodyNode)
	{
		Vector3 assignBoneRotation = Vector3.zero;
		if (m_EffectLoader.AttachRotation.ContainsKey(accessoryBodyNode.name))
		{
			assignBoneRotation = m_EffectLoader.AttachRotation[accessoryBodyNode.name];
		}
        return assignBoneRotation;
	}
}
