/*
 * Creates three helper transforms under the player's body node and keeps them following the body's
 * root bone on the ground plane, each with its own rotation rule. PlayerToZ keeps the world
 * identity rotation, PlayerRot turns with the body, and PlayerToCamH turns about its vertical axis
 * to face the scene camera. Awake finds the GamePlayer on the same GameObject and builds the
 * nodes, Update moves and re-aims them every frame, and OnDestroy removes them.
 */
using UnityEngine;

public class PlayerPivot : MonoBehaviour
{
    GamePlayer m_OwnerPlayer = null;

    Transform m_PlayerToZ = null;
    public Transform PlayerToZ { get { return m_PlayerToZ; } }

    Transform m_PlayerRot = null;
    public Transform PlayerRot { get { return m_PlayerRot; } }

    Transform m_PlayerCamH = null;
    public Transform PlayerToCamH { get { return m_PlayerCamH; } }

    /// <summary>
    /// The nodes are only built when the role body has a BipNode. Their local position copies the
    /// bone's local position with y set to 0, so they follow the bone horizontally but stay level
    /// with BodyNode's origin. PlayerRot gets BodyNode's world rotation, which is an identity local
    /// rotation, so it turns with the body.
    /// </summary>
    void Awake()
    {
        m_OwnerPlayer = gameObject.GetComponent<GamePlayer>();
        if (m_OwnerPlayer.RoleBody.BipNode != null)
        {
            Vector3 localPos = m_OwnerPlayer.RoleBody.BipNode.localPosition;
            localPos.y = 0;

            GameObject newNode = new GameObject("PlayerToZ");
            GlobalFunc.SetLayer(newNode, EGameLayer.Player, true, EGameLayer.Default);
            m_PlayerToZ = newNode.transform;
            m_PlayerToZ.SetParent(m_OwnerPlayer.RoleBody.BodyNode);
            m_PlayerToZ.localPosition = localPos;
            m_PlayerToZ.localScale = Vector3.one;
            m_PlayerToZ.rotation = Quaternion.identity;

            newNode = new GameObject("PlayerRot");
            GlobalFunc.SetLayer(newNode, EGameLayer.Player, true, EGameLayer.Default);
            m_PlayerRot = newNode.transform;
            m_PlayerRot.SetParent(m_OwnerPlayer.RoleBody.BodyNode);
            m_PlayerRot.localPosition = localPos;
            m_PlayerRot.localScale = Vector3.one;
            m_PlayerRot.rotation = m_OwnerPlayer.RoleBody.BodyNode.rotation;

            newNode = new GameObject("PlayerToCamH");
            GlobalFunc.SetLayer(newNode, EGameLayer.Player, true, EGameLayer.Default);
            m_PlayerCamH = newNode.transform;
            m_PlayerCamH.SetParent(m_OwnerPlayer.RoleBody.BodyNode);
            m_PlayerCamH.localPosition = localPos;
            m_PlayerCamH.localScale = Vector3.one;
            AdjustPlayerCamH();
        }
    }

    /// <summary>
    /// Uses the same BipNode check as Awake, so it only touches nodes that Awake built. PlayerToZ's
    /// world rotation has to be reset every frame because its parent BodyNode may rotate.
    /// </summary>
    void Update()
    {
        if (m_OwnerPlayer.RoleBody.BipNode != null)
        {
            Vector3 localPos = m_OwnerPlayer.RoleBody.BipNode.localPosition;
            localPos.y = 0;

            m_PlayerToZ.localPosition = localPos;
            m_PlayerToZ.rotation = Quaternion.identity;

            m_PlayerRot.localPosition = localPos;

            m_PlayerCamH.localPosition = localPos;
            AdjustPlayerCamH();
        }
    }

    /// <summary>
    /// The helper nodes are separate GameObjects parented under BodyNode, so they are destroyed
    /// here along with this component.
    /// </summary>
    void OnDestroy()
    {
        if (m_PlayerToZ != null)
        {
            GameObject.Destroy(m_PlayerToZ.gameObject);
        }
        if (m_PlayerRot != null)
        {
            GameObject.Destroy(m_PlayerRot.gameObject);
        }
        if (m_PlayerCamH != null)
        {
            GameObject.Destroy(m_PlayerCamH.gameObject);
        }
    }

    /// <summary>
    /// Does nothing when there is no current scene or scene camera. With an orthographic camera the
    /// node keeps BodyNode's rotation. With a perspective camera, LookAt aims its forward axis at
    /// the camera; zeroing the local x and z angles then drops pitch and roll and keeps only the
    /// yaw about BodyNode's up axis. For example, a camera above and in front of the player gives a
    /// node that faces it level, not tilted upward.
    /// </summary>
    void AdjustPlayerCamH()
    {
        if (MSceneBehaviour.Current != null && MSceneBehaviour.Current.CurSceneCamera != null)
        {
            if (MSceneBehaviour.Current.CurSceneCamera.orthographic)
            {
                m_PlayerCamH.localRotation = Quaternion.Euler(Vector3.zero);
            }
            else
            {
                m_PlayerCamH.LookAt(MSceneBehaviour.Current.CurSceneCamera.transform.position);

                Vector3 localEulerAngles = m_PlayerCamH.localEulerAngles;
                localEulerAngles.x = 0;
                localEulerAngles.z = 0;
                m_PlayerCamH.localEulerAngles = localEulerAngles;
            }

        }
    }
}
