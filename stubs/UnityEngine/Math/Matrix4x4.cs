// Part of the headless Unity engine stand-in: Matrix4x4, as far as the parts use it (a direction through
// Transform.worldToLocalMatrix).
namespace UnityEngine
{
    /// <summary>The turn and scale part of a transform matrix (row, column).</summary>
    public struct Matrix4x4
    {
        public float m00, m01, m02, m10, m11, m12, m20, m21, m22;

        /// <summary>A direction through the matrix; a position's move is not applied.</summary>
        public Vector3 MultiplyVector(Vector3 v)
        {
            return new Vector3(m00 * v.x + m01 * v.y + m02 * v.z, m10 * v.x + m11 * v.y + m12 * v.z, m20 * v.x + m21 * v.y + m22 * v.z);
        }
    }
}
