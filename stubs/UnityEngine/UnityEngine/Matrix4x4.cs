/*
 * Maps points through three axis columns plus a translation.
 */
namespace UnityEngine
{
    public struct Matrix4x4
    {
        private readonly Vector3 m_X;
        private readonly Vector3 m_Y;
        private readonly Vector3 m_Z;
        private readonly Vector3 m_T;

        internal Matrix4x4(Vector3 x, Vector3 y, Vector3 z, Vector3 t) { m_X = x; m_Y = y; m_Z = z; m_T = t; }

        public Vector3 MultiplyPoint(Vector3 p) => m_X * p.x + m_Y * p.y + m_Z * p.z + m_T;
    }
}
