/*
 * Tutorial stage component that holds serialized anchor transforms and moves the player, the
 * teacher and the scene camera onto them. It registers itself as Current in Awake and clears that
 * on destroy.
 */
using UnityEngine;

public class NoviceTeachScene : MonoBehaviour
{
    [SerializeField]
    private Transform m_TeacherPosition;

    [SerializeField]
    private Transform m_TeacherCameraPosition;

    [SerializeField]
    private Transform m_PlayerCameraPosition;

    private static NoviceTeachScene s_Current;

    public static NoviceTeachScene Current
    {
        get
        {
            return s_Current;
        }
    }

    private void Awake()
    {
        s_Current = this;
    }

    private void OnDestroy()
    {
        s_Current = null;
    }

    /// <summary>
    /// The player goes to the first slot of the first stand position, and the teacher goes to the
    /// teacher anchor. This requires NoviceTeachLogic to have created the teacher already.
    /// </summary>
    public void PlayerEnterNoviceTeachScene()
    {
        Transform targetPos = MSceneBehaviour.Current.StandPlayerPosition[0].m_PlayerPosition[0];
        Transform playerTrans = GamePlayer.MainPlayer.transform;
        playerTrans.position = targetPos.position;
        playerTrans.rotation = targetPos.rotation;

        playerTrans = NoviceTeachLogic.Instance.Teacher.transform;
        playerTrans.position = m_TeacherPosition.position;
        playerTrans.rotation = m_TeacherPosition.rotation;
    }

    public void ShowTeacherCamera()
    {
        Transform camTrans = MSceneBehaviour.Current.CurSceneCamera.transform;
        // Parenting with zero local offset and identity rotation makes the camera match the anchor
        // exactly and follow it from then on.
        camTrans.SetParent(m_TeacherCameraPosition);
        camTrans.localPosition = Vector3.zero;
        camTrans.localRotation = Quaternion.identity;

        Transform playerTrans = NoviceTeachLogic.Instance.Teacher.transform;
        playerTrans.position = m_TeacherPosition.position;
        playerTrans.rotation = m_TeacherPosition.rotation;
    }

    public void ShowPlayerCamera()
    {
        Transform camTrans = MSceneBehaviour.Current.CurSceneCamera.transform;
        camTrans.SetParent(m_PlayerCameraPosition);
        camTrans.localPosition = Vector3.zero;
        camTrans.localRotation = Quaternion.identity;

        Transform playerTrans = NoviceTeachLogic.Instance.Teacher.transform;
        // Moves the teacher far off to (1000, 1000, 1000) rather than deactivating it.
        // ShowTeacherCamera moves it back to the teacher anchor.
        playerTrans.position = new Vector3(1000f, 1000f, 1000f);
    }

    /// <summary>
    /// Switches the camera controller to its random state with a player count of 1.
    /// </summary>
    public void StartMatch()
    {
        MSceneBehaviour.Current.SceneCameraCtrl.ChangeState(ESceneCameraState.Random, 1);
    }
}
